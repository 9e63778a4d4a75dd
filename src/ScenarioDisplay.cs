/*
 * Shows a dialog box made of a speaker sprite on top, a stretchable middle sprite and a bottom
 * sprite around this object's TextMesh, with continue and skip buttons. SetText localizes and
 * wraps the text, sizes and places the sprites from the rendered text height, and recreates both
 * buttons. On the first display it fades all three sprites in; on a speaker change it fades in a
 * replacement top sprite instead, and the buttons start hidden in both cases. Update keeps the
 * sprites transformed, and once the tween ends it swaps in the new speaker sprite and reveals the
 * buttons. CloseDialog frees the sprites and buttons and hides the text.
 */
using UnityEngine;

public class ScenarioDisplay : MonoBehaviour
{
    public bool CanClickToContinue()
    {
        return mCanClickToContinue;
    }

    public bool IsVisible()
    {
        return mVisible;
    }

    public Vector2 ArrowStart { get { return mBottomSprite.GetCenterPosition(); } }

    /// <summary>
    /// Indexed by the DialogCharacter value cast to int. SetText compares the current top sprite's
    /// Name with this entry to detect a speaker change.
    /// </summary>
    private string[] mTopSpriteNames = {
        string.Empty,
        "tuto2_top_hattie",
        "tuto2_top_senmout"
    };

    /// <summary>
    /// Returns true when no tween has been fetched yet, before the first SetText, or when the
    /// current fade has finished.
    /// </summary>
    public bool CanInteract()
    {
        if (mTween != null)
        {
            return mTween.IsTweenCompleted();
        }
        else
        {
            return true;
        }
    }

    public void CloseDialog()
    {
        // The three box sprites are created together in SetText, so a non-null top sprite is taken
        // to mean all three exist.
        if (mTopSprite != null)
        {
            mTopSprite.FreeSprite();
            mMiddleSprite.FreeSprite();
            mBottomSprite.FreeSprite();

            mTopSprite = null;
            mMiddleSprite = null;
            mBottomSprite = null;
        }

        if (mTempTopSprite != null)
        {
            mTempTopSprite.FreeSprite();
            mTempTopSprite = null;
        }

        // The text is hidden by zeroing the alpha of its material colour rather than by clearing
        // the string.
        TextMesh textMesh = gameObject.GetComponent<TextMesh>();
        Color color = textMesh.renderer.material.color;
        color.a = 0;
        textMesh.renderer.material.color = color;

        if (mContinueButton != null)
        {
            mContinueButton.GetComponent<Button>().FreeButton();
            mSkipButton.GetComponent<Button>().FreeButton();
            
            Destroy(mContinueButton);
            Destroy(mSkipButton);
        }

        mVisible = false;
    }

    public void SetText(DialogCharacter chr, string textID, bool displayClickToContinue, bool dontDisplaySkip)
    {
        // Clears any pending action so it can't swallow a click meant for this new page.
        ContinueScript.ActionTrigerred = false;

        float xPos = 230f;
        float yPos = -280f;

        // In world map scenes the box is shifted right by the left edge of the menu camera's view,
        // plus 500 more unless scenarioLevel is 102.
        if (Application.loadedLevelName.StartsWith("WorldMap"))
        {
            int scenarioLevel = GameObject.Find("WorldMapGui").GetComponent<WorldMapGUI>().scenarioLevel;
            Camera cameraMenu = GameObject.Find("AutoAdjustingCamera_menu").camera;
            Vector3 bottomLeft = cameraMenu.ViewportToWorldPoint(new Vector3(0, 0, 0));

            if (scenarioLevel == 102)
            {
                xPos += bottomLeft.x;
            }
            else
            {
                xPos += bottomLeft.x + 500f;
            }
        }

        this.dontDisplaySkip = dontDisplaySkip;

        bool newSpeaker = false;
        bool firstDialog = true;

        StringSizePair localizedString = LocalizationManager.GetInstance().GetLocalizedText(textID);
        mDisplayClickToContinue = displayClickToContinue;

        mVisible = true;

        if (localizedString != null)
        {
            AudioManager.PlaySFX("013_dialog_change_page");

            // firstDialog and newSpeaker are decided from the sprites left by the previous call,
            // so they must be computed before the sprites are created below.
            if (mTopSprite != null)
            {
                firstDialog = false;
            }

            if (mTopSprite != null && mTopSprite.Name != mTopSpriteNames[(int)chr])
            {
                newSpeaker = true;
            }

            // The whole object is scaled by the localized string's font scale, which changes the
            // rendered bounds used for the layout below.
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f) * localizedString.FontScale();

            TextMesh textMesh = gameObject.GetComponent<TextMesh>();
            textMesh.text = localizedString.str;

            // Existing sprites are reused across pages. On a speaker change the old top sprite is
            // kept here and replaced later by mTempTopSprite in Update.
            if (mTopSprite == null)
            {
                mTopSprite = SpriteSet.InstanciateSprite(mTopSpriteNames[(int)chr]);
            }

            if (mMiddleSprite == null)
            {
                mMiddleSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui_tuto2.tuto2_middle);
            }

