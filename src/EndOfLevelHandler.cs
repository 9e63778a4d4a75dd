/*
 * Runs the end-of-level screen as a timed sequence. Start builds the stone panel and title, stores
 * whether the level was won with gold and the elapsed time, and starts mDelay. Update plays the
 * end jingle from 0.5 s and fades in the title and time record at 3.7 s. On a gold win it also
 * adds the amber sticker, medal sound and resource animation. At 4.7 s it hands off to
 * mDelayForButtons, which 0.5 s later records the completion with ProgressManager and spawns the
 * buttons, placed relative to the panel.
 */
using UnityEngine;

public class EndOfLevelHandler : MonoBehaviour
{
	private Sprite mMessagePanel;
	private Sprite mTimeGoldSticker;
	
	private TextMesh mTitleText;
	private TextMesh mTimeText;
	
	private Button mContinueButton;
	private Button mRetryButton;
	
	private bool mGoldAnimationStarted = false;
	
	private bool wonWithGold;
	private int levelTime;
	
	/// <summary>
	/// Guards the one-time completion recording and button creation, so
	/// ProgressManager.OnLevelCompleted runs once per screen.
	/// </summary>
	private bool mButtonSpawned = false;
	
	private int currentLevel;
	
	/// <summary>
	/// Stays false until AudioManager.PlayBGM reports success, so the jingle is retried every frame
	/// until it starts.
	/// </summary>
	private bool mJingleEnd;
	
	/// <summary>
	/// Added to both button positions, shifting the pair 12 units left of where the panel
	/// arithmetic puts them.
	/// </summary>
	private Vector2 mButtonOffset = new Vector2(-12.0f, 0.0f);
	
	/// <summary>
	/// Master timeline timer started in Start; its thresholds drive the jingle, the gold animation
	/// and the button hand-off.
	/// </summary>
	private Timer mDelay = new Timer();
	/// <summary>
	/// Only started once mDelay reaches mClickDelay, so the buttons appear about 5.2 s after Start.
	/// </summary>
	private Timer mDelayForButtons = new Timer();
	
	/// <summary>
	/// Must stay above mGoldAnimationDelay, because Update tests this threshold first and the gold
	/// branch only runs while mDelay is below it.
	/// </summary>
	private float mClickDelay = 4.7f;
	
	private float mGoldAnimationDelay = 3.7f;
	
	// Use this for initialization
	void Start()
	{
		EndOfLevelEstheticChanges();
		
		// Cached for the review-build check in Update; the completion call there reads
		// mLevelToLoad again.
		currentLevel = LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad;
		
		mMessagePanel = SpriteSet.InstanciateSprite(
			SpriteSheet.gui_overtext.stone_without_amber);
		
		mMessagePanel.clientTransform.parent = gameObject.transform;
		
		mMessagePanel.clientTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		mMessagePanel.SetDrawLayer(100);
		
		mMessagePanel.Transform();
		
		// Read once here because both the sticker branch and the time record text depend on it
		// later.
		wonWithGold = ResourceManager.Instance().IsGoldTime();
		
		// The cast truncates the elapsed time, so 83.9 is recorded as 83.
		levelTime = (int)ResourceManager.Instance().GetElapedTime();
		
		InitText();
		
		// The panel sits at the local origin, so this world position also places the panel and the
		// title text.
		gameObject.transform.position = new Vector3(524.0f, 200.0f, -820.0f);
		
		mDelay.resetTime();
		
		mDelay.startTime();
		
		AudioManager.FadeOutAndDestroyBGM(0.5f);
	}
	
	//when this game object is disabled, we destroy the bgm attached to it
	//i'm making it so the transition is smooth instead of harsh.
	void OnDisable()
	{
		AudioManager.FadeOutAndDestroyBGM(0.1f);
	}
	
	private static Button.TextLabel CreateTextLabelForButton()
	{
		Button.TextLabel textLabel = new Button.TextLabel();
		textLabel.characterSize = 28;
		// Shared by both buttons; each call builds a new label with the same font, material and
		// pressed scaling.
		textLabel.color = new Color(145.0f / 255.0f, 16.0f / 255.0f, 16.0f / 255.0f);
		textLabel.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
		textLabel.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlackPauseMenu");
		textLabel.position = new Vector2(0, 0);
		textLabel.pressedPositionScale = 0.9f;
		textLabel.pressedScale = 0.9f;
		textLabel.textFromLocal = false;
		return textLabel;
	}
	
