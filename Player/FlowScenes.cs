using System;
using UnityEngine;

/// <summary>
/// The game's flow scenes and the prefabs their scripts instantiate: each scene holds the objects
/// its scripts look up by name, with the project's components on them. No art, no layout beyond
/// what the code reads.
/// </summary>
public static class FlowScenes
{
	public static void Register()
	{
		Host.RegisterScene("Menu", Menu);
		Host.RegisterScene("LoadingScreen", LoadingScreen);
		Host.RegisterScene(LoadingScreenParams.DefaultTexturesScene, DefaultTextures);
		Host.RegisterScene("EpisodeInit", EpisodeInit);
		Host.RegisterScene("WorldMap", WorldMap);
		Host.RegisterScene("MetaGoal", MetaGoal);
		Host.RegisterScene("Cinematique", Cinematique);
		Host.RegisterScene("LevelLoader", LevelLoaderScene);
		Host.RegisterScene("Survey", Survey);
		Host.RegisterScene(LevelDesigner.MenuScene, LevelDesignerMenuScene);
		RegisterPrefabs();
	}

	static GameObject Obj(string name, params Type[] components)
	{
		return new GameObject(name, components);
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The 1024x768 view, adjusted to the platform's screen by AutoAdjustingCamera (the PC layout
	/// is the iPad one).
	/// </summary>
	static Camera AutoCamera(string name, float depth)
	{
		Camera camera = Scenes.MakeCamera(name, depth);
		camera.gameObject.AddComponent<AutoAdjustingCamera>().PlatformCamera = AutoAdjustingCamera.CameraType.iPadCamera;
		return camera;
	}

	/// <summary>
	/// What every game scene has: its camera, the audio listener the sounds are placed at, and
	/// the per-frame raycaster that routes clicks.
	/// </summary>
	static Camera Common()
	{
		Obj("AudioListener");
		Obj("RayCasterUpdater", typeof(RayCasterUpdater));
		return AutoCamera("AutoAdjustingCamera", 0);
	}

	/// <summary>
	/// A button placed in the scene (not created by code): it builds itself in Start from these
	/// sprites.
	/// </summary>
	static GameObject SceneButton(string name, Vector2 position, params Type[] scripts)
	{
		GameObject go = Obj(name, typeof(CheckboxButton));
		CheckboxButton button = go.GetComponent<CheckboxButton>();
		button.InstanciatedFromCode = false;
		button.ScreenPosition = position;
		button.NormalSpriteName = "button_main_small_normal";
		button.DownSpriteName = "button_main_small_down";
		button.OverSpriteName = "button_main_small_rollover";
		button.DisabledSpriteName = "button_main_small_disable";
		SetLabel(button.textLabel);
		foreach (Type script in scripts)
		{
			go.AddComponent(script);
		}
		return go;
	}

	/// <summary>
	/// A label set up in the inspector has its font and material.
	/// </summary>
	static void SetLabel(CheckboxButton.TextLabel label)
	{
		label.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		label.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
	}

	static void Menu()
	{
		Common();
		Obj("MenuManager", typeof(MenuManager));
		// Over the cat that MenuGUIManager draws: cat_anim's 64x64 frames at (825, 375), y downward.
		GameObject purrBox = Obj("PurrBox", typeof(BoxCollider), typeof(PurrBox));
		purrBox.transform.position = new Vector3(857, -407, 0);
		purrBox.GetComponent<BoxCollider>().size = new Vector3(64, 64, 1);
		Obj("LeaderboardUpdater", typeof(LeaderboardUpdater));
		Obj("3DObjectContainer");
		// Found by path: Configs/SpriteSets/MainMenu(Anim).
		GameObject spriteSets = Child(Obj("Configs"), "SpriteSets");
		Child(spriteSets, "MainMenu", typeof(SpriteManager));
		Child(spriteSets, "MainMenuAnim", typeof(SpriteManager));
	}

	static void LoadingScreen()
	{
		AutoCamera("AutoAdjustingCamera", 0);
		Obj("AudioListener");
		UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/BackgroundLoadingScreen"));
		Obj("LevelLoaderTween", typeof(LevelLoaderTween));
		Obj("AdditiveLoader", typeof(AdditiveLoader));
	}

	static void DefaultTextures()
	{
		Obj("DefaultTextures");
	}

	static void EpisodeInit()
	{
		AutoCamera("AutoAdjustingCamera", 0);
		Obj("AudioListener");
		Obj("EpisodeInitState", typeof(EpisodeInitState));
	}

	/// <summary>
	/// The map scrolls under "AutoAdjustingCamera_menu" (the main camera); the bar and its buttons
	/// (layer WorldmapMenu) stay under the fixed "AutoAdjustingCamera" drawn above it.
	/// </summary>
	static void WorldMap()
	{
		int menuLayer = 1 << LayerMask.NameToLayer("WorldmapMenu");
		Camera hud = Common();
		hud.depth = 1;
		hud.cullingMask = menuLayer;
		Camera map = AutoCamera("AutoAdjustingCamera_menu", 0);
		map.gameObject.tag = "MainCamera";
		map.cullingMask = ~menuLayer;
		Obj("TutorialAnimation", typeof(TutorialAnimation));
		Obj("ScenarioDisplay", typeof(TextMesh), typeof(UnityTween), typeof(ScenarioDisplay));
		// The map's own buttons are the group's "friends": Play hears which level is selected.
		Transform group = Obj("RadioButtonsAndFriends", typeof(RadioButtonGroup)).transform;
		SceneButton("PlayiPad", new Vector2(880, 690), typeof(PlayLevelButton)).transform.parent = group;
		SceneButton("MyCityiPad", new Vector2(40, 690), typeof(WorldMapMyCityButton)).transform.parent = group;
		SceneButton("GoToLevelButtoniPad", new Vector2(700, 690), typeof(WorldMapPageSwitcher)).transform.parent = group;
		SceneButton("WorldMapBackButton", new Vector2(20, 20), typeof(WorldMapBackButton));
		Obj("WorldMapGui", typeof(WorldMapGUI));
	}

	static void MetaGoal()
	{
		Common();
		Obj("MetaGoalUnlockAnimation", typeof(MetaGoalAnimation));
		Obj("MetaGoalGUI", typeof(MetaGoalGUI));
	}

	static void Cinematique()
	{
		Scenes.MakeCamera("AutoAdjustingCamera", 0);
		Scenes.MakeCamera("AutoAdjustingCameraOrtho", 0);
		Scenes.MakeCamera("AutoAdjustingCameraOrtho_2", 1);
		Scenes.MakeCamera("SubtitleCamera", 2);
		Obj("AudioListener");
		TextLabel subtitles = Obj("Subtitles", typeof(TextLabel)).GetComponent<TextLabel>();
		subtitles.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
		subtitles.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		// A caption's Text= is one word: a locale id (the label starts on one, hidden).
		subtitles.textFromLocal = true;
		subtitles.text = "CINE_1_1";
		Obj("SubtitlesBackground", typeof(MeshRenderer));
		// The full-screen fade quad; a tap anywhere hits its collider and skips the cinematic.
		GameObject fadeMask = Obj("FadeMask", typeof(MeshRenderer), typeof(BoxCollider));
		fadeMask.transform.position = new Vector3(512, -384, 0);
		fadeMask.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 1);
		// The speakers' portraits beside the subtitles.
		foreach (string thumbnail in new string[] { "ThumbHapou", "ThumbHattie", "ThumbKanak", "ThumbSenmout", "ThumbTouti", "ThumbTrex" })
		{
			Obj(thumbnail, typeof(MeshRenderer));
		}
		Obj("CinematicLoader", typeof(CinematicLoader));
	}