            if (mBottomSprite == null)
            {
                mBottomSprite = SpriteSet.InstanciateSprite(SpriteSheet.gui_tuto2.tuto2_bottom);
            }

            // Wrapping must happen before the bounds are read, since the line count sets the text
            // height that the middle sprite is stretched to.
            InsertCarriageReturn(mMiddleSprite.width - 50f);

            /// Round to nearest pixel
            int pixelSize = PlatformConfig.IsHiDef ? 1 : 2;

            MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();

            /// Rounded up to nearest scaled pixel value.
            float localizedStringNewHeight = Mathf.CeilToInt(meshRenderer.bounds.extents.y / pixelSize) * pixelSize;

            // Example: a text height of 74.6 plus 25 gives 99.6, rounded up to 100.
            float middleSpriteNewHeight = Mathf.CeilToInt(meshRenderer.bounds.size.y + 25);

            // The text is lowered by the half height so that its top stays near yPos as the text
            // grows.
            gameObject.transform.position = new Vector3(xPos, yPos - localizedStringNewHeight, gameObject.transform.position.z);

            float xBasePosition = xPos - mMiddleSprite.width * 0.5f - 10f;
            // The sprite y is the negated text y, minus half the middle height, plus 10. Example:
            // yPos -280 and half height 38 put the text at -318, and with a middle height of 100
            // this gives 318 - 50 + 10 = 278.
            float yBasePosition = localizedStringNewHeight - yPos - middleSpriteNewHeight * 0.5f + 10f;
            
            mMiddleSprite.SetSizeXY(mMiddleSprite.width, middleSpriteNewHeight);
            mTopSprite.SetPosition(xBasePosition, yBasePosition - mTopSprite.height);
            mMiddleSprite.SetPosition(xBasePosition + 14.5f, yBasePosition - 6);
            // The bottom sprite is placed one middle height further along in the sprite
            // coordinates, so it follows the stretched middle.
            mBottomSprite.SetPosition(xBasePosition + 14.5f, yBasePosition - 6 + middleSpriteNewHeight);

            mTopSprite.SetDrawLayer(SpriteDrawLayerAbove.LayerTwo);
            mMiddleSprite.SetDrawLayer(SpriteDrawLayerAbove.LayerTwo);
            mBottomSprite.SetDrawLayer(SpriteDrawLayerAbove.LayerTwo);

            mTopSprite.SetZ(-725f);
            mMiddleSprite.SetZ(-725f);
            mBottomSprite.SetZ(-725f);

            // On the first page the sprites start fully transparent so that the tween below can
            // fade them in.
            if (firstDialog)
            {
                mTopSprite.SetColor(new Color(0, 0, 0, 0));
                mMiddleSprite.SetColor(new Color(0, 0, 0, 0));
                mBottomSprite.SetColor(new Color(0, 0, 0, 0));
            }

            mTopSprite.Transform();
            mMiddleSprite.Transform();
            mBottomSprite.Transform();

            mTween = gameObject.GetComponent<UnityTween>();

            TweenSpriteAlphaObject tSAO = null;