	void Update()
	{
		mDelay.Update();
		mMessagePanel.Transform();
		
		mDelayForButtons.Update();
		
		
		// Fires once, 0.5 s after mDelayForButtons is started at the 4.7 s mark.
		if (mDelayForButtons.getTime() >= 0.5f && !mButtonSpawned)
		{
			mDelayForButtons.resetTime();
			
			mDelayForButtons.stopTime();
			
			mButtonSpawned = true;
			
			WorldMapPageHandler.Instance().UpdateUnlockValue();
			
			// A true result switches both buttons to the MetaGoal modes and suppresses the Retry
			// button; bonus levels are forced to false and always get both buttons.
			bool toggleGoldSilver = ProgressManager.OnLevelCompleted(
				LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad, wonWithGold, levelTime);
			
			if (ProgressManager.IsBonusLevel(LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad))
			{
				toggleGoldSilver = false;
			}
			
			string continueMode = "Continue";
			
			string retryMode = "Retry";
			
			if (toggleGoldSilver)
			{
				continueMode = "MetaGoalThenContinue";
				
				retryMode = "MetaGoalThenRetry";
			}
			else if (!toggleGoldSilver)
			{
				GameObject buttonObject = Instantiate(
					AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
				
				buttonObject.AddComponent<EndOfLevelButtonScript>();
				
				mRetryButton = buttonObject.GetComponent<Button>();
				
				// Placed left of the panel: with a panel width of 400, x is center − 200 − 250 −
				// 12 = center − 462, and y is 20 below center.
				mRetryButton.Init("button_pause_normal",
					"button_pause_down",
					"button_pause_rollover",
					"button_pause_disable",
					mMessagePanel.GetCenterPosition() + new Vector2(-(mMessagePanel.width / 2) - 250, -20) + mButtonOffset,
					retryMode,
					 0,
					 true,
					 false,
					 false,
					 string.Empty,
					 string.Empty,
					 CreateTextLabelForButton());
				
				mRetryButton.textLabel.Text = LocalizationManager.GetInstance().GetLocalizedText("RESTART").str;
				
				mRetryButton.DoesItsOwnRaycasting = true;
			}
			
			// Applied after the Retry decision, so on this build and level the Continue button
			// goes to the survey screen even when the MetaGoal mode was chosen.
			if (ConfigSwitcher.IsPellaRaReviewBuild && currentLevel == 12)
			{
				continueMode = "SurveyScreen";
				
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.LastLevelGoldJustUnlocked = false;
				
				SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.Save();
			}
			
			GameObject buttonObject2 = Instantiate(
				AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
			
			buttonObject2.AddComponent<EndOfLevelButtonScript>();

			mContinueButton = buttonObject2.GetComponent<Button>();
			
			// Placed right of the panel: with a width of 400, x is center + 200 − 12 = center +
			// 188.
			mContinueButton.Init("button_pause_normal",
				"button_pause_down",
				"button_pause_rollover",
				"button_pause_disable",
				mMessagePanel.GetCenterPosition() + new Vector2(mMessagePanel.width / 2, -20) + mButtonOffset,
				continueMode,
				 0,
				 true,
				 false,
				 false,
				 string.Empty,
				 string.Empty,
				 CreateTextLabelForButton());

			mContinueButton.textLabel.Text = LocalizationManager.GetInstance().GetLocalizedText("TITLE_MENU_CONTINUE").str;
			
			mContinueButton.DoesItsOwnRaycasting = true;
		}
		
		// Checked before the gold branch, so from 4.7 s on only the button hand-off runs, and
		// mDelay is reset and stopped.
		if (mDelay.getTime() >= mClickDelay)
		{
			mDelayForButtons.startTime();
			
			mDelay.resetTime();
			
			mDelay.stopTime();
		}
		else if (mDelay.getTime() >= mGoldAnimationDelay && !mGoldAnimationStarted)
		{
			mGoldAnimationStarted = true;
			
			InitTimeRecordText();
			
			// The title tween runs on every win; only the sticker, sound and time record fade
			// depend on wonWithGold.
			UnityTween tween = mTitleText.gameObject.AddComponent<UnityTween>();
			
			tween.alphas = new TweenAlphaObject[1];
			
			TweenAlphaObject timeGoldStickerTween = new TweenAlphaObject();
			
			timeGoldStickerTween.delay = 0.0f;
			
			timeGoldStickerTween.ease = Ease.EaseInSine;
			
			timeGoldStickerTween.totalTime = 1.0f;
			
			timeGoldStickerTween.tweenValue = 1.0f;
			
			tween.alphas[0] = timeGoldStickerTween;
			
			if (wonWithGold)
			{
				AudioManager.PlaySFX("012_medal_received");
				
				ResourceGUI gui = GameObject.Find("ResourceGUI").GetComponent<ResourceGUI>();
				
				gui.StartWonWithGoldAnimation();
				
				mTimeGoldSticker = SpriteSet.InstanciateSprite(SpriteSheet.gui_overtext.amber);
				
				mTimeGoldSticker.clientTransform.parent = gameObject.transform;
				
				// The sticker starts fully transparent and hidden; the branch below unhides it on
				// later frames while its fade tween raises alpha.
				mTimeGoldSticker.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				
				mTimeGoldSticker.hidden = true;
				
				mTimeGoldSticker.SetCenterPosition(mMessagePanel.GetCenterPosition() + new Vector2(4, 4));
				
				// One unit closer in Z than the panel and on a higher draw layer (102 vs 100), so
				// it renders on top.
				mTimeGoldSticker.SetZ(mMessagePanel.GetZ() - 1.0f);
				mTimeGoldSticker.SetDrawLayer(102);
				
				mTimeGoldSticker.Transform();
				
				StartTimeStickerFade();
			}
			
		}
		else if (mDelay.getTime() >= mGoldAnimationDelay && mTimeGoldSticker != null)
		{
			mTimeGoldSticker.hidden = false;
		}
		
		// Polled each frame from 0.5 s until PlayBGM returns true.
		if (mDelay.getTime() >= 0.5f && !mJingleEnd)
		{
			mJingleEnd = AudioManager.PlayBGM("JingleEnd");
		}
	}
	
	private void InitText()
	{
		GameObject textObject = Instantiate(AssetLoader.Load<GameObject>("Prefabs/ButtonText")) as GameObject;

		StringSizePair sizeData = LocalizationManager.GetInstance().GetLocalizedText("MISSION_COMPLETED");
		
		mTitleText = textObject.GetComponent<TextMesh>();
		
		mTitleText.renderer.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlackPauseMenu");
		
		mTitleText.renderer.material.color = GUIConstant.BROWN;
		
		mTitleText.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");

		mTitleText.transform.parent = gameObject.transform;

		mTitleText.transform.localPosition = new Vector3(0f - 9, 123.0f, 0f);
		
		mTitleText.transform.localScale = new Vector3(1f, 1f, 1f) * sizeData.FontScale();

		mTitleText.text = sizeData.str;
	}
	
	private void InitTimeRecordText()
	{
		GameObject textObject = Instantiate(AssetLoader.Load<GameObject>("Prefabs/ButtonText")) as GameObject;

		StringSizePair sizeData = LocalizationManager.GetInstance().GetLocalizedText("TIME_RECORD");
		
		mTimeText = textObject.GetComponent<TextMesh>();
		
		mTimeText.renderer.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlackPauseMenu");
		
		Color tempColor = GUIConstant.GOLDER;
		
		// Starts with zero alpha so StartTimeStickerFade can fade it in; on a non-gold win no fade
		// is started and the text is empty anyway.
		tempColor.a = 0.0f;
		
		mTimeText.renderer.material.color = tempColor;
		
		mTimeText.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");

		mTimeText.transform.parent = gameObject.transform;

		mTimeText.transform.localPosition = new Vector3(0f + 15, -124.0f + 6, 0f);
		
		mTimeText.transform.localScale = new Vector3(1f, 1f, 1f) * sizeData.FontScale();
		
		if (wonWithGold)
		{
			mTimeText.text = sizeData.str;
		}
		else
		{
			mTimeText.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Needs mTimeGoldSticker and mTimeText created first; Update calls it only after
	/// InitTimeRecordText and the sticker setup. Both tweens raise alpha to 1 over one second with
	/// EaseInSine.
	/// </summary>
	private void StartTimeStickerFade()
	{
		UnityTween tween = mTimeGoldSticker.GetGameObject().AddComponent<UnityTween>();
		
		tween.spriteAlphas = new TweenSpriteAlphaObject[1];
		
		TweenSpriteAlphaObject timeGoldStickerTween = new TweenSpriteAlphaObject(mTimeGoldSticker);
		
		timeGoldStickerTween.delay = 0.0f;
		
		timeGoldStickerTween.ease = Ease.EaseInSine;
		
		timeGoldStickerTween.totalTime = 1.0f;
		
		timeGoldStickerTween.tweenValue = 1.0f;
		
		tween.spriteAlphas[0] = timeGoldStickerTween;
		
		UnityTween tween2 = mTimeText.gameObject.AddComponent<UnityTween>();
		
		tween2.alphas = new TweenAlphaObject[1];
		
		TweenAlphaObject timeGoldStickerTween2 = new TweenAlphaObject();
		
		timeGoldStickerTween2.delay = 0.0f;
		
		timeGoldStickerTween2.ease = Ease.EaseInSine;
		
		timeGoldStickerTween2.totalTime = 1.0f;
		
		timeGoldStickerTween2.tweenValue = 1.0f;
		
		tween2.alphas[0] = timeGoldStickerTween2;
	}

	private static void EndOfLevelEstheticChanges()
	{
		// Called at the start of Start so level ambience stops before the end screen appears.
		BuildingManager.Instance().StopAllMarketAndPortSounds();
	}
}
