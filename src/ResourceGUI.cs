/*
 * Builds and runs the in-level HUD: a menu button, resource icons with their counts, a vertical
 * time bar with a beetle icon, and an objective checklist. Init must run once before anything
 * else. It creates every sprite and text mesh, lays them out for the platform aspect ratio through
 * PositionGUI, builds one checkbox, text and hidden glow sprite per objective (stored in three
 * hashtables keyed by the Objective), and subscribes OnScenarioEvent to scenario begin events.
 * Each frame, Update pulls counts from ResourceManager, ticks objectives that have just completed,
 * drives the warning sound, beetle tweens and bar colour from the level progress, and swaps the
 * worker and priest icons when the spruce type changes.
 */
using System.Collections;
using UnityEngine;

using Random = System.Random;

public class ResourceGUI : MonoBehaviour
{
    Sprite mEggBackgroundSprite;
    Sprite mMenuBackgroundSprite;
    Sprite mMiddleBackgroundSprite;
    Sprite mObjectiveBackgroundSprite;
    Sprite mTimerBackgroundSprite;

    Button mMenuButton;

    Sprite mGoldSprite;
    Sprite mStoneSprite;
    Sprite mWorkerSprite;
    Sprite mPriestSprite;
    Sprite mJoySprite;
    Sprite mEggSprite;

    Sprite mBeetleTimerSprite;

    /// <summary>
    /// Null until the warning loop starts, and never reset to null afterwards, so Update also uses
    /// it as a marker that TimeThresholdReached has already run.
    /// </summary>
    AudioSource mTimerSound;

    ProgressBar mLevelTimeProgressBar;
    GameObject mLevelTimeProgressBarObject;

    TextMesh mGoldText;
    TextMesh mStoneText;
    TextMesh mPriestText;
    TextMesh mWorkerText;
    TextMesh mJoyText;
    TextMesh mEggText;
    TextMesh mObjectivesLabel;

    /// <summary>
    /// Maps each Objective to its 'on' checkbox sprite. The sprite is hidden exactly when the
    /// objective is not completed, and Update uses that hidden flag to detect a change.
    /// </summary>
    Hashtable mCheckboxs = new Hashtable();
    /// <summary>
    /// Maps each Objective to its description text mesh, which is bounced when the objective
    /// completes.
    /// </summary>
    Hashtable mObjectivesText = new Hashtable();
    /// <summary>
    /// Maps each Objective to the glow sprite built by InitObjectiveFeedback.
    /// </summary>
    Hashtable mObjectivesGlowSprite = new Hashtable();

    /// <summary>
    /// Set at the start of Init. Update does nothing until then, because every sprite and text
    /// field is null before Init.
    /// </summary>
    bool mInitialized = false;

    /// <summary>
    /// One-shot guard shared by TimeOverActions and StartWonWithGoldAnimation. Whichever runs first
    /// sets it, so the beetle gets only one ending tween and the other call does nothing.
    /// </summary>
    bool mBeetleTweenStarted = false;

    /// <summary>
    /// Spruce type whose icons are currently shown. It starts at Stone to match the icons Init
    /// creates, so no swap happens until CharacterManager reports a different type.
    /// </summary>
    SpruceType mCurrentSpruceUpIcon = SpruceType.SpruceType_Stone;