            // The replacement top sprite is parented to this object and drawn on LayerOne at z
            // -730 while it fades from 0 to 1 over 0.75 seconds. Only it is tweened; Update frees
            // the old top sprite once the tween completes.
            if ( newSpeaker )
            {
                mTempTopSprite = SpriteSet.InstanciateSprite(mTopSpriteNames[(int)chr]);
                mTempTopSprite.SetDrawLayer(SpriteDrawLayerAbove.LayerOne);
                
                mTempTopSprite.clientTransform.parent = gameObject.transform;

                mTempTopSprite.SetPosition(xBasePosition, yBasePosition - mTempTopSprite.height);
                mTempTopSprite.SetZ(-730f);
                mTempTopSprite.SetColor(new Color(0, 0, 0, 0));
                mTempTopSprite.hidden = false;
                mTempTopSprite.Transform();
                mTween.spriteAlphas = new TweenSpriteAlphaObject[1];

                tSAO = new TweenSpriteAlphaObject(mTempTopSprite);
                tSAO.ease = Ease.Linear;
                tSAO.startValue = 0f;
                tSAO.tweenValue = 1f;
                tSAO.totalTime = 0.75f;

                mTween.spriteAlphas[0] = tSAO;

                mTween.Start();
            } 
            else if (firstDialog)
            {
                // All three sprites fade from 0 to 1 alpha linearly over 0.75 seconds. On later
                // pages with the same speaker no tween is started, so the previous completed tween
                // state applies.
                mTween.spriteAlphas = new TweenSpriteAlphaObject[3];

                tSAO = new TweenSpriteAlphaObject(mTopSprite);
                tSAO.ease = Ease.Linear;
                tSAO.startValue = 0f;
                tSAO.tweenValue = 1f;
                tSAO.totalTime = 0.75f;

                mTween.spriteAlphas[0] = tSAO;

                tSAO = new TweenSpriteAlphaObject(mMiddleSprite);
                tSAO.ease = Ease.Linear;
                tSAO.startValue = 0f;
                tSAO.tweenValue = 1f;
                tSAO.totalTime = 0.75f;

                mTween.spriteAlphas[1] = tSAO;

                tSAO = new TweenSpriteAlphaObject(mBottomSprite);
                tSAO.ease = Ease.Linear;
                tSAO.startValue = 0f;
                tSAO.tweenValue = 1f;
                tSAO.totalTime = 0.75f;

                mTween.spriteAlphas[2] = tSAO;

                mTween.Start();
            }

            // Buttons are rebuilt for every page; the old ones are freed and destroyed first so
            // that none pile up.
            if (mContinueButton != null)
            {
                mContinueButton.GetComponent<Button>().FreeButton();
                mSkipButton.GetComponent<Button>().FreeButton();
                
                Destroy(mContinueButton);
                Destroy(mSkipButton);
            }

            mContinueButton = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
            mContinueButton.name = "ScenarioDisplay_continue";
            // The ContinueScript on this button handles both button clicks and clicks elsewhere on
            // screen, and it gets the skip bound further down.
            ContinueScript script = mContinueButton.AddComponent<ContinueScript>();
            Button continueBtn = mContinueButton.GetComponent<Button>();
            Vector2 pos = mBottomSprite.GetPosition() + new Vector2(23, 0);
            string localeID = "CLICK_TO_CONTINUE";
            
            continueBtn.Init("tuto2_button_continue_normal",
                "tuto2_button_continue_down",
                "tuto2_button_continue_rollover",
                "tuto2_button_continue_disable",
                pos,
                string.Empty,
                0,
                true,
                false,
                false,
                string.Empty,
                string.Empty,
                CreateTextLabelForButton(localeID));

            // The continue button stays hidden during a fade-in or speaker change, or when the
            // caller asked for no click-to-continue. Update shows it once the tween completes and
            // mDisplayClickToContinue is set.
            if (firstDialog || !displayClickToContinue || newSpeaker)
            {
                mCanClickToContinue = false;
                continueBtn.SetVisible(false);
            }

            mSkipButton = GameObject.Instantiate(AssetLoader.Load<GameObject>("GUI/Button")) as GameObject;
            mSkipButton.name = "ScenarioDisplay_skip";
            mSkipButton.AddComponent<SkipScript>();
            // continueBtn is reused here and now refers to the skip button's Button component.
            continueBtn = mSkipButton.GetComponent<Button>();
            pos = mTopSprite.GetPosition() + new Vector2(56, 134);

            continueBtn.Init("tuto2_button_skip_normal",
                "tuto2_button_skip_down",
                "tuto2_button_skip_rollover",
                "tuto2_button_skip_disable",
                pos,
                string.Empty,
                0,
                true,
                false,
                false,
                string.Empty,
                string.Empty,
                CreateTextLabelForButton("SKIP"));

            Vector2 skipPosition = continueBtn.NormalButtonSprite.GetPosition();
            // The y coordinate is negated when it is handed to ContinueScript, which compares it
            // against world-space click positions.
            script.SetSkipButtonBound(new Rect(skipPosition.x, -skipPosition.y, continueBtn.NormalButtonSprite.width, continueBtn.NormalButtonSprite.height));

