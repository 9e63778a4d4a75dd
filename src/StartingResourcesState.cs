/*
 * Lets the designer set a level's starting values: resources, workers, the level time, the timer
 * sound threshold and egg counts. EnterState copies the LevelDesigner's integers into a table of
 * strings keyed by label. DrawGUI shows one text field per key, and Update writes the parsed
 * values back on every frame.
 */
using System;
using System.Collections;
using UnityEngine;

public class StartingResourcesState : LevelDesigner.ILevelDesignerState
{
    /// <summary>
    /// Maps each key to its text. The same literal strings must be used in EnterState, DrawGUI and
    /// Update. A misspelt key reads back as null and becomes 0.
    /// </summary>
    Hashtable mResTable = new Hashtable();

    public StartingResourcesState()
    {
    }

    #region ILevelDesignerState implementation
    public void Update(LevelDesigner ld)
    {
        // Runs each update, so a field left empty reaches the LevelDesigner as zero.
        ld.mGold = ToIntOrZero(mResTable["Gold"]);
        ld.mStones = ToIntOrZero(mResTable["Stones"]);
        ld.mJoy = ToIntOrZero(mResTable["Joy"]);
        ld.mBuilders = ToIntOrZero(mResTable["Builders"]);
        ld.mPriests = ToIntOrZero(mResTable["Priests"]);
        ld.mTime = ToIntOrZero(mResTable["LevelTimeInSecond"]);
        ld.mTimerSoundThreshold = ToIntOrZero(mResTable["TimerSoundThreshold"]);
        ld.mFoodEgg = ToIntOrZero(mResTable["FoodEgg"]);
        ld.mRockEgg = ToIntOrZero(mResTable["RockEgg"]);
        ld.mFastUnkownEgg = ToIntOrZero(mResTable["FastUnknownEgg"]);
        ld.mSlowUnknownEgg = ToIntOrZero(mResTable["SlowUnknownEgg"]);
    }

    /// <summary>
    /// Returns 0 for a missing key, a non-string value or empty text; otherwise it converts the
    /// text, so "120" gives 120.
    /// </summary>
    private static int ToIntOrZero(object value)
    {
        string text = value as string;
        return string.IsNullOrEmpty(text) ? 0 : System.Convert.ToInt32(text);
    }
    
	public void DrawGUI(LevelDesigner ld)
    {
        // Every field sits in one 250-wide area starting at DockingPoint + (20, 105).
        GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 20, ld.DockingPoint.y + 105, 250, 550));
        BldldResourceGUI("Gold");
        BldldResourceGUI("Stones");
        BldldResourceGUI("Joy");
        BldldResourceGUI("Builders");
        BldldResourceGUI("Priests");
        BldldResourceGUI("LevelTimeInSecond");
        BldldResourceGUI("TimerSoundThreshold");
        
        BldldResourceGUI("FoodEgg");
        BldldResourceGUI("RockEgg");
        BldldResourceGUI("FastUnknownEgg");
        BldldResourceGUI("SlowUnknownEgg");
        GUILayout.EndArea();
    }

    /// <summary>
    /// The key is also the label, so "LevelTimeInSecond" is what the user sees for ld.mTime.
    /// </summary>
    private void BldldResourceGUI(string key)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(key + ": ");
        // Filtering before the field is drawn means the field shows the cleaned text.
        mResTable[key] = StringUtils.ClearNonNumericInString(mResTable[key] as string);
        mResTable[key] = GUILayout.TextField((mResTable[key] as string));
        // Filtering again after the field cleans what was just typed before Update parses it.
        mResTable[key] = StringUtils.ClearNonNumericInString(mResTable[key] as string);
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Loads the table from the designer's current values. For example, mGold 500 is stored as
    /// "500".
    /// </summary>
    public void EnterState(LevelDesigner ld)
    {
        mResTable["Gold"] = ld.mGold.ToString();
        mResTable["Stones"] = ld.mStones.ToString();
        mResTable["Joy"] = ld.mJoy.ToString();
        mResTable["Builders"] = ld.mBuilders.ToString();
        mResTable["Priests"] = ld.mPriests.ToString();
        mResTable["LevelTimeInSecond"] = ld.mTime.ToString();
        mResTable["TimerSoundThreshold"] = ld.mTimerSoundThreshold.ToString();
        mResTable["FoodEgg"] = ld.mFoodEgg.ToString();
        mResTable["RockEgg"] = ld.mRockEgg.ToString();
        mResTable["FastUnknownEgg"] = ld.mFastUnkownEgg.ToString();
        mResTable["SlowUnknownEgg"] = ld.mSlowUnknownEgg.ToString();
    }
	
	public void LeaveState(LevelDesigner ld)
	{		
	}
	#endregion
}
