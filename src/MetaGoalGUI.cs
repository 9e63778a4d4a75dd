/*
 * Shows the player's meta-goal village scene, where gold earned in levels unlocks building stages,
 * and plays an unlock animation when a new stage or the final piece has just been earned. Start
 * reads the episode save and the level parameters, picks the spot table for the selected content
 * (index 0 is the base game, 1 the DLC list), and builds sprites from per-spot stage counts in
 * InitSpriteArray. A small state machine driven from Update then runs the sequence: StateWait,
 * then StateProcessUnlock, then StateWaitForClickToContinueAfterUnlock, which loads the next scene
 * on click. If nothing was just unlocked, it goes to StateWaitForExit instead. The states share
 * the GUI's fields through the eh argument: mUnlockCount, lastUnlocked, the unlock flags, the
 * continue button and the unlocked and previous sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class MetaGoalGUI : MonoBehaviour
{
	/// <summary>
	/// State that does nothing; it is the initial mCurrentState, so the first ChangeState has a
	/// valid state to leave.
	/// </summary>
	private class StateNull : MetaGoalGUI.State
	{
		public StateNull()
		{
		}

		public void EnterState(MetaGoalGUI eh)
		{
		}

		public void Update(MetaGoalGUI eh)
		{
		}

		public void LeaveState(MetaGoalGUI eh)
		{
		}
	}

	/// <summary>
	/// Pause of WAIT_TIME_BEFORE_UNLOCK_PROCESS (0.5 s) after the scene starts, then hands over to
	/// StateProcessUnlock.
	/// </summary>
	private class StateWait : MetaGoalGUI.State
	{
		/// <summary>
		/// Each state instance owns its own Timer, so a new state object always starts counting
		/// from zero.
		/// </summary>
		private Timer stateTimer = new Timer();

		public StateWait()
		{
		}

		public void EnterState(MetaGoalGUI eh)
		{
			// Reset before start, so the timer counts from entry into this state.
			this.stateTimer.resetTime();
			this.stateTimer.startTime();
		}

		public void Update(MetaGoalGUI eh)
		{
			// The timer only advances when Update ticks it, so the time read next is the time
			// spent in this state.
			this.stateTimer.Update();
			if (this.stateTimer.getTime() > WAIT_TIME_BEFORE_UNLOCK_PROCESS)
			{
				eh.ChangeState(new MetaGoalGUI.StateProcessUnlock());
			}
		}

		public void LeaveState(MetaGoalGUI eh)
		{
		}
	}

	/// <summary>
	/// Plays the unlock animation for WAIT_TIME_DURING_UNLOCK_PROCESS (5 s). During the last
	/// UNLOCK_FADE_TIME it cross-fades the new stage in, then moves on to waiting for the continue
	/// button.
	/// </summary>
	private class StateProcessUnlock : MetaGoalGUI.State
	{
		private MetaGoalAnimation metaGoalAnimation;

		private Timer stateTimer = new Timer();

		public StateProcessUnlock()
		{
		}

		public void EnterState(MetaGoalGUI eh)
		{
			this.stateTimer.resetTime();
			this.stateTimer.startTime();
			// Looks the animation up by object name, so the scene must contain an object called
			// MetaGoalUnlockAnimation with a MetaGoalAnimation component.
			this.metaGoalAnimation = (GameObject.Find("MetaGoalUnlockAnimation").GetComponent<MetaGoalAnimation>());
			// The beetle is placed at the gold position of the unlock just earned.
			// ScarabAnimGoldPos has one entry per UnlockOrder entry (41) and ScarabAnimDLCGoldPos
			// one per UnlockOrderDLC1 entry (16).
			if (EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0)
			{
				if (eh.mGameFinishedUnlock)
				{
					// On the game-finished unlock the last entry is used, here index 40 at (633,
					// 65), so 50 px to the right gives (683, 65).
					this.metaGoalAnimation.SetCenterPosition(eh.ScarabAnimGoldPos[eh.ScarabAnimGoldPos.Count - 1] + new Vector2(50f, 0f));
				}
				else
				{
					// Otherwise the index is mUnlockCount - 1, the position of the latest gold.
					// For example, 3 unlocks use index 2, (334, 449), and the animation is centred
					// at (384, 449).
					this.metaGoalAnimation.SetCenterPosition(eh.ScarabAnimGoldPos[eh.mUnlockCount - 1] + new Vector2(50f, 0f));
				}
			}
			else
			{
				// Same choice as the base branch, made with a conditional on the DLC table. Game
				// finished gives index 15, (120, 134).
				this.metaGoalAnimation.SetCenterPosition(eh.ScarabAnimDLCGoldPos[eh.mGameFinishedUnlock ? eh.ScarabAnimDLCGoldPos.Count - 1 : eh.mUnlockCount - 1] + new Vector2(50f, 0f));
			}
			this.metaGoalAnimation.SetGlowSize(new Vector2(128f, 128f));
			this.metaGoalAnimation.StartAnimation();
			// 22 is SpotEnum.EggLeaving and 15 is SpotEnumDLC1.Step15, the spots InitSpriteArray
			// marks on the game-finished unlock; for those the animation's sprite is hidden.
			if (eh.lastUnlocked == 22 || eh.lastUnlocked == 15)
			{
				this.metaGoalAnimation.HideSprite();
			}
		}

		public void Update(MetaGoalGUI eh)
		{
			this.stateTimer.Update();
			// The timer is checked against the full duration first, so once 5 s pass the state
			// changes and the fade branch no longer runs.
			if (this.stateTimer.getTime() >= WAIT_TIME_DURING_UNLOCK_PROCESS)
			{
				eh.ChangeState(new MetaGoalGUI.StateWaitForClickToContinueAfterUnlock());
			}
			else if (this.stateTimer.getTime() >= WAIT_TIME_DURING_UNLOCK_PROCESS - UNLOCK_FADE_TIME)
			{
				// fadeOutAlpha runs from 1 down to 0 over the last UNLOCK_FADE_TIME seconds of the state.
				// At 4.5 s it is (5 - 4.5) / 1 = 0.5. The beetle fades out as the new stage fades
				// in and the previous stage fades out.
				float fadeOutAlpha = (WAIT_TIME_DURING_UNLOCK_PROCESS - this.stateTimer.getTime()) / UNLOCK_FADE_TIME;
				this.metaGoalAnimation.SetBeetleAlpha(fadeOutAlpha);
				eh.UpdateUnlockedSpriteAlpha(1f - fadeOutAlpha);
				// Called on every frame of the fade window, not just once.
				this.metaGoalAnimation.StopFairyDustEmission();
			}
		}

		public void LeaveState(MetaGoalGUI eh)
		{
		}
	}

	/// <summary>
	/// Base for the states that wait after an unlock. Subclasses override Condition, and once it
	/// holds Update loads the next scene. These states never call ChangeState themselves.
	/// </summary>
	private abstract class StateWaitForConditionAfterUnlock : MetaGoalGUI.State
	{
		protected StateWaitForConditionAfterUnlock()
		{
		}

		public virtual void EnterState(MetaGoalGUI eh)
		{
		}

		/// <summary>
		/// Default condition is always true, so a subclass that does not override it leaves as soon
		/// as Update runs.
		/// </summary>
		protected virtual bool Condition(MetaGoalGUI eh)
		{
			return true;
		}

		public virtual void Update(MetaGoalGUI eh)
		{
			if (this.Condition(eh))
			{
				// When gold was just unlocked, the scene to go back to is taken from the shared
				// ParamsObject: LevelLoader if that was the requested scene, otherwise the world
				// map.
				if (eh.LastLevelGoldJustUnlocked)
				{
					ParamsObject paramsObject = LoadLevelHelper.GetOrCreateParamObject();
					if (paramsObject.mSceneToLoad == "LevelLoader")
					{
						LoadLevelHelper.LoadLevel("LevelLoader", new List<LoadingScreenWaitableObject>(), true);
					}
					else
					{
						LoadLevelHelper.LoadWorldMap();
					}
				}
				else if (eh.mGameFinishedUnlock)
				{
					LoadLevelHelper.LoadWorldMap();
				}
			}
		}

		public virtual void LeaveState(MetaGoalGUI eh)
		{
		}
	}

	/// <summary>
	/// Waits for a left mouse press while showing a "click to continue" text that fades in.
	/// </summary>
	private class StateWaitForClickAfterUnlock : MetaGoalGUI.StateWaitForConditionAfterUnlock
	{
		private GameObject click;

		public StateWaitForClickAfterUnlock()
		{
		}

		public override void EnterState(MetaGoalGUI eh)
		{
			// The label is a new GameObject positioned directly in world units; y is negative, as
			// for the other labels built in this class.
			this.click = new GameObject("ClickToContinue");
			this.click.transform.position = new Vector3(512f, -546f, 0f);
			TextLabel textLabel = this.click.AddComponent<TextLabel>();
			string text = string.Empty;
			// The empty-string assignment above is replaced at once by the localized text.
			text = LocalizationManager.GetInstance().GetLocalizedText("CLICK_TO_CONTINUE").str;
			textLabel.text = text;
			textLabel.characterSize = 30;
			// The text is already localized, so the label is told not to look it up again.
			textLabel.textFromLocal = false;
			textLabel.textMeshPrefab = "Prefabs/MultiLineParagraphCenter";
			textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
			textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
			textLabel.color = GUIConstant.MY_CITY_ROCK_TEXT;
			textLabel.WrapText = false;
			textLabel.MaxWidth = 0f;
			// Recreate builds the text mesh, so textMesh must only be read after this call.
			textLabel.Recreate();
			GameObject labelObject = textLabel.textMesh.gameObject;
			float r = labelObject.renderer.material.color.r;
			float g = labelObject.renderer.material.color.g;
			float b = labelObject.renderer.material.color.b;
			// Starts the label fully transparent, keeping its RGB, so the tween below fades it in
			// from zero.
			labelObject.renderer.material.color = new Color(r, g, b, 0f);
			UnityTween unityTween = labelObject.AddComponent<UnityTween>();
			unityTween.alphas = new TweenAlphaObject[1];
			TweenAlphaObject tweenAlphaObject = new TweenAlphaObject();
			tweenAlphaObject.delay = 0f;
			tweenAlphaObject.ease = Ease.EaseInOutSine;
			tweenAlphaObject.totalTime = UNLOCK_FADE_TIME;
			// The alpha tween goes to 0.5 over UNLOCK_FADE_TIME (1 s) with no delay.
			tweenAlphaObject.tweenValue = 0.5f;
			unityTween.alphas[0] = tweenAlphaObject;
			unityTween.Start();
			base.EnterState(eh);
		}

		protected override bool Condition(MetaGoalGUI eh)
		{
			// True only on the frame the button goes down, so holding the button does not count
			// again.
			return Input.GetMouseButtonDown(0);
		}

		public override void LeaveState(MetaGoalGUI eh)
		{
			base.LeaveState(eh);
			// The text object belongs to this state and is destroyed when the state is left.
			Object.Destroy(this.click);
		}
	}

	/// <summary>
	/// Waits for the continue button created in CreateButton. The button starts disabled and is
	/// enabled here.
	/// </summary>
	private class StateWaitForClickToContinueAfterUnlock : MetaGoalGUI.StateWaitForConditionAfterUnlock
	{
		private bool clicked;

		public StateWaitForClickToContinueAfterUnlock()
		{
		}

		public override void EnterState(MetaGoalGUI eh)
		{
			eh.continueButton.SetEnabled(true);
			// Subscribes OnClicked to the button. The click sets a flag that Condition reads on
			// the next Update.
			eh.continueButton.OnButtonClicked += new Button.ButtonEmptyDelegate(this.OnClicked);
			base.EnterState(eh);
		}

		protected override bool Condition(MetaGoalGUI eh)
		{
			return this.clicked;
		}

		public override void LeaveState(MetaGoalGUI eh)
		{
			// Unsubscribes with a new delegate for the same instance and method. Delegate equality
			// compares target and method, so this removes the handler added in EnterState.
			eh.continueButton.OnButtonClicked -= new Button.ButtonEmptyDelegate(this.OnClicked);
		}

		private void OnClicked(Button button)
		{
			this.clicked = true;
		}
	}

	/// <summary>
	/// Leaves WAIT_TIME_AFTER_UNLOCK_PROCESS (2.5 s) after entry, without any input.
	/// </summary>
	private class StateWaitForExitAfterUnlock : MetaGoalGUI.StateWaitForConditionAfterUnlock
	{
		private Timer stateTimer = new Timer();

		public StateWaitForExitAfterUnlock()
		{
		}

		public override void EnterState(MetaGoalGUI eh)
		{
			this.stateTimer.resetTime();
			this.stateTimer.startTime();
			base.EnterState(eh);
		}

		protected override bool Condition(MetaGoalGUI eh)
		{
			return this.stateTimer.getTime() > WAIT_TIME_AFTER_UNLOCK_PROCESS;
		}

		public override void Update(MetaGoalGUI eh)
		{
			// The timer is advanced before the base Update checks Condition, so the elapsed time
			// is current for this frame.
			this.stateTimer.Update();
			base.Update(eh);
		}
	}

	/// <summary>
	/// Idle state used when nothing was just unlocked. It enables the continue button and, with
	/// cheats on, lets the arrow keys step the unlock count and rebuild the sprites.
	/// </summary>
	private class StateWaitForExit : MetaGoalGUI.State
	{
		public StateWaitForExit()
		{
		}

		public void EnterState(MetaGoalGUI eh)
		{
			eh.continueButton.SetEnabled(true);
			// Adds another MetaGoalBackButton component to the button object; CreateButton has
			// already added one.
			eh.continueButton.gameObject.AddComponent<MetaGoalBackButton>();
		}

		public void Update(MetaGoalGUI eh)
		{
			if (ConfigSwitcher.IsCheatEnabled)
			{
				if (Input.GetKeyDown(KeyCode.UpArrow))
				{
					// Up adds one to mUnlockCount. The unlocked sprites are freed and
					// InitSpriteArray rebuilds them from the new count.
					eh.ChangeUnlockCount(1);
					eh.ClearSprite();
					eh.InitSpriteArray();
				}
				else if (Input.GetKeyDown(KeyCode.DownArrow))
				{
					eh.ChangeUnlockCount(-1);
					eh.ClearSprite();
					eh.InitSpriteArray();
				}
			}
		}

		public void LeaveState(MetaGoalGUI eh)
		{
		}
	}

	/// <summary>
	/// Lifecycle contract for the states: ChangeState calls LeaveState on the old state and then
	/// EnterState on the new one, and MetaGoalGUI.Update calls Update on the current state once per
	/// frame.
	/// </summary>
	private interface State
	{
		void EnterState(MetaGoalGUI eh);

		void Update(MetaGoalGUI eh);

		void LeaveState(MetaGoalGUI eh);
	}

	/// <summary>
	/// Spot indices for the base game. Each value indexes the matching stage array in SpotsList[0]
	/// (23 arrays, 0 to 22), and InitSpriteArray uses them as stageCounts keys.
	/// </summary>
	private enum SpotEnum
	{
		None = -1,
		HouseA,
		HouseB,
		HouseC,
		HouseD,
		HouseE,
		HouseF,
		Telescope,
		Statue,
		Wall,
		BackHouse,
		Sanctuary,
		Road,
		Brouette,
		CristalEmbellishment,
		Quarry,
		Windmill,
		StatueDonut,
		Market,
		Sundial,
		Parameteor,
		WallPaint,
		SanctuaryBanner,
		EggLeaving,
		/// <summary>
		/// Maximum is an alias of EggLeaving (22), the last spot and the one set directly by the
		/// game-finished flag.
		/// </summary>
		Maximum = EggLeaving
	}

	/// <summary>
	/// Spot indices for the DLC list SpotsList[1], 16 steps from 0 to 15. Each step has one stage.
	/// </summary>
	private enum SpotEnumDLC1
	{
		None = -1,
		Step0,
		Step1,
		Step2,
		Step3,
		Step4,
		Step5,
		Step6,
		Step7,
		Step8,
		Step9,
		Step10,
		Step11,
		Step12,
		Step13,
		Step14,
		Step15,
		Maxiumum = Step15
	}

	/// <summary>
	/// One stage of a spot: its sprite name, position, depth and draw layer. A spot's array lists
	/// its stages in unlock order, and the last entry is also used as the locked preview.
	/// </summary>
	private class MetaGoalUnlock
	{
		public string mSpriteName;

		public Vector2 mPosition;

		public int mZIndex;

		public int mDrawLayer;

		public Vector2 mOffset;

		/// <summary>
		/// Short constructors chain to the full one with drawLayer 0 and offset (0, -64) as
		/// defaults.
		/// </summary>
		public MetaGoalUnlock(string spriteName, Vector2 position, int zIndex) : this(spriteName, position, zIndex, 0)
		{
		}

		public MetaGoalUnlock(string spriteName, Vector2 position, int zIndex, int drawLayer) : this(spriteName, position, zIndex, drawLayer, new Vector2(0f, -64f))
		{
		}

		public MetaGoalUnlock(string spriteName, Vector2 position, int zIndex, Vector2 offset) : this(spriteName, position, zIndex, 0, offset)
		{
		}

		public MetaGoalUnlock(string spriteName, Vector2 position, int zIndex, int drawLayer, Vector2 offset)
		{
			this.mSpriteName = spriteName;
			this.mPosition = position;
			// Depth is stored as -720 - zIndex, so a larger zIndex gives a more negative z. For
			// example, 5 becomes -725 and 22 becomes -742.
			this.mZIndex = 0 - 720 - zIndex;
			this.mDrawLayer = drawLayer;
			this.mOffset = offset;
		}

		public void ApplyOffset()
		{
		}
	}

	/// <summary>
	/// Time in StateWait before the unlock animation starts.
	/// </summary>
	private const float WAIT_TIME_BEFORE_UNLOCK_PROCESS = 0.5f;

	/// <summary>
	/// Total time of StateProcessUnlock; the last UNLOCK_FADE_TIME of it is the cross-fade.
	/// </summary>
	private const float WAIT_TIME_DURING_UNLOCK_PROCESS = 5f;

	/// <summary>
	/// Used both as the StateWaitForExitAfterUnlock delay and as the length of the second
	/// locked-sprite tween.
	/// </summary>
	private const float WAIT_TIME_AFTER_UNLOCK_PROCESS = 2.5f;

	private const float UNLOCK_FADE_TIME = 1f;

	/// <summary>
	/// Starts as StateNull so that Update and ChangeState never see a null state before Start runs.
	/// </summary>
	private MetaGoalGUI.State mCurrentState = new MetaGoalGUI.StateNull();

	/// <summary>
	/// Unlocked stage sprites that are not the one being animated; ClearSprite frees them.
	/// </summary>
	private HashSet<Sprite> mSprites = new HashSet<Sprite>();

	/// <summary>
	/// Locked preview sprites whose alpha is pulsed by StartLockedTween.
	/// </summary>
	private HashSet<Sprite> mLockedSprites = new HashSet<Sprite>();

	private Button continueButton;

	/// <summary>
	/// Beetle positions for the base game, indexed by the number of gold unlocks minus one; kept
	/// the same length as UnlockOrder (41).
	/// </summary>
	private readonly List<Vector2> ScarabAnimGoldPos = new List<Vector2>
	{
		new Vector2(383f, 313f),
		new Vector2(252f, 354f),
		new Vector2(334f, 449f),
		new Vector2(116f, 445f),
		new Vector2(266f, 566f),
		new Vector2(528f, 608f),
		new Vector2(723f, 371f),
		new Vector2(702f, 474f),
		new Vector2(520f, 380f),
		new Vector2(494f, 474f),
		new Vector2(702f, 474f),
		new Vector2(723f, 371f),
		new Vector2(415f, 388f),
		new Vector2(266f, 566f),
		new Vector2(116f, 445f),
		new Vector2(633f, 365f),
		new Vector2(252f, 354f),
		new Vector2(628f, 308f),
		new Vector2(383f, 313f),
		new Vector2(383f, 313f),
		new Vector2(550f, 394f),
		new Vector2(494f, 474f),
		new Vector2(252f, 354f),
		new Vector2(116f, 445f),
		new Vector2(276f, 240f),
		new Vector2(266f, 566f),
		new Vector2(723f, 371f),
		new Vector2(648f, 230f),
		new Vector2(500f, 300f),
		new Vector2(702f, 474f),
		new Vector2(702f, 474f),
		new Vector2(480f, 530f),
		new Vector2(723f, 371f),
		new Vector2(874f, 390f),
		new Vector2(266f, 566f),
		new Vector2(116f, 445f),
		new Vector2(830f, 186f),
		new Vector2(252f, 354f),
		new Vector2(383f, 313f),
		new Vector2(436f, 224f),
		new Vector2(633f, 65f)
	};

	/// <summary>
	/// Beetle positions for the DLC, indexed the same way as UnlockOrderDLC1 (16 entries).
	/// </summary>
	private readonly List<Vector2> ScarabAnimDLCGoldPos = new List<Vector2>
	{
		new Vector2(556f, 544f),
		new Vector2(489f, 512f),
		new Vector2(629f, 521f),
		new Vector2(564f, 479f),
		new Vector2(550f, 400f),
		new Vector2(580f, 593f),
		new Vector2(572f, 488f),
		new Vector2(542f, 384f),
		new Vector2(470f, 342f),
		new Vector2(366f, 305f),
		new Vector2(622f, 316f),
		new Vector2(544f, 330f),
		new Vector2(584f, 603f),
		new Vector2(402f, 519f),
		new Vector2(564f, 363f),
		new Vector2(120f, 134f)
	};

	/// <summary>
	/// Copied once from the episode save in Start, which then clears the saved flag so the
	/// animation plays only on the first visit.
	/// </summary>
	private bool LastLevelGoldJustUnlocked;

	/// <summary>
	/// True when the level parameters report the game finished, or in the DLC when its forcing
	/// condition in Start holds.
	/// </summary>
	private bool mGameFinishedUnlock;

	/// <summary>
	/// Stage tables per content index, chosen by SaveGameIndex in Start. Entry 0 holds one array
	/// per SpotEnum value; entry 1 holds one single-stage array per DLC step.
	/// </summary>
	private readonly List<List<MetaGoalGUI.MetaGoalUnlock[]>> SpotsList = new List<List<MetaGoalGUI.MetaGoalUnlock[]>>
	{
		new List<MetaGoalGUI.MetaGoalUnlock[]>
		{
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state50.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state1.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state19.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state20.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state39.ToString(), new Vector2(0f, 0f), 5)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state51.ToString(), new Vector2(0f, 0f), 3),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state2.ToString(), new Vector2(0f, 0f), 3),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state17.ToString(), new Vector2(0f, 0f), 3),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state23.ToString(), new Vector2(0f, 0f), 3),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state38.ToString(), new Vector2(0f, 0f), 3)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state52.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state4.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state15.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state24.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state36.ToString(), new Vector2(0f, 0f), 5)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state53.ToString(), new Vector2(0f, 0f), 6),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state5.ToString(), new Vector2(0f, 0f), 6),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state14.ToString(), new Vector2(0f, 0f), 6),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state26.ToString(), new Vector2(0f, 0f), 6),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state35.ToString(), new Vector2(0f, 0f), 6)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state54.ToString(), new Vector2(0f, 0f), 6),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state7.ToString(), new Vector2(0f, 0f), 6),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state12.ToString(), new Vector2(0f, 0f), 6),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state27.ToString(), new Vector2(0f, 0f), 6),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state33.ToString(), new Vector2(0f, 0f), 6)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state55.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state8.ToString(), new Vector2(0f, 0f), 6),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state11.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state30.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state31.ToString(), new Vector2(0f, 0f), 5)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state37.ToString(), new Vector2(0f, 0f), 5)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state57.ToString(), new Vector2(0f, 0f), 5),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state34.ToString(), new Vector2(0f, 0f), 5)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state58.ToString(), new Vector2(0f, 0f), 7)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state3.ToString(), new Vector2(0f, 0f), 5)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state9.ToString(), new Vector2(0f, 0f), 6)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state10.ToString(), new Vector2(0f, 0f), 4),
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state22.ToString(), new Vector2(0f, 0f), 4)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state13.ToString(), new Vector2(0f, 0f), 5)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state16.ToString(), new Vector2(0f, 0f), 6)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state18.ToString(), new Vector2(0f, 0f), 5)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state25.ToString(), new Vector2(0f, 0f), 2)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state28.ToString(), new Vector2(0f, 0f), 5)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_2.assets_state29.ToString(), new Vector2(0f, 0f), 5)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state32.ToString(), new Vector2(0f, 0f), 9)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_3.assets_state40.ToString(), new Vector2(0f, 0f), 4)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state6.ToString(), new Vector2(0f, 0f), 8)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state21.ToString(), new Vector2(0f, 0f), 7)
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock(SpriteSheet.metagoal_1.assets_state41.ToString(), new Vector2(0f, 0f), 5)
			}
		},
		new List<MetaGoalGUI.MetaGoalUnlock[]>
		{
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state1", new Vector2(0f, 0f), 10, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state2", new Vector2(0f, 0f), 11, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state3", new Vector2(0f, 0f), 9, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state4", new Vector2(0f, 0f), 7, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state5", new Vector2(0f, 0f), 8, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state6", new Vector2(0f, 0f), 12, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state7", new Vector2(0f, 0f), 13, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state8", new Vector2(0f, 0f), 14, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state9", new Vector2(0f, 0f), 15, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state10", new Vector2(0f, 0f), 16, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state11", new Vector2(0f, 0f), 17, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state12", new Vector2(0f, 0f), 18, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state13", new Vector2(0f, 0f), 19, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state14", new Vector2(0f, 0f), 20, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state15", new Vector2(0f, 0f), 21, new Vector2(0f, -56f))
			},
			new MetaGoalGUI.MetaGoalUnlock[]
			{
				new MetaGoalGUI.MetaGoalUnlock("constructionsteps_state16", new Vector2(0f, 0f), 22, new Vector2(0f, -56f))
			}
		}
	};

	/// <summary>
	/// The stage table for the selected content, set in Start before InitSpriteArray reads it.
	/// </summary>
	private List<MetaGoalGUI.MetaGoalUnlock[]> Spots = new List<MetaGoalGUI.MetaGoalUnlock[]>();

	/// <summary>
	/// Spots counted as having their first stage before any gold; InitSpriteArray gives each of
	/// them one stage up front. With the order below, HouseA reaches 1 + 4 = 5 stages, matching its
	/// 5-entry array.
	/// </summary>
	private readonly MetaGoalGUI.SpotEnum[] AlwaysVisibleIfNotReplaced = new MetaGoalGUI.SpotEnum[]
	{
		MetaGoalGUI.SpotEnum.HouseA,
		MetaGoalGUI.SpotEnum.HouseB,
		MetaGoalGUI.SpotEnum.HouseC,
		MetaGoalGUI.SpotEnum.HouseD,
		MetaGoalGUI.SpotEnum.HouseE,
		MetaGoalGUI.SpotEnum.HouseF,
		MetaGoalGUI.SpotEnum.Statue,
		MetaGoalGUI.SpotEnum.Wall,
	};

	/// <summary>
	/// The spot that each successive gold unlock advances, in order. A spot listed n times gains n
	/// stages, so the counts here plus AlwaysVisibleIfNotReplaced must not exceed each spot's array
	/// length in SpotsList[0].
	/// </summary>
	private readonly MetaGoalGUI.SpotEnum[] UnlockOrder = new MetaGoalGUI.SpotEnum[]
	{
		MetaGoalGUI.SpotEnum.HouseA,
		MetaGoalGUI.SpotEnum.HouseB,
		MetaGoalGUI.SpotEnum.Statue,
		MetaGoalGUI.SpotEnum.HouseC,
		MetaGoalGUI.SpotEnum.HouseD,
		MetaGoalGUI.SpotEnum.WallPaint,
		MetaGoalGUI.SpotEnum.HouseE,
		MetaGoalGUI.SpotEnum.HouseF,
		MetaGoalGUI.SpotEnum.Sanctuary,
		MetaGoalGUI.SpotEnum.Road,
		MetaGoalGUI.SpotEnum.HouseF,
		MetaGoalGUI.SpotEnum.HouseE,
		MetaGoalGUI.SpotEnum.Brouette,
		MetaGoalGUI.SpotEnum.HouseD,
		MetaGoalGUI.SpotEnum.HouseC,
		MetaGoalGUI.SpotEnum.CristalEmbellishment,
		MetaGoalGUI.SpotEnum.HouseB,
		MetaGoalGUI.SpotEnum.Quarry,
		MetaGoalGUI.SpotEnum.HouseA,
		MetaGoalGUI.SpotEnum.HouseA,
		MetaGoalGUI.SpotEnum.SanctuaryBanner,
		MetaGoalGUI.SpotEnum.Road,
		MetaGoalGUI.SpotEnum.HouseB,
		MetaGoalGUI.SpotEnum.HouseC,
		MetaGoalGUI.SpotEnum.Windmill,
		MetaGoalGUI.SpotEnum.HouseD,
		MetaGoalGUI.SpotEnum.HouseE,
		MetaGoalGUI.SpotEnum.StatueDonut,
		MetaGoalGUI.SpotEnum.Market,
		MetaGoalGUI.SpotEnum.HouseF,
		MetaGoalGUI.SpotEnum.HouseF,
		MetaGoalGUI.SpotEnum.Sundial,
		MetaGoalGUI.SpotEnum.HouseE,
		MetaGoalGUI.SpotEnum.BackHouse,
		MetaGoalGUI.SpotEnum.HouseD,
		MetaGoalGUI.SpotEnum.HouseC,
		MetaGoalGUI.SpotEnum.Telescope,
		MetaGoalGUI.SpotEnum.HouseB,
		MetaGoalGUI.SpotEnum.HouseA,
		MetaGoalGUI.SpotEnum.Parameteor,
		MetaGoalGUI.SpotEnum.EggLeaving
	};

	/// <summary>
	/// DLC unlock order: one step per gold, in step order.
	/// </summary>
	private readonly MetaGoalGUI.SpotEnumDLC1[] UnlockOrderDLC1 = new MetaGoalGUI.SpotEnumDLC1[]
	{
		MetaGoalGUI.SpotEnumDLC1.Step0,
		MetaGoalGUI.SpotEnumDLC1.Step1,
		MetaGoalGUI.SpotEnumDLC1.Step2,
		MetaGoalGUI.SpotEnumDLC1.Step3,
		MetaGoalGUI.SpotEnumDLC1.Step4,
		MetaGoalGUI.SpotEnumDLC1.Step5,
		MetaGoalGUI.SpotEnumDLC1.Step6,
		MetaGoalGUI.SpotEnumDLC1.Step7,
		MetaGoalGUI.SpotEnumDLC1.Step8,
		MetaGoalGUI.SpotEnumDLC1.Step9,
		MetaGoalGUI.SpotEnumDLC1.Step10,
		MetaGoalGUI.SpotEnumDLC1.Step11,
		MetaGoalGUI.SpotEnumDLC1.Step12,
		MetaGoalGUI.SpotEnumDLC1.Step13,
		MetaGoalGUI.SpotEnumDLC1.Step14,
		MetaGoalGUI.SpotEnumDLC1.Step15
	};

	/// <summary>
	/// Number of unlocks to show, capped in Start at the length of the active unlock order. The
	/// cheat keys can move it.
	/// </summary>
	private int mUnlockCount;

	private TextLabel mUnlockCountBottomLabel;

	private TextLabel mUnlockBarCountLabel;

	private TextLabel mUnlockCountTopLabel;

	private Sprite mPreviousSprite;

	private Sprite mUnlockedSprite;

	private int lastUnlocked;

	/// <summary>
	/// Calls LeaveState on the old state before EnterState on the new one, so a state can clean up
	/// before the next one reads shared fields.
	/// </summary>
	private void ChangeState(MetaGoalGUI.State newState)
	{
		if (this.mCurrentState != null)
		{
			this.mCurrentState.LeaveState(this);
		}
		this.mCurrentState = newState;
		if (this.mCurrentState != null)
		{
			this.mCurrentState.EnterState(this);
		}
	}

	/// <summary>
	/// Loads the background and foreground prefabs whose path ends with the content's
	/// SaveGameIndex. Both copies are named BackgroundScene3D.
	/// </summary>
	private void Awake()
	{
		GameObject.Instantiate(AssetLoader.Load<GameObject>("Prefabs/BackgroundMetaGoal" + EpisodesManager.Instance.SelectedContent.SaveGameIndex)).name = "BackgroundScene3D";
		GameObject.Instantiate(AssetLoader.Load<GameObject>("Prefabs/ForegroundMetaGoal" + EpisodesManager.Instance.SelectedContent.SaveGameIndex)).name = "BackgroundScene3D";
	}

	private void Start()
	{
		// The flag is read, cleared and saved straight away, so leaving the scene early still
		// counts the animation as consumed.
		this.LastLevelGoldJustUnlocked = SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelGoldJustUnlocked;
		SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelGoldJustUnlocked = false;
		SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
		ParamsObject paramsObject = LoadLevelHelper.GetOrCreateParamObject();
		this.mGameFinishedUnlock = paramsObject.mGameFinished;
		// In the DLC (index 1), a highest completed level of 15 or more forces the finish unlock
		// while the pyramid is not yet marked unlocked.
		if (EpisodesManager.Instance.SelectedContent.SaveGameIndex == 1 && ProgressManager.HighestLevelCompleted >= 15 && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked)
		{
			this.mGameFinishedUnlock = true;
		}
		this.Spots = this.SpotsList[EpisodesManager.Instance.SelectedContent.SaveGameIndex];
		if (EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0)
		{
			// Example: 50 gold in the base game gives min(50, 41) = 41 unlocks.
			this.mUnlockCount = Mathf.Min(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.GetGoldCount(), this.UnlockOrder.Length);
		}
		else
		{
			this.mUnlockCount = Mathf.Min(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.GetGoldCount(), this.UnlockOrderDLC1.Length);
		}
		// Sprites are built before PyramidAlreadyUnlocked is saved below. InitSpriteArray
		// therefore still sees the flag as false and selects spot 22 (or 15) as lastUnlocked for
		// the finish animation.
		this.InitSpriteArray();
		this.CreateGUI();
		// The animation runs for newly earned gold, or for a finish whose pyramid has not been
		// shown yet. Everything else goes to the idle exit state.
		if (this.LastLevelGoldJustUnlocked || (this.mGameFinishedUnlock && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked))
		{
			if (this.mGameFinishedUnlock)
			{
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked = true;
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
			}
			if (this.mUnlockedSprite != null)
			{
				// Hides the new stage so that StateProcessUnlock can fade it in.
				this.mUnlockedSprite.SetColor(new Color(0f, 0f, 0f, 0f));
			}
			this.ChangeState(new MetaGoalGUI.StateWait());
		}
		else
		{
			this.ChangeState(new MetaGoalGUI.StateWaitForExit());
		}
		// Sets every locked sprite to transparent before their pulse tweens are added.
		this.UpdatePulse(0f);
		this.StartLockedTween();
	}

	/// <summary>
	/// Rebuilds the stage sprites from mUnlockCount. It counts how many stages each spot has
	/// reached, then creates a locked preview for any spot not yet complete and a sprite for its
	/// current stage. The current stage of lastUnlocked is kept aside as mUnlockedSprite when an
	/// unlock is being shown.
	/// </summary>
	public void InitSpriteArray()
	{
		Dictionary<int, int> stageCounts = new Dictionary<int, int>();
		this.lastUnlocked = -1;
		if (EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0)
		{
			MetaGoalGUI.SpotEnum[] alwaysVisibleIfNotReplaced = this.AlwaysVisibleIfNotReplaced;
			for (int i = 0; i < alwaysVisibleIfNotReplaced.Length; i++)
			{
				MetaGoalGUI.SpotEnum spot = alwaysVisibleIfNotReplaced[i];
				if (!stageCounts.ContainsKey((int)spot))
				{
					stageCounts[(int)spot] = 0;
				}
				stageCounts[(int)spot]++;
			}
			int entryIndex = 0;
			MetaGoalGUI.SpotEnum[] unlockOrder = this.UnlockOrder;
			for (int i = 0; i < unlockOrder.Length; i++)
			{
				MetaGoalGUI.SpotEnum spot = unlockOrder[i];
				if (!stageCounts.ContainsKey((int)spot))
				{
					stageCounts[(int)spot] = 0;
				}
				// Only the first mUnlockCount entries of the order add a stage, but every entry
				// still gets a key. Spots not yet reached stay in stageCounts with 0, so they
				// still get their locked preview. lastUnlocked ends as the spot of entry
				// mUnlockCount-1.
				if (entryIndex < this.mUnlockCount)
				{
					this.lastUnlocked = (int)spot;
					stageCounts[(int)spot]++;
				}
				entryIndex++;
			}
			// Key 22 (EggLeaving) is overwritten here: it has 1 stage only when the game is
			// finished or the pyramid was already unlocked, whatever the order loop counted.
			stageCounts[22] = ((!this.mGameFinishedUnlock && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked) ? 0 : 1);
			if (this.mGameFinishedUnlock && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked)
			{
				// On a new finish, lastUnlocked is moved to spot 22 so that its sprite becomes the
				// animated one.
				this.lastUnlocked = 22;
			}
		}
		else
		{
			int entryIndex = 0;
			MetaGoalGUI.SpotEnumDLC1[] unlockOrderDLC = this.UnlockOrderDLC1;
			for (int i = 0; i < unlockOrderDLC.Length; i++)
			{
				MetaGoalGUI.SpotEnumDLC1 spot = unlockOrderDLC[i];
				if (!stageCounts.ContainsKey((int)spot))
				{
					stageCounts[(int)spot] = 0;
				}
				if (entryIndex < this.mUnlockCount)
				{
					this.lastUnlocked = (int)spot;
					stageCounts[(int)spot]++;
				}
				entryIndex++;
			}
			// Same rule for the DLC with step 15, the last step.
			stageCounts[15] = ((!this.mGameFinishedUnlock && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked) ? 0 : 1);
			if (this.mGameFinishedUnlock && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.PyramidAlreadyUnlocked)
			{
				this.lastUnlocked = 15;
			}
		}
		foreach (KeyValuePair<int, int> keyValuePair in stageCounts)
		{
			// A spot still short of its full stage count gets a preview of its final stage on an
			// odd draw layer (drawLayer * 2 + 1). Example: HouseA at 2 of 5 stages previews its
			// fifth stage.
			if (keyValuePair.Value < this.Spots[keyValuePair.Key].Length)
			{
				MetaGoalGUI.MetaGoalUnlock lockedStage = this.Spots[keyValuePair.Key][this.Spots[keyValuePair.Key].Length - 1];
				Sprite lockedSprite = SpriteSet.InstanciateSprite(lockedStage.mSpriteName);
				lockedSprite.SetPosition(lockedStage.mPosition);
				lockedSprite.SetZ((float)lockedStage.mZIndex);
				lockedSprite.SetDrawLayer(lockedStage.mDrawLayer * 2 + 1);
				// The preview named assets_state41 is created but kept hidden and left out of
				// mLockedSprites, so it is never pulsed or freed with them.
				if (lockedSprite.Name != "assets_state41")
				{
					lockedSprite.hidden = false;
					this.mLockedSprites.Add(lockedSprite);
				}
				else
				{
					lockedSprite.hidden = true;
				}
			}
			if (keyValuePair.Value > 0)
			{
				// The current stage is entry count - 1. For example, a count of 2 shows the second
				// stage on the even layer drawLayer * 2.
				MetaGoalGUI.MetaGoalUnlock currentStage = this.Spots[keyValuePair.Key][keyValuePair.Value - 1];
				Sprite currentSprite = SpriteSet.InstanciateSprite(currentStage.mSpriteName);
				currentSprite.hidden = false;
				currentSprite.SetPosition(currentStage.mPosition);
				currentSprite.SetZ((float)currentStage.mZIndex);
				currentSprite.SetDrawLayer(currentStage.mDrawLayer * 2);
				// The latest unlock is only singled out while an unlock is being shown. It is
				// moved to the odd layer and, when it replaces an earlier stage, that stage is
				// created as mPreviousSprite for the cross-fade.
				if (this.lastUnlocked == keyValuePair.Key && (this.LastLevelGoldJustUnlocked || this.mGameFinishedUnlock))
				{
					this.mUnlockedSprite = currentSprite;
					currentSprite.SetDrawLayer(currentStage.mDrawLayer * 2 + 1);
					if (keyValuePair.Value > 1)
					{
						MetaGoalGUI.MetaGoalUnlock previousStage = this.Spots[keyValuePair.Key][keyValuePair.Value - 2];
						this.mPreviousSprite = SpriteSet.InstanciateSprite(previousStage.mSpriteName);
						this.mPreviousSprite.hidden = false;
						this.mPreviousSprite.SetPosition(previousStage.mPosition);
						this.mPreviousSprite.SetZ((float)previousStage.mZIndex);
						this.mPreviousSprite.SetDrawLayer(previousStage.mDrawLayer * 2);
					}
				}
				else
				{
					// All other current stages go into mSprites, which ClearSprite frees.
					this.mSprites.Add(currentSprite);
				}
			}
		}
	}

	/// <summary>
	/// Both GUI parts use a zero offset, so the positions given in the helpers are final.
	/// </summary>
	private void CreateGUI()
	{
		Vector2 offset = Vector2.zero;
		this.CreateUnlockProgressLabel(offset);
		this.CreateButton(offset);
	}

	/// <summary>
	/// Builds the button caption from a localized string and its font size. textFromLocal is false
	/// because the text is already localized.
	/// </summary>
	private static Button.TextLabel CreateTextLabelForButton(StringSizePair locale)
	{
		return new Button.TextLabel
		{
			characterSize = locale.fontSize,
			text = locale.str,
			color = GUIConstant.RED_GOLD_TIME,
			font = AssetLoader.Load<Font>("GUI/LithosPro-Black"),
			material = AssetLoader.Load<Material>("GUI/RedLithosFontBlackPauseMenu"),
			position = new Vector2(0f, 0f),
			pressedPositionScale = 0.9f,
			pressedScale = 0.9f,
			textFromLocal = false
		};
	}

	/// <summary>
	/// Creates the continue button disabled; StateWaitForClickToContinueAfterUnlock or
	/// StateWaitForExit enable it later.
	/// </summary>
	private void CreateButton(Vector2 offset)
	{
		GameObject buttonObject = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
		buttonObject.name = "BackButton";
		this.continueButton = buttonObject.GetComponent<Button>();
		this.continueButton.Init(SpriteSheet.gui_mainmenu.button_main_medium_normal.ToString(), SpriteSheet.gui_mainmenu.button_main_medium_down.ToString(), SpriteSheet.gui_mainmenu.button_main_medium_rollover.ToString(), SpriteSheet.gui_mainmenu.button_main_medium_disable.ToString(), new Vector2(765f, 555f) + offset, string.Empty, 0, true, false, false, string.Empty, string.Empty, MetaGoalGUI.CreateTextLabelForButton(LocalizationManager.GetInstance().GetLocalizedText("CLICK_TO_CONTINUE_SHORT")));
		buttonObject.AddComponent<MetaGoalBackButton>();
		this.continueButton.SetEnabled(false);
	}

	private void CreateUnlockProgressLabel(Vector2 offset)
	{
		// Screen y is negated, so a positive offset.y moves the labels down in world space.
		Vector3 labelPosition = new Vector3(720f + offset.x, -586f - offset.y, 0f);
		GameObject totalLabelObject = new GameObject("UnlockTotalLabel");
		totalLabelObject.transform.position = labelPosition;
		this.mUnlockCountBottomLabel = totalLabelObject.AddComponent<TextLabel>();
		// The total is fixed text. The count label below shows mUnlockCount clamped to 0 to 40,
		// and the bar label sits between them.
		this.mUnlockCountBottomLabel.text = "   40";
		this.mUnlockCountBottomLabel.characterSize = 40;
		this.mUnlockCountBottomLabel.textFromLocal = false;
		this.mUnlockCountBottomLabel.textMeshPrefab = "Prefabs/ButtonText";
		this.mUnlockCountBottomLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		this.mUnlockCountBottomLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		this.mUnlockCountBottomLabel.color = GUIConstant.RED_CONTINUE;
		this.mUnlockCountBottomLabel.WrapText = true;
		this.mUnlockCountBottomLabel.MaxWidth = 20f;
		this.mUnlockCountBottomLabel.Recreate();
		Vector3 position = labelPosition + new Vector3(0f, 15f, 0f);
		// Update finds these labels by name to destroy them, so renaming one here means changing
		// it there too.
		GameObject topLabelObject = new GameObject("UnlockTopLabel Bar");
		topLabelObject.transform.position = position;
		this.mUnlockCountTopLabel = topLabelObject.AddComponent<TextLabel>();
		this.mUnlockCountTopLabel.text = Mathf.Clamp(this.mUnlockCount, 0, 40).ToString();
		this.mUnlockCountTopLabel.characterSize = 40;
		this.mUnlockCountTopLabel.textFromLocal = false;
		this.mUnlockCountTopLabel.textMeshPrefab = "Prefabs/ButtonText";
		this.mUnlockCountTopLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		this.mUnlockCountTopLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		this.mUnlockCountTopLabel.color = GUIConstant.RED_CONTINUE;
		this.mUnlockCountTopLabel.WrapText = false;
		this.mUnlockCountTopLabel.MaxWidth = 0f;
		this.mUnlockCountTopLabel.Recreate();
		GameObject barLabelObject = new GameObject("Unlock Bar");
		barLabelObject.transform.position = labelPosition + new Vector3(0f, 10f, 0f);
		this.mUnlockBarCountLabel = barLabelObject.AddComponent<TextLabel>();
		this.mUnlockBarCountLabel.text = "__";
		this.mUnlockBarCountLabel.characterSize = 40;
		this.mUnlockBarCountLabel.textFromLocal = false;
		this.mUnlockBarCountLabel.textMeshPrefab = "Prefabs/ButtonText";
		this.mUnlockBarCountLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		this.mUnlockBarCountLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		this.mUnlockBarCountLabel.color = GUIConstant.MY_CITY_ROCK_TEXT;
		this.mUnlockBarCountLabel.WrapText = false;
		this.mUnlockBarCountLabel.MaxWidth = 0f;
		this.mUnlockBarCountLabel.Recreate();
	}

	private void Update()
	{
		// The current state runs first each frame, then the cheat keys are checked.
		this.mCurrentState.Update(this);
		if (ConfigSwitcher.IsCheatEnabled)
		{
			// Q resets the count to zero, W adds one and E removes one. If the count changed, all
			// sprites and the progress labels are freed and rebuilt.
			int previousUnlockCount = this.mUnlockCount;
			if (Input.GetKeyDown(KeyCode.Q))
			{
				this.mUnlockCount = 0;
			}
			if (Input.GetKeyDown(KeyCode.W))
			{
				this.mUnlockCount++;
			}
			if (Input.GetKeyDown(KeyCode.E))
			{
				this.mUnlockCount--;
			}
			if (previousUnlockCount != this.mUnlockCount)
			{
				this.ClearSprite();
				foreach (Sprite lockedSprite in this.mLockedSprites)
				{
					lockedSprite.FreeSprite();
				}
				// Locked sprites are cleared here as well, because InitSpriteArray adds new
				// previews to this set.
				this.mLockedSprites.Clear();
				if (this.mUnlockedSprite != null)
				{
					this.mUnlockedSprite.FreeSprite();
				}
				this.mUnlockedSprite = null;
				if (this.mPreviousSprite != null)
				{
					this.mPreviousSprite.FreeSprite();
				}
				this.mPreviousSprite = null;
				this.InitSpriteArray();
				this.UpdatePulse(0f);
				this.StartLockedTween();
				// The old labels are destroyed by name before CreateUnlockProgressLabel makes new
				// ones with the same names.
				UnityEngine.Object.Destroy(GameObject.Find("UnlockTotalLabel"));
				UnityEngine.Object.Destroy(GameObject.Find("UnlockTopLabel Bar"));
				UnityEngine.Object.Destroy(GameObject.Find("Unlock Bar"));
				this.CreateUnlockProgressLabel(Vector2.zero);
			}
		}
	}

	/// <summary>
	/// Only changes the count; the caller must rebuild the sprites, as StateWaitForExit does.
	/// </summary>
	public void ChangeUnlockCount(int variation)
	{
		this.mUnlockCount += variation;
	}

	/// <summary>
	/// Frees only the sprites in mSprites; the locked, unlocked and previous sprites are not
	/// touched.
	/// </summary>
	public void ClearSprite()
	{
		foreach (Sprite sprite in this.mSprites)
		{
			sprite.FreeSprite();
		}
		this.mSprites.Clear();
	}

	/// <summary>
	/// Returns the unlocked sprite's centre shifted 50 px right, the same shift used for the
	/// animation position, or (512, 512) when there is none.
	/// </summary>
	public Vector2 GetUnlockedSpriteCenterPosition()
	{
		if (this.mUnlockedSprite != null)
		{
			return this.mUnlockedSprite.GetCenterPosition() + new Vector2(50f, 0f);
		}
		return new Vector2(512f, 512f);
	}

	private Vector2 GetUnlockedSpriteSize()
	{
		if (this.mUnlockedSprite != null)
		{
			return new Vector2(this.mUnlockedSprite.width, this.mUnlockedSprite.height);
		}
		return new Vector2(128f, 128f);
	}

	/// <summary>
	/// Cross-fades the two stages: at percent 0.3 the previous stage has alpha 0.7 and the new
	/// stage 0.3. Either sprite may be null, for example a first-stage unlock that has no previous
	/// stage.
	/// </summary>
	public void UpdateUnlockedSpriteAlpha(float percent)
	{
		if (this.mPreviousSprite != null)
		{
			this.mPreviousSprite.SetColor(new Color(0f, 0f, 0f, 1f - percent));
		}
		if (this.mUnlockedSprite != null)
		{
			this.mUnlockedSprite.SetColor(new Color(0f, 0f, 0f, percent));
		}
	}

	/// <summary>
	/// Sets all locked previews to fully transparent black.
	/// </summary>
	public void UpdatePulse(float percent)
	{
		Color newColor = new Color(0f, 0f, 0f, 0f);
		foreach (Sprite lockedSprite in this.mLockedSprites)
		{
			lockedSprite.SetColor(newColor);
		}
	}

	/// <summary>
	/// Gives each locked preview a looping pair of alpha tweens: the first has delay 2 s, length 2
	/// s and target 0.2; the second has delay 4 s, length 2.5 s and target 0.
	/// </summary>
	public void StartLockedTween()
	{
		foreach (Sprite lockedSprite in this.mLockedSprites)
		{
			UnityTween unityTween = lockedSprite.GetGameObject().AddComponent<UnityTween>();
			unityTween.spriteAlphas = new TweenSpriteAlphaObject[2];
			TweenSpriteAlphaObject tweenSpriteAlphaObject = new TweenSpriteAlphaObject(lockedSprite);
			tweenSpriteAlphaObject.delay = 2f;
			tweenSpriteAlphaObject.ease = Ease.EaseInOutSine;
			tweenSpriteAlphaObject.totalTime = 2f;
			tweenSpriteAlphaObject.tweenValue = 0.2f;
			unityTween.spriteAlphas[0] = tweenSpriteAlphaObject;
			tweenSpriteAlphaObject = new TweenSpriteAlphaObject(lockedSprite);
			tweenSpriteAlphaObject.delay = 4f;
			tweenSpriteAlphaObject.ease = Ease.EaseInOutSine;
			tweenSpriteAlphaObject.totalTime = WAIT_TIME_AFTER_UNLOCK_PROCESS;
			tweenSpriteAlphaObject.tweenValue = 0f;
			unityTween.spriteAlphas[1] = tweenSpriteAlphaObject;
			// loopArray is set so the pair repeats.
			unityTween.loopArray = true;
			unityTween.Start();
		}
	}
}