            // The skip button is hidden on the same occasions, and also whenever dontDisplaySkip
            // is set. Update later shows it only if dontDisplaySkip is false.
            if (firstDialog || dontDisplaySkip || newSpeaker)
            {
                continueBtn.SetVisible(false);
            }
        }
    }

    /// <summary>
    /// Builds a label whose font size and text come from the localized entry for localeID, with
    /// fixed font, material and colour. The label shrinks to 0.9 when pressed.
    /// </summary>
    private static Button.TextLabel CreateTextLabelForButton(string localeID)
    {
        StringSizePair localizedString = LocalizationManager.GetInstance().GetLocalizedText(localeID);

        Button.TextLabel textLabel1 = new Button.TextLabel();
        textLabel1.characterSize = localizedString.fontSize;
        textLabel1.color = new Color(0x2b / 255f, 0x2b / 255f, 0x26 / 255f);
        textLabel1.font = AssetLoader.Load<Font>("GUI/LithosPro-Black");
        textLabel1.material = AssetLoader.Load<Material>("GUI/RedLithosFontBlack");
        textLabel1.position = new Vector2(0f, 0f);
        textLabel1.pressedPositionScale = 0.9f;
        textLabel1.pressedScale = 0.9f;
        textLabel1.textFromLocal = false;
        textLabel1.text = localizedString.str;

        return textLabel1;
    }

    private void InsertCarriageReturn(float maxWidth)
    {
        TextMesh textMesh = gameObject.GetComponent<TextMesh>();
        // StringUtils.WrapText inserts line breaks into the TextMesh so that the text fits
        // maxWidth, which is 50 less than the middle sprite's width.
        StringUtils.WrapText(textMesh, maxWidth);
    }

    private UnityTween mTween;
    private bool mVisible = false;

    /// <summary>
    /// Exists only while a speaker-change fade is running. Update promotes it to mTopSprite when
    /// the fade ends.
    /// </summary>
    private Sprite mTempTopSprite;

    private Sprite mTopSprite;
    private Sprite mMiddleSprite;
    private Sprite mBottomSprite;

    public Color FontColor;

    // Use this for initialization
    void Start()
    {
        TextMesh textMesh = gameObject.GetComponent<TextMesh>();
        Vector3 pos = gameObject.transform.position;
        // The text colour alpha is zeroed so the text starts invisible.
        pos.z = -730; // so btm sprite won't appear over it
        gameObject.transform.position = pos;

        FontColor.a = 0;

        textMesh.renderer.material.color = FontColor;

        // Registers for scenario begin events so that "dialog" targets can play a tutorial
        // animation next to the speaker sprite.
        ScenarioManager.RegisterBeginEvent(OnScenarioEvent);
    }

    public void OnScenarioEvent(ScenarioManager.ScenarioEvent scenarioEvent)
    {
        // No information on misc required, return
        ScenarioManager.ScenarioAnimationTarget.Misc target = scenarioEvent.Target as ScenarioManager.ScenarioAnimationTarget.Misc;
        if (target == null)
        {
            return;
        }

        if (target.Target == "dialog")
        {
            TutorialAnimation tutorialAnimation = GameObject.Find("TutorialAnimation").GetComponent<TutorialAnimation>();

            // The animation is placed 300 right and 30 along y from the top sprite's centre, using
            // the event's animation type.
            tutorialAnimation.DisplayTutorialAnimation(mTopSprite.GetCenterPosition() + new Vector2(300f, 30f), scenarioEvent.AnimType);
        }
    }

    private bool mCanClickToContinue = false;
    private GameObject mContinueButton;
    private GameObject mSkipButton;
    private bool mDisplayClickToContinue = false;
    private bool dontDisplaySkip = false;
    // Update is called once per frame
    void Update()
    {
        if (mTopSprite != null)
        {
            // The sprites are transformed every frame so that their tweened colours take effect.
            mTopSprite.Transform();
            mMiddleSprite.Transform();
            mBottomSprite.Transform();

            if (mTween.IsTweenCompleted())
            {
                // Frees the old speaker sprite and moves the faded-in one up to LayerTwo at z
                // -725, matching the other box sprites.
                if (mTempTopSprite != null)
                {
                    mTopSprite.FreeSprite();
                    mTopSprite = mTempTopSprite;

                    mTopSprite.SetDrawLayer(SpriteDrawLayerAbove.LayerTwo);
                    mTopSprite.SetZ(-725f);

                    mTempTopSprite = null;
                }

                if (mDisplayClickToContinue)
                {
                    mCanClickToContinue = true;
                    mContinueButton.GetComponent<Button>().SetVisible(true);
                }

                if (!dontDisplaySkip)
                {
                    mSkipButton.GetComponent<Button>().SetVisible(true);
                }
            }
        }
        
        // The temporary sprite is transformed every frame while it exists so that its fade shows.
        if (mTempTopSprite != null)
        {
            mTempTopSprite.Transform();
        }
    }
}
