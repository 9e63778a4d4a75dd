/*
 * Builds and runs a world map menu that scrolls sideways. Awake finds the cameras and buttons,
 * optionally syncs level data from SVN, and places one radio button for each playable level and
 * cinematic using positions read from config text assets. It also builds the bottom info bar's
 * sprites and text meshes, loads each level's gold time, and sets up the edge arrows. Clicking a
 * level or cinematic calls OnLevelClicked or OnCinematicClicked, which switch the panels and
 * format the times. Start registers the scenario callbacks, restores the selected level and
 * centres the menu camera. FixedUpdate then advances the scenario, scrolls the camera from the
 * mouse position when no scenario is active, and pulses the arrows; scrolling, arrows and
 * background prefabs exist only when SaveGameIndex is 0.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class WorldMapGUI : MonoBehaviour
{
	/// <summary>
	/// Start reads this field and levelToSelect: when it equals 101, the button for level
	/// levelToSelect is selected after the default selection.
	/// </summary>
	public int scenarioLevel = -1;
	public	int levelToSelect = -1;

	/// <summary>
	/// Awake sets this to false and the end of Start sets it to true, so it reports whether both
	/// setup passes have finished.
	/// </summary>
	public static bool IsLoaded { get; private set; }

	#region attributes
	public const int SECOND_MAP_UNLOCK_LEVEL = 16;
	public const int TIME_BEFORE_TRAVEL = 1;
	/// <summary>
	/// Gold time in seconds for each level, indexed by level number after the episode shift in
	/// GetLevelData (for example 5 becomes 48 when SaveGameIndex is 1). OnLevelClicked clamps its
	/// read index to the last slot, which is 68.
	/// </summary>
	private int[] mGoldTime = new int[69];
	/// <summary>
	/// getConfig waits on this download before parsing its text.
	/// </summary>
	private WWW www;
	/// <summary>
	/// The level last passed through GetLevelData, already shifted. getConfig writes into this slot
	/// when its download finishes, so it uses whatever value the field holds at that moment.
	/// </summary>
	private int mCurrentLevel;
	/// <summary>
	/// Cap on the menu camera's scrolling speed, in world units per second. Near the screen edge
	/// the eased zone ratio scales this cap.
	/// </summary>
	private readonly float mScrollingMaxSpeed = 700f;
	/// <summary>
	/// This amount is added to the target speed once per FixedUpdate step, not scaled by time; the
	/// Lerp in UpdatePCScrollingMap then smooths it.
	/// </summary>
	private readonly float mScrollingAccel = 250f;
	/// <summary>
	/// This exceeds the 700 maximum speed, so once the mouse leaves an edge zone the target speed
	/// drops to zero in a single step, and only the Lerp spreads out the slowdown.
	/// </summary>
	private readonly float mScrollingDecel = 2000f;
	/// <summary>
	/// Fraction of the screen width at each side that triggers scrolling: normalized x of 0.3 or
	/// less scrolls left, and 0.7 or more scrolls right.
	/// </summary>
	private readonly float mScrollingZoneRatio = 0.3f;
	/// <summary>
	/// Multiplies the acceleration when the mouse pushes against the current direction, so 250
	/// becomes 450 and reversing takes hold faster.
	/// </summary>
	private readonly float mScrollingReverseAccelRatio = 1.8f;
	/// <summary>
	/// Lower bound on the slowdown near the map border, so the camera still creeps up to minPosX or
	/// maxPosX instead of stopping short.
	/// </summary>
	private readonly float mScrollingSpeedMinRatio = 0.01f;
	/// <summary>
	/// Within this distance of either limit, the camera's movement is scaled down linearly toward
	/// the border.
	/// </summary>
	private readonly float mScrollingMapBorderZone = 350f;
	/// <summary>
	/// Limits for the menu camera's x position. Awake shifts both by 0.5 under Direct3D, and Start
	/// clamps its initial centring to them.
	/// </summary>
	private float maxPosX = 2560f;
	private float minPosX = 512f;
	private const float IOSScrollFactor = 0.75f;
	/// <summary>
	/// ParseConfig adds this to every configured button position, so POINTX 300 and POINTY 200
	/// become (260, 150).
	/// </summary>
	private Vector2 mDefaultButtonOffset = new Vector2(-40, -50);
	/// <summary>
	/// Maps a level ID string to a button position. Awake falls back to the extra grid below for
	/// any level without an entry here.
	/// </summary>
	private Hashtable mLevelPositions = new Hashtable();
	/// <summary>
	/// Together with the Y field, the next fallback slot for a level with no configured position. Y
	/// runs 62, 162 and so on to 562, six slots per column, and then x moves 100 to the right and y
	/// resets to 62.
	/// </summary>
	private int mExtraLevelPositionX = 100;
	private int mExtraLevelPositionY = 62;
	/// <summary>
	/// Maps a cinematic number string to its button position. Awake unboxes each entry directly, so
	/// every cinematic up to HighestCinematicPlayable needs one, because unboxing a missing (null)
	/// entry throws.
	/// </summary>
	private Hashtable mCinematicsPositions = new Hashtable();

	#region sprites
	/// <summary>
	/// The click handlers show either one of the two time panels (record or no record) or the
	/// cinematic panel.
	/// </summary>
	private Sprite mNoRecordPanel;
	private Sprite mRecordPanel;
	private Sprite mCinematicPanel;
	/// <summary>
	/// Both arrows are created only when SaveGameIndex is 0 and stay null otherwise; UpdateArrows
	/// uses the same check before touching them.
	/// </summary>
	private Sprite LeftArrow;
	private Sprite RightArrow;
	#endregion

	#region TextMesh
	private TextMesh mLevelText;
	private TextMesh mGoldTimeLabelText;
	private TextMesh mBestTimeLabelText;
	private TextMesh mCinematicText;
	private TextMesh mGoldTimeText;
	private TextMesh mBestTimeText;
	#endregion
	/// <summary>
	/// Signed camera speed: negative scrolls left and positive scrolls right. The camera-limit
	/// clamp resets it to zero.
	/// </summary>
	private float mCurrentScrollingSpeed;
	/// <summary>
	/// Height of the bottom bar as a fraction of the 728-unit map height. A mouse at or below this
	/// normalized height does not scroll; for example, a 73-unit bar gives about 0.1.
	/// </summary>
	private float mBottomZoneRatio;
	/// <summary>
	/// Set true when the camera moved more than 0.05 units in the last step. UpdateArrows reads it
	/// to decide whether to pulse an arrow.
	/// </summary>
	private bool scrolling = false;

	/// <summary>
	/// Arrows rest at startScale, and each pulse grows them to endScale and back again.
	/// </summary>
	private Vector3 startScale = new Vector3(0.75f, 0.75f, 0.75f);
	
	private Vector3 endScale = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// This scale tween is a separate UnityTween component from the alpha tween that InitArrowTween
	/// adds. An empty scales array means it is idle.
	/// </summary>
	private UnityTween leftScaleTweenComponent;

	private UnityTween rightScaleTweenComponent;

	/// <summary>
	/// Buttons use this camera for input, and the scrolling code uses it to convert the mouse
	/// position to world space.
	/// </summary>
	private GameObject autoAdjustingCameraObj;

	/// <summary>
	/// This is the camera that actually scrolls and is clamped between minPosX and maxPosX.
	/// </summary>
	private GameObject autoAdjustingCameraMenuObj;

	/// <summary>
	/// Awake chooses between two sets of button objects by screen ratio, 4:3 or any other.
	/// </summary>
	private GameObject playButtonObj;

	private GameObject myCityButtonObj;

	private GameObject goToLevelButtonObj;
	#endregion

	#region worldmap region

	/// <summary>
	/// Plays one pulse: the arrow scales from startScale up to endScale over 0.2 s, then back over
	/// 0.2 s after a 0.2 s delay, and finally endDelegate runs. A non-empty scales array works as a
	/// busy flag, so the per-step calls from UpdateArrows do not restart a pulse that is already
	/// running.
	/// </summary>
	private void StartScale(Sprite sprite, UnityTween scaleTween, BaseTweenObject.TweenCompleteDelegate endDelegate)
	{
		UnityTween localScaleTween = scaleTween;
		if (localScaleTween.scales.Length > 0) {
			return;
		}
		// Resets the scale so every pulse starts from the same size, whatever state StopScale or
		// an earlier pulse left behind.
		sprite.GetGameObject().transform.localScale = startScale;
		sprite.Transform();
		float halfTime = 0.2f;
		localScaleTween.scales = new TweenScaleObject[2];
		TweenScaleObject tweenScaleObject = new TweenScaleObject();
		tweenScaleObject.delay = 0f;
		tweenScaleObject.ease = Ease.EaseOutSine;
		tweenScaleObject.totalTime = halfTime;
		tweenScaleObject.tweenValue = endScale;
		tweenScaleObject.tweenUpdateDelegate = new BaseTweenObject.TweenUpdateDelegate(sprite.Transform);
		localScaleTween.scales[0] = tweenScaleObject;
		tweenScaleObject = new TweenScaleObject();
		tweenScaleObject.delay = halfTime;
		tweenScaleObject.ease = Ease.EaseOutSine;
		tweenScaleObject.totalTime = halfTime;
		tweenScaleObject.tweenValue = startScale;
		tweenScaleObject.tweenUpdateDelegate = new BaseTweenObject.TweenUpdateDelegate(sprite.Transform);
		// Only the second step carries the completion delegate, so the delegate runs after the
		// whole grow-and-shrink pulse.
		tweenScaleObject.tweenCompleteDelegate = endDelegate;
		localScaleTween.scales[1] = tweenScaleObject;
		localScaleTween.Start();
	}

	private void LeftArrowEnded()
	{
		// Runs when the left pulse completes; StopScale empties the scales array so the next
		// StartScale can build a new pulse.
		StopScale(LeftArrow, leftScaleTweenComponent);
	}
	
	private void RightArrowEnded()
	{
		StopScale(RightArrow, rightScaleTweenComponent);
	}

	/// <summary>
	/// Returns early when already idle. Otherwise it resets the scale and restarts the tween with
	/// an empty scales array, and that empty array is the state StartScale checks before it builds
	/// another pulse.
	/// </summary>
	private void StopScale(Sprite sprite, UnityTween scaleTween)
	{
		UnityTween localScaleTween = scaleTween;
		if (localScaleTween.scales.Length == 0) {
			return;
		}
		sprite.GetGameObject().transform.localScale = startScale;
		sprite.Transform();
		localScaleTween.scales = new TweenScaleObject[0];
		localScaleTween.Start();
	}

	/// <summary>
	/// Adds a separate looping alpha tween to the arrow: it fades to 0.6 over 0.5 s, then to 0.4
	/// after a 0.5 s delay. Because it is its own component, it runs independently of the scale
	/// pulse.
	/// </summary>
	private void InitArrowTween(Sprite sprite)
	{
		UnityTween localScaleTween = sprite.GetGameObject().AddComponent<UnityTween>();
		localScaleTween.loopArray = true;
		float halfTime = 0.5f;
		
		localScaleTween.spriteAlphas = new TweenSpriteAlphaObject[2];
		
		TweenSpriteAlphaObject tweenAlphaObject = new TweenSpriteAlphaObject(sprite);
		tweenAlphaObject.delay = 0f;
		tweenAlphaObject.ease = Ease.EaseOutSine;
		tweenAlphaObject.totalTime = halfTime;
		tweenAlphaObject.tweenValue = 0.6f;
		localScaleTween.spriteAlphas[0] = tweenAlphaObject;
		
		tweenAlphaObject = new TweenSpriteAlphaObject(sprite);
		tweenAlphaObject.delay = halfTime;
		tweenAlphaObject.ease = Ease.EaseInSine;
		tweenAlphaObject.totalTime = halfTime;
		tweenAlphaObject.tweenValue = 0.4f;
		localScaleTween.spriteAlphas[1] = tweenAlphaObject;
	}

	private void InitArrow()
	{
		if (EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0) {
			LeftArrow = SpriteSet.InstanciateSprite(SpriteSheet.gui_worldmap.bar_map_left_arrow);
			// For the 3:2 ratio the left arrow sits at x 32 and the right arrow's right edge at
			// 960; for other ratios they sit at 0 and 1024.
			LeftArrow.SetPosition(new Vector2((PlatformConfig.Ratio != PlatformConfig.PlatformRatio._3_2) ? 0 : 32, 300f));
			LeftArrow.SetZ(-720f);
			LeftArrow.SetDrawLayer(0);
			RightArrow = SpriteSet.InstanciateSprite(SpriteSheet.gui_worldmap.bar_map_right_arrow);
			RightArrow.SetPosition(new Vector2(((PlatformConfig.Ratio != PlatformConfig.PlatformRatio._3_2) ? 1024 : 960) - RightArrow.width, 300f));
			RightArrow.SetZ(-720f);
			RightArrow.SetDrawLayer(0);
			LeftArrow.GetGameObject().transform.localScale = startScale;
			RightArrow.GetGameObject().transform.localScale = startScale;
			LeftArrow.Transform();
			RightArrow.Transform();
			InitArrowTween(LeftArrow);
			InitArrowTween(RightArrow);
			// These components start with empty scales arrays, which StartScale treats as idle.
			leftScaleTweenComponent = LeftArrow.GetGameObject().AddComponent<UnityTween>();
			leftScaleTweenComponent.loopArray = true;
			rightScaleTweenComponent = RightArrow.GetGameObject().AddComponent<UnityTween>();
			rightScaleTweenComponent.loopArray = true;
		}
	}

	/// <summary>
	/// While the map is scrolling, pulses the arrow on the side the speed points to. If the speed
	/// is zero while scrolling is still true, the right arrow is the one pulsed. Each arrow is
	/// hidden within 20 units of its camera limit or while a scenario is active; FixedUpdate calls
	/// this even during scenarios, so the arrows stay hidden then.
	/// </summary>
	private void UpdateArrows()
	{
		if (EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0) {
			if (scrolling) {
				if (mCurrentScrollingSpeed < 0) {
					StartScale(LeftArrow, leftScaleTweenComponent, LeftArrowEnded);
				} else {
					StartScale(RightArrow, rightScaleTweenComponent, RightArrowEnded);
				}
			}
			GameObject camObj = GameObject.Find("AutoAdjustingCamera_menu");
			Camera camera = camObj.camera;
			LeftArrow.hidden = camera.transform.position.x <= minPosX + 20f || ScenarioManager.ScenarioActivated;
			RightArrow.hidden = camera.transform.position.x >= maxPosX - 20f || ScenarioManager.ScenarioActivated;
		}
	}

	/// <summary>
	/// Setup order matters: button positions must be parsed before the buttons are created, and the
	/// bottom bar sprite must exist before mBottomZoneRatio is derived.
	/// </summary>
	private void Awake()
	{
		// Under Direct3D both camera limits are shifted by half a unit.
		if (GraphicUtils.IsDirect3D) {
			maxPosX += 0.5f;
			minPosX += 0.5f;
		}
		autoAdjustingCameraObj = GameObject.Find("AutoAdjustingCamera");
		autoAdjustingCameraMenuObj = GameObject.Find("AutoAdjustingCamera_menu");
		if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._4_3) {
			playButtonObj = GameObject.Find("PlayiPad");
			myCityButtonObj = GameObject.Find("MyCityiPad");
			goToLevelButtonObj = GameObject.Find("GoToLevelButtoniPad");
		} else {
			playButtonObj = GameObject.Find("PlayiPhone");
			myCityButtonObj = GameObject.Find("MyCityiPhone");
			goToLevelButtonObj = GameObject.Find("GoToLevelButtoniPhone");
		}
		playButtonObj.GetComponent<Button>().cameraOverride = autoAdjustingCameraObj.camera;
		myCityButtonObj.GetComponent<Button>().cameraOverride = autoAdjustingCameraObj.camera;
		goToLevelButtonObj.GetComponent<Button>().cameraOverride = autoAdjustingCameraObj.camera;

		// When the SVN switch is on and there is no SVN folder in the working directory, the data
		// is checked out and a failure quits the application; if the folder exists, it is updated
		// and a failure is only logged.
		if (ConfigSwitcher.IsLoadFromSVN)
		{
			string currentDirectory = System.Environment.CurrentDirectory + "/SVN";
			string errorLog = string.Empty;
			// First load? then we checkout the repository and get the levels from it
			if (!Directory.Exists(currentDirectory))
			{
				if (!SVNUtils.CheckoutSvnDatas(out errorLog))
				{
					if (errorLog != null)
						Debug.LogError(errorLog);
					Debug.LogError("Unable to retrieve levels data from SVN (" + errorLog + ")");
					Application.Quit();
				}				
			}
			else
			{
				if (!SVNUtils.UpdateSvnDatas(out errorLog))
				{
					if (errorLog != null)
						Debug.LogError(errorLog);
					Debug.LogError("Unable to update levels data (" + errorLog + ")");
				}				
			}
		}

		ScenarioManager.ResetScenario();
		// Stays false until the end of Start.
		IsLoaded = false;
		InitButtonPositions();
		//Load all buttons
		Transform radioButtonAndFriends = GameObject.Find("RadioButtonsAndFriends").transform;
		// Creates one button for each level from 1 to HighestLevelPlayable. Start and the scenario
		// handlers later find these buttons with GameObject.Find("LevelButton" + number).
		for (int i = 1; i <= ProgressManager.HighestLevelPlayable; ++i) {
			
			Vector2 buttonPosition;
			string key = i.ToString();
			if (mLevelPositions.Contains(key))
			{
				buttonPosition = (Vector2)mLevelPositions[key];
			}
			else
			{
				// Unconfigured levels fill a grid: the first goes at (100, 62), the next at (100,
				// 162), and the seventh at (200, 62).
				buttonPosition = new Vector2(mExtraLevelPositionX, mExtraLevelPositionY);
				mExtraLevelPositionY += 100;
				if (mExtraLevelPositionY > 615)
				{
					mExtraLevelPositionX += 100;
					mExtraLevelPositionY = 62;
				}
			}
			LevelRadioButton.CreateLoadLevelButton(i, buttonPosition, radioButtonAndFriends, OnLevelClicked);
		}
		
		// Cinematic buttons are parented under the same object as the level buttons, so
		// UpdateLayerInfo and the lock handler reach both sets.
		if (!ConfigSwitcher.IsCinematicDisabled) {
			for (int i = 1; i <= ProgressManager.CurrentProgress.HighestCinematicPlayable; ++i) {
				GameObject cinematicRadioButton = CinematicRadioButton.CreateLoadLevelButton (i, OnCinematicClicked);
				cinematicRadioButton.transform.parent = radioButtonAndFriends;
				RadioButton radioComp = cinematicRadioButton.GetComponent<RadioButton> ();
				radioComp.Init (radioComp.NormalSpriteName, radioComp.DownSpriteName, (Vector2)mCinematicsPositions[i.ToString()], radioComp.mHasResourcePopup);
			}
		}

		// Both offsets are zero, so every bar, panel and text position below is used exactly as
		// written.
		float verticalOffset = 0;
		float horizontalOffset = 0;
		Sprite temp = SpriteSet.InstanciateSprite(SpriteSheet.gui_worldmap.bar_map_bottom);
		temp.SetPosition(new Vector2(0 + horizontalOffset, 679 + verticalOffset));
		temp.SetZ(-720);
		temp.SetDrawLayer(0);

		float firstPartWidth = temp.width;
		// The bar's height over the 728-unit map height sets the mouse dead zone at the bottom of
		// the screen that UpdatePCScrollingMap ignores.
		mBottomZoneRatio = temp.height / 728f;

		temp = SpriteSet.InstanciateSprite(SpriteSheet.gui_worldmap.bar_map_bottom_02);
		// The second bar piece starts where the first piece's width ends, which makes one
		// continuous bar.
		temp.SetPosition(new Vector2(horizontalOffset + firstPartWidth, 679 + verticalOffset));
		temp.SetZ(-720);
		temp.SetDrawLayer(0);
		
		mNoRecordPanel = SpriteSet.InstanciateSprite(SpriteSheet.gui_worldmap.bar_map_noamber_box);
		mNoRecordPanel.SetPosition(484.5f - horizontalOffset, 665 + verticalOffset);
		// Draw layer 10 puts the panels above the bar, which uses layer 0.
		mNoRecordPanel.SetDrawLayer(10);
		mNoRecordPanel.SetZ(-720);
		
		mRecordPanel = SpriteSet.InstanciateSprite(SpriteSheet.gui_worldmap.bar_map_amber_box);
		mRecordPanel.SetPosition(476.0f - horizontalOffset, 665 + verticalOffset);
		mRecordPanel.SetDrawLayer(10);
		mRecordPanel.SetZ(-720);
		
		mCinematicPanel = SpriteSet.InstanciateSprite(SpriteSheet.gui_worldmap.bar_map_cinematic_box);
		mCinematicPanel.SetPosition(476.0f - horizontalOffset, 665 + verticalOffset);
		mCinematicPanel.SetDrawLayer(10);
		mCinematicPanel.SetZ(-720);
		
		InitText(horizontalOffset, verticalOffset);

		// GoldTimeParsing
		List<int> wmGoldList = new List<int>();
		// WorldMapConfigs holds one integer per line and blank lines are dropped. int.Parse throws
		// on any other line, and line n gives the gold time for shifted level n.
		TextAsset wmGoldListAsset = AssetLoader.Load<TextAsset>("Configs/WorldMapConfigs");
		string[] stringGoldList = wmGoldListAsset.text.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string s in stringGoldList) {
			wmGoldList.Add(int.Parse(s));	
		}

		// Fills mGoldTime only for playable levels; the other slots stay 0 and FormatTime shows
		// them as "--'--".
		for (int i = 1; i <= ProgressManager.HighestLevelPlayable; ++i)
			GetLevelData(i, wmGoldList);

		// Load Specific Background
		if(EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0)
		{
			// The three background prefabs are loaded only when SaveGameIndex is 0.
			Instantiate(AssetLoader.Load<GameObject>("Prefabs/Background_Worldmap_0"));
			Instantiate(AssetLoader.Load<GameObject>("Prefabs/Background_Worldmap_1"));
			Instantiate(AssetLoader.Load<GameObject>("Prefabs/Background_Worldmap_2"));
		}

		InitArrow();
	}
	
	/// <summary>
	/// If either config asset is missing, its table stays empty. Levels then use the fallback grid,
	/// while cinematics would fail the unboxing in Awake.
	/// </summary>
	private void InitButtonPositions()
	{
		TextAsset configToLoad = AssetLoader.Load<TextAsset>("Configs/LevelOnWorldmap");
		List<Node> config_array = null;
		if (configToLoad != null)
		{
			config_array = ConfigManager.getConfig(configToLoad);
			ParseConfig(config_array, ref mLevelPositions);
		}

		configToLoad = AssetLoader.Load<TextAsset>("Configs/CinematicOnWorldmap");
		config_array = null;
		if (configToLoad != null)
		{
			config_array = ConfigManager.getConfig(configToLoad);
			ParseConfig(config_array, ref mCinematicsPositions);
		}
	}

	/// <summary>
	/// Gathers value nodes into buttonInfo until an end-of-section node, then stores ID mapped to
	/// (POINTX, POINTY) plus mDefaultButtonOffset. buttonInfo is never cleared, so a section that
	/// leaves out a key reuses the previous section's value.
	/// </summary>
	private void ParseConfig(List<Node> config, ref Hashtable table)
	{
		Hashtable buttonInfo = new Hashtable();
		foreach (Node node in config)
		{
			if (node is EndSectionNode)
			{
				table[buttonInfo["ID"].ToString()] = (new Vector2(int.Parse(buttonInfo["POINTX"].ToString()), 
				                                                  int.Parse(buttonInfo["POINTY"].ToString())) + mDefaultButtonOffset);
				continue;
			}
			else if (node is ValueNode)
			{
				buttonInfo[node.name] = ((ValueNode)node).value;
			}
		}		
	}

	/// <summary>
	/// Collects value nodes until the STARTINGRESOURCES section ends, then returns the
	/// LEVELTIMEINSECOND value gathered so far. Other end-of-section nodes are skipped. It returns
	/// 0 when that section never ends, and Convert.ToInt32 also gives 0 if the key was never set.
	/// </summary>
	private int ExtractGoldTime(List<Node> config_array) {
		Hashtable config = new Hashtable();
		foreach (Node node in config_array) {
			if ((node is EndSectionNode) && (node.name != "LEVEL")) {
				if (node.name =="STARTINGRESOURCES") {
					return System.Convert.ToInt32(config["LEVELTIMEINSECOND"]);				
				}
				continue;
			}
			else if (node is ValueNode) {
				config[node.name] = ((ValueNode)node).value;
			}
		}
		return 0;
	}

	/// <summary>
	/// A coroutine: it yields on the download, parses its text, and stores the gold time in the
	/// slot named by mCurrentLevel at completion time.
	/// </summary>
	public	IEnumerator getConfig()
	{
		// Wait for download to complete
		yield return www;
		string configstring = www.text;

		// Parse config file
		List<Node> config_array = new List<Node>();
		config_array = ConfigManager.getConfig(configstring);
		
		mGoldTime[mCurrentLevel] = ExtractGoldTime(config_array);
	}

	/// <summary>
	/// When SaveGameIndex is 1, level numbers shift by 43, so level 5 reads gold-list entry 47 and
	/// fills mGoldTime[48].
	/// </summary>
	private void GetLevelData(int level, IList<int> wmGoldList)
	{
		if(EpisodesManager.Instance.SelectedContent.SaveGameIndex == 1)
			level += 43;

		mCurrentLevel = level;
		if (ConfigSwitcher.IsLoadFromSVN)
		{	
				// In SVN mode the time comes from SVN/Levels/<level>.txt relative to the working
				// directory. If several LEVELTIMEINSECOND nodes appear, the last one wins.
				List<Node> config_array = ConfigManager.getConfig(File.ReadAllText("SVN/Levels/" + level + ".txt"));
				foreach (Node node in config_array)
				{
					if (node.name == "LEVELTIMEINSECOND")
						mGoldTime[level] = (node as IntNode).intValue;
				}
		}
		else
		{
			// A gold list that is too short leaves the slot at 0, which shows as "--'--".
			if (level - 1 < wmGoldList.Count)
				mGoldTime[level] = wmGoldList[level - 1];
		}
	}

	/// <summary>
	/// Creates six text meshes from the ButtonText prefab, all on the WorldmapMenu layer with the
	/// same material and font. Their y coordinates are negative because this map's world y grows
	/// downward.
	/// </summary>
	private void InitText(float xOffset, float offset)
	{
		// Level Text
		GameObject levelTextObject = (GameObject)Instantiate(AssetLoader.Load<GameObject>("Prefabs/ButtonText"));
		levelTextObject.layer = LayerMask.NameToLayer("WorldmapMenu");
		StringSizePair localizedText = LocalizationManager.GetInstance().GetLocalizedText("WORLD_MAP_LEVEL_ID");
		mLevelText = levelTextObject.GetComponent<TextMesh>();
		mLevelText.renderer.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		mLevelText.renderer.material.color = GUIConstant.DARK_GRAY;
		mLevelText.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		mLevelText.transform.position = new Vector3(542f - xOffset, -695f - offset, -730f);
		mLevelText.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
		mLevelText.text = localizedText.str;

		// Gold Time Label Text
		GameObject goldTimeLabelTextObject = (GameObject)Instantiate(AssetLoader.Load<GameObject>("Prefabs/ButtonText"));
		goldTimeLabelTextObject.layer = LayerMask.NameToLayer("WorldmapMenu");
		localizedText =  LocalizationManager.GetInstance().GetLocalizedText("WORLD_MAP_GOLD_TIME");
		mGoldTimeLabelText = goldTimeLabelTextObject.GetComponent<TextMesh>();
		mGoldTimeLabelText.renderer.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		mGoldTimeLabelText.renderer.material.color = GUIConstant.RED_GOLD_TIME;
		mGoldTimeLabelText.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		mGoldTimeLabelText.transform.position = new Vector3(655f - xOffset, -703f - offset, -730f);
		mGoldTimeLabelText.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
		mGoldTimeLabelText.text = localizedText.str;

		// Best Time Label Text
		GameObject bestTimeLabelTextObject = (GameObject)Instantiate(AssetLoader.Load<GameObject>("Prefabs/ButtonText"));
		bestTimeLabelTextObject.layer = LayerMask.NameToLayer("WorldmapMenu");
		localizedText = LocalizationManager.GetInstance().GetLocalizedText("WORLD_MAP_BEST_TIME");
		mBestTimeLabelText = bestTimeLabelTextObject.GetComponent<TextMesh>();
		mBestTimeLabelText.renderer.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		mBestTimeLabelText.renderer.material.color = GUIConstant.RED_WORLDMAP;
		mBestTimeLabelText.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		mBestTimeLabelText.transform.position = new Vector3(649f - xOffset, -740f - offset, -730f);
		mBestTimeLabelText.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
		mBestTimeLabelText.text = localizedText.str;

		// Gold Time Text
		GameObject goldTimeTextObject = (GameObject)Instantiate(AssetLoader.Load<GameObject>("Prefabs/ButtonText"));
		goldTimeTextObject.layer = LayerMask.NameToLayer("WorldmapMenu");
		mGoldTimeText = goldTimeTextObject.GetComponent<TextMesh>();
		mGoldTimeText.renderer.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		mGoldTimeText.renderer.material.color = GUIConstant.DARK_GRAY;
		mGoldTimeText.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		mGoldTimeText.transform.position = new Vector3(762f - xOffset, -703f - offset, -730f);
		// localizedText still holds the best-time label here, so both time values are scaled to
		// that label's font scale.
		mGoldTimeText.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
		// OnLevelClicked overwrites this text and the best-time text before they are shown for a
		// level.
		mGoldTimeText.text = "03'00";

		// Best Time Text
		GameObject bestTimeTextObject = (GameObject)Instantiate(AssetLoader.Load<GameObject>("Prefabs/ButtonText"));
		bestTimeTextObject.layer = LayerMask.NameToLayer("WorldmapMenu");
		mBestTimeText = bestTimeTextObject.GetComponent<TextMesh>();
		mBestTimeText.renderer.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		mBestTimeText.renderer.material.color = GUIConstant.DARK_GRAY;
		mBestTimeText.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		mBestTimeText.transform.position = new Vector3(762 - xOffset, -740 - offset, -730);
		mBestTimeText.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
		mBestTimeText.text = "04'27";

		// Cinematic Text
		GameObject cinematicTextObject = (GameObject)Instantiate(AssetLoader.Load<GameObject>("Prefabs/ButtonText"));
		cinematicTextObject.layer = LayerMask.NameToLayer("WorldmapMenu");
		localizedText = LocalizationManager.GetInstance().GetLocalizedText("WORLD_MAP_CINEMATIQUE");
		mCinematicText = cinematicTextObject.GetComponent<TextMesh>();
		mCinematicText.renderer.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		mCinematicText.renderer.material.color = GUIConstant.RED_WORLDMAP;
		mCinematicText.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		mCinematicText.transform.position = new Vector3(681f - xOffset, -703f - offset, -730f);
		mCinematicText.transform.localScale = new Vector3(1f, 1f, 1f) * localizedText.FontScale();
		mCinematicText.text = localizedText.str;
		// The cinematic text starts hidden, and only OnCinematicClicked enables it.
		mCinematicText.renderer.enabled = false;
	}
	
	/// <summary>
	/// Save data is indexed by the level number as displayed, while gold times use the shifted
	/// index. The record panel shows when Gold[level] is 1; otherwise the no-record panel shows.
	/// </summary>
	public void OnLevelClicked(int level)
	{
		bool levelWon = SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Gold[level] == 1;
		int levelTime = SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.levelTime[level];
		mLevelText.text = level.ToString();
		if(EpisodesManager.Instance.SelectedContent.SaveGameIndex == 1)
			level += 43;
		
		mNoRecordPanel.hidden = levelWon;
		mRecordPanel.hidden = !levelWon;
		
		mGoldTimeLabelText.renderer.enabled = true;
		mBestTimeLabelText.renderer.enabled = true;
		mGoldTimeText.renderer.enabled = true;
		mGoldTimeText.text = FormatTime(mGoldTime[Mathf.Min(level, mGoldTime.Length-1)]);
		mBestTimeText.renderer.enabled = true;
		
		//Convert from DB format to showed format
		if(levelTime == mGoldTime[Mathf.Min(level, mGoldTime.Length-1)] && !levelWon )
		{
			levelTime += 1;
		}
		mBestTimeText.text = FormatTime(levelTime);
		
		mCinematicPanel.hidden = true;
		mCinematicText.renderer.enabled = false;
	}
	
	public void OnCinematicClicked(int level)
	{
		mNoRecordPanel.hidden = true;
		mRecordPanel.hidden = true;
		mLevelText.text = level.ToString();
		
		mGoldTimeLabelText.renderer.enabled = false;
		mBestTimeLabelText.renderer.enabled = false;
		mGoldTimeText.renderer.enabled = false;
		mBestTimeText.renderer.enabled = false;
		
		mCinematicPanel.hidden = false;
		mCinematicText.renderer.enabled = true;
	}

	/// <summary>
	/// Zero means no time and shows "--'--". Any other value prints as minutes'seconds with
	/// two-digit fields, so 267 gives "04'27" and minutes above 99 print more digits.
	/// </summary>
	private string FormatTime(int time)
	{
		if (time == 0)
			return "--'--";
		else
			return string.Format("{0:00}'{1:00}", time / 60, time - (time / 60) * 60);
	}

	#region scenario
	
	/// <summary>
	/// Points the tutorial animation at a level button, the play button, or a bottom-bar element,
	/// depending on the target type; other target types are ignored. It converts world y to screen
	/// y by negating it, and it needs a GameObject named TutorialAnimation.
	/// </summary>
	public void OnScenarioEvent(ScenarioManager.ScenarioEvent scenarioEvent)
	{
		ScenarioManager.ScenarioAnimationTarget.Level in_levelTarget = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.Level;
		ScenarioManager.ScenarioAnimationTarget.Misc in_miscTarget = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.Misc;
		ScenarioManager.ScenarioAnimationTarget.HUD in_hudTarget = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.HUD;

		
		if (in_levelTarget == null && in_miscTarget == null && in_hudTarget == null)
			return;
		
		TutorialAnimation tutorialComponent = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();

		if (in_levelTarget != null)
		{
			Vector2 arrowOffset = new Vector2(0,0);
			string level = string.Empty;
			// The "gold" target selects and points at the first level, counting from 1, that was
			// won with gold.
			if (in_levelTarget.Target == "gold")
			{
				for (int i = 1; i <= ProgressManager.HighestLevelPlayable; ++i) { 
					if(ProgressManager.Progress.IsLevelWonWithGold(i))
					{
						level = i.ToString();
						GameObject.Find("LevelButton" + level).GetComponent<LevelRadioButton>().SetSelected();
						break;
					}
				}
			}
			else
			{
				level = in_levelTarget.Target;
			}
			if (scenarioEvent.AnimType == TutorialAnimationType.arrow_on_top_right)
				arrowOffset = new Vector2(-70, 90);
			Vector3 levelPosition = GameObject.Find("LevelButton" + level).transform.position;
			// A button at world (300, -400) gives (296, 320); with the top-right arrow type the
			// offset (-70, 90) moves this to (226, 410).
			tutorialComponent.DisplayTutorialAnimation(new Vector2(levelPosition.x - 4.0f, -levelPosition.y - 80) + arrowOffset,scenarioEvent.AnimType);
		}
		else if (in_miscTarget != null)
		{
			// Any misc target points at the play button, whatever its content.
			Vector3 playButtonPosition = playButtonObj.transform.position;
			tutorialComponent.DisplayTutorialAnimation(new Vector2(playButtonPosition.x, -playButtonPosition.y - 60), scenarioEvent.AnimType);
		}
		else if (in_hudTarget != null)
		{
			if (in_hudTarget.Target == "record")
			{
				Vector3 bestTimeLabelPosition = mBestTimeLabelText.transform.position;
				tutorialComponent.DisplayTutorialAnimation(new Vector2(bestTimeLabelPosition.x - 102.0f, -bestTimeLabelPosition.y), scenarioEvent.AnimType);
			}
			else if (in_hudTarget.Target == "my_city")
			{
				Vector3 myCityButtonPosition = myCityButtonObj.transform.position;
				tutorialComponent.DisplayTutorialAnimation(new Vector2(myCityButtonPosition.x, -myCityButtonPosition.y - 60), scenarioEvent.AnimType);
			}
		}
	}

	public void OnScenarioEndEvent(ScenarioManager.ScenarioEvent scenarioEvent)
	{
	}

	/// <summary>
	/// Only the simple command "selectlastunlock" is handled; it selects the button of the highest
	/// playable level.
	/// </summary>
	public void OnScenarioCommand(ScenarioManager.ScenarioCommand command)
	{
		ScenarioManager.ScenarioCommand.Simple in_simpleCommand = command as ScenarioManager.ScenarioCommand.Simple;
		if (in_simpleCommand != null)
		{
			if (in_simpleCommand.Action == "selectlastunlock")
				GameObject.Find("LevelButton" + ProgressManager.HighestLevelPlayable).GetComponent<LevelRadioButton>().SetSelected();
		}
	}
	
	/// <summary>
	/// None disables every level, cinematic and main button, and Everything enables them all. A
	/// Level unlock enables one level button, and Other with "play" enables only the play button.
	/// Both LevelRadioButton and RadioButton flags are set together, so the two components always
	/// agree.
	/// </summary>
	public void OnScenarioLock(ScenarioManager.ScenarioUnlocked unlock)
	{
		if (unlock is ScenarioManager.ScenarioUnlocked.None)
		{
			for (int i = 1; i <= ProgressManager.HighestLevelPlayable; ++i) {
				GameObject.Find("LevelButton" + i).GetComponent<LevelRadioButton>().SetEnabled(false);
				GameObject.Find("LevelButton" + i).GetComponent<RadioButton>().ButtonIsEnabled = false;
			}
			for (int i = 1; i <= ProgressManager.CurrentProgress.HighestCinematicPlayable; ++i) {
				GameObject.Find("CinematicRadioButton" + i).GetComponent<CinematicRadioButton>().SetEnabled(false);
				GameObject.Find("CinematicRadioButton" + i).GetComponent<RadioButton>().ButtonIsEnabled = false;
			}
			SetButtonEnable(playButtonObj, false);
			SetButtonEnable(myCityButtonObj, false);
			SetButtonEnable(goToLevelButtonObj, false);
		}
		
		if (unlock is ScenarioManager.ScenarioUnlocked.Everything)
		{
			for (int i = 1; i <= ProgressManager.HighestLevelPlayable; ++i) {
				GameObject.Find("LevelButton" + i).GetComponent<LevelRadioButton>().SetEnabled(true);
				GameObject.Find("LevelButton" + i).GetComponent<RadioButton>().ButtonIsEnabled = true;
			}
			for (int i = 1; i <= ProgressManager.CurrentProgress.HighestCinematicPlayable; ++i) {
				GameObject.Find("CinematicRadioButton" + i).GetComponent<CinematicRadioButton>().SetEnabled(true);
				GameObject.Find("CinematicRadioButton" + i).GetComponent<RadioButton>().ButtonIsEnabled = true;
			}
			SetButtonEnable(playButtonObj, true);
			SetButtonEnable(myCityButtonObj, true);
			SetButtonEnable(goToLevelButtonObj, true);
		}
		
		ScenarioManager.ScenarioUnlocked.Level in_levelUnlock = unlock as ScenarioManager.ScenarioUnlocked.Level;
		if (in_levelUnlock != null)
		{
			GameObject levelToUnlock = GameObject.Find("LevelButton" + in_levelUnlock.LevelId);
			levelToUnlock.GetComponent<LevelRadioButton>().SetEnabled(true);
			levelToUnlock.GetComponent<RadioButton>().ButtonIsEnabled = true;
		}
		
		ScenarioManager.ScenarioUnlocked.Other in_otherUnlock = unlock as ScenarioManager.ScenarioUnlocked.Other;
		if (in_otherUnlock != null)
		{
			if (in_otherUnlock.Param == "play") {
				SetButtonEnable(playButtonObj, true);
			}
		}
	}
	#endregion
	#endregion
	
	/// <summary>
	/// The callbacks registered here are what ScenarioManager.Update in FixedUpdate drives.
	/// </summary>
	private void Start()
	{
		ScenarioManager.RegisterLock(OnScenarioLock);
		ScenarioManager.RegisterCommand(OnScenarioCommand);
		ScenarioManager.RegisterBeginEvent(OnScenarioEvent);
		ScenarioManager.RegisterEndEvent(OnScenarioEndEvent);

		// When a new level has just been unlocked, it becomes LastLevelPlayed, capped at
		// LastFreemiumLevel for freemium saves, and the profile is saved.
		if (WorldMapPageHandler.Instance().IsNewLevelJustUnlocked())
		{
			int newFormerLevel = ProgressManager.HighestLevelPlayable;
			if (SaveGameGlobals.Instance.isFreemium == 1)
				newFormerLevel = Mathf.Min(newFormerLevel, ConfigSwitcher.WIP.LastFreemiumLevel);
			SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelPlayed = newFormerLevel;
			SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save(); // Save profile to remember the last seen level
		}

		GameObject levelButtonObj = GameObject.Find("LevelButton" + ProgressManager.LastLevelCompleted);
		// Equivalent to: no scenario is active, or the last completed level is not 1. Only the
		// first level under a scenario shows cinematic 1 instead.
		if (!ScenarioManager.ScenarioActivated || (ScenarioManager.ScenarioActivated && ProgressManager.LastLevelCompleted != 1))
		{
			levelButtonObj.GetComponent<LevelRadioButton>().SetSelected();

			if(EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0)
			{
				Vector3 levelPosition = levelButtonObj.transform.position;
				// Centres the menu camera on the selected button within the limits; for example, a
				// button at x 3000 puts the camera at 2560.
				float maxPosXCenter = Mathf.Clamp (levelPosition.x, minPosX, maxPosX);
				autoAdjustingCameraMenuObj.transform.position = new Vector3 (maxPosXCenter, autoAdjustingCameraMenuObj.transform.position.y, autoAdjustingCameraMenuObj.transform.position.z);
			}
		}
		else
		{
			OnCinematicClicked(1);
		}
		
		// This runs after the default selection, so the level chosen here ends up selected.
		if (scenarioLevel == 101)
		{
			levelButtonObj = GameObject.Find("LevelButton" + levelToSelect);
			levelButtonObj.GetComponent<LevelRadioButton>().SetSelected();
		}
		UpdateLayerInfo();
		RatingPromptLauncher.ShowRatingPrompt();
		IsLoaded = true;
	}

	/// <summary>
	/// Moves the menu sprite sheets and the play, my-city and go-to-level buttons onto the
	/// WorldmapMenu layer; the buttons are matched by name prefix so both ratio variants are
	/// covered. Only direct children of those buttons are moved, not deeper descendants.
	/// </summary>
	private static void UpdateLayerInfo()
	{
		GameObject wmObj = GameObject.Find("SpriteSheets/gui_mainmenu");
		wmObj.layer = LayerMask.NameToLayer("WorldmapMenu");
		if(EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0)
		{
			wmObj = GameObject.Find("SpriteSheets/gui_worldmap");
			wmObj.layer = LayerMask.NameToLayer("WorldmapMenu");
		}
		GameObject radioButtonsObj = GameObject.Find("RadioButtonsAndFriends");
		foreach (Transform child in  radioButtonsObj.transform) {
			if (child.gameObject.name.StartsWith("GoToLevelButtoni") || child.gameObject.name.StartsWith("Playi") || child.gameObject.name.StartsWith("MyCityi")) {
				child.gameObject.layer = LayerMask.NameToLayer("WorldmapMenu");
				foreach (Transform grandChild in  child.gameObject.transform) {
					grandChild.gameObject.layer = LayerMask.NameToLayer("WorldmapMenu");
				}
			}
		}
	}
	
	private void UpdatePCScrollingMap()
	{
		if(EpisodesManager.Instance.SelectedContent.SaveGameIndex != 0)
			return;
		if (autoAdjustingCameraObj == null || autoAdjustingCameraMenuObj == null)
			return;

		bool lIsMouseInScrollZone = true;
		Vector3 lMousePosition = Input.mousePosition;
		AutoAdjustingCamera lAutoCamera = autoAdjustingCameraObj.GetComponent<AutoAdjustingCamera>();
		// x is clamped to 0..1024 before normalizing. For y, world 0 (top) maps to 1 and -728
		// (bottom) maps to 0, so the bottom-bar test compares a height measured from the bottom of
		// the screen.
		Vector3 lESMousePosition = lAutoCamera.camera.ScreenToWorldPoint(lMousePosition);
		lESMousePosition.x = Mathf.Clamp(lESMousePosition.x, 0f, 1024f);
		Vector2 lNormalizedESMousePosition = new Vector2(lESMousePosition.x / 1024, 1 - Mathf.Clamp01(lESMousePosition.y / -728f));

		if (!lAutoCamera.camera.pixelRect.Contains(lMousePosition) || lNormalizedESMousePosition.y <= mBottomZoneRatio)
			lIsMouseInScrollZone = false;

		//Change scroll speed
		float lNewScrollingSpeed = 0f;
		float lScrollingAccel = 0f;
		if (lIsMouseInScrollZone && (lNormalizedESMousePosition.x <= mScrollingZoneRatio || lNormalizedESMousePosition.x >= 1 - mScrollingZoneRatio))
		{
			float lZoneConvergence = 0;
			if (lNormalizedESMousePosition.x < mScrollingZoneRatio)
			{
				// Zone convergence is 0 at the inner edge of the zone and 1 at the screen edge;
				// for example, x = 0.15 gives 1 - 0.15/0.3 = 0.5.
				lZoneConvergence = Mathf.Clamp01(1 - lNormalizedESMousePosition.x / mScrollingZoneRatio);
				lScrollingAccel = -mScrollingAccel;
				if (mCurrentScrollingSpeed > 0)
					lScrollingAccel *= mScrollingReverseAccelRatio;
			}
			else
			{
				lZoneConvergence = Mathf.Clamp01(1 - (1 - lNormalizedESMousePosition.x) / (mScrollingZoneRatio));
				lScrollingAccel = mScrollingAccel;
				if (mCurrentScrollingSpeed < 0)
					lScrollingAccel *= mScrollingReverseAccelRatio;
			}
			// The convergence goes through an EaseInExpo curve, and the result scales the ±700
			// cap, so the allowed speed rises sharply only near the screen edge.
			float lScrollSpeedRatio = Equations.ChangeFloat(lZoneConvergence, 0, 1, 1, Ease.EaseInExpo);
			lNewScrollingSpeed = Mathf.Clamp(mCurrentScrollingSpeed + lScrollingAccel, -mScrollingMaxSpeed * lScrollSpeedRatio, mScrollingMaxSpeed * lScrollSpeedRatio);
		}
		else
		{
			//decelerate
			if (mCurrentScrollingSpeed > 0)
				lNewScrollingSpeed = Mathf.Clamp(mCurrentScrollingSpeed - mScrollingDecel, 0, mScrollingMaxSpeed);
			else
				lNewScrollingSpeed = Mathf.Clamp(mCurrentScrollingSpeed + mScrollingDecel, -mScrollingMaxSpeed, 0);
		}
		
		// With a 0.02 s fixed step the factor is 0.1, so the speed moves 10% toward the target
		// each step; for example, from 0 toward 250 it reaches 25.
		mCurrentScrollingSpeed = Mathf.Lerp(mCurrentScrollingSpeed, lNewScrollingSpeed, Mathf.Clamp01(Time.fixedDeltaTime * 5));
		
		Camera camera = autoAdjustingCameraMenuObj.camera;
		float SpeedRatio = 1;
		//Deceleration in the borders of the scrolling zone;
		if (mCurrentScrollingSpeed > 0)
		{
			if (camera.transform.position.x > maxPosX - mScrollingMapBorderZone)
			{
				// The border slowdown changes only this step's movement, not the stored speed. A
				// camera 175 units from maxPosX moves at 175/350 = 0.5 of its speed, and never
				// below 0.01.
				SpeedRatio = Mathf.Max((maxPosX - camera.transform.position.x) / mScrollingMapBorderZone, mScrollingSpeedMinRatio);
			}
		}
		else if (mCurrentScrollingSpeed < 0)
		{
			if (camera.transform.position.x < minPosX + mScrollingMapBorderZone)
			{
				SpeedRatio = Mathf.Max((camera.transform.position.x - minPosX) / mScrollingMapBorderZone, mScrollingSpeedMinRatio);
			}
		}
		float finalSpeed = mCurrentScrollingSpeed * SpeedRatio;
		
		float pixelToTranslate = finalSpeed * Time.fixedDeltaTime;
		
		// If x seems unchanged, don't do anything
		if (Mathf.Abs(pixelToTranslate) > 0.05f)
		{
			scrolling = true;
			
			if (pixelToTranslate > 0)
			{
				camera.transform.Translate(pixelToTranslate, 0, 0, Space.World);
			}
			else if (pixelToTranslate < 0)
			{
				camera.transform.Translate(pixelToTranslate, 0, 0, Space.World);
			}
			// Past a limit, the camera snaps back and the speed is zeroed, so the next step starts
			// from rest.
			if (camera.transform.position.x < minPosX)
			{
				Vector3 temp = camera.transform.position;
				temp.x = minPosX;
				mCurrentScrollingSpeed = 0;
				camera.transform.position = temp;
			}
			else if (camera.transform.position.x > maxPosX)
			{
				Vector3 temp = camera.transform.position;
				temp.x = maxPosX;
				mCurrentScrollingSpeed = 0;
				camera.transform.position = temp;
			}
		}
		else
		{
			scrolling = false;
		}
	}
	
	/// <summary>
	/// The scenario updates first, so its callbacks run before this step's scrolling. Scrolling is
	/// suspended while a scenario is active, but the arrows are still updated so they hide.
	/// </summary>
	private void FixedUpdate()
	{
		ScenarioManager.Update();
		if (!ScenarioManager.ScenarioActivated)
		{
			UpdatePCScrollingMap();
		}
		UpdateArrows();
	}

	private static void SetButtonEnable(GameObject buttonObj, bool val)
	{
		buttonObj.GetComponent<Button>().SetEnabled(val);
	}
}
