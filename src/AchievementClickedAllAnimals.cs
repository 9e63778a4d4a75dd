/*
 * Tracks which of four animal kinds the player has clicked, as 0/1 flags loaded from and saved
 * back to the current profile, and reports the share clicked as a percentage on every click event.
 */
using UnityEngine;
using System.Collections.Generic;


public class AchievementClickedAllAnimals : Achievement 
{
    int[] animalsClicked = new int[4];
    static Dictionary<string, int> bt;

    //Load animals clicked from savegame
    public AchievementClickedAllAnimals()
    {
        ID = AchievementID.ClickedAllAnimals;
        LoadFromSave();
    }

    public void LoadFromSave()
    {
         animalsClicked = SaveGameGlobals.Instance.CurrentProfile.AnimalsClicked;
    }

    public override void SaveToProfile()
    {
        SaveGameGlobals.Instance.CurrentProfile.AnimalsClicked = animalsClicked;
    }

    /*Fish =0 Hippo =1 Fennec =2 Cobra =3*/
    public void UpdateAchievement(string animal)
    {
        // Both fish names set the same slot; an unrecognised name leaves the flags as they were,
        // yet progress is still reported below.
        switch (animal)
        {
            case "fish":
            case "fish_flip":
                animalsClicked[0] = 1;
                break;
            case "hippo":
                animalsClicked[1] = 1;
                break;
            case "fennec":
                animalsClicked[2] = 1;
                break;
            case "cobra":
                animalsClicked[3] = 1;
                break;
            default:
                break;
        }

        ReportProgress();
    }

    public override void ReportProgress()
    {       
        float res = 0;
        for (int i = 0; i < animalsClicked.Length; i++)
        {
            if (animalsClicked[i] == 1)
                res++;
        }
        // res is a float, so two of four flags give 2 / 4 * 100 = 50 rather than an
        // integer-truncated 0.
        float elapsedPer = res / animalsClicked.Length * 100;

        AchievementManager.Instance().ReportAchievement(ID, elapsedPer);
    }   
}
