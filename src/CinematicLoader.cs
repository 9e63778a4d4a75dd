/*
 * Plays a cinematic scene set up by a CinematicParamsObject left over from the previous scene.
 * Start instantiates the cinematic asset, gives it an Animation playing a shared clip and picks
 * and attaches the cameras. It then parses an SRT-style subtitle file and turns every entry into
 * AnimationEvents on that clip. Unity delivers those events to the CutsceneEventReceiver on the
 * cinematic object, which forwards them back here to show subtitles, fade, cut cameras, show or
 * hide objects or end early. Update drives the black fade mask and hands control to an
 * ICinematicOnAnimationFinished when the clip stops or the player clicks; OnDisable records the
 * cinematic as played.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class CinematicLoader : MonoBehaviour
{
    /// <summary>
    /// Decides where to go once the cinematic ends; cinematicIndex lets an implementation pick a
    /// special destination for a particular cinematic.
    /// </summary>
    public interface ICinematicOnAnimationFinished
    {
        void OnAnimationFinished(int cinematicIndex);
    }

    public class LoadLevel : ICinematicOnAnimationFinished
    {
        private string levelToLoad = string.Empty;

        public LoadLevel(string levelToLoad)
        {
            this.levelToLoad = levelToLoad;
        }



        /// <summary>
        /// Stops the music first, then tests in order. A freemium save whose highest completed
        /// level reaches the last freemium level goes to the EpisodeDetail menu. Otherwise, level
        /// 40 completed with cinematic 10 and the extra-level tutorial not yet played goes to the
        /// Credits menu. The stored level loads only if neither holds, and the freemium test wins
        /// even when the credits conditions also hold.
        /// </summary>
        public void OnAnimationFinished(int cinematicIndex)
        {
            AudioManager.StopBGM ();
            if(SaveGameGlobals.Instance.isFreemium == 1 && ProgressManager.HighestLevelCompleted >= ConfigSwitcher.WIP.LastFreemiumLevel)
            {
                ParamsObject paramsObject = LoadLevelHelper.GetOrCreateParamObject();
                paramsObject.mMenuToLoad = "EpisodeDetail";
                LoadLevelHelper.LoadLevel("Menu");
            }
            else if(ProgressManager.HighestLevelCompleted == 40 && cinematicIndex == 10 && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.ExtraLevelTutorialPlayed)
            {
                ParamsObject paramsObject = LoadLevelHelper.GetOrCreateParamObject();
                paramsObject.mCameFromWorldMap = true;

                paramsObject.mMenuToLoad = "Credits";
                LoadLevelHelper.LoadLevel("Menu");
            }
            else
            {
                LoadLevelHelper.LoadLevel(levelToLoad);
            }
        }
    }

    public class LoadWorldMap : ICinematicOnAnimationFinished
    {
        /// <summary>
        /// Same credits check as LoadLevel but with no freemium branch; every other case returns to
        /// the world map.
        /// </summary>
        public void OnAnimationFinished(int cinematicIndex)
        {
            AudioManager.StopBGM ();
            if(ProgressManager.HighestLevelCompleted == 40 && cinematicIndex == 10 && !SaveGameGlobals.Instance.CurrentProfile.CurrentEpisode.ExtraLevelTutorialPlayed)
            {
                ParamsObject paramsObject = LoadLevelHelper.GetOrCreateParamObject();
                paramsObject.mCameFromWorldMap = true;
                
                paramsObject.mMenuToLoad = "Credits";
                LoadLevelHelper.LoadLevel("Menu");
            }
            else
            {
                LoadLevelHelper.LoadWorldMap();
            }
        }
    }

    /// <summary>
    /// Copied from the params object in Start and passed both to the finish handler and to the
    /// progress record in OnDisable.
    /// </summary>
    private int cinematicIndex = 0;

    /// <summary>
    /// Name-to-GameObject cache filled by ChangeCharacterVisibility.
    /// </summary>
    private readonly Hashtable mCharacters = new Hashtable();

    private TextLabel subtitles;

    private GameObject cinematic;
    private MeshRenderer subtitlesBackground;
    
    /// <summary>
    /// Comes from the params object. Update, HandleClick, OnHitByRayCast and CinematicEndEvent all
    /// call through it, so Start must receive a handler.
    /// </summary>
    private ICinematicOnAnimationFinished onAnimationFinished = null;

    /// <summary>
    /// True until the first Update, which resets the camera pair.
    /// </summary>
    private bool mFirstFrame = true;

    /// <summary>
    /// The six thumbnail objects next to the subtitle bar. DisplaySubtitle shows at most one and
    /// HideSubtitle hides all of them, so each name must exist in the scene.
    /// </summary>
    private static readonly List<string> Thumbnails = new List<string> { "ThumbHapou", "ThumbHattie", "ThumbKanak", "ThumbSenmout", "ThumbTouti", "ThumbTrex" };

    private MeshRenderer fadeMask;
        
	/// <summary>
	/// fadeLevel is the alpha of the black FadeMask. FadeIn raises it toward 1 and settles in
	/// Hidden (fully black); FadeOut lowers it toward 0 and settles in Visible.
	/// </summary>
	private enum FadeStatus
    {
        Visible,
        FadeIn,
        FadeOut,
        Hidden
    }
    
    /// <summary>
    /// Starting in FadeOut with fadeLevel 1 and a 3-second fade means the scene opens black and
    /// clears over three seconds. Each frame subtracts deltaTime / 3: at 60 frames per second that
    /// is about 0.0056 per frame, roughly 180 frames in all.
    /// </summary>
    private FadeStatus currentFade = FadeStatus.FadeOut;
    private float currentFadeTime = 3f;
    
    private float fadeLevel = 1f;

    /// <summary>
    /// Runs once from Start. It waits until the end of the first frame so Start has read everything
    /// from the params object before the object is destroyed here, just after its SoundAsset starts
    /// the music.
    /// </summary>
    private IEnumerator endOfFrame()
    {
        yield return new WaitForEndOfFrame();

        CinematicParamsObject param = CinematicParamsObject.GetOrCreate();
        AudioManager.PlayBGM(param.SoundAsset);
        GameObject.Destroy(param.gameObject);
    }

    /// <summary>
    /// Losing focus is treated the same as a pause, and regaining it as a resume.
    /// </summary>
    private void OnApplicationFocus(bool focus) 
    {

        OnApplicationPause(!focus);
    
    }

    /// <summary>
    /// manage the case where the device is put into standby : pause the game
    /// </summary>
    /// <param name="pause">token wether the device was put into standby (true) or woke up from standby (false)</param>
    public void OnApplicationPause(bool pause)
	{
        if (pause)
		{
			PauseManager.Instance().ActivatePause(false, false);
		}
		else
		{
			PauseManager.Instance().DeactivatePause(false);

		}
    }

    private GameObject camObj;
    private GameObject camObj_2;

    /// <summary>
    /// Order matters here. The params object is read in full before the endOfFrame coroutine
    /// destroys it. The clip is added and playing before LoadSubtitles attaches events to it, and
    /// the receiver is registered so those events have a target.
    /// </summary>
    private void Start()
    {
        CinematicParamsObject param = CinematicParamsObject.GetOrCreate();
        
        // load cinematic assets
        cinematic = Instantiate(AssetLoader.Load<GameObject>(param.AssetToLoad)) as GameObject;
        
        // The clip is both set as the default and added under its own name so that Play(name) can
        // find it; subtitle events are later added to this same clip object.
        cinematic.AddComponent<Animation>();
        cinematic.animation.clip = AssetLoader.Load<AnimationClip>("Cinematics/CinematicAnim");
        cinematic.animation.AddClip(cinematic.animation.clip, cinematic.animation.clip.name);
        cinematic.animation.Play(cinematic.animation.clip.name);
        
        cinematicIndex = param.cinematicIndex;
        subtitles = GameObject.Find("Subtitles").GetComponent<TextLabel>();
        subtitlesBackground = GameObject.Find("SubtitlesBackground").GetComponent<MeshRenderer>();
        fadeMask = GameObject.Find("FadeMask").GetComponent<MeshRenderer>();
        onAnimationFinished = param.onAnimationFinished;
        
        // The second camera, if any, attaches to an object named like the first with 02 appended;
        // either lookup may return null, and that camera is then left unattached below.
        GameObject attachObj = GameObject.Find(param.AttachToName);
        GameObject attachObj2 = GameObject.Find(param.AttachToName+"02");

        // camera
        if (param.ortho)
        {
            // Ortho mode keeps the two ortho cameras, gives them the names of the perspective
            // camera pair and removes the perspective camera.
            var destroyThisCamera = GameObject.Find("AutoAdjustingCamera");
            GameObject theCamera 	= GameObject.Find("AutoAdjustingCameraOrtho");
            GameObject theCamera_2 	= GameObject.Find("AutoAdjustingCameraOrtho_2");

            camObj_2 = theCamera_2;
            camObj = theCamera;

            theCamera.name = "AutoAdjustingCamera";
            theCamera_2.name = "AutoAdjustingCamera_2";

            Destroy(destroyThisCamera);
        }
        else
        {
            // Perspective mode keeps only the perspective camera and picks its field of view by
            // screen ratio: one value for 3:2 screens and another for all others.
            GameObject theCamera 	= GameObject.Find("AutoAdjustingCamera");
            GameObject destroyThisCamera = GameObject.Find("AutoAdjustingCameraOrtho");

            camObj = theCamera;

            Destroy(destroyThisCamera);

            if(PlatformConfig.Ratio == PlatformConfig.PlatformRatio._3_2)
            {
                camObj.camera.fieldOfView = 30.3f;
            }
            else
            {
                camObj.camera.fieldOfView = 33.7f;
            }
        }

        // Parenting with a zero local position makes the camera follow the animated attach object
        // exactly.
        if (attachObj != null)
        {
            camObj.transform.parent = attachObj.transform;
            camObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }

        if (attachObj2 != null)
        {
            camObj_2.transform.parent = attachObj2.transform;
            camObj_2.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            // The second camera is enabled here, but Update switches it off on the first frame.
            camObj_2.camera.enabled = true;
        }
        
        // Subtitles are parsed after the receiver is registered and the clip is playing.
        // HideSubtitle then clears the bar and all thumbnails so nothing shows before the first
        // Begin event.
        RegisterCallback();
        LoadSubtitles(param.SubtitleAsset);
        HideSubtitle(string.Empty);
         
        StartCoroutine(endOfFrame());
    }
    
    /// <summary>
    /// Registers the callback.
    /// </summary>
    private void RegisterCallback()
    {
        // Animation events call methods on components of the object holding the Animation, so the
        // receiver must live on the cinematic object; a receiver already in the asset is reused.
        CutsceneEventReceiver receiver = cinematic.GetComponent<CutsceneEventReceiver>();
        if (receiver == null)
        {
            receiver = cinematic.AddComponent<CutsceneEventReceiver>();
        }	
        
        receiver.RegisterOwner(this);
    }
    
    /// <summary>
    /// Loads the subtitles.
    /// </summary>
    /// <param name="subtitleAsset">Subtitle asset.</param>
    private void LoadSubtitles(string subtitleAsset)
    {
        // A missing subtitle asset simply means no events, so the cinematic ends only when the
        // clip stops or on a click.
        TextAsset mTxt = AssetLoader.Load<TextAsset>(subtitleAsset);
        if (mTxt == null)
        {
            return;
        }
       
        // Reads SRT-style blocks: an index line, a timing line, then content lines up to a blank
        // line or the end of the text. Blank lines between blocks are skipped before the index
        // line.
        StringReader reader = new StringReader(mTxt.text);
        
        while (true)
        {
            string indexLine = reader.ReadLine();
            if (indexLine == null) 
            {
                break;
            }
            
            if (string.IsNullOrEmpty(indexLine)) 
            {
                continue;
            }
            
            // A block with an index line but no timing line ends parsing.
            string durationLine = reader.ReadLine();
            
            if (durationLine == null) 
            {
                break;
            }
            
            StringBuilder contentLines = new StringBuilder();

            while (true)
            {
                string contentLine = reader.ReadLine();
                if (string.IsNullOrEmpty(contentLine))
                {
                    break;
                }
    
                // AppendLine leaves a line break after every content line, so AddSubtitle trims
                // before matching keywords and the receiver trims object names.
                contentLines.AppendLine(contentLine);
            }
            AddSubtitle(durationLine, contentLines.ToString());
        }
	}
    
    /// <summary>
    /// Adds the subtitle.
    /// </summary>
    /// <param name="durationString">Duration string.</param>
    /// <param name="content">Content.</param>
    private void AddSubtitle(string durationString, string content)
    {
        // Example: 00:00:01,500 --> 00:00:04,000 becomes 00:00:01,500|00:00:04,000, giving a start
        // of 1.5 and an end of 4.0 seconds. The separator must be exactly space, arrow, space.
        durationString = durationString.Replace(" --> ", "|");
        string[] durationTokens = durationString.Split('|');

        float startTime = ParseSRTTime(durationTokens[0]);
        float endTime = ParseSRTTime(durationTokens[1]);
        
        // Keyword entries become a single event at the start time and ignore the end time.
        // Anything else is treated as a subtitle shown between start and end.
        switch (content.Trim())
        {
            case "CameraCut":
			
                AnimationEvent ceEvent = new AnimationEvent();
                ceEvent.functionName = "CameraCutEvent";
                ceEvent.time = startTime;

                cinematic.animation.clip.AddEvent(ceEvent);
                break;
            case "CinematicEnd":
			
                AnimationEvent end = new AnimationEvent();
                end.functionName = "CinematicEndEvent";
                end.time = startTime;
			
                cinematic.animation.clip.AddEvent(end);
                break;
            case "Mute":
			
                AnimationEvent mute = new AnimationEvent();
                mute.functionName = "MuteEvent";
                mute.time = startTime;
                cinematic.animation.clip.AddEvent(mute);
                break;
            default:
                // Prefix commands carry a value after '=', such as FadeIn=2 for a two-second fade.
                // The untrimmed remainder still ends in a line break, which float.Parse accepts as
                // trailing white space.
                if (content.StartsWith("FadeIn"))
                {
                    AnimationEvent fade = new AnimationEvent();
                    fade.functionName = "FadeIn";
                    fade.floatParameter = float.Parse(content.Split(new char[] { '=' })[1]);
                    fade.time = startTime;
                    cinematic.animation.clip.AddEvent(fade);
                }
                else if (content.StartsWith("FadeOut"))
                {
                    AnimationEvent fade = new AnimationEvent();
                    fade.functionName = "FadeOut";
                    fade.floatParameter = float.Parse(content.Split(new char[] { '=' })[1]);
                    fade.time = startTime;
                    cinematic.animation.clip.AddEvent(fade);
                }
                else if (content.StartsWith("ShowObject"))
                {
                    AnimationEvent showObject = new AnimationEvent();
                    showObject.functionName = "ShowObject";
                    showObject.stringParameter = content.Split(new char[] { '=' })[1];
                    showObject.time = startTime;
                    cinematic.animation.clip.AddEvent(showObject);
                }
                else if (content.StartsWith("HideObject"))
                {
                    AnimationEvent hideObject = new AnimationEvent();
                    hideObject.functionName = "HideObject";
                    hideObject.stringParameter = content.Split(new char[] { '=' })[1];
                    hideObject.time = startTime;
                    cinematic.animation.clip.AddEvent(hideObject);
                }
                else
                {
                    // A subtitle yields a Begin event at the start time and an End event at the
                    // end time. Both carry the whole content, which CutsceneEvent later splits on
                    // '|'.
                    AnimationEvent beginEvent = new AnimationEvent();
                    beginEvent.functionName = "CutsceneEvent";
                    beginEvent.stringParameter = "Begin|" + content;
                    beginEvent.time = startTime;
            
                    cinematic.animation.clip.AddEvent(beginEvent);
            
                    AnimationEvent endEvent = new AnimationEvent();
                    endEvent.functionName = "CutsceneEvent";
                    endEvent.stringParameter = "End|" + content;
                    endEvent.time = endTime;
            
                    cinematic.animation.clip.AddEvent(endEvent);
                }
                break;
        }
    }

    /// <summary>
    /// Parses time in SRT time format
    /// </summary>
    /// <returns>The time in seconds.</returns>
    /// <param name="timeString">Time string.</param>
    private static float ParseSRTTime(string timeString)
    {
        // Expects hours:minutes:seconds,milliseconds. Example: 01:02:03,250 gives 3600 + 120 + 3 +
        // 0.25 = 3723.25 seconds.
        string[] timeTokens = timeString.Split(':');
        string[] secondTokens = timeTokens[2].Split(',');
        float hours = float.Parse(timeTokens[0]);
        float minutes = float.Parse(timeTokens[1]);
        float seconds = float.Parse(secondTokens[0]);
        float milli = float.Parse(secondTokens[1]) * 0.001f;

        return hours * 3600f + minutes * 60f + seconds + milli;
    }
    
    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        // Start may have enabled the second camera. The first frame forces camObj on and camObj_2
        // off so CameraCutEvent toggles from a known state.
        if (mFirstFrame)
        {
            camObj_2.camera.enabled = false;
            camObj.camera.enabled = true;

            mFirstFrame = false;
        }

        Animation currentAnimation = cinematic.animation;

        // Visible and Hidden pin the level at 0 and 1, while FadeIn and FadeOut move it by
        // deltaTime / currentFadeTime each frame. Example: FadeIn with a time of 2 at 0.02 seconds
        // per frame adds 0.01 per frame.
        switch (currentFade)
        {
            case FadeStatus.Visible :
                fadeLevel = 0f;
                break;
            case FadeStatus.FadeIn:
                fadeLevel += Time.deltaTime / currentFadeTime;
                break;
            case FadeStatus.FadeOut :
                fadeLevel -= Time.deltaTime / currentFadeTime;
                break;
            case FadeStatus.Hidden :
                fadeLevel = 1f;
                break;
        }
        
        // Overshoot past either end is clamped and ends the fade by switching to the matching
        // resting state.
        if (fadeLevel < 0)
        {
            currentFade = FadeStatus.Visible;
            fadeLevel = 0f;
        }
            
        if (fadeLevel > 1)
        {
            currentFade = FadeStatus.Hidden;
            fadeLevel = 1f;
        }

        // Checked every frame, so the handler is called on each frame in which the clip is no
        // longer playing.
        if(currentAnimation.isPlaying == false)
        {
            onAnimationFinished.OnAnimationFinished(cinematicIndex);
        }

        HandleClick();

        // The mask colour is always black; only its alpha changes, and it is set after this
        // frame's fade update.
        fadeMask.material.SetColor("_Color",new Color(0.0f ,0.0f  ,0.0f, fadeLevel)); 
        
    }

    private void HandleClick()
    {
        // Any left-button press whose ray from the subtitle camera hits any collider ends the
        // cinematic through the same handler as the end of the clip.
        if (Input.GetMouseButtonDown(0))
        {
            GameObject subtitleCamera = GameObject.Find("SubtitleCamera");
            Camera currentCamera = subtitleCamera.GetComponent<Camera>();
            Ray ray = currentCamera.ScreenPointToRay(Input.mousePosition);

            RaycastHit[] hits = Physics.RaycastAll(ray);
            if (hits.Length > 0)
            {
                onAnimationFinished.OnAnimationFinished(cinematicIndex);
            }
        }
    }
    
    /// <summary>
    /// Raises the hit by ray cast event.
    /// The event is raised by the HitDetector-script when a ray hits the object attached to it
    /// </summary>
    /// <param name="nbHits">the number of hits that the ray did. Can be zero.</param>
    private void OnHitByRayCast(int nbHits)
    {
        // Only more than one hit counts; zero or one hit does nothing.
        if (nbHits > 1)
        {
            onAnimationFinished.OnAnimationFinished(cinematicIndex);
        }
    }
    
    /// <summary>
    /// Cutscene event callback
    /// </summary>
    public void CutsceneEvent(string text)
    {
        // Text is Begin|content or End|content, as built in AddSubtitle; only the part between the
        // first and second '|' is passed on.
        string[] tokens = text.Split('|');
        switch(tokens[0])
        {
        case "Begin":
            DisplaySubtitle(tokens[1]);
            break;
        case "End":
            HideSubtitle(tokens[1]);
            break;
        default :
            Debug.LogWarning("Unhandled cutscene event: " + tokens[0]);
            break;
        }
    }
    
    /// <summary>
    /// Fade event.
    /// </summary>
    /// <param name="fadeIn">If set to <c>true</c> [fade in].</param>
    /// <param name="time">Time.</param>
    public void FadeEvent(bool fadeIn, float time)
    {
        // Stores the new direction and duration. Update applies them from the current fadeLevel,
        // so a fade can reverse midway without a jump.
        if (fadeIn)
        {
            currentFade = FadeStatus.FadeIn;
        }
        else
        {
            currentFade = FadeStatus.FadeOut;
        }

        currentFadeTime = time;
    }
    
    /// <summary>
    /// Shows the object.
    /// </summary>
    /// <param name="name">Name.</param>
    public void ShowObject(string name)
    {
        ChangeCharacterVisibility(name, true);
    }
    
    /// <summary>
    /// Hides the object.
    /// </summary>
    /// <param name="name">Name.</param>
    public void HideObject(string name)
    {
        ChangeCharacterVisibility(name, false);
    }
    
    /// <summary>
    /// Changes the character visibility.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="isVisible">If set to <c>true</c> [is visible].</param>
    private void ChangeCharacterVisibility(string name, bool isVisible)
    {
        GameObject character = null;
        // Found objects are cached so later show and hide calls skip the scene search. A name that
        // was not found is not cached and is searched for again next time.
        if (mCharacters.Contains(name))
        {
            character = (GameObject)(mCharacters[name]);
        }
        else
        {
            character = GameObject.Find(name);
        }
        
        if (character != null)
        {
            character.renderer.enabled = isVisible;
            mCharacters[name] = character;
        }
    }
    
    /// <summary>
    /// Camera cut handler
    /// </summary>
    public void CameraCutEvent()
    {
        // Toggles between the two cameras, so each CameraCut entry in the subtitle file switches
        // to the other view.
        if (camObj.camera.enabled)
        {
            camObj_2.camera.enabled = true;
            camObj.camera.enabled = false;
        }
        else
        {
            camObj_2.camera.enabled = false;
            camObj.camera.enabled = true;
        }
    }
    
    /// <summary>
    /// Cinematic end callback
    /// </summary>
    public void CinematicEndEvent()
    {
        onAnimationFinished.OnAnimationFinished(cinematicIndex);
    }
    
    /// <summary>
    /// Mute music callback
    /// </summary>
    public void MuteEvent()
    {
        // Fades the music out over one second rather than cutting it.
        AudioManager.FadeOutAndDestroyBGM(1f);
    }
    
    /// <summary>
    /// Displays the subtitle.
    /// </summary>
    /// <param name="content">Content.</param>
    private void DisplaySubtitle(string content)
    {
        subtitlesBackground.renderer.enabled = true;
        subtitles.Visible = true;

        // Content is read as space-separated key=value tokens, so a value cannot contain a space.
        // Example: Character=Hattie Color=FF8000 Text=Hi shows only ThumbHattie and colours the
        // text (1, 0.502, 0), since 0x80 is 128 and 128 / 255 is about 0.502.
        string[] tokens = content.Split(' ');
        foreach (string token in tokens)
        {
            string[] param = token.Trim().Split('=');
            switch (param[0])
            {
                case "Character":
                    // An unknown character name leaves every thumbnail in toDisable, so all of
                    // them are hidden.
                    string thumb = "Thumb" + param[1];
                    var toDisable = new List<string>();

                    foreach (string thumbnailGameObject in Thumbnails)
                    {
                        toDisable.Add(thumbnailGameObject);
                    }

                    if (Thumbnails.Contains(thumb))
                    {
                        toDisable.Remove(thumb);
                        GameObject.Find(thumb).GetComponent<MeshRenderer>().enabled = true;
                    }
                    
                    foreach (string thumbnailGameObject in toDisable)
                    {
                        GameObject.Find(thumbnailGameObject).GetComponent<MeshRenderer>().enabled = false;
                    }
                    
                    break;
                case "Color":
                    // Color takes six hex digits in red, green, blue order; each pair is scaled
                    // from 0–255 to 0–1.
                    int redInt = int.Parse(param[1].Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                    int greenInt = int.Parse(param[1].Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                    int blueInt = int.Parse(param[1].Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                    subtitles.Color = new Color(redInt / 255f, greenInt / 255f, blueInt / 255f);

                    break;
                case "Text":
                    subtitles.Text = param[1];
				
                    break;
            }
        }
        
    }
    
    /// <summary>
    /// Hides the subtitle.
    /// </summary>
    /// <param name="content">Content.</param>
    private void HideSubtitle(string content)
    {
        //barre en bas
        subtitlesBackground.renderer.enabled = false;
        // Receives the ending subtitle but does not use it; every thumbnail is hidden, whichever
        // one was shown.
        subtitles.Visible = false;

        foreach (string thumbName in Thumbnails)
        {
            GameObject.Find(thumbName).GetComponent<MeshRenderer>().enabled = false;
        }
    }

    private void OnDisable()
    {
        // Runs whenever the component is disabled, including when the scene unloads, and records
        // this cinematic index in the progress data.
        ProgressManager.CurrentProgress.OnCinematicPlayed(this.cinematicIndex);
    }
}
