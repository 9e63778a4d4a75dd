/*
 * Builds a bare scene the way a scene switch does, then clones GUI prefabs into it and drives them
 * with Host clicks and frames. The tests cover button handlers, a radio group, a progress bar
 * placed from its delegates, and text wrapping at a measured width. Start has to run first: it
 * resets the ray caster, pause and audio managers, tags the camera that input is read through, and
 * adds the RayCasterUpdater object.
 */
using UnityEngine;
using Xunit;

public class UiTests
{
	private static void Start()
	{
		Host.Reset();
		SpriteSet.Clear();
		Prefabs.Register();
		Scenes.Register();
		// As a scene switch does (LoadLevelHelper.ResetManagers).
		RayCasterManager.OnLevelWasLoaded(-1);
		PauseManager.OnLevelWasLoaded(-1);
		AudioManager.OnLevelWasLoaded(-1);
		// The tag is what Unity's Camera.main looks up.
		Scenes.MakeCamera("Main Camera", 0).gameObject.tag = "MainCamera";
		new GameObject("RayCasterUpdater", typeof(RayCasterUpdater));
	}

	/// <summary>
	/// Loads the prefab through AssetLoader, clones it and renames the clone, so that
	/// Host.ClickObject and GameObject.Find can reach it by that name.
	/// </summary>
	private static GameObject Instantiate(string prefab, string name)
	{
		GameObject go = Object.Instantiate(AssetLoader.Load<GameObject>(prefab)) as GameObject;
		go.name = name;
		return go;
	}

	[Fact]
	public void AClickReachesTheButtonHandlersButNotWhenDisabledHiddenOrPaused()
	{
		Start();
		CheckboxButton button = Instantiate("GUI/Button", "Play").GetComponent<CheckboxButton>();
		button.Init("button_pause_normal", "button_pause_down", "button_pause_rollover", "button_pause_disable", new Vector2(100, 100),
			"Play", 0, true, false, false, string.Empty, string.Empty, new CheckboxButton.TextLabel());
		int clicks = 0;
		button.OnButtonClicked += b => clicks++;
		Host.ClickObject("Play");
		Assert.Equal(1, clicks);

		// Disabled, hidden and paused are each tried alone and undone right after, so each one by
		// itself has to block the click for the count to stay at 1.
		button.SetEnabled(false);
		Host.ClickObject("Play");
		button.SetEnabled(true);
		button.SetVisible(false);
		Host.ClickObject("Play");
		button.SetVisible(true);
		PauseManager.Instance().ActivatePause(false);
		Host.ClickObject("Play");
		PauseManager.Instance().DeactivatePause();
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void ARadioGroupKeepsOneLevelButtonSelected()
	{
		Start();
		// The level buttons are parented under this group object, which keeps only one of them
		// selected.
		GameObject group = new GameObject("RadioButtonsAndFriends", typeof(RadioButtonGroup));
		LevelRadioButton[] levels = new LevelRadioButton[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject go = Instantiate("Prefabs/LevelRadioButton", "LevelButton" + i);
			go.transform.parent = group.transform;
			RadioButton radio = go.GetComponent<RadioButton>();
			radio.Init(radio.NormalSpriteName, radio.DownSpriteName, new Vector2(100 + 200 * i, 300), false);
			levels[i] = go.GetComponent<LevelRadioButton>();
		}
		Host.ClickObject("LevelButton0");
		Host.ClickObject("LevelButton1");
		// The second click deselects the first button, and only the selected button shows its down
		// sprite.
		Assert.False(levels[0].selected);
		Assert.True(levels[1].selected);
		Assert.True(levels[0].GetComponent<RadioButton>().DownButtonSprite.hidden);
		Assert.False(levels[1].GetComponent<RadioButton>().DownButtonSprite.hidden);
	}

	[Fact]
	public void AProgressBarFollowsItsDelegateAndColour()
	{
		Start();
		ProgressBar bar = Instantiate("GUI/ProgressBar", "Countdown").GetComponent<ProgressBar>();
		float elapsed = 0.25f;
		ProgressBar.BarColor color = ProgressBar.BarColor.blue;
		bar.Init("time_bar_countdown_back", "time_bar_countdown_warning", "time_bar_countdown_front", new Vector2(6, 338), new Vector2(15, 7),
			ProgressBar.Orientation.Vertical, ProgressBar.Direction.Empty);
		bar.SetDelegate(() => elapsed);
		bar.SetColorDelegate(() => color);
		Host.RunFrames(1);
		// An Empty bar shows what is left: 3/4 of the 64-high fill, kept at the bottom of the bar.
		Transform fill = GameObject.Find("time_bar_countdown_loadingbar").transform;
		// With 0.25 elapsed the fill is 48 high. The vertical offset adds the 16 emptied units
		// above the fill and 24, half of the 48.
		Assert.Equal(new Vector2(6 + 15 + 32, -(338 + 7 + 16 + 24)), (Vector2)fill.position);

		elapsed = 1f;
		color = ProgressBar.BarColor.gray;
		Host.RunFrames(1);
		// When elapsed reaches 1 and the colour is gray, the loading bar object is gone and the
		// frozen bar stands at the full 64 depth.
		Assert.Null(GameObject.Find("time_bar_countdown_loadingbar"));
		Assert.Equal(new Vector2(6 + 15 + 32, -(338 + 7 + 64)), (Vector2)GameObject.Find("time_bar_countdown_frozen").transform.position);
	}

	[Fact]
	public void WrappingBreaksAtTheWidthAndKeepsTheTextsOwnBreaks()
	{
		Host.Reset();
		TextMesh mesh = new GameObject("Text", typeof(TextMesh)).GetComponent<TextMesh>();
		mesh.text = "aaa bbb";
		float width = mesh.renderer.bounds.size.x;
		mesh.text = "aaa bbb ccc\nd";
		// The width is measured from "aaa bbb", so the wrap breaks before "ccc" and the text's own
		// break before "d" is kept.
		StringUtils.WrapText(mesh, width);
		Assert.Equal("aaa bbb\nccc\nd", mesh.text);
	}
}
