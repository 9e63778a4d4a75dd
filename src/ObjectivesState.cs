/*
 * Edits a level's list of objectives: the left panel lists them with New, MoveUp, MoveDown and
 * Delete buttons, and the right panel edits the required counts of the selected one. The edits go
 * straight into the LevelDesigner's own mObjectiveList. A second list of ObjectiveItem wrappers is
 * kept in the same order for the selection control. EnterState rebuilds the wrapper list from the
 * designer and clears the selection. After that, each button changes both lists together so the
 * two orders stay in step. DrawGUI runs the list, the buttons and the property fields on every GUI
 * pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectivesState : LevelDesigner.ILevelDesignerState
{
    /// <summary>
    /// Wraps an Objective so the selection list holds its own item objects, while mObject still
    /// points at the designer's instance and edits reach it directly.
    /// </summary>
    public class ObjectiveItem
    {
        public Objective mObject;
    
        public ObjectiveItem(Objective o)
        {
            mObject = o;
        }
        /// <summary>
        /// Reads Description at call time, so an edit to the "Desc" field in the right panel shows
        /// up the next time the item is turned into text.
        /// </summary>
        public override string ToString()
        {
            return mObject.Description;
        }
    }

    /// <summary>
    /// Holds the selected ObjectiveItem, or null when nothing is selected. It is typed object
    /// because CreateSelectList's result is stored here. A null value hides the move and delete
    /// buttons and the whole right panel.
    /// </summary>
    private object mSelectedObjective = null;
    /// <summary>
    /// Must stay index-aligned with ld.mObjectiveList, because the move buttons compute one index
    /// from the designer list and apply it to both lists.
    /// </summary>
    private List<ObjectiveItem> mObjectiveList = new List<ObjectiveItem>();

    public ObjectivesState()
    {
    }

    #region ILevelDesignerState implementation
    public void Update(LevelDesigner ld)
    {
    }

    /// <summary>
    /// Creates an Objective described as "New", appends it to both lists so their orders still
    /// match, and selects it. The right panel therefore opens on it in the same pass.
    /// </summary>
    private void NewObjectiveButton(LevelDesigner ld)
    {
        if (GUILayout.Button("New"))
        {
            Objective o = new Objective();
            o.Description = "New";
            ld.mObjectiveList.Add(o);

            ObjectiveItem oi = new ObjectiveItem(o);
            mObjectiveList.Add(oi);
            mSelectedObjective = oi;
        }
    }
    /// <summary>
    /// Moves the selection one slot earlier by removing it and reinserting it at its index minus
    /// one. With [a,b,c] and c selected, IndexOf gives 2, so nIndex is 1 and the result is [a,c,b].
    /// </summary>
    private void MoveUpObjectiveButton(LevelDesigner ld)
    {
        if (mSelectedObjective != null)
        {
            if (GUILayout.Button("MoveUp"))
            {
                ObjectiveItem oi = mSelectedObjective as ObjectiveItem;
                Objective o = oi.mObject;
                int nIndex = ld.mObjectiveList.IndexOf(o) - 1;
                // At the top, IndexOf 0 gives -1, which is clamped to 0, so the item is removed
                // and reinserted in place and the order does not change.
                if (nIndex < 0) nIndex = 0;
                // Remove comes before Insert on both lists, so nIndex is read against the list
                // that is one item shorter. That matches the position the item should end up in.
                ld.mObjectiveList.Remove(o);
                ld.mObjectiveList.Insert(nIndex, o);
                mObjectiveList.Remove(oi);
                mObjectiveList.Insert(nIndex, oi);
            }
        }
    }
    /// <summary>
    /// Moves the selection one slot later. With [a,b,c] and a selected, nIndex is 1; removing a
    /// leaves [b,c], and inserting at 1 gives [b,a,c].
    /// </summary>
    private void MoveDownObjectiveButton(LevelDesigner ld)
    {
        if (mSelectedObjective != null)
        {
            if (GUILayout.Button("MoveDown"))
            {
                ObjectiveItem oi = mSelectedObjective as ObjectiveItem;
                Objective o = oi.mObject;
                int nIndex = ld.mObjectiveList.IndexOf(o) + 1;
                // For the last item, IndexOf 2 in a list of 3 gives 3, which equals Count, so
                // nIndex drops back to 2. After removal the list holds 2 items, and inserting at 2
                // appends the item back at the end.
                if (nIndex == ld.mObjectiveList.Count)
                    nIndex--;
                ld.mObjectiveList.Remove(o);
                ld.mObjectiveList.Insert(nIndex, o);
                mObjectiveList.Remove(oi);
                mObjectiveList.Insert(nIndex, oi);
            }
        }
    }
    /// <summary>
    /// Removes the selected objective from the designer list and its wrapper from the local list,
    /// so both lists shrink by one at the same position.
    /// </summary>
    private void DeleteObjectiveButton(LevelDesigner ld)
    {
        if (mSelectedObjective != null)
        {
            if (GUILayout.Button("Delete"))
            {
                ld.mObjectiveList.Remove((mSelectedObjective as ObjectiveItem).mObject);
                mObjectiveList.Remove(mSelectedObjective as ObjectiveItem);
                // Clearing the selection keeps the right panel from drawing fields for an
                // objective that is no longer in the level.
                mSelectedObjective = null;
            }
        }
    }

    /// <summary>
    /// Immediate-mode GUI keeps no scroll state of its own, so each scroll offset is kept here
    /// between passes and fed back into BeginScrollView.
    /// </summary>
    private Vector2 mScrollBarPos = new Vector2(0, 0);
    private Vector2 mObjectiveScrollBarPos = new Vector2(0, 0);
    public void DrawGUI(LevelDesigner ld)
    {
        //Left windows containing levelobjects list and list controls
        GUILayout.BeginArea(new Rect(ld.DockingPoint.x, ld.DockingPoint.y + 140, 125, 600));
        // The list view is 125 by 200 and always shows a vertical bar, so a long objective list
        // scrolls while the buttons below it stay fixed.
        mObjectiveScrollBarPos = GUILayout.BeginScrollView(mObjectiveScrollBarPos, false, true, GUILayout.Width(125), GUILayout.Height(200));
        // Reassigned on every pass, so a click in the list replaces the selection before the
        // buttons and the right panel read it later in the same pass.
        mSelectedObjective = SelectList.CreateSelectList(mObjectiveList, mSelectedObjective, SelectList.RegStyle, SelectList.SelectedStyle);
        GUILayout.EndScrollView();

        // The buttons run after the list, so they act on the selection as it stands after this
        // pass's click.
        NewObjectiveButton(ld);
        MoveUpObjectiveButton(ld);
        MoveDownObjectiveButton(ld);
        DeleteObjectiveButton(ld);
        GUILayout.EndArea();

        //Right windows containing currentlevelobject properties
        if (mSelectedObjective != null)
        {
            // Drawn beside the left panel, starting at x + 125, which is the left panel's width,
            // and higher up at y + 80.
            GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 125, ld.DockingPoint.y + 80, 200, 700));
            ObjectiveItem oi = mSelectedObjective as ObjectiveItem;
            Objective o = oi.mObject;
            mScrollBarPos = GUILayout.BeginScrollView(mScrollBarPos, false, true, GUILayout.Width(200), GUILayout.Height(580));
            // Each field is read from the objective, drawn, and written straight back on every
            // pass, so edits go live with no Apply step.
            o.Description = GuiUtils.BuildTextLabelPair("Desc", o.Description);
            o.RequiredGold = BuildTextLabelPairPinkIfNotZero("Gold", "RequiredGold", o.RequiredGold);
            o.RequiredStone = BuildTextLabelPairPinkIfNotZero("Stones", "RequiredStone", o.RequiredStone);
			o.RequiredJoy = BuildTextLabelPairPinkIfNotZero("Joy", "RequiredJoy", o.RequiredJoy);
            o.RequiredBuilder = BuildTextLabelPairPinkIfNotZero("Builders", "RequiredBuilder", o.RequiredBuilder);
            o.RequiredPriest = BuildTextLabelPairPinkIfNotZero("Priests", "RequiredPriest", o.RequiredPriest);
            o.RequiredMarket = BuildTextLabelPairPinkIfNotZero("Market", "RequiredMarket", o.RequiredMarket);
            // RequiredPort is set to 0 on every pass and gets no field, so any other value it had
            // is lost once the objective is shown here.
            o.RequiredPort = 0;
            o.RequiredSpecialBuilding = BuildTextLabelPairPinkIfNotZero("Special Building", "RequiredPyramid",  o.RequiredSpecialBuilding);
            o.RequiredQuarry = BuildTextLabelPairPinkIfNotZero("Quarry", "RequiredQuarry", o.RequiredQuarry);
            o.RequiredSmoker = BuildTextLabelPairPinkIfNotZero("smoker", "Requiredsmoker", o.RequiredSmoker);

            o.RequiredHouseLevel1_0 = BuildTextLabelPairPinkIfNotZero("HouseLevel1_0", "RequiredHouseLevel1_0", o.RequiredHouseLevel1_0);
            o.RequiredHouseLevel1_1 = BuildTextLabelPairPinkIfNotZero("HouseLevel1_1", "RequiredHouseLevel1_1", o.RequiredHouseLevel1_1);
            o.RequiredHouseLevel1_2 = BuildTextLabelPairPinkIfNotZero("HouseLevel1_2", "RequiredHouseLevel1_2", o.RequiredHouseLevel1_2);
            o.RequiredHouseLevel1_3 = BuildTextLabelPairPinkIfNotZero("HouseLevel1_3", "RequiredHouseLevel1_3", o.RequiredHouseLevel1_3);

            o.RequiredHouseLevel2_0 = BuildTextLabelPairPinkIfNotZero("HouseLevel2_0", "RequiredHouseLevel2_0", o.RequiredHouseLevel2_0);
            o.RequiredHouseLevel2_1 = BuildTextLabelPairPinkIfNotZero("HouseLevel2_1", "RequiredHouseLevel2_1", o.RequiredHouseLevel2_1);
            o.RequiredHouseLevel2_2 = BuildTextLabelPairPinkIfNotZero("HouseLevel2_2", "RequiredHouseLevel2_2", o.RequiredHouseLevel2_2);
            o.RequiredHouseLevel2_3 = BuildTextLabelPairPinkIfNotZero("HouseLevel2_3", "RequiredHouseLevel2_3", o.RequiredHouseLevel2_3);

            o.RequiredHouseLevel3_0 = BuildTextLabelPairPinkIfNotZero("HouseLevel3_0", "RequiredHouseLevel3_0", o.RequiredHouseLevel3_0);
            o.RequiredHouseLevel3_1 = BuildTextLabelPairPinkIfNotZero("HouseLevel3_1", "RequiredHouseLevel3_1", o.RequiredHouseLevel3_1);
            o.RequiredHouseLevel3_2 = BuildTextLabelPairPinkIfNotZero("HouseLevel3_2", "RequiredHouseLevel3_2", o.RequiredHouseLevel3_2);
            o.RequiredHouseLevel3_3 = BuildTextLabelPairPinkIfNotZero("HouseLevel3_3", "RequiredHouseLevel3_3", o.RequiredHouseLevel3_3);

            o.RequiredHouseLevel4_0 = BuildTextLabelPairPinkIfNotZero("HouseLevel4_0", "RequiredHouseLevel4_0", o.RequiredHouseLevel4_0);
            o.RequiredHouseLevel4_1 = BuildTextLabelPairPinkIfNotZero("HouseLevel4_1", "RequiredHouseLevel4_1", o.RequiredHouseLevel4_1);
            o.RequiredHouseLevel4_2 = BuildTextLabelPairPinkIfNotZero("HouseLevel4_2", "RequiredHouseLevel4_2", o.RequiredHouseLevel4_2);
            o.RequiredHouseLevel4_3 = BuildTextLabelPairPinkIfNotZero("HouseLevel4_3", "RequiredHouseLevel4_3", o.RequiredHouseLevel4_3);

            o.RequiredCampfire = BuildTextLabelPairPinkIfNotZero("Campfire", "RequiredCampfire", o.RequiredCampfire); ;
            o.RequiredMusicalHorn = BuildTextLabelPairPinkIfNotZero("Musical Horn", "RequiredMusicalHorn", o.RequiredMusicalHorn);
            o.RequiredFountain = BuildTextLabelPairPinkIfNotZero("Fountain", "RequiredFountain", o.RequiredFountain);
            o.RequiredGears = BuildTextLabelPairPinkIfNotZero("Gears", "RequiredGears", o.RequiredGears);
            o.RequiredCrystal = BuildTextLabelPairPinkIfNotZero("Crystal", "RequiredCrystal", o.RequiredCrystal);
            o.RequiredStatue = BuildTextLabelPairPinkIfNotZero("Statue", "RequiredStatue", o.RequiredStatue);
			o.RequiredMammoth = BuildTextLabelPairPinkIfNotZero("Mammoth", "RequiredMammoth", o.RequiredMammoth);
            o.RequiredTriceratops = BuildTextLabelPairPinkIfNotZero("Triceratops", "RequiredTriceratops", o.RequiredTriceratops);
            o.RequiredBridgesRepaired = BuildTextLabelPairPinkIfNotZero("BridgeRepaired", "RequiredBridgeRepaired", o.RequiredBridgesRepaired);
			o.RequiredRockObstacle = BuildTextLabelPairPinkIfNotZero("Rock Obstacle", "RequiredRockObstacle", o.RequiredRockObstacle);
			o.RequiredCarnivorousPlant = BuildTextLabelPairPinkIfNotZero("Carnivorous Plant", "RequiredCarnivorousPlant", o.RequiredCarnivorousPlant);

			o.RequiredFoodEgg = BuildTextLabelPairPinkIfNotZero("Food Egg", "RequiredFoodEgg", o.RequiredFoodEgg);
			o.RequiredFastEgg = BuildTextLabelPairPinkIfNotZero("Fast Egg", "RequiredFastEgg", o.RequiredFastEgg);
			o.RequiredSlowEgg = BuildTextLabelPairPinkIfNotZero("Slow Egg", "RequiredSlowEgg", o.RequiredSlowEgg);
			o.RequiredStoneEgg = BuildTextLabelPairPinkIfNotZero("Stone Egg", "RequiredStoneEgg", o.RequiredStoneEgg);

			o.RequiredTreasurePlant = BuildTextLabelPairPinkIfNotZero("Treasure Plant", "RequiredTreasurePlant", o.RequiredTreasurePlant);
			o.RequiredHiddenTreasure = BuildTextLabelPairPinkIfNotZero("Hidden Treasure", "RequiredHiddenTreasure", o.RequiredHiddenTreasure);

            o.RequiredSaberToothCleared = BuildTextLabelPairPinkIfNotZero("Saber Tooth Cleared", "RequiredSaberToothCleared", o.RequiredSaberToothCleared);
            o.RequiredPortActivated = BuildTextLabelPairPinkIfNotZero("Port Activated", "RequiredPortActivated", o.RequiredPortActivated);
            o.RequiredCrocodileCleared = BuildTextLabelPairPinkIfNotZero("Crocodile Cleared", "RequiredCrocodileCleared", o.RequiredCrocodileCleared);
            o.RequiredSaberToothFed = BuildTextLabelPairPinkIfNotZero("Saber Tooth Fed", "RequiredSaberToothFed", o.RequiredSaberToothFed);

            o.RequiredMarketDeal = BuildTextLabelPairPinkIfNotZero("Market Deal", "RequiredMarketDeal", o.RequiredMarketDeal);
            o.RequiredPortDeal = BuildTextLabelPairPinkIfNotZero("Port Deal", "RequiredPortDeal", o.RequiredPortDeal);
			o.RequiredAnyEgg = BuildTextLabelPairPinkIfNotZero("Any Egg", "RequiredAnyEgg", o.RequiredAnyEgg);

			o.RequiredXGoldFromMarket = BuildTextLabelPairPinkIfNotZero("X Gold From Market", "RequiredXGoldFromMarket", o.RequiredXGoldFromMarket);
			o.RequiredXGoldFromTemple = BuildTextLabelPairPinkIfNotZero("X Gold From Temple", "RequiredXGoldFromTemple", o.RequiredXGoldFromTemple);


			// Each Begin call must be paired with its End call in the same pass, or the layout
			// groups stop nesting correctly.
			GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
    }

    /// <summary>
    /// Draws one labelled integer field and returns the value as read back from the field. A
    /// nonzero value is tinted magenta so the set requirements stand out; for example, 3 shows "3"
    /// in magenta, while 0 shows in the normal color.
    /// </summary>
    private static int BuildTextLabelPairPinkIfNotZero(string labelname, string key, int val)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(labelname + ": ");
        // The tint is applied by changing the shared GUI.color, so the previous color is saved
        // here first.
        Color col = GUI.color;
        if (val != 0)
        {
            GUI.color = new Color(1, 0, 1, 1);
        }
        string val2 = GUILayout.TextField(val.ToString());
        // The typed text goes through StringUtils.ClearNonNumericInString before int.Parse turns
        // it back into a number.
        val = int.Parse(StringUtils.ClearNonNumericInString(val2));
        // Restoring the color confines the magenta tint to this one text field, so later labels
        // and fields keep their normal color.
        GUI.color = col;
        GUILayout.EndHorizontal();
        return val;
    }

    /// <summary>
    /// Drops the old selection and rebuilds the wrappers from the designer's current list in the
    /// same order. That sets up the index alignment the move buttons depend on.
    /// </summary>
    public void EnterState(LevelDesigner ld)
    {
        mSelectedObjective = null;
        mObjectiveList.Clear();
        foreach (object o in ld.mObjectiveList)
        {
            // The designer list is walked as object and each entry is cast to Objective before it
            // is wrapped.
            Objective obj = o as Objective;
            ObjectiveItem oi = new ObjectiveItem(obj);
            mObjectiveList.Add(oi);
        }
    }
	
	public void LeaveState(LevelDesigner ld)
	{		
	}
	#endregion
}
