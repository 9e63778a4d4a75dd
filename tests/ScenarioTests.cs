/*
 * Drives the static scenario engine through the world map's bonus-levels script and a dialog box.
 * StartBonusTutorial loads script 102, registers a listener that records every lock in mLocks, and
 * runs one Update. The tests then alternate SendTrigger with Update, because a sent trigger only
 * moves the script on the next Update. They check which triggers advance the script, which locks
 * reach listeners, and how skipping ends the script.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScenarioTests
{
	/// <summary>
	/// Holds the locks in the order the script reports them. xUnit builds a new ScenarioTests for
	/// each test, so each test sees only its own locks.
	/// </summary>
	private readonly List<ScenarioManager.ScenarioUnlocked> mLocks = new List<ScenarioManager.ScenarioUnlocked>();

	private void OnLock(ScenarioManager.ScenarioUnlocked unlock)
	{
		mLocks.Add(unlock);
	}

	/// <summary>
	/// Starts the bonus-levels tutorial of the world map (Scenarios/102) with a lock listener and
	/// runs it to its first wait, the continue click of the first dialog.
	/// </summary>
	private void StartBonusTutorial()
	{
		Host.Reset();
		// The script has to be loaded before Update can run it; Update then stops at the script's
		// first wait.
		ScenarioManager.OnLevelWasLoaded(102);
		ScenarioManager.RegisterLock(OnLock);
		ScenarioManager.Update();
	}

	[Fact]
	public void AScriptWaitsForItsTriggerAndNotAnother()
	{
		StartBonusTutorial();
		// PlayClicked is not the trigger the first wait expects, so the script stays put and the
		// only recorded lock is still a None.
		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.PlayClicked());
		ScenarioManager.Update();
		Assert.IsType<ScenarioManager.ScenarioUnlocked.None>(Assert.Single(mLocks));
		// NextButtonClicked satisfies the wait; the script goes on and restricts the map to level
		// 41, the second recorded lock.
		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.NextButtonClicked());
		ScenarioManager.Update();
		// The lock reaches the listeners.
		Assert.Equal("41", Assert.IsType<ScenarioManager.ScenarioUnlocked.Level>(mLocks[1]).LevelId);
		// A click on level 40 does not match the level the script waits for, so the script stays
		// active.
		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.LevelClicked(40));
		ScenarioManager.Update();
		Assert.True(ScenarioManager.ScenarioActivated);
		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.LevelClicked(41));
		ScenarioManager.Update();
		Assert.False(ScenarioManager.ScenarioActivated);
	}

	[Fact]
	public void ADialogIsShownAndClosed()
	{
		Host.Reset();
		Prefabs.Register();
		Scenes.Register();
		AudioManager.Init();
		// The display needs a TextMesh, a MeshRenderer and a UnityTween on its object. The frame
		// run before loading the script starts the display before any dialog is sent to it.
		GameObject box = new GameObject("ScenarioDisplay", typeof(TextMesh), typeof(MeshRenderer), typeof(UnityTween));
		ScenarioDisplay display = box.AddComponent<ScenarioDisplay>();
		Host.RunFrames(1);
		ScenarioManager.OnLevelWasLoaded(102);
		ScenarioManager.Update();
		Assert.True(display.IsVisible());
		Assert.True(ScenarioManager.ScenarioDisplayed);
		// Continue is refused right after the dialog appears; after 30 frames it is allowed.
		Assert.False(ScenarioManager.ScenarioCanContinue);
		Host.RunFrames(30);
		Assert.True(ScenarioManager.ScenarioCanContinue);
		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.NextButtonClicked());
		ScenarioManager.Update();
		// The same two triggers as in the first test finish the script, which hides the dialog.
		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.LevelClicked(41));
		ScenarioManager.Update();
		Assert.False(display.IsVisible());
		Assert.False(ScenarioManager.ScenarioDisplayed);
	}

	[Fact]
	public void SkipEndsTheScriptWithItsLocksApplied()
	{
		StartBonusTutorial();
		// No Update follows: skipping ends the script at once and reports Everything as the final
		// lock.
		ScenarioManager.SkipScenario();
		Assert.False(ScenarioManager.ScenarioActivated);
		Assert.False(ScenarioManager.ScenarioDisplayed);
		Assert.IsType<ScenarioManager.ScenarioUnlocked.Everything>(mLocks[mLocks.Count - 1]);
	}
}