	/// <summary>
	/// LevelLoader goes before BuildingsInfoLoader on their object: the catalogue announces itself
	/// from its Awake.
	/// </summary>
	static void LevelLoaderScene()
	{
		Common();
		Obj("BuildingContainer");
		Obj("CharacterContainer");
		Obj("BackgroundLevel", typeof(MeshRenderer));
		if (ConfigSwitcher.IsLevelEditor)
		{
			Obj("SpriteUpdater", typeof(SpriteUpdater));
		}
		Obj("TutorialAnimation", typeof(TutorialAnimation));
		Obj("ScenarioDisplay", typeof(TextMesh), typeof(UnityTween), typeof(ScenarioDisplay));
		Obj("BottomMenuGUI", typeof(BottomMenuGUI));
		Obj("ResourceGUI", typeof(ResourceGUI));
		Obj("PauseEventListener", typeof(PauseEventListener));
		Obj("BGMPlayer", typeof(BGMPlayer));
		Obj("DelayedScreenshot", typeof(DelayedScreenshot));
		// A click on the map itself (nothing else hit) deselects the building.
		GameObject map = Obj("UnselectBuilding", typeof(BoxCollider), typeof(UnselectBuilding));
		map.transform.position = new Vector3(512, -384, 0);
		map.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 1);
		Obj("LevelLoader", typeof(LevelLoader), typeof(BuildingsInfoLoader));
	}

	static void Survey()
	{
		Common();
		// SurveyWatchDog lives on from AppInit.
		GameObject survey = Obj("SurveyClick", typeof(BoxCollider), typeof(SurveyClick));
		survey.transform.position = new Vector3(512, -384, 0);
		survey.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 1);
	}

	/// <summary>
	/// The designer's level list. ParamObject and the LevelDesigner object outlive the load of the
	/// level, so a second visit keeps the existing ParamObject.
	/// </summary>
	static void LevelDesignerMenuScene()
	{
		Scenes.MakeCamera("LevelDesignerCamera", 0).gameObject.AddComponent<LevelDesignerCamera>();
		Obj("AudioListener");
		if (GameObject.Find("ParamObject") == null)
		{
			Obj("ParamObject", typeof(ParamsObject));
		}
		Obj("LevelDesigner");
		Obj("LevelDesignerMenu", typeof(LevelDesignerMenu));
	}

	static void Prefab(string path, Func<GameObject> build)
	{
		Host.RegisterPrefab(Prefabs.Root + path, build);
	}

	static GameObject Text(string name)
	{
		return Obj(name, typeof(TextMesh));
	}

	static GameObject Radio(string name, string normal, string down, params Type[] scripts)
	{
		GameObject go = Obj(name, typeof(RadioButton));
		RadioButton radio = go.GetComponent<RadioButton>();
		radio.NormalSpriteName = normal;
		radio.DownSpriteName = down;
		SetLabel(radio.textLabel);
		foreach (Type script in scripts)
		{
			go.AddComponent(script);
		}
		return go;
	}

	static void RegisterPrefabs()
	{
		Prefab("GUI/Button", () => Obj("Button", typeof(CheckboxButton)));
		Prefab("GUI/Checkbox", () => Obj("Checkbox", typeof(CheckboxButton)));
		Prefab("GUI/ProgressBar", () => Obj("ProgressBar", typeof(ProgressBar)));
		Prefab("GUI/SplitProgressBar", () => Obj("SplitProgressBar", typeof(SplitProgressBar)));
		Prefab("GUI/ResourcePopup", () => Obj("ResourcePopup", typeof(ResourcePopup)));
		Prefab("GUI/TextPopup", () => Obj("TextPopup", typeof(TextPopup)));
		foreach (string text in new string[] { "GUI/TextLithosBlack", "GUI/TextLithosBlackCentered", "Prefabs/ButtonText",
			"Prefabs/MultiLineParagraph", "Prefabs/MultiLineParagraphCenter", "Prefabs/MultiLineParagraphMiddleCenter" })
		{
			string name = text.Substring(text.IndexOf('/') + 1);
			Prefab(text, () => Text(name));
		}
		Prefab("Prefabs/Building", () => Obj("Building", typeof(BoxCollider), typeof(Building)));
		Prefab("Prefabs/Character", () => Obj("Character"));
		Prefab("Prefabs/PauseMenuGUI", () => Obj("PauseMenuGUI", typeof(PauseMenuGUI)));
		Prefab("Prefabs/LoadLevelButton", () => Obj("LoadLevelButton", typeof(CheckboxButton), typeof(LoadLevelButton)));
		Prefab("Debug/RoadRenderer", () => Obj("RoadRenderer", typeof(LineRenderer)));
		Prefab("Debug/WaypointDebug", () => Obj("WaypointDebug", typeof(MeshRenderer)));
		foreach (string background in new string[] { "BackgroundLoadingScreen", "BackgroundMenu", "BackgroundMetaGoal0", "BackgroundMetaGoal1",
			"ForegroundMetaGoal0", "ForegroundMetaGoal1", "Background_Purchase_0", "Background_Purchase_1",
			"Background_Worldmap_0", "Background_Worldmap_1", "Background_Worldmap_2" })
		{
			string name = background;
			Prefab("Prefabs/" + name, () => Obj(name, typeof(MeshRenderer)));
		}
		Prefab("Prefabs/LevelRadioButton", () => Radio("LevelRadioButton", "icon_map_done_unselected", "icon_map_done_selected", typeof(LevelRadioButton)));
		Prefab("Prefabs/GoldLevelRadioButton", () => Radio("GoldLevelRadioButton", "icon_map_amber_unselected", "icon_map_amber_selected", typeof(LevelRadioButton)));
		Prefab("Prefabs/UnplayedLevelRadioButton", () => Radio("UnplayedLevelRadioButton", "icon_map_broken_unselected", "icon_map_broken_selected", typeof(LevelRadioButton)));
		Prefab("Prefabs/CinematicRadioButton", () => Radio("CinematicRadioButton", "icon_map_cinematic_unselected", "icon_map_cinematic_selected", typeof(CinematicRadioButton)));
		// The story cut-scenes: the camera anchors the loader attaches its cameras to.
		for (int i = 1; i <= 10; i++)
		{
			string name = "Cinematique" + i;
			Prefab("Cinematics/" + name, () =>
			{
				GameObject cinematic = Obj(name, typeof(CutsceneEventReceiver));
				Child(cinematic, "Camera_globale");
				Child(cinematic, "Camera_globale02");
				// The speakers the subtitle files show and hide (ShowObject=, HideObject=).
				foreach (string speaker in new string[] { "Hapou", "Hattie", "Kanak", "Senmout", "Touti", "Trex" })
				{
					Child(cinematic, speaker, typeof(MeshRenderer));
				}
				return cinematic;
			});
		}
	}
}
