/*
 * Runs a tutorial script for the loaded level: OnLevelWasLoaded parses it into word arrays, and
 * Update then runs them in order until one sets a wait. The game calls SendTrigger; a trigger of
 * the awaited class, carrying the awaited value, clears the wait so the next Update resumes. Steps
 * are not handled here but announced to listeners: begun and ended animation events, unlocks, and
 * commands. All state is static and shared across scenes, so each load resets it first.
 * SkipScenario and reaching the end both go through EndScenario, which ends open events and closes
 * the dialog.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Plays the tutorial script of a level or world-map tutorial, read from Scenarios/&lt;id&gt;. A
/// script is a list of "KEY = words" lines run in order; Update runs them until one waits:
///   DIALOG = Character TEXTID [nowait] [noskip]   shows a page; without nowait it waits for
///                                                 the continue click
///   CLOSEDIALOG =                                 closes the dialog box
///   BEGIN = building|level|hud|misc NAME ANIM     begins an animation event on a target
///   BEGIN = button ID SUBMENU ANIM | buttonrange MIN MAX ANIM
///   END =                                         ends the begun events
///   UNLOCK = none|everything | building TYPE | level ID | menu UID | menurange MIN MAX | other PARAM
///   COMMAND = ACTION | TOOLTIP = ID SUBMENU | HIDETOOLTIP =
///   WAIT = TriggerName [PARAM]                    waits for that trigger from the game
/// </summary>
public static class ScenarioManager
{
	public delegate void ScenarioCommandDelegate(ScenarioCommand command);

	public class ScenarioEvent
	{
		public readonly ScenarioAnimationTarget Target;
		public readonly TutorialAnimationType AnimType;

		public ScenarioEvent(ScenarioAnimationTarget target, TutorialAnimationType animType)
		{
			Target = target;
			AnimType = animType;
		}
	}

	public abstract class ScenarioAnimationTarget
	{
		public class Building : ScenarioAnimationTarget
		{
			public readonly string TypeName;
			public Building(string typeName) { TypeName = typeName; }

			public bool Match(BuildingInfo info)
			{
				// A target name matches either the exact building type or its generic type, so one
				// script line can point at every variant of a building.
				return info.buildingType == TypeName || info.GenericBuildingType == TypeName;
			}
		}

		/// <summary>
		/// A SubMenu below 0 matches the button by ID, otherwise by submenu.
		/// </summary>
		public class Button : ScenarioAnimationTarget
		{
			public readonly int ID;
			public readonly int SubMenu;
			public Button(int id, int subMenu) { ID = id; SubMenu = subMenu; }
		}

		public class ButtonRange : ScenarioAnimationTarget
		{
			public readonly int Min;
			public readonly int Max;
			public ButtonRange(int min, int max) { Min = min; Max = max; }
		}

		public class HUD : ScenarioAnimationTarget
		{
			public readonly string Target;
			public HUD(string target) { Target = target; }
		}

		public class Level : ScenarioAnimationTarget
		{
			public readonly string Target;
			public Level(string target) { Target = target; }
		}

		public class Misc : ScenarioAnimationTarget
		{
			public readonly string Target;
			public Misc(string target) { Target = target; }
		}
	}

	public abstract class ScenarioUnlocked
	{
		public class None : ScenarioUnlocked {}

		public class Everything : ScenarioUnlocked {}

		public class Building : ScenarioUnlocked
		{
			public readonly string TypeName;
			public Building(string typeName) { TypeName = typeName; }
		}

		public class Level : ScenarioUnlocked
		{
			public readonly string LevelId;
			public Level(string levelId) { LevelId = levelId; }
		}

		public class Menu : ScenarioUnlocked
		{
			public readonly int UID;
			public Menu(int uid) { UID = uid; }
		}

		public class MenuRange : ScenarioUnlocked
		{
			public readonly int Min;
			public readonly int Max;
			public MenuRange(int min, int max) { Min = min; Max = max; }
		}

		public class Other : ScenarioUnlocked
		{
			public readonly string Param;
			public Other(string param) { Param = param; }
		}
	}

	public abstract class ScenarioCommand
	{
		public class Simple : ScenarioCommand
		{
			public readonly string Action;
			public Simple(string action) { Action = action; }
		}

		public class DisplayTooltip : ScenarioCommand
		{
			public readonly int ID;
			public readonly int SubMenu;
			public DisplayTooltip(int id, int subMenu) { ID = id; SubMenu = subMenu; }
		}

		public class HideTooltip : ScenarioCommand {}
	}

	/// <summary>
	/// Sent by the game; a WAIT line names the trigger class and may give the value it must carry.
	/// </summary>
	public abstract class ScenarioTrigger
	{
		/// <summary>
		/// Set by the subclasses that carry a value and left null by the others; Match then
		/// compares it with the WAIT line's optional value.
		/// </summary>
		protected string mValue;

		public bool Match(string value)
		{
			// A WAIT line without a value passes null and accepts any instance of the class. For
			// example, "WAIT = LevelClicked 3" stores "3", and new LevelClicked(3) also yields
			// "3", so the two match.
			return value == null || value == mValue;
		}

		public class BuildingActionDone : ScenarioTrigger
		{
			/// <summary>
			/// Only the exact buildingType is stored here, not the generic type, so a WAIT value
			/// must name the exact type.
			/// </summary>
			public BuildingActionDone(global::Building building) { mValue = building.GetBuildingInfo().buildingType; }
		}

		public class BuildingClicked : ScenarioTrigger
		{
			public BuildingClicked(global::Building building) { mValue = building.GetBuildingInfo().buildingType; }
		}

		public class CharacterActionDone : ScenarioTrigger
		{
			/// <summary>
			/// The runtime class name of the character is used, so a WAIT value must name the
			/// concrete subclass.
			/// </summary>
			public CharacterActionDone(Character character) { mValue = character.GetType().Name; }
		}

		public class LevelClicked : ScenarioTrigger
		{
			public LevelClicked(int level) { mValue = level.ToString(); }
		}

		public class MenuClicked : ScenarioTrigger
		{
			public MenuClicked(CheckboxButton button) { mValue = button.UID.ToString(); }
		}

		public class NextButtonClicked : ScenarioTrigger {}

		public class ObstacleRemoved : ScenarioTrigger
		{
			public ObstacleRemoved(string spriteName) { mValue = spriteName; }
		}

		public class PlayClicked : ScenarioTrigger {}

		public class RentClicked : ScenarioTrigger {}

		public class SpruceUpDone : ScenarioTrigger {}

		public class TooltipAppeared : ScenarioTrigger {}
	}

	/// <summary>
	/// These listener lists are static and outlive scenes; Alive prunes entries whose owner object
	/// has been destroyed.
	/// </summary>
	private static List<Action<ScenarioEvent>> mBeginListeners = new List<Action<ScenarioEvent>>();
	private static List<Action<ScenarioEvent>> mEndListeners = new List<Action<ScenarioEvent>>();
	private static List<Action<ScenarioUnlocked>> mLockListeners = new List<Action<ScenarioUnlocked>>();
	private static List<ScenarioCommandDelegate> mCommandListeners = new List<ScenarioCommandDelegate>();

	/// <summary>
	/// One array per script line: word 0 is the upper-cased key, and the rest are the value split
	/// on spaces and tabs, keeping their case.
	/// </summary>
	private static List<string[]> mSteps = new List<string[]>();
	/// <summary>
	/// Index of the next step to run; it is advanced before the step runs.
	/// </summary>
	private static int mStep;
	/// <summary>
	/// Events begun by BEGIN and not yet ended; END and EndScenario send each one to the end
	/// listeners and then clear the list.
	/// </summary>
	private static List<ScenarioEvent> mEvents = new List<ScenarioEvent>();
	/// <summary>
	/// Class name of the awaited trigger; null means Update may keep running steps.
	/// </summary>
	private static string mWaitTrigger;
	private static string mWaitValue;

	public static bool ScenarioActivated { get; private set; }
	public static bool ScenarioDisplayed { get; private set; }
	public static bool IsSkipping { get; private set; }

	/// <summary>
	/// True while a dialog waits for its continue click and the box has finished fading in.
	/// </summary>
	public static bool ScenarioCanContinue
	{
		get
		{
			ScenarioDisplay display = GetDisplay();
			return mWaitTrigger == typeof(ScenarioTrigger.NextButtonClicked).Name && display != null && display.CanClickToContinue();
		}
	}

	public static void RegisterBeginEvent(Action<ScenarioEvent> listener) { Register(mBeginListeners, listener); }
	public static void RegisterEndEvent(Action<ScenarioEvent> listener) { Register(mEndListeners, listener); }
	public static void RegisterLock(Action<ScenarioUnlocked> listener) { Register(mLockListeners, listener); }
	public static void RegisterCommand(ScenarioCommandDelegate listener) { Register(mCommandListeners, listener); }

	public static void UnregisterCommand(ScenarioCommandDelegate listener)
	{
		mCommandListeners.Remove(listener);
	}

	private static void Register<T>(List<T> listeners, T listener)
	{
		// Registering the same delegate twice has no effect, so a listener is never called twice
		// for one announcement.
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	/// <summary>
	/// The listeners of destroyed objects are dropped, so a scene change leaves none behind.
	/// </summary>
	private static T[] Alive<T>(List<T> listeners) where T : Delegate
	{
		// Unity's overloaded == reports a destroyed object as null. A listener whose Target is
		// such an object is removed, while a static method, whose Target is null, is kept.
		listeners.RemoveAll(IsDestroyed);
		return listeners.ToArray();
	}

	private static bool IsDestroyed(Delegate listener)
	{
		return listener.Target is UnityEngine.Object && (listener.Target as UnityEngine.Object) == null;
	}

	/// <summary>
	/// Starts the script of the level or tutorial id, if it has one and scenarios are enabled.
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		// The reset comes first, so a disabled or missing script leaves no scenario running from
		// the previous level.
		ResetScenario();
		if (ConfigSwitcher.IsScenarioDisabled)
		{
			return;
		}
		TextAsset script = AssetLoader.Load<TextAsset>("Scenarios/" + level);
		if (script == null)
		{
			return;
		}
		// Only value nodes become steps. The key is upper-cased, so keys are case-insensitive. For
		// example, "wait = LevelClicked 3" becomes {"WAIT","LevelClicked","3"}.
		foreach (Node node in ConfigManager.getConfig(script))
		{
			ValueNode line = node as ValueNode;
			if (line != null)
			{
				List<string> words = new List<string>();
				words.Add(line.name.ToUpper());
				words.AddRange(line.value.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
				mSteps.Add(words.ToArray());
			}
		}
		ScenarioActivated = true;
	}

	public static void ResetScenario()
	{
		mSteps.Clear();
		mStep = 0;
		mEvents.Clear();
		mWaitTrigger = null;
		ScenarioActivated = false;
		ScenarioDisplayed = false;
		IsSkipping = false;
		Alive(mBeginListeners);
		Alive(mEndListeners);
		Alive(mLockListeners);
		Alive(mCommandListeners);
	}

	/// <summary>
	/// Runs the script lines until one waits or the script ends.
	/// </summary>
	public static void Update()
	{
		// Every step that sets no wait runs within the same call. A waiting DIALOG or a WAIT stops
		// the loop until SendTrigger clears mWaitTrigger.
		while (ScenarioActivated && mWaitTrigger == null)
		{
			if (mStep >= mSteps.Count)
			{
				// Past the last step the scenario ends by itself, which also turns
				// ScenarioActivated off and stops further calls from doing anything.
				EndScenario();
				return;
			}
			RunStep(mSteps[mStep++]);
		}
	}

	public static void SendTrigger(ScenarioTrigger trigger)
	{
		// Classes are compared by simple name only, so the WAIT line's first word must match the
		// nested class name exactly, with the same case.
		if (ScenarioActivated && trigger.GetType().Name == mWaitTrigger && trigger.Match(mWaitValue))
		{
			mWaitTrigger = null;
		}
	}

	/// <summary>
	/// Ends the script at once; its remaining locks and commands still apply, so the game is left
	/// as the script would leave it.
	/// </summary>
	public static void SkipScenario()
	{
		if (!ScenarioActivated)
		{
			return;
		}
		// Listeners can read IsSkipping to tell replayed steps from normal ones while the rest of
		// the script runs.
		IsSkipping = true;
		while (mStep < mSteps.Count)
		{
			string[] step = mSteps[mStep++];
			// DIALOG, BEGIN, END, TOOLTIP and WAIT lines are passed over, so a skip shows nothing
			// and never waits.
			if (step[0] == "UNLOCK" || step[0] == "COMMAND" || step[0] == "HIDETOOLTIP")
			{
				RunStep(step);
			}
		}
		EndScenario();
		IsSkipping = false;
	}

	private static void EndScenario()
	{
		EndEvents();
		CloseDialog();
		mSteps.Clear();
		mWaitTrigger = null;
		ScenarioActivated = false;
	}

	private static ScenarioDisplay GetDisplay()
	{
		// The first ScenarioDisplay found in the scene is used. When there is none, dialogs only
		// set the flags.
		UnityEngine.Object[] displays = UnityEngine.Object.FindObjectsOfType(typeof(ScenarioDisplay));
		return displays.Length > 0 ? displays[0] as ScenarioDisplay : null;
	}

	private static void CloseDialog()
	{
		ScenarioDisplay display = GetDisplay();
		// The display is only asked to close when a dialog was shown; the flag is reset either
		// way.
		if (ScenarioDisplayed && display != null)
		{
			display.CloseDialog();
		}
		ScenarioDisplayed = false;
	}

	private static void EndEvents()
	{
		foreach (ScenarioEvent scenarioEvent in mEvents)
		{
			// Each ended event goes to every live end listener, in the order the events were
			// begun.
			foreach (Action<ScenarioEvent> listener in Alive(mEndListeners))
			{
				listener(scenarioEvent);
			}
		}
		mEvents.Clear();
	}

	private static void RunStep(string[] step)
	{
		switch (step[0])
		{
		case "DIALOG":
			// The flags may appear anywhere after the text id, because the whole line is searched
			// for them.
			bool wait = Array.IndexOf(step, "nowait") < 0;
			ScenarioDisplay display = GetDisplay();
			if (display != null)
			{
				// The character word is parsed ignoring case; a name that is not in
				// DialogCharacter makes Enum.Parse throw.
				display.SetText((DialogCharacter)Enum.Parse(typeof(DialogCharacter), step[1], true), step[2], wait, Array.IndexOf(step, "noskip") >= 0);
			}
			// This is set even when no display exists, so CloseDialog later treats a dialog as
			// open.
			ScenarioDisplayed = true;
			if (wait)
			{
				WaitFor(typeof(ScenarioTrigger.NextButtonClicked).Name, null);
			}
			break;
		case "CLOSEDIALOG":
			CloseDialog();
			break;
		case "BEGIN":
			// The animation type is always the last word, whatever the target kind. For example,
			// "BEGIN = button 5 2 A" gives Button(5, 2) with type A. That parse is case-sensitive.
			ScenarioEvent scenarioEvent = new ScenarioEvent(CreateTarget(step), (TutorialAnimationType)Enum.Parse(typeof(TutorialAnimationType), step[step.Length - 1]));
			mEvents.Add(scenarioEvent);
			foreach (Action<ScenarioEvent> listener in Alive(mBeginListeners))
			{
				listener(scenarioEvent);
			}
			break;
		case "END":
			EndEvents();
			break;
		case "UNLOCK":
			ScenarioUnlocked unlock = CreateUnlock(step);
			foreach (Action<ScenarioUnlocked> listener in Alive(mLockListeners))
			{
				listener(unlock);
			}
			break;
		case "COMMAND":
			SendCommand(new ScenarioCommand.Simple(step[1]));
			break;
		case "TOOLTIP":
			SendCommand(new ScenarioCommand.DisplayTooltip(int.Parse(step[1]), int.Parse(step[2])));
			break;
		case "HIDETOOLTIP":
			SendCommand(new ScenarioCommand.HideTooltip());
			break;
		case "WAIT":
			WaitFor(step[1], step.Length > 2 ? step[2] : null);
			break;
		default:
			// An unknown key is logged and skipped, and the script carries on with the next line.
			Debug.LogWarning("Unknown scenario line: " + step[0]);
			break;
		}
	}

	private static void WaitFor(string trigger, string value)
	{
		mWaitTrigger = trigger;
		mWaitValue = value;
	}

	private static void SendCommand(ScenarioCommand command)
	{
		foreach (ScenarioCommandDelegate listener in Alive(mCommandListeners))
		{
			listener(command);
		}
	}

	private static ScenarioAnimationTarget CreateTarget(string[] step)
	{
		// The kind word is matched ignoring case. Anything unrecognised, "misc" included, becomes
		// a Misc target named by the third word.
		switch (step[1].ToLower())
		{
		case "building": return new ScenarioAnimationTarget.Building(step[2]);
		case "button": return new ScenarioAnimationTarget.Button(int.Parse(step[2]), int.Parse(step[3]));
		case "buttonrange": return new ScenarioAnimationTarget.ButtonRange(int.Parse(step[2]), int.Parse(step[3]));
		case "hud": return new ScenarioAnimationTarget.HUD(step[2]);
		case "level": return new ScenarioAnimationTarget.Level(step[2]);
		default: return new ScenarioAnimationTarget.Misc(step[2]);
		}
	}

	private static ScenarioUnlocked CreateUnlock(string[] step)
	{
		// "none" and "everything" need no further word. Any unknown kind becomes Other with the
		// third word as its parameter.
		switch (step[1].ToLower())
		{
		case "none": return new ScenarioUnlocked.None();
		case "everything": return new ScenarioUnlocked.Everything();
		case "building": return new ScenarioUnlocked.Building(step[2]);
		case "level": return new ScenarioUnlocked.Level(step[2]);
		case "menu": return new ScenarioUnlocked.Menu(int.Parse(step[2]));
		case "menurange": return new ScenarioUnlocked.MenuRange(int.Parse(step[2]), int.Parse(step[3]));
		default: return new ScenarioUnlocked.Other(step[2]);
		}
	}
}