    /// <summary>
    /// Order matters here: every sprite and text mesh must exist before PositionGUI runs.
    /// PositionGUI must in turn run before the objective loop, because each objective row is placed
    /// relative to mObjectiveBackgroundSprite's position.
    /// </summary>
    public void Init()
    {
        mInitialized = true;

        GameObject buttonObject = (GameObject)Instantiate(AssetLoader.Load<GameObject>("GUI/Button"));

        buttonObject.AddComponent<QuitToMenu>();

        mMenuButton = buttonObject.GetComponent<Button>();

        Vector2 buttonPosition;
        // The menu button position is picked per aspect ratio. It is fixed here and is not moved
        // by PositionGUI.
        if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
        {
            buttonPosition = new Vector2(-32, 44 + 2);
        }
        else
        {
            buttonPosition = new Vector2(0, 108 + 2);
        }

        Button.TextLabel buttonText = new Button.TextLabel();
        buttonText.characterSize = 26;
        buttonText.color = new Color(125.0f / 255.0f, 5.0f / 255.0f, 0.0f);
        buttonText.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
        buttonText.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
        buttonText.textFromLocal = true;
        buttonText.text = "MENU";

        mMenuButton.Init("button_menu", "button_menu_down", "button_menu_rollover", string.Empty, buttonPosition,
                         "quit_to_menu", 0, true, false, false, string.Empty, string.Empty, buttonText);
        mMenuButton.SetDrawLayer(4);

        // Changes the button's collider by 20 on the top and bottom and by 10 on the left and
        // right.
        Button.ColliderResize collideResize = new Button.ColliderResize();
        collideResize.top = 20;
        collideResize.bottom = 20;
        collideResize.left = 10;
        collideResize.right = 10;
        mMenuButton.SetColliderResize(collideResize);

        //resource icons init
        mGoldSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_steak);
        mStoneSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_rock);
        mWorkerSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_man);
        mPriestSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_woman);
        mJoySprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_civilization);
        mEggSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_egg);

        mEggBackgroundSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.bar_egg);
        mMenuBackgroundSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.bar_top_menu);
        mMiddleBackgroundSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.bar_top_left);
        mObjectiveBackgroundSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.bar_top_right);
        mTimerBackgroundSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.bar_left_time);

        // The GameObject is kept as well as the component, because PositionGUI moves the object's
        // transform directly.
        mLevelTimeProgressBarObject = (GameObject)GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/ProgressBar"));
        mLevelTimeProgressBar = mLevelTimeProgressBarObject.GetComponent<ProgressBar>();

        mBeetleTimerSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.icon_amber);

        // Offset passed to the bar's Init. In 3:2 it becomes (6,338) + (32,64) = (38,402), the
        // same shift PositionGUI applies to the left-side HUD.
        Vector2 difference = new Vector2(6,338);
        if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
        {
            difference += new Vector2(32, 64);
        }

        mLevelTimeProgressBar.Init("time_bar_countdown_back", "time_bar_countdown_warning", "time_bar_countdown_front",
                                   difference, new Vector2(15, 7), ProgressBar.Orientation.Vertical, ProgressBar.Direction.Empty);
        // The bar reads its fill through this delegate. Update compares the same GetProgress value
        // against 1.0 to detect that time is over.
        mLevelTimeProgressBar.SetDelegate(ResourceManager.Instance().GetProgress);

        mEggBackgroundSprite.SetDrawLayer(2);
        mMenuBackgroundSprite.SetDrawLayer(3);
        mMiddleBackgroundSprite.SetDrawLayer(1);
        mObjectiveBackgroundSprite.SetDrawLayer(0);
        mTimerBackgroundSprite.SetDrawLayer(4);

        mGoldSprite.SetDrawLayer(2);
        mStoneSprite.SetDrawLayer(2);
        mWorkerSprite.SetDrawLayer(2);
        mPriestSprite.SetDrawLayer(2);
        mJoySprite.SetDrawLayer(2);

        mEggSprite.SetDrawLayer(3);

        mBeetleTimerSprite.SetDrawLayer(7);

        // All six count labels come from the same text prefab and are scaled to 0.28.
        // PlayObjectiveCompleteFeedback later scales texts relative to their current scale.
        GameObject goldTM = (GameObject) Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack"));
        mGoldText = goldTM.GetComponent<TextMesh>();
        mGoldText.transform.localScale = new Vector3(0.28f, 0.28f, 1f);

        GameObject stoneTM = (GameObject)Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack"));
        mStoneText = stoneTM.GetComponent<TextMesh>();
        mStoneText.transform.localScale = new Vector3(0.28f, 0.28f, 1f);

        GameObject priestTM = (GameObject) Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack"));
		mPriestText = priestTM.GetComponent<TextMesh>();
        mPriestText.transform.localScale = new Vector3(0.28f, 0.28f, 1f);

        GameObject workerTM = (GameObject)Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack"));
        mWorkerText = workerTM.GetComponent<TextMesh>();
        mWorkerText.transform.localScale = new Vector3(0.28f, 0.28f, 1f);

        GameObject joyTM = (GameObject)Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack"));
        mJoyText = joyTM.GetComponent<TextMesh>();
        mJoyText.transform.localScale = new Vector3(0.28f, 0.28f, 1f);

        GameObject eggTM = (GameObject)Object.Instantiate(AssetLoader.Load<GameObject>("GUI/TextLithosBlack"));
        mEggText = eggTM.GetComponent<TextMesh>();
        mEggText.transform.localScale = new Vector3(0.28f, 0.28f, 1f);

        // The label GameObject is created on every ratio, but it is only kept and coloured in 4:3.
        // Elsewhere mObjectivesLabel stays null, and PositionGUI skips it.
        GameObject objectiveTextGO = LocalizationManager.GetInstance().CreateTextMeshFromLocale("OBJECTIVES", "TextLithosBlack");
        if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._4_3)
        {
            mObjectivesLabel = objectiveTextGO.GetComponent<TextMesh>();
            mObjectivesLabel.renderer.material.color = GUIConstant.DARK_GRAY;
        }

        PositionGUI();

        int index = 0;

        // index is the row number. Each row sits 22 units further from the top of the objective
        // panel than the previous one.
        foreach (Objective curObjective in ObjectiveManager.GetObjectives())
        {
            // When the first required value is above 1, the locale key gets a "_PLU" suffix, and
            // "%%" in the localized text is replaced by the count. For example, a required value
            // of 3 loads Description + "_PLU" and shows "3" in place of "%%".
            int numBeatables = curObjective.GetFirstRequiredValue();

            string localName = curObjective.Description;
            if (numBeatables > 1)
            {
                localName = curObjective.Description + "_PLU";
            }
            GameObject text =
                LocalizationManager.GetInstance().CreateTextMeshFromLocale(localName, "TextLithosBlack");
            TextMesh textmesh = text.GetComponent<TextMesh>();
            textmesh.text = textmesh.text.Replace("%%", numBeatables.ToString());

            // Background right align
            text.transform.position = new Vector3(mObjectiveBackgroundSprite.GetPosition().x + 56,
                                                  -mObjectiveBackgroundSprite.GetPosition().y - 35 + index * (-22),
                                                  -720f);

            // The Objective itself also keeps a reference to its text mesh.
            curObjective.textMesh = textmesh;

            // The 'off' box is always visible and is not stored anywhere. The 'on' box sits on a
            // higher draw layer and stays hidden until Update sees the objective completed.
            Sprite checkBoxOff = SpriteSet.InstanciateSprite(SpriteSheet.gui.icon_objectif_off);
            checkBoxOff.SetDrawLayer(2);

            Sprite checkBoxOn = SpriteSet.InstanciateSprite(SpriteSheet.gui.icon_objectif_on);
            checkBoxOn.SetDrawLayer(3);
            checkBoxOn.hidden = true;
            mCheckboxs.Add(curObjective, checkBoxOn);

            // Background right align
            checkBoxOff.SetPosition(new Vector2(mObjectiveBackgroundSprite.GetPosition().x + 31,
                                                mObjectiveBackgroundSprite.GetPosition().y + 41 + index * 22));
            checkBoxOn.SetPosition(new Vector2(mObjectiveBackgroundSprite.GetPosition().x + 34,
                                               mObjectiveBackgroundSprite.GetPosition().y + 34 + index * 22));

            checkBoxOff.SetZ(-720f);
            checkBoxOn.SetZ(-720f);

            mObjectivesText.Add(curObjective, textmesh);
        
            // Each objective gets its own hidden glow sprite with a prepared but disabled tween.
            mObjectivesGlowSprite.Add(curObjective, InitObjectiveFeedback());

            index++;
        }

        // The joy counter is hidden before level 13 and the egg counter before level 9.
        // UpdateResourceCount still writes their text every frame; it simply isn't rendered.
        if (LevelLoader.Instance.GetCurrentLevel() < 13)
        {
            mJoySprite.hidden = true;
            mJoyText.renderer.enabled = false;
        }

        if (LevelLoader.Instance.GetCurrentLevel() < 9)
        {
            mEggSprite.hidden = true;
            mEggText.renderer.enabled = false;
        }

        // From here on, scenario begin events are routed to OnScenarioEvent.
        ScenarioManager.RegisterBeginEvent(OnScenarioEvent);
    }

    /// <summary>
    /// The resource getters return the centre of the icon sprite currently held in the field. For
    /// the worker, that is whichever sprite CheckSpruceUpAndUpdateIcon last created.
    /// </summary>
    public Vector2 GetGoldPosition()
    {
        return mGoldSprite.GetCenterPosition();
    }

    public Vector2 GetStonePosition()
    {
        return mStoneSprite.GetCenterPosition();
    }

    public Vector2 GetJoyPosition()
    {
        return mJoySprite.GetCenterPosition();
    }

    public Vector2 GetWorkerPosition()
    {
        return mWorkerSprite.GetCenterPosition();
    }

    /// <summary>
    /// Creates a hidden, fully transparent glow sprite with a two-step alpha tween. The first step
    /// bounces in to alpha 1 over 2 s. The second has a 4 s delay and bounces back to 0 over 2 s.
    /// The tween is disabled and non-looping, so it only plays when PlayObjectiveCompleteFeedback
    /// enables and starts it.
    /// </summary>
    static Sprite InitObjectiveFeedback()
    {
        Sprite glowSprite = SpriteSet.InstanciateSprite("glow_text");
        glowSprite.hidden = true;
        glowSprite.SetZ(-720f);
        glowSprite.SetDrawLayer(6);

        glowSprite.SetColor(new Color(0,0,0,0));
        UnityTween uTween = glowSprite.GetGameObject().AddComponent<UnityTween>();
        uTween.spriteAlphas = new TweenSpriteAlphaObject[2];

        TweenSpriteAlphaObject tweenAlpha = new TweenSpriteAlphaObject(glowSprite);

        tweenAlpha.delay = 0;
        tweenAlpha.ease = Ease.EaseOutBounce;
        tweenAlpha.totalTime = 2f;
        tweenAlpha.tweenValue = 1.0f;

        uTween.spriteAlphas[0] = tweenAlpha;

        TweenSpriteAlphaObject tweenAlpha2 = new TweenSpriteAlphaObject(glowSprite);

        tweenAlpha2.delay = 4.0f;
        tweenAlpha2.ease = Ease.EaseInBounce;
        tweenAlpha2.totalTime = 2f;
        tweenAlpha2.tweenValue = 0.0f;

        uTween.spriteAlphas[1] = tweenAlpha2;


        uTween.loopArray = false;
        uTween.enabled = false;

        return glowSprite;
    }

    /// <summary>
    /// Stops the warning loop, if one was started, so it does not keep playing while the HUD is
    /// disabled.
    /// </summary>
    void OnDisable()
    {
        if (mTimerSound != null)
        {
            AudioManager.StopLoopingSFX(mTimerSound);
        }
    }

    /// <summary>
    /// Ignores events whose target is not the HUD; unknown target names also do nothing. Each case
    /// looks up the scene object named TutorialAnimation and points an arrow at a HUD element. In
    /// 3:2, the resource cases add an extra (0,128) to the offset.
    /// </summary>
    public void OnScenarioEvent(ScenarioManager.ScenarioEvent scenarioEvent)
    {
        ScenarioManager.ScenarioAnimationTarget.HUD hudTarget = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.HUD;
        if (hudTarget == null) return;
        switch (hudTarget.Target)
        {
            case "gold":
                TutorialAnimation tutoA1 = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
                {  
                    // Example in 4:3: the gold text sits at (50,-10,-730), so the arrow goes to
                    // (115,75,-730). In 3:2 the text is at (82,-74,-730), giving (147,139,-730).
                    tutoA1.DisplayTutorialAnimation(mGoldText.transform.position + new Vector3(65, 85, 0) + new Vector3(0, 128, 0), TutorialAnimationType.arrow_on_top_up_left);
                }
                else
                {
                    tutoA1.DisplayTutorialAnimation(mGoldText.transform.position + new Vector3(65, 85, 0), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "stone":
                TutorialAnimation tutoA2 = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();    
                if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
                {
                    tutoA2.DisplayTutorialAnimation(mStoneText.transform.position + new Vector3(50, 85, 0) + new Vector3(0, 128, 0), TutorialAnimationType.arrow_on_top_up_left);
                }
                else
                {
                    tutoA2.DisplayTutorialAnimation(mStoneText.transform.position + new Vector3(50, 85, 0), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "worker":
                TutorialAnimation tutoA3 = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
                {
                    tutoA3.DisplayTutorialAnimation(mWorkerText.transform.position + new Vector3(50, 85, 0) + new Vector3(0, 128, 0), TutorialAnimationType.arrow_on_top_up_left);
                }
                else
                {
                    tutoA3.DisplayTutorialAnimation(mWorkerText.transform.position + new Vector3(50, 85, 0), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "priest":
                TutorialAnimation tutoA4 = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();                
                if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
                {
                    tutoA4.DisplayTutorialAnimation(mPriestText.transform.position + new Vector3(50, 85, 0) + new Vector3(0, 128, 0), TutorialAnimationType.arrow_on_top_up_left);
                }
                else
                {
                    tutoA4.DisplayTutorialAnimation(mPriestText.transform.position + new Vector3(50, 85, 0), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "joy":
                TutorialAnimation tutoA5 = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
                {
                    // The joy arrow also changes type with the ratio: arrow_up_left in 3:2 and
                    // arrow_on_top_up_right otherwise.
                    tutoA5.DisplayTutorialAnimation(mJoyText.transform.position + new Vector3(-60, 90, 0) + new Vector3(0, 128, 0), TutorialAnimationType.arrow_up_left);
                }
                else
                {
                    tutoA5.DisplayTutorialAnimation(mJoyText.transform.position + new Vector3(-60, 90, 0), TutorialAnimationType.arrow_on_top_up_right);
                }

                break;
            case "egg":
                TutorialAnimation tutoA6 = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                if (PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
                {
                    tutoA6.DisplayTutorialAnimation(mEggText.transform.position + new Vector3(65, 210, 0) + new Vector3(0, 128, 0), TutorialAnimationType.arrow_on_top_up_left);
                }
                else
                {
                    tutoA6.DisplayTutorialAnimation(mEggText.transform.position + new Vector3(65, 210, 0), TutorialAnimationType.arrow_on_top_up_left);
                }
                break;
            case "timebar":
                TutorialAnimation tuto7 = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                // The time bar cases use the bar's ScreenPosition, which already reflects the
                // layout, so they have no ratio branch.
                tuto7.DisplayTutorialAnimation(mLevelTimeProgressBar.ScreenPosition + new Vector2(48, -120), TutorialAnimationType.arrow_on_top_up_left);
                break;
            case "timebarbonus":
                TutorialAnimation tuto8 = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                tuto8.DisplayTutorialAnimation(mLevelTimeProgressBar.ScreenPosition + new Vector2(62, 80), TutorialAnimationType.arrow_on_top_up_left);
                break;
            case "objectives":
                TutorialAnimation tuto9 = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();
                // The objectives arrow is offset from the panel's centre, which PositionGUI has
                // already placed for the current ratio.
                tuto9.DisplayTutorialAnimation(mObjectiveBackgroundSprite.GetCenterPosition() + new Vector2(-120, 57), TutorialAnimationType.arrow_on_top_up_right);
                break;
        }
    }

    //Update GUI
    void Update()
    {
        if (!mInitialized)
        {
            return;
        }

        UpdateResourceCount();

        // Transform is called every frame on the beetle sprite. Below, it is called only on glow
        // sprites that are visible.
        mBeetleTimerSprite.Transform();


        // Check the objectives
        foreach (Objective curObjective in ObjectiveManager.GetObjectives())
        {
            // A change is detected when the completed flag equals the hidden flag. For example,
            // completed with the box still hidden means the box is shown and the feedback plays
            // once. If an objective reverts, the box is hidden again without any feedback.
            if (curObjective.IsCompleted() == ((Sprite)mCheckboxs[curObjective]).hidden)
            {
                ((Sprite)mCheckboxs[curObjective]).hidden = !curObjective.IsCompleted();

                if (curObjective.IsCompleted())
                {
                    PlayObjectiveCompleteFeedback(((TextMesh)mObjectivesText[curObjective]), ((Sprite)mObjectivesGlowSprite[curObjective]));
                }
            }

            if (!((Sprite)mObjectivesGlowSprite[curObjective]).hidden)
            {
                ((Sprite)mObjectivesGlowSprite[curObjective]).Transform();
            }
        }

        //TIMER
        if (ScenarioManager.ScenarioDisplayed && mTimerSound != null)
        {
            mTimerSound.Stop();
        }

        // Once progress reaches 1.0, TimeOverActions runs on every following frame. Its guard flag
        // limits the sound and tween to the first call.
        if (ResourceManager.Instance().GetProgress() >= 1.0f)
        {
            if (mTimerSound != null)
            {
                mTimerSound.Stop();
            }

            TimeOverActions();
        }
        else if (ResourceManager.Instance().IsSoundThresholdReached() && null == mTimerSound)
        {
            TimeThresholdReached();
        }

        // The colour is reapplied every frame: gray while time is stopped, red past the sound
        // threshold, blue otherwise. This overrides the red set in TimeThresholdReached.
        if (!ResourceManager.Instance().IsTimeRunning())
        {
            mLevelTimeProgressBar.ChangeColor(ProgressBar.BarColor.gray);
        }
        else if (ResourceManager.Instance().IsSoundThresholdReached())
        {
            mLevelTimeProgressBar.ChangeColor(ProgressBar.BarColor.red);
        }
        else
        {
            mLevelTimeProgressBar.ChangeColor(ProgressBar.BarColor.blue);
        }

        if (ObjectiveManager.LevelCompleted && mTimerSound != null)
        {
            mTimerSound.Stop();
        }

        // CHECK SPRUCE UP AND POTENTIALLY UPDATE HUMAN ICONS
        CheckSpruceUpAndUpdateIcon();
    }

    /// <summary>
    /// Starts the looping warning sound and adds a new looping pulse tween to the beetle. The pulse
    /// grows to 1.1 over 0.25 s, then returns to 1 after a 0.25 s delay. Update only calls this
    /// while mTimerSound is null, so it runs at most once.
    /// </summary>
    private void TimeThresholdReached()
    {
        mTimerSound = AudioManager.PlayLoopingSFX("004_time_up_loop");
        mLevelTimeProgressBar.ChangeColor(ProgressBar.BarColor.red);

        UnityTween uTween = mBeetleTimerSprite.GetGameObject().AddComponent<UnityTween>();
        uTween.scales = new TweenScaleObject[2];

        TweenScaleObject tween1 = new TweenScaleObject();

        tween1.delay = 0;
        tween1.ease = Ease.EaseOutSine;
        tween1.totalTime = 0.25f;
        tween1.tweenValue = new Vector3(1.1f, 1.1f, 1.1f);

        uTween.scales[0] = tween1;

        TweenScaleObject tween2 = new TweenScaleObject();

        tween2.delay = 0.25f;
        tween2.ease = Ease.EaseInSine;
        tween2.totalTime = 0.25f;
        tween2.tweenValue = new Vector3(1f, 1f, 1f);

        uTween.scales[1] = tween2;

        uTween.loopArray = true;
    }

    /// <summary>
    /// When CharacterManager reports a new spruce type, the old worker and priest sprites are freed
    /// and replaced with the pair for that type. Position, z and draw layer are carried over so the
    /// swap is seamless. The positions must be read before FreeSprite is called.
    /// </summary>
    private void CheckSpruceUpAndUpdateIcon()
    {
        if (mCurrentSpruceUpIcon != CharacterManager.Instance().GetCurrentSpruceType())
        {
            mCurrentSpruceUpIcon = CharacterManager.Instance().GetCurrentSpruceType();
            Vector2 builderIconPosition = mWorkerSprite.GetPosition();
            Vector2 priestIconPosition = mPriestSprite.GetPosition();
            mWorkerSprite.FreeSprite();
            mPriestSprite.FreeSprite();
            if (mCurrentSpruceUpIcon == SpruceType.SpruceType_Stone)
            {
                mWorkerSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_man);
                mPriestSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_woman);
            }
            else if (mCurrentSpruceUpIcon == SpruceType.SpruceType_FirstSet)
            {
                mWorkerSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_brown_mamoth);
                mPriestSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_white_mamoth);
            }
            else if (mCurrentSpruceUpIcon == SpruceType.SpruceType_SecondSet)
            {
                mWorkerSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_triceratops);
                mPriestSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui.top_icon_ostrish);
            }
            mWorkerSprite.SetPosition(builderIconPosition);
            mWorkerSprite.SetZ(-720f);
            mWorkerSprite.SetDrawLayer(2);
            mPriestSprite.SetPosition(priestIconPosition);
            mPriestSprite.SetZ(-720f);
            mPriestSprite.SetDrawLayer(2);
        }
    }

    /// <summary>
    /// Plays the time-up sound and tweens the beetle to scale 0 and alpha 0 over 0.75 s. If
    /// StartWonWithGoldAnimation already set the shared flag, nothing happens, including the sound.
    /// </summary>
    void TimeOverActions()
    {
        if (!mBeetleTweenStarted)
        {
            AudioManager.PlaySFX("003_time_up");
            mBeetleTweenStarted = true;
            UnityTween uTween = mBeetleTimerSprite.GetGameObject().AddComponent<UnityTween>();
            uTween.scales = new TweenScaleObject[1];

            TweenScaleObject tween = new TweenScaleObject();

            tween.delay = 0;
            tween.ease = Ease.EaseOutSine;
            tween.totalTime = 0.75f;
            tween.tweenValue.x = 0;
            tween.tweenValue.y = 0;
            tween.tweenValue.z = 0;

            uTween.scales[0] = tween;

            uTween.spriteAlphas = new TweenSpriteAlphaObject[1];

            TweenSpriteAlphaObject tweenAlpha = new TweenSpriteAlphaObject(mBeetleTimerSprite);

            tweenAlpha.delay = 0;
            tweenAlpha.ease = Ease.EaseOutSine;
            tweenAlpha.totalTime = 0.75f;
            tweenAlpha.tweenValue = 0.0f;

            uTween.spriteAlphas[0] = tweenAlpha;
        }
    }

    /// <summary>
    /// Grows the beetle to (1.5,1.5,1) while fading it to alpha 0 over 0.75 s, with no sound. It
    /// shares the one-shot flag with TimeOverActions, so only the first of the two ever animates.
    /// </summary>
    public void StartWonWithGoldAnimation()
    {
        if (!mBeetleTweenStarted)
        {
            mBeetleTweenStarted = true;
            UnityTween uTween = mBeetleTimerSprite.GetGameObject().AddComponent<UnityTween>();
            uTween.scales = new TweenScaleObject[1];

            TweenScaleObject tween = new TweenScaleObject();

            tween.delay = 0;
            tween.ease = Ease.EaseOutSine;
            tween.totalTime = 0.75f;
            tween.tweenValue.x = 1.5f;
            tween.tweenValue.y = 1.5f;
            tween.tweenValue.z = 1f;

            uTween.scales[0] = tween;

            uTween.spriteAlphas = new TweenSpriteAlphaObject[1];

            TweenSpriteAlphaObject tweenAlpha = new TweenSpriteAlphaObject(mBeetleTimerSprite);

            tweenAlpha.delay = 0;
            tweenAlpha.ease = Ease.EaseInSine;
            tweenAlpha.totalTime = 0.75f;
            tweenAlpha.tweenValue = 0.0f;

            uTween.spriteAlphas[0] = tweenAlpha;
        }
    }

    /// <summary>
    /// Places the glow at the text's lower-left, with y negated into sprite coordinates. For
    /// example, a text centre of (300,-50) with size (120,20) gives x = 300-60-10 = 230 and y =
    /// 50-10-15 = 25. It then starts the glow tween and bounces the text up and back.
    /// </summary>
    static void PlayObjectiveCompleteFeedback(TextMesh text, Sprite sprite)
    {
        Vector3 textCenter = text.renderer.bounds.center;

        sprite.SetPosition(new Vector2(
            textCenter.x - text.renderer.bounds.size.x / 2 - 10,
            -textCenter.y - text.renderer.bounds.size.y / 2 - 15));

        sprite.SetZ(-720f);

        sprite.hidden = false;
        
        // This tween was added, disabled, by InitObjectiveFeedback, so GetComponent finds it here.
        UnityTween sTween = sprite.GetGameObject().GetComponent<UnityTween>();

        sTween.enabled = true;
        sTween.Start();

        // The text's tween component is reused if present. Its arrays are replaced each time, so
        // only the latest feedback's steps remain.
        UnityTween uTween = text.gameObject.GetComponent<UnityTween>();

        if (uTween == null)
        {
            uTween = text.gameObject.AddComponent<UnityTween>();
        }

        uTween.scales = new TweenScaleObject[2];

        TweenScaleObject tween1 = new TweenScaleObject();

        tween1.delay = 0.5f;
        tween1.ease = Ease.EaseOutBounce;
        tween1.totalTime = 1f;
        // The first scale step grows the text by 10% after a 0.5 s delay. For the 0.28 prefab
        // scale, that is 0.308.
        tween1.tweenValue = new Vector3(text.transform.localScale.x * 1.1f, text.transform.localScale.y * 1.1f, text.transform.localScale.z * 1.1f); ;

        uTween.scales[0] = tween1;

        TweenScaleObject tween4 = new TweenScaleObject();

        tween4.delay = 4.0f;
        tween4.ease = Ease.EaseOutBounce;
        tween4.totalTime = 1f;
        // The scale and position captured at call time are the values the second steps return to
        // after their 4 s delay.
        tween4.tweenValue = text.transform.localScale;

        uTween.scales[1] = tween4;

        uTween.positions = new TweenPositionObject[2];

        TweenPositionObject tween2 = new TweenPositionObject();

        tween2.delay = 0.5f;
        tween2.ease = Ease.EaseOutBounce;
        tween2.totalTime = 1f;
        // The text rises 2 units in local y alongside the scale step.
        tween2.tweenValue = new Vector3(text.transform.localPosition.x,
            text.transform.localPosition.y + 2,
            text.transform.localPosition.z);

        uTween.positions[0] = tween2;

        TweenPositionObject tween3 = new TweenPositionObject();

        tween3.delay = 4.0f;
        tween3.ease = Ease.EaseOutBounce;
        tween3.totalTime = 1f;
        tween3.tweenValue = text.transform.localPosition;

        uTween.positions[1] = tween3;

    }

    /// <summary>
    /// Priests and workers are shown as available/total, for example "2/5". Every counter is
    /// rewritten each frame, including hidden ones.
    /// </summary>
    void UpdateResourceCount()
    {
        mGoldText.text = ResourceManager.Instance().GetGold().ToString();
        mStoneText.text = ResourceManager.Instance().GetStone().ToString();
        mPriestText.text = ResourceManager.Instance().GetAvailablePriests().ToString() + "/" + ResourceManager.Instance().GetPriests().ToString();
        mWorkerText.text = ResourceManager.Instance().GetAvailableBuilders().ToString() + "/" + ResourceManager.Instance().GetBuilders().ToString();
        mJoyText.text = ResourceManager.Instance().GetJoy().ToString();
        mEggText.text = ResourceManager.Instance().GetAllEggCount().ToString();
    }

    /// <summary>
    /// Uses the platform's configured ratio.
    /// </summary>
    public void PositionGUI()
    {
        PositionGUI(PlatformConfig.Ratio);
    }

    /// <summary>
    /// In 3:2 most left-side elements move 32 right, sprite y rises by 64 and transform y falls by
    /// 64 (text y -10 becomes -74). The objective panel is right-aligned against a 1024-wide
    /// layout: at x = 1024 - width in 4:3, or 32 further in with y 36 in 3:2. Some icons use their
    /// own coordinates instead of this shift.
    /// </summary>
    public void PositionGUI(PlatformConfig.PlatformRatio ratio)
    {
        if (ratio == PlatformConfig.PlatformRatio._3_2)
        {
            mEggBackgroundSprite.SetPosition(32, 44 + 64);
            mMenuBackgroundSprite.SetPosition(32, 102 + 64);
            mMiddleBackgroundSprite.SetPosition(32, 0 + 64);
            mTimerBackgroundSprite.SetPosition(32, 155 + 64);
            mObjectiveBackgroundSprite.SetPosition(1024 - mObjectiveBackgroundSprite.width - 32, 36);

            mLevelTimeProgressBarObject.transform.position = new Vector2(3 + 32, -363 - 64);

            mGoldSprite.SetPosition(5 + 32,3 + 64);
            mGoldText.transform.position = new Vector3(50 + 32, -10 - 64, -730f);

            mStoneSprite.SetPosition(171, 3 + 64);
            mStoneText.transform.position = new Vector3(183 + 32, -10 - 64, -730f);

            mWorkerSprite.SetPosition(264 + 32, 61);
            mWorkerText.transform.position = new Vector3(318 + 32, -10 - 64, -730f);

            mPriestSprite.SetPosition(391 + 32, 62);
            mPriestText.transform.position = new Vector3(440 + 32, -10 - 64, -730f);

            mJoySprite.SetPosition(519 + 32, 0 + 64);
            mJoyText.transform.position = new Vector3(573 + 32, -10 - 64, -730f);

            mEggSprite.SetPosition(5 + 32, 133);
            mEggText.transform.position = new Vector3(50 + 32, -144, -730f);

            // The label is null outside 4:3; see Init.
            if (mObjectivesLabel != null)
            {
                mObjectivesLabel.transform.position = new Vector3(1024 - mObjectiveBackgroundSprite.width + 33 + 32, -3 - 36, -730f);
            }

            mBeetleTimerSprite.SetPosition(3 + 32, 363 + 64);
        }
        else
        {
            mEggBackgroundSprite.SetPosition(0, 44);
            mMenuBackgroundSprite.SetPosition(0, 102);
            mMiddleBackgroundSprite.SetPosition(0, 0);
            mTimerBackgroundSprite.SetPosition(0, 155);
            mObjectiveBackgroundSprite.SetPosition(1024 - mObjectiveBackgroundSprite.width, 0);

            mLevelTimeProgressBarObject.transform.position = new Vector2(3, -363);

            mGoldSprite.SetPosition(5,3);
            mGoldText.transform.position = new Vector3(50, -10, -730f);

            mStoneSprite.SetPosition(136, 3);
            mStoneText.transform.position = new Vector3(183, -10, -730f);

            mWorkerSprite.SetPosition(264, 0);
            mWorkerText.transform.position = new Vector3(318, -10, -730f);

            mPriestSprite.SetPosition(391, 0);
            mPriestText.transform.position = new Vector3(440, -10, -730f);

            mJoySprite.SetPosition(519, 0);
            mJoyText.transform.position = new Vector3(573, -10, -730f);

            mEggSprite.SetPosition(5, 54);
            mEggText.transform.position = new Vector3(50, -65, -730f);

            if (mObjectivesLabel != null)
            {
                mObjectivesLabel.transform.position = new Vector3(1024 - mObjectiveBackgroundSprite.width + 33, -3, -730f);
            }

            mBeetleTimerSprite.SetPosition(3, 363);
        }

        // Every HUD sprite is set to z -720 in both layouts, while the text meshes sit at -730.
        mEggBackgroundSprite.SetZ(-720f);
        mMenuBackgroundSprite.SetZ(-720f);
        mMiddleBackgroundSprite.SetZ(-720f);
        mObjectiveBackgroundSprite.SetZ(-720f);
        mTimerBackgroundSprite.SetZ(-720f);

        mGoldSprite.SetZ(-720f);
        mStoneSprite.SetZ(-720f);
        mWorkerSprite.SetZ(-720f);
        mPriestSprite.SetZ(-720f);
        mJoySprite.SetZ(-720f);

        mBeetleTimerSprite.SetZ(-720f);
        mEggSprite.SetZ(-720f);
    }
}
