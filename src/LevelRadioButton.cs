/*
 * World-map level button. CreateLoadLevelButton builds it from one of three prefabs, depending on
 * whether the level is unplayed, completed or won with gold, and may start a tutorial scenario the
 * first time a level is seen. A first click selects the button and starts looping tweens on the
 * RadioButton's down sprite and on this object. A click while selected starts the level after one
 * second. A newly unlocked button waits for NewUnlockedWorldMapRadioButton's appear tween, polled
 * in Update, before tweening.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelRadioButton : MonoBehaviour
{	

	public delegate void LevelSelectedDelegate(int level);
	public LevelSelectedDelegate OnClickedDelegate;
	public bool 			 selected = false;
	/// <summary>
	/// Set by the starting click; from then on every click returns early.
	/// </summary>
	bool 					 clicked = false;
	/// <summary>
	/// Stops Update from restarting the delayed selection tween on later frames once it has begun.
	/// </summary>
	bool 					 tweenStarted = false;
	NewUnlockedWorldMapRadioButton newunlock = null;
	RadioButton 			 radio = null;
	public int 				 Level = 1;
	/// <summary>
	/// Cleared only for the duration of SetSelected, so a selection made from code plays no click
	/// sound.
	/// </summary>
	bool 					 playSounds = true;
	/// <summary>
	/// These two hold Vector3.zero until TweenText first records the rest transform. StopTweens
	/// restores them only once radio has been set.
	/// </summary>
	Vector3 				 textPosBeforeTween = Vector3.zero;
	Vector3					 textScaleBeforeTween = Vector3.zero;

	bool mEnabled = true;

	/// <summary>
	/// Converts the episode-local Level to a global index by adding MaxLevel for each episode
	/// before the selected one. For example, SaveGameIndex 1 with episode 0 having MaxLevel 40
	/// turns level 5 into 45. This writes to the Level field itself.
	/// </summary>
	System.Collections.IEnumerator startLevel()
	{
		yield return new WaitForSeconds(1.0f);
		
		ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();

		int iteration = EpisodesManager.Instance.SelectedContent.SaveGameIndex;
		// LastLevelPlayed is recorded before the offset is added, so it keeps the episode-local
		// number, and it is saved before the scene load.
		SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelPlayed = Level;		
		for(int i = 0 ; i < iteration; ++i)
		{
			Level += ProgressManager.Episodes[EpisodesManager.Instance.ContentList[i].ProductIdentifier].MaxLevel;
		}
		param.mLevelToLoad = Level;
		param.mContinueGame = false ;
		param.mLevelRetry = false;

		SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
		LoadLevelHelper.LoadLevel("LevelLoader", new List<LoadingScreenWaitableObject>(), true);

		RayCasterManager.Instance().mRaycasting = true;
	}

	void OnButtonClicked()
	{
		if (!mEnabled)
		{
			return;
		}
		if(clicked)
		{
			return;
		}

		ScenarioManager.SendTrigger(new ScenarioManager.ScenarioTrigger.LevelClicked(Level));

		if (OnClickedDelegate != null)
		{
			OnClickedDelegate(Level);
		}

		if(!selected)
		{
			if (playSounds)
			{
				AudioManager.PlaySFX("011_gui_button_click", false);
			}
			OnButtonSelected();
		} 
		else 
		{
			clicked = true;
			AudioManager.PlaySFX("006_worldmap_start_level");
			RayCasterManager.Instance().mRaycasting = false;
			StartCoroutine(startLevel());
		}
	}

	void OnButtonUnselected()
	{
		selected = false;
		StopTweens();
	}

	/// <summary>
	/// Does nothing before TweenButton has ever cached radio. Otherwise it destroys both tweens and
	/// puts the sprite and this object back at their rest scale and position.
	/// </summary>
	void StopTweens()
	{
		if(radio != null)
		{
			Destroy(radio.DownButtonSprite.GetGameObject().GetComponent<UnityTween>());
			Destroy(this.gameObject.GetComponent<UnityTween>());

			radio.DownButtonSprite.clientTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			radio.ResetDownSpritePosition();
			transform.position = textPosBeforeTween;
			transform.localScale = textScaleBeforeTween;
		}
	}

	void TweenButton()
	{
		radio = this.GetComponent<RadioButton>();

		if (radio == null)
		{
			return;
		}

		float scale = 1.0f;
		float posY = 4.0f;
		float t = 0.65f;
		// Worked example: with a centre of (100, 50), the sprite dips to (100, -54, -720) at scale
		// 0.9 over 0.65 s. After a 0.65 s delay it returns to (100, -50, -720) at scale 1,
		// looping.
		Vector3 pos = (Vector3)radio.DownButtonSprite.GetCenterPosition();

		UnityTween buttonDownTween = radio.DownButtonSprite.GetGameObject().AddComponent<UnityTween>();

		buttonDownTween.scales = new TweenScaleObject[2];
		buttonDownTween.positions = new TweenPositionObject[2];
		
		TweenPositionObject pos1 = new TweenPositionObject();
		TweenPositionObject pos2 = new TweenPositionObject();

		TweenScaleObject scale1 = new TweenScaleObject();
		TweenScaleObject scale2 = new TweenScaleObject();

		pos1.delay = 0.0f;
		pos1.totalTime = t;
		pos1.ease = Ease.EaseOutSine;
		pos1.tweenValue = new Vector3(pos.x, -pos.y - posY, -720.0f);
		buttonDownTween.positions[0] = pos1;

		scale1.delay = 0.0f;
		scale1.ease = Ease.EaseOutSine;
		scale1.totalTime = t;
		scale1.tweenValue.x = 0.9f;
		scale1.tweenValue.y = 0.9f;
		scale1.tweenValue.z = 0.0f;
		buttonDownTween.scales[0] = scale1;

		pos2.delay = t;
		pos2.totalTime = t;
		pos2.ease = Ease.EaseOutSine;
		pos2.tweenValue = new Vector3(pos.x, -pos.y, -720.0f);
		buttonDownTween.positions[1] = pos2;

		scale2.delay = t;
		scale2.ease = Ease.EaseOutSine;
		scale2.totalTime = t;
		scale2.tweenValue.x = scale;
		scale2.tweenValue.y = scale;
		scale2.tweenValue.z = 0.0f;
		buttonDownTween.scales[1] = scale2;

		buttonDownTween.loopArray = true;
	}

	void TweenText()
	{
		float scale = 1.0f;
		float t = 0.65f;
		float posY = 4.0f;

		// Any earlier tween on this object is removed first, so only one tween drives it.
		if(gameObject.GetComponent<UnityTween>() != null)
			Destroy(gameObject.GetComponent<UnityTween>());
		
		UnityTween buttonDownTween = gameObject.AddComponent<UnityTween>();
		// Uses world position without negating y. At y = 20 the object dips to 16 and returns to
		// 20.
		Vector3 pos = transform.position;
		textPosBeforeTween = pos;
		textScaleBeforeTween = transform.localScale;
		buttonDownTween.scales	  = new TweenScaleObject[2];
		buttonDownTween.positions = new TweenPositionObject[2];
		
		TweenPositionObject pos1 = new TweenPositionObject();
		TweenPositionObject pos2 = new TweenPositionObject();

		TweenScaleObject scale1 = new TweenScaleObject();
		TweenScaleObject scale2 = new TweenScaleObject();

		pos1.delay = 0.0f;
		pos1.totalTime = t;
		pos1.ease = Ease.EaseOutSine;
		pos1.tweenValue = new Vector3(pos.x, pos.y-posY, -720.0f);
		buttonDownTween.positions[0] = pos1;

		scale1.delay = 0.0f;
		scale1.ease = Ease.EaseOutSine;
		scale1.totalTime = t;
		scale1.tweenValue.x = 0.9f;
		scale1.tweenValue.y = 0.9f;
		scale1.tweenValue.z = 0.0f;
		buttonDownTween.scales[0] = scale1;
		
		pos2.delay = t;
		pos2.totalTime = t;
		pos2.ease = Ease.EaseOutSine;
		pos2.tweenValue = new Vector3(pos.x, pos.y, -720.0f);
		buttonDownTween.positions[1] = pos2;

		scale2.delay = t;
		scale2.ease = Ease.EaseOutSine;
		scale2.totalTime = t;
		scale2.tweenValue.x = scale;
		scale2.tweenValue.y = scale;
		scale2.tweenValue.z = 0.0f;
		buttonDownTween.scales[1] = scale2;
		buttonDownTween.loopArray = true;
	}

	void OnButtonSelected()
	{
		newunlock = this.GetComponent<NewUnlockedWorldMapRadioButton>();
		selected = true;

		// A newly unlocked button whose appear tween has finished tweens now. A button that is not
		// newly unlocked also tweens now. A newly unlocked button still appearing only records
		// selection, and Update starts the tween later.
		if(newunlock != null && newunlock.TweenIsDone)
		{
			tweenStarted = true;
			StopTweens();
			TweenButton();
			TweenText();
		}
		else if (newunlock == null)
		{
			// StopTweens runs first so TweenText records the rest transform rather than a
			// mid-tween one.
			StopTweens();
			TweenButton();
			TweenText();
		}
	}

	void Update()
	{
		// This path waits until no scenario is displayed; tweenStarted limits it to one start per
		// selection.
		if(selected && newunlock != null && newunlock.TweenIsDone && !tweenStarted && !ScenarioManager.ScenarioDisplayed)
		{
			tweenStarted = true;	
			TweenButton();
			TweenText();
		}

		if(selected && radio != null)
		{
			radio.DownButtonSprite.Transform();
		}

	}

	/// <summary>
	/// Gold buttons are offset by (10, 10), so pos (200, 300) becomes (210, 310).
	/// </summary>
	private static void SetupButton(int level, Transform parent, Vector2 pos, GameObject obj)
	{
		obj.name = "LevelButton" + level.ToString();
		obj.GetComponent<LevelRadioButton>().Level = level ;
		
		obj.transform.parent = parent;
		
		RadioButton radio = obj.GetComponent<RadioButton>();
		radio.textLabel.text = level.ToString();
		
		Vector2 offset = ProgressManager.Progress.IsLevelWonWithGold(level) ? new Vector2(10.0f, 10.0f) : new Vector2(0, 0);
		radio.Init(radio.NormalSpriteName, radio.DownSpriteName, pos + offset, radio.mHasResourcePopup);
	}

	public static GameObject CreateLoadLevelButton(int level, Vector2 pos, Transform parent, LevelSelectedDelegate function)
	{
		GameObject go = null;

		bool played = ProgressManager.Progress.IsLevelCompleted(level);

		if(!played)
		{
			go = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/UnplayedLevelRadioButton")) as GameObject;

			SetupButton(level, parent, pos, go);
			// The level is marked as seen and saved straight away, and the appear animation
			// component is then added.
			if(ProgressManager.Progress.IsLevelNeverSeenOnWorldMap(level))
			{
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LevelSeenOnWorldMap[level] = 1 ;
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();

				go.AddComponent<NewUnlockedWorldMapRadioButton>();

				// Level 41 starts scenario 102 only while ExtraLevelTutorialPlayed is false; the
				// flag is then saved.
				if(level == 41 && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.ExtraLevelTutorialPlayed)
				{
					ScenarioManager.OnLevelWasLoaded(102);
					GameObject.Find("WorldMapGui").GetComponent<WorldMapGUI>().scenarioLevel = 102;
					SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.ExtraLevelTutorialPlayed = true ;
					SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
				}
				if(level == 1 && EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0 )
				{
					ScenarioManager.OnLevelWasLoaded(100);
					GameObject.Find("WorldMapGui").GetComponent<WorldMapGUI>().scenarioLevel = 100;
				}
				if(level == 1 && EpisodesManager.Instance.SelectedContent.SaveGameIndex == 1 )
				{
					ScenarioManager.OnLevelWasLoaded(200);
					GameObject.Find("WorldMapGui").GetComponent<WorldMapGUI>().scenarioLevel = 200;
				}
			}
		}
		else 
		{
			if(ProgressManager.Progress.IsLevelWonWithGold(level))
			{
				// Scenario 101 runs only for the first episode index, when exactly one gold exists
				// and WorldmapTutorialPlayed is false. It also asks the GUI to select this level
				// and saves the flag.
				if(SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.GetGoldCount() == 1 
				   && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.WorldmapTutorialPlayed
				   && EpisodesManager.Instance.SelectedContent.SaveGameIndex == 0 )
				{
					ScenarioManager.OnLevelWasLoaded(101);
					GameObject.Find("WorldMapGui").GetComponent<WorldMapGUI>().scenarioLevel = 101;
					GameObject.Find("WorldMapGui").GetComponent<WorldMapGUI>().levelToSelect = level;
					SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.WorldmapTutorialPlayed = true;
					SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
				}

				go = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/GoldLevelRadioButton")) as GameObject;
				
				SetupButton(level, parent, pos, go);
			}
			else
			{
				go = UnityEngine.Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/LevelRadioButton")) as GameObject;
				
				SetupButton(level, parent, pos, go);
			}
		}
		
		go.GetComponent<LevelRadioButton>().OnClickedDelegate = function;
		return go;
	}

	public void SetEnabled (bool value)
	{
		mEnabled = value;
	}

	public void SetSelected()
	{
		// A second press on the selected button would start its level; selecting it again does not.
		if (selected)
			return;
		// SendMessage runs the handlers synchronously, so sound is off only while they run.
		// OnButtonClicked then selects the button without a sound, because selected is false here.
		playSounds = false;

		//fire events through the back door
		this.gameObject.SendMessage("OnHitByRayCast", SendMessageOptions.DontRequireReceiver);
		this.gameObject.SendMessage("OnButtonClicked", SendMessageOptions.DontRequireReceiver);

		playSounds = true;
	}
}
