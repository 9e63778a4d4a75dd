/*
 * Holds the game's pause state in a lazily created singleton. Pausing tells every AudioPause
 * component to pause, can pause background music, and sets the time scale to zero. When a dialog
 * is wanted, it also spawns the pause menu prefab and pauses tutorial animations. Resuming undoes
 * these steps, restores the configured time scale and frees the menu. The spawned menu is renamed
 * so that IsPauseMenuContains can recognise its direct children.
 */
using UnityEngine;

public class PauseManager {
        private bool mIsPauseActivated =false;
        private GameObject mPauseGUIGameObject;
        /// <summary>
        /// OnLevelWasLoaded clears this, so the next Instance call after a level load starts with
        /// pause off and no menu reference.
        /// </summary>
        private static PauseManager mInstance = null;

        public static PauseManager Instance() {
                if (mInstance == null) {
                        mInstance = new PauseManager();
                }
                return mInstance;
        }

        public static void OnLevelWasLoaded(int level) {
                mInstance = null;
        }

        public void ActivatePause() {
                ActivatePause(true);
        }

        public void ActivatePause(bool showDialog) {
                ActivatePause(showDialog, true);
        }

        /// <summary>
        /// In the level editor this returns at once, leaving the pause flag, audio and time scale
        /// untouched.
        /// </summary>
        public void ActivatePause(bool showDialog, bool pauseBGM) {
                if (ConfigSwitcher.IsLevelEditor) {
                        return;
                }

                AudioPause[] obj = Object.FindObjectsOfType(typeof(AudioPause)) as AudioPause[];
                foreach (var item in obj) {
                        item.OnMenuPause(true);
                }

                if (pauseBGM) {
                        AudioManager.PauseBGM();
                }
                mIsPauseActivated = true;
                // Zero freezes time-scaled updates until DeactivatePause sets the scale back to
                // ConfigSwitcher.TimeScale, which need not be 1.
                Time.timeScale = 0;

                if (showDialog) {
                        mPauseGUIGameObject = Object.Instantiate(AssetLoader.Load<GameObject>("Prefabs/PauseMenuGUI")) as GameObject;
                        // IsPauseMenuContains checks for this name, and PauseMenuGUI parents its
                        // buttons directly to this object, so those buttons match.
                        mPauseGUIGameObject.name = "PauseManager";

                        Object[] tutorialObj = Object.FindObjectsOfType(typeof(TutorialAnimation));
                        foreach (var item in tutorialObj) {
                                (item as TutorialAnimation).DoPause(true);
                        }
                }
        }

        public void DeactivatePause() {
                DeactivatePause(true);
        }

        public void DeactivatePause(bool resumeBGM) {
                mIsPauseActivated = false;
                Time.timeScale = ConfigSwitcher.TimeScale;

                // Menu teardown and tutorial resume run only when a dialog was shown. FreeButton
                // releases the menu's sprite and buttons before the object itself is destroyed.
                if (mPauseGUIGameObject != null) {
                        mPauseGUIGameObject.GetComponent<PauseMenuGUI>().FreeButton();
                        GameObject.Destroy(mPauseGUIGameObject);

                        Object[] tutorialObj = Object.FindObjectsOfType(typeof(TutorialAnimation));
                        foreach (var item in tutorialObj) {
                                (item as TutorialAnimation).DoPause(false);
                        }

                }

                AudioPause[] obj = Object.FindObjectsOfType(typeof(AudioPause)) as AudioPause[];
                foreach (var item in obj) {
                        item.OnMenuPause(false);
                }

                if (resumeBGM) {
                        AudioManager.ResumeBGM();
                }
        }

        public bool IsPauseActivated() {
                return mIsPauseActivated;
        }

        /// <summary>
        /// Only the immediate parent is checked, so deeper descendants of the menu return false. go
        /// must not be null.
        /// </summary>
        public static bool IsPauseMenuContains(GameObject go) {
                if (go.transform.parent !=null  && go.transform.parent.name == "PauseManager") {
                        return true;
                }
                return false;
        }
}
