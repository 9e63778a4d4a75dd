/*
 * Runs the startup splash sequence as a list of states and then loads levelToLoad. Init builds
 * mStateFlow for PC/Mac or for other platforms and ends it with StateLoadEndOfFrame; NextState
 * enters the next entry through ChangeState, which leaves the old state and enters the new one.
 * States call eh.NextState themselves when their timer, movie or check is done, and some do so
 * inside EnterState, so several steps can pass in one frame. Splash states find their background
 * GameObject by name on each use, the name InstantiateGameObject gives it. Command-line arguments
 * can bypass the flow to load a numbered level or to step through levels for screenshots.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LoadLevelAtEndOfFrame : MonoBehaviour
{
    public string levelToLoad = string.Empty;
    /// <summary>
    /// Only read in Update; while true, a left click skips ahead through states whose CanSkip is
    /// true.
    /// </summary>
    private bool endOnClick = true;

    interface State
    {
        void EnterState(LoadLevelAtEndOfFrame eh);
        void Update(LoadLevelAtEndOfFrame eh);
        void LeaveState(LoadLevelAtEndOfFrame eh);
        bool CanSkip(LoadLevelAtEndOfFrame eh);
    }

    /// <summary>
    /// Starts as a state whose hooks do nothing, so the first ChangeState leaves it without effect.
    /// </summary>
    State mCurrentState = new StateNull();

    class StateNull : State
    {
        public StateNull() { }

        public void EnterState(LoadLevelAtEndOfFrame eh) { }
        public void Update(LoadLevelAtEndOfFrame eh) { }
        public void LeaveState(LoadLevelAtEndOfFrame eh) { }
        public bool CanSkip(LoadLevelAtEndOfFrame eh) { return true; }
    }

    /// <summary>
    /// LeaveState runs before the field is replaced and EnterState after, so an EnterState that
    /// calls NextState nests a full change: the entering state is left before its own EnterState
    /// returns.
    /// </summary>
    void ChangeState(State newState)
    {
        if (mCurrentState != null) mCurrentState.LeaveState(this);

        mCurrentState = newState;

        if (mCurrentState != null) mCurrentState.EnterState(this);
    }

    /// <summary>
    /// Base for states tied to one background GameObject found by name; by default every hook is
    /// empty and the state can be skipped.
    /// </summary>
    abstract class StateBackground : State
    {
        public StateBackground(string backgroundName) { this.backgroundName = backgroundName; }

        public string backgroundName { get; protected set; }
        public virtual void EnterState(LoadLevelAtEndOfFrame eh) { }
        public virtual void Update(LoadLevelAtEndOfFrame eh) { }
        public virtual void LeaveState(LoadLevelAtEndOfFrame eh) { }
        public virtual bool CanSkip(LoadLevelAtEndOfFrame eh) { return true; }
    }

    class StateFadeIn : StateBackground
    {
        private float fadeTime;
        private Timer splashScreenTimer = new Timer();
        public StateFadeIn(string backgroundName, float fadeTime)
            : base(backgroundName)
        {
            this.fadeTime = fadeTime;
        }

        public override void EnterState(LoadLevelAtEndOfFrame eh)
        {
            GameObject background = GameObject.Find(backgroundName);
            Vector3 position = background.transform.position;
            position.z = -101.0f;
            background.transform.position = position;
            background.renderer.material.color = new Color(0, 0, 0, 1);

            splashScreenTimer.resetTime();
            splashScreenTimer.startTime();
        }

        public override void Update(LoadLevelAtEndOfFrame eh)
        {
            splashScreenTimer.Update();

            // t is elapsed time over fadeTime, capped at 1: with fadeTime 0.5 and 0.25 elapsed,
            // the colour is 0.5 grey, rising from the black set in EnterState; the state moves on
            // once time exceeds fadeTime.
            float t = Mathf.Min(splashScreenTimer.getTime() / fadeTime, 1.0f);
            GameObject background = GameObject.Find(backgroundName);
            background.renderer.material.color = new Color(t, t, t, 1);

            if (splashScreenTimer.getTime() > fadeTime)
            {
                eh.NextState();
            }
        }
    }

    /// <summary>
    /// Wraps another background state: it swaps in the movie material, starts the movie and its
    /// sound, then hands every hook to the wrapped state, so the wrapped state decides when to move
    /// on and whether a click may skip.
    /// </summary>
    class StatePlayMovie : State
    {
        private StateBackground content;
        string materialName;
        public StatePlayMovie(StateBackground content, string materialName)
        {
            this.content = content;
            this.materialName = materialName;
        }

        public void EnterState(LoadLevelAtEndOfFrame eh)
        {
            GameObject background = GameObject.Find(content.backgroundName);

            var meshRender = background.GetComponent<MeshRenderer>();
            // The loaded material must carry a MovieTexture as its main texture, or movie is null
            // and the audio setup below throws.
            meshRender.material = AssetLoader.Load<Material>(materialName);
            Material material = meshRender.material;
            MovieTexture movie = material.mainTexture as MovieTexture;


            // The sound plays from a new GameObject with its own AudioSource, placed at (512,
            // -384, -1000) from the halved 1024 and 768.
            GameObject go = new GameObject();
            go.AddComponent<AudioSource>();
            go.transform.position = new Vector3(1024 / 2, -768 / 2, -1000);
            go.audio.clip = movie.audioClip;
            go.audio.Play();
            movie.Play();
            // The wrapped state enters only after playback has started.
            content.EnterState(eh);
        }
        public void Update(LoadLevelAtEndOfFrame eh)
        {
            content.Update(eh);
        }
        public void LeaveState(LoadLevelAtEndOfFrame eh)
        {
            content.LeaveState(eh);
        }

        public bool CanSkip(LoadLevelAtEndOfFrame eh)
        {
            return content.CanSkip(eh);
        }
    }

    /// <summary>
    /// Shows its background at full white and moves on after displayDuration, plus
    /// waitLongerDurationOnFullscreen when Screen.fullScreen is set; the two-argument constructor
    /// leaves that extra at 0.
    /// </summary>
    class StateDisplay : StateBackground
    {
        private float displayDuration;
        private float waitLongerDurationOnFullscreen;
        private Timer splashScreenTimer = new Timer();
        public StateDisplay(string backgroundName, float displayDuration)
            : base(backgroundName)
        {
            this.displayDuration = displayDuration;
        }

        public StateDisplay(string backgroundName, float displayDuration, float waitLongerDurationOnFullscreen)
            : base(backgroundName)
        {
            this.displayDuration = displayDuration;
            this.waitLongerDurationOnFullscreen = waitLongerDurationOnFullscreen;
        }

        public override void EnterState(LoadLevelAtEndOfFrame eh)
        {
            GameObject background = GameObject.Find(backgroundName);
            Vector3 position = background.transform.position;
            position.z = -101.0f;
            background.transform.position = position;
            background.renderer.material.color = new Color(1, 1, 1, 1);

            splashScreenTimer.resetTime();
            splashScreenTimer.startTime();
        }

        public override void Update(LoadLevelAtEndOfFrame eh)
        {
            splashScreenTimer.Update();

            // Example: the first PC/Mac logo uses StateDisplay(logo, 2, 3), so it moves on once
            // time passes 2 windowed or 5 fullscreen.
            if (splashScreenTimer.getTime() > displayDuration +
                (Screen.fullScreen ? waitLongerDurationOnFullscreen : 0.0f))
            {
                eh.NextState();
            }
        }
    }

    /// <summary>
    /// Hides the renderer and moves on inside EnterState, so it never gets an Update.
    /// </summary>
    class StateHide : StateBackground
    {
        public StateHide(string backgroundName): base(backgroundName) { }

        public override void EnterState(LoadLevelAtEndOfFrame eh)
        {
            GameObject background = GameObject.Find(backgroundName);
            background.renderer.enabled = false;
            eh.NextState();
        }
    }

    class StateWaitMovieEnd : StateBackground
    {
        private MovieTexture mTex;
        public StateWaitMovieEnd(string backgroundName)
            : base(backgroundName)
        {
        }

        public override void EnterState(LoadLevelAtEndOfFrame eh)
        {
            GameObject background = GameObject.Find(backgroundName);
            Vector3 position = background.transform.position;
            position.z = -101.0f;
            background.transform.position = position;
            background.renderer.material.color = new Color(1, 1, 1, 1);

            MeshRenderer mr = background.GetComponent<MeshRenderer>();
            Material mat = mr.material;
            // Reads the MovieTexture a preceding StatePlayMovie put on the same background; on a
            // material without one, mTex is null and Update throws.
            mTex = (mat.mainTexture as MovieTexture);
        }

        public override void Update(LoadLevelAtEndOfFrame eh)
        {
            // Moves on as soon as the movie is not playing, checked from the first Update after
            // entry.
            if (mTex.isPlaying == false)
            {
                eh.NextState();
            }
        }
    }

    class StateFadeOut : StateBackground
    {
        private float fadeTime;
        private Timer splashScreenTimer = new Timer();
        public StateFadeOut(string backgroundName, float fadeTime)
            : base(backgroundName)
        {
            this.fadeTime = fadeTime;
        }

        public override void EnterState(LoadLevelAtEndOfFrame eh)
        {
            GameObject background = GameObject.Find(backgroundName);
            Vector3 position = background.transform.position;
            position.z = -101.0f;
            background.transform.position = position;
            background.renderer.material.color = new Color(1, 1, 1, 1);

            splashScreenTimer.resetTime();
            splashScreenTimer.startTime();
        }

        public override void Update(LoadLevelAtEndOfFrame eh)
        {
            splashScreenTimer.Update();

            // Mirror of StateFadeIn: with fadeTime 0.5 and 0.125 elapsed, t = 1 - 0.25 = 0.75.
            float t = 1.0f - Mathf.Min(splashScreenTimer.getTime() / fadeTime, 1.0f);
            GameObject background = GameObject.Find(backgroundName);
            background.renderer.material.color = new Color(t, t, t, 1);

            if (splashScreenTimer.getTime() > fadeTime)
            {
                eh.NextState();
            }
        }

        /// <summary>
        /// Destroys the background, also when a click skips past or the command line jumps to
        /// StateLoadEndOfFrame; a later state using the same name would no longer find it.
        /// </summary>
        public override void LeaveState(LoadLevelAtEndOfFrame eh)
        {
            GameObject background = GameObject.Find(backgroundName);
            Destroy(background);
        }
    }

    /// <summary>
    /// Final state of every flow: it copies levelToLoad on entry, so the field must be set before
    /// the change, and it can't be skipped, which ends the click-skip loop.
    /// </summary>
    class StateLoadEndOfFrame : State
    {
        private string levelToLoad;
        public StateLoadEndOfFrame() { }

        IEnumerator loadEndNextFrame()
        {
            // WaitForSeconds(0) defers the rest to a later frame, so EnterState returns and the
            // state change completes before the load begins.
            yield return new WaitForSeconds(0);
            EtceteraBinding.showActivityView();
            LoadLevelHelper.LoadLevel(levelToLoad);
        }

        public void EnterState(LoadLevelAtEndOfFrame eh)
        {
            levelToLoad = eh.levelToLoad;
            eh.StartCoroutine(loadEndNextFrame());
        }
        public void Update(LoadLevelAtEndOfFrame eh) { }
        public void LeaveState(LoadLevelAtEndOfFrame eh) { }
        public bool CanSkip(LoadLevelAtEndOfFrame eh) { return false; }
    }
    /// <summary>
    /// Static, so it keeps counting across instances in one process: the first screenshot-mode run
    /// loads level 1, the next level 2.
    /// </summary>
    private static int currentLevel = 0;
    /// <summary>
    /// Waits until OrientationBinding reports any orientation other than Portrait, and can't be
    /// skipped.
    /// </summary>
    class StateWaitForAppropriateRotation : State
    {
        public StateWaitForAppropriateRotation() {}

        public void EnterState(LoadLevelAtEndOfFrame eh) {}

        public void Update(LoadLevelAtEndOfFrame eh)
        {
            if(OrientationBinding.applicationOrientation != DeviceOrientation.Portrait)
            {
                eh.NextState();
            }
        }

        public void LeaveState(LoadLevelAtEndOfFrame eh) {}
        public bool CanSkip(LoadLevelAtEndOfFrame eh) { return false; }
    }

    class StateDisplayDashboard : State
    {
        public StateDisplayDashboard() { }

        public void EnterState(LoadLevelAtEndOfFrame eh) {
            // Unless LORVOZAConfig.AppleDemoBuild is set the dashboard is set up; either way the
            // state moves on at once.
            if (LORVOZAConfig.AppleDemoBuild == false)
            {
                LORVOZADashboardBinding.Init();
            }

            eh.NextState();
        }

        public void Update(LoadLevelAtEndOfFrame eh) { }
        public void LeaveState(LoadLevelAtEndOfFrame eh) { }
        public bool CanSkip(LoadLevelAtEndOfFrame eh) { return false; }
    }

    /// <summary>
    /// Timed pause with no background; fullscreen adds 2 to duration, so StateWait(0) ends once
    /// time passes 2 fullscreen, or passes 0 windowed. It can't be skipped, so a click-skip stops
    /// at the pause after each logo.
    /// </summary>
    class StateWait : State
    {
        private float duration;
        private Timer splashScreenTimer = new Timer();
        public StateWait(float duration)
        {
            this.duration = duration;
        }

        public void EnterState(LoadLevelAtEndOfFrame eh)
        {
            splashScreenTimer.resetTime();
            splashScreenTimer.startTime();
        }

        public void Update(LoadLevelAtEndOfFrame eh)
        {
            splashScreenTimer.Update();

            if (splashScreenTimer.getTime() > duration + (Screen.fullScreen ? 2.0f : 0.0f))
            {
                eh.NextState();
            }
        }

        public void LeaveState(LoadLevelAtEndOfFrame eh) { }
        public bool CanSkip(LoadLevelAtEndOfFrame eh) { return false; }
    }

    State[] mStateFlow;
    int CurrentIndex;
    /// <summary>
    /// CurrentIndex counts entries already entered; past the end NextState does nothing, so the
    /// last state stays current.
    /// </summary>
    void NextState()
    {
        if (CurrentIndex < mStateFlow.Length) ChangeState(mStateFlow[CurrentIndex++]);
    }

    void Start()
    {
        // The app starts here: the sound owners and saved volumes are set up before any sound.
        AudioManager.Init();
        // Init must fill mStateFlow before the first NextState reads it.
        Init();
        NextState();
    }

    void Update()
    {
        // Checked each frame until a StateLoadEndOfFrame is current, which keeps it from
        // restarting the load it started.
        if (ConfigSwitcher.IsSplashScreenDisabled && !(mCurrentState is StateLoadEndOfFrame))
        {
            string[] args = CommandLineArguments.GetCommandLineArgs();
            if (args.Length > 1 && args[1].StartsWith("Level-"))
            {
                // Example: "Level-12" gives 12; a non-numeric suffix makes int.Parse throw.
                int levelToLoad = int.Parse(args[1].Substring("Level-".Length));

                ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
                param.mLevelToLoad = levelToLoad;
                param.mSceneToLoad = "LevelLoader";

                // Set before ChangeState because StateLoadEndOfFrame copies it in EnterState; this
                // jump leaves the current state and bypasses the rest of mStateFlow.
                this.levelToLoad = "LevelLoader";

                ChangeState(new StateLoadEndOfFrame());
            }
            else
            {
                string[] args2 = CommandLineArguments.GetCommandLineArgs();

                if (args2.Length > 1 && args2[1].ToLower() == "screenshot")
                {
                    if(!Directory.Exists(System.Environment.CurrentDirectory + "/Screenshot"))
                    {
                        Directory.CreateDirectory(System.Environment.CurrentDirectory + "/Screenshot");
                    }
                    ConfigSwitcher.IsScenarioDisabled = true;
                    // Each screenshot-mode start takes the next level number; DelayedScreenshot
                    // names its file from the same mLevelToLoad.
                    currentLevel += 1;

                    ParamsObject param = LoadLevelHelper.GetOrCreateParamObject();
                    param.mLevelToLoad = currentLevel;
                    param.mSceneToLoad = "LevelLoader";

                    levelToLoad = "LevelLoader";

                    ChangeState(new StateLoadEndOfFrame());
                }
            }

        }

        // The state updates before the click check, so a state that finished this frame is already
        // replaced when CanSkip is asked.
        mCurrentState.Update(this);

        // A click skips while the current state allows it: during the first PC/Mac logo it steps
        // past Display, then FadeOut (whose LeaveState destroys the logo), and stops at the
        // StateWait after it. StateLoadEndOfFrame closes every flow and can't be skipped, so the
        // loop always ends.
        if (endOnClick
            && Input.GetMouseButtonDown(0)
            && mCurrentState.CanSkip(this)
            )
        {
            while (mCurrentState.CanSkip(this)) NextState();
        }

    }


    /// <summary>
    /// Spawns a SplashScreen prefab named after the texture, which is how the states find it with
    /// GameObject.Find, and puts the texture on its material.
    /// </summary>
    Texture InstantiateGameObject(string textureName)
    {
        Texture temps = ExternalData.LoadTextureFromExternalData(textureName);
        GameObject element = Instantiate(AssetLoader.Load<GameObject>("Prefabs/SplashScreen")) as GameObject;
        element.name = textureName;
        element.renderer.material.mainTexture = temps;

        return temps;
    }
    void SetupPCMac(List<State> states)
    {
        // Splash.txt lists one texture name per line; splitting on both '\n' and '\r' with
        // RemoveEmptyEntries drops the blank entries a CRLF pair would leave.
        string[] logos = ExternalData.LoadTextFromExternalData("Splash.txt").Split(new char[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < logos.Length; i++)
        {
            string logo = logos[i];
            InstantiateGameObject(logo);
            // The first logo appears without a fade-in and gets 3 more when fullscreen; each later
            // logo fades in over 0.5 and shows for 2. Two logos give 7 states before the three
            // movie states.
            if (i==0)
            {
                states.Add(new StateDisplay(logo, 2, 3));
            }
            else
            {
                states.Add(new StateFadeIn(logo, 0.5f));
                states.Add(new StateDisplay(logo, 2.0f));
            }
            states.Add(new StateFadeOut(logo, 0.5f));
            states.Add(new StateWait(0.0f));
        }

        // The movie background fades in while the movie plays, waits for it to stop, then fades
        // out and is destroyed.
        states.Add(new StatePlayMovie(new StateFadeIn("BackgroundSplashScreenWS", 0.5f), "Materials/MovieIntro"));
        states.Add(new StateWaitMovieEnd("BackgroundSplashScreenWS"));
        states.Add(new StateFadeOut("BackgroundSplashScreenWS", 0.5f));
    }

    void SetupiOS(List<State> states)
    {
        // Dashboard setup, a pause of 1, then one logo's fade-in, display and fade-out.
        states.Add(new StateDisplayDashboard());
        states.Add(new StateWait(1.0f));
        states.Add(new StateFadeIn("BackgroundSplashScreenLORVOZA", 0.5f));
        states.Add(new StateDisplay("BackgroundSplashScreenLORVOZA", 2.0f));
        states.Add(new StateFadeOut("BackgroundSplashScreenLORVOZA", 0.5f));
        states.Add(new StateWait(0.0f));
    }

    void Init()
    {
        List<State> states = new List<State>();

        // The level editor freezes every Timer (Timer.Update), so its build skips the timed splash.
        if (PlatformConfig.IsPCMac && !ConfigSwitcher.IsLevelEditor)
        {
            SetupPCMac(states);
        }
        else if (!ConfigSwitcher.IsLevelEditor)
        {
            SetupiOS(states);
        }

        // Added in every case; in the level editor it is the only state, so Start goes straight to
        // loading levelToLoad.
        states.Add(new StateLoadEndOfFrame());

        mStateFlow = states.ToArray();
    }
}
