/*
 * Watches each frame for the Escape key and toggles the shared pause state. It opens a pause when
 * none is active and the level is not completed, and otherwise closes the open one.
 */
using UnityEngine;

public class PauseEventListener : MonoBehaviour {

        // Use this for initialization
        void Start() {
	
	}
	
	// Update is called once per frame
	void Update () {
                if (Input.GetKeyDown(KeyCode.Escape) && PauseManager.Instance().IsPauseActivated() == false) {
                        // Opening a pause is refused once the level is completed, but closing an
                        // already open pause below is still allowed.
                        if (!ObjectiveManager.LevelCompleted) {
                                PauseManager.Instance().ActivatePause();
                        }
                } else if (Input.GetKeyDown(KeyCode.Escape) && PauseManager.Instance().IsPauseActivated() == true){
                        PauseManager.Instance().DeactivatePause();
                }
	}
}
