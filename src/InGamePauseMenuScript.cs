/*
 * Handles the pause menu buttons by their associated action string. Resume, Restart, World map and
 * Main menu fall through to deactivate the pause after doing their work. The time and resource
 * actions return early and leave the pause as it is. The two level-pass actions deactivate the
 * pause themselves before completing the level. ResumeSound unpauses every AudioPause it finds and
 * resumes the background music.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGamePauseMenuScript : MonoBehaviour
{
    // Callback public from Editor
    public void OnButtonClicked()
    {
        AudioManager.PlaySFX("001_menu_button_click");

        // Read once before the switch, so every time action works from the same value.
        float elapsedTime = ResourceManager.Instance().GetElapedTime();
        switch (gameObject.GetComponent<Button>().mAssociatedAction)
        {
            case "Resume":
                ResumeSound();

                break;

            case "Restart":
                ParamsObject Params = LoadLevelHelper.GetOrCreateParamObject();
                Params.mLevelToLoad = LevelLoader.Instance.GetCurrentLevel();
                Params.mContinueGame = false;
                // Restart reloads the current level through the LevelLoader scene, with
                // mContinueGame false.
                LoadLevelHelper.LoadLevel("LevelLoader", new List<LoadingScreenWaitableObject>(), true);
                break;

            case "World_Map":
                // Unlock values are updated and the game saved before leaving for another scene.
                WorldMapPageHandler.Instance().UpdateUnlockValue();
                SceneSerializer.GetInstance().SaveGame();
                LoadLevelHelper.LoadWorldMap();
                break;

            case "Main_Menu":
                WorldMapPageHandler.Instance().UpdateUnlockValue();
                SceneSerializer.GetInstance().SaveGame();
                LoadLevelHelper.LoadLevel("Menu");
                break;

            case "IncrementTime":
                // Subtracts 10 and clamps to 0..2147483647 (int.MaxValue). For example, 6 becomes
                // 0 and 30 becomes 20.
                ResourceManager.Instance().SetCurrentTime(Mathf.Clamp(elapsedTime - 10, 0, 2147483647));
                return;

            case "DecrementTime":
                ResourceManager.Instance().SetCurrentTime(elapsedTime + 10);
                return;

            case "MaxResources":
                ResourceManager.Instance().ChangeFoodRessource(99999);
                ResourceManager.Instance().ChangeStoneRessource(99999);

                BigCavernBuildingInfo bcbi = BuildingManager.GetBigCavern().GetBuildingInfo() as BigCavernBuildingInfo;
                // The change is the gap to the big cavern's maximum. For example, a maximum of 10
                // priests with 4 current adds 6.
                ResourceManager.Instance().ChangeTotalPriest(bcbi.MaximumPriest - ResourceManager.Instance().GetPriests());
                ResourceManager.Instance().ChangeTrainedBuilder(bcbi.MaximumWorker - ResourceManager.Instance().GetBuilders());

                return;

            case "PassGold":
                // elapsedTime - elapsedTime + 1 always yields 1.
                ResourceManager.Instance().SetCurrentTime(elapsedTime - elapsedTime + 1);
                PauseManager.Instance().DeactivatePause();
                ObjectiveManager.CheatLevelComplete();
                return;

            case "PassOK":
                ResourceManager.Instance().SetCurrentTime(5999);
                PauseManager.Instance().DeactivatePause();
                ObjectiveManager.CheatLevelComplete();
                return;
        }

        PauseManager.Instance().DeactivatePause();
    }

    static private void ResumeSound()
    {
        // Every active AudioSource in the scene is searched. Those without an AudioPause component
        // are skipped.
        AudioSource[] sources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

        foreach (AudioSource source in sources)
        {
            AudioPause pause = source.GetComponent<AudioPause>();
            if (pause != null)
            {
                pause.OnMenuPause(false);
            }
        }
        AudioManager.ResumeBGM();
    }
}
