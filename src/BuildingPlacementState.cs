/*
 * Provides the level designer's mode for placing and editing buildings. EnterState wraps each
 * building in ld.mBuildingsList in a BuildingItem for the selection list and loads the sorted list
 * of type names. DrawGUI, called on each GUI pass, draws the building list, the New and Delete
 * buttons and, for the selected building, its type list, X/Y fields and instance fields; picking
 * another type destroys the building and rebuilds it through the factory. Update moves the
 * selected building one grid cell per released arrow key and keeps a debug marker at its centre.
 * New, Delete and RecreateBuilding each keep this state's list and ld.mBuildingsList in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class BuildingPlacementState : LevelDesigner.ILevelDesignerState
{
    /// <summary>
    /// Wraps a Building so the select list shows its type ID; the wrapper stays selected even when
    /// RecreateBuilding swaps its mObject.
    /// </summary>
    public class BuildingItem
    {
        public Building mObject;
        public BuildingItem(Building o) { mObject = o; }
        public override string ToString() {
            return mObject.GetBuildingInfo().buildingTypeID.ToString();
        }
    }

    Vector2 mScrollBarPosBuilding = new Vector2(0, 0);
    Vector2 mScrollBarPosBuildingType = new Vector2(0, 0);
    Vector2 mScrollBarPosInstanceFields = new Vector2(0, 0);

    /// <summary>
    /// BuildingItem wrappers, one per designer building as of EnterState plus any made with New;
    /// selection compares them by reference.
    /// </summary>
    ArrayList mBuildingList = new ArrayList();
    ArrayList mBuildingTypeList = new ArrayList();
    /// <summary>
    /// Instance field values keyed "INSTANCE_&lt;NAME&gt;" from the latest DrawGUI pass; they are
    /// handed to the factory so the values carry over when the building's type changes.
    /// </summary>
    Dictionary<string, Node> mInstanceFields = new Dictionary<string, Node>();
    /// <summary>
    /// Debug marker at the selected building; CheckInputs creates it when it is missing and DrawGUI
    /// destroys it once nothing is selected.
    /// </summary>
    GameObject mSelectedBuildRefPoint = null;
    object mSelectedBuilding = null;
    /// <summary>
    /// Selection seen on the previous DrawGUI pass, used to detect a change of selection.
    /// </summary>
    object mPreviousSelectedBuilding = null;
    /// <summary>
    /// Type name picked in the type list; when it differs from the building's current type, the
    /// building is recreated.
    /// </summary>
    object mSelectedBuildingType = null;


    /// <summary>
    /// Keys are polled only while something is selected, because CheckInputs casts the selection
    /// without a null check.
    /// </summary>
    public void Update(LevelDesigner ld)
    {
        if (mSelectedBuilding != null)
        {
            CheckInputs(ld);
        }
    }

    private void CheckInputs(LevelDesigner ld)
    {
        Building building = (mSelectedBuilding as BuildingItem).mObject;
        int newPosX = 0;
        int newPosY = 0;
        if (building != null)
        {
            // The two axes are checked independently, so releasing left and up in one frame moves
            // diagonally; on one axis left wins over right. At GridPosX 0, left gives -1 and is
            // ignored.
            if(Input.GetKeyUp(KeyCode.LeftArrow))
            {
                newPosX = building.GridPosX - 1;
                if(newPosX >= 0)
                {
                    building.SetPositionsAndSprite(newPosX, building.GridPosY);
                }
            }
            else if(Input.GetKeyUp(KeyCode.RightArrow)) {
                newPosX = building.GridPosX + 1;
                if(newPosX <= Grid.GetMaxBoundX())
                {
                    building.SetPositionsAndSprite(newPosX, building.GridPosY);
                }
            }

            // Grid Y grows downward: the up arrow lowers GridPosY, kept within 0..GetMaxBoundY
            // inclusive.
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                newPosY = building.GridPosY - 1;
                if (newPosY >= 0)
                {
                    building.SetPositionsAndSprite(building.GridPosX, newPosY);
                }
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                newPosY = building.GridPosY + 1;
                if (newPosY <= Grid.GetMaxBoundY())
                {
                    building.SetPositionsAndSprite(building.GridPosX, newPosY);
                }
            }

            // The marker is made on first use and reused on every later frame.
            if (mSelectedBuildRefPoint == null)
            {
                mSelectedBuildRefPoint = GameObject.Instantiate(AssetLoader.Load<GameObject>("Debug/WaypointDebug")) as GameObject;
                mSelectedBuildRefPoint.name = "Building ref point";
            }
            // Update building ref point in the game
            Vector3 pos = new Vector3();
            // Handle obstacles because the position is in a weird place in the code…
            if(building.GetBuildingInfo().buildingTypeID == BuildingTypeID.Nomad_Obstacle 
                || building.GetBuildingInfo().buildingTypeID == BuildingTypeID.Rock_Obstacle
                || building.GetBuildingInfo().buildingTypeID == BuildingTypeID.Crocodile_Obstacle 
                || building.GetBuildingInfo().buildingTypeID == BuildingTypeID.Bridge_Obstacle )
            {
                // These four obstacle types place the marker at their grid cell's screen centre
                // rather than at BuildingFixCenterPosition.
                pos = (Vector3)Grid.Instance().GetScreenCenterPosition(building.GridPosX, building.GridPosY);
            }
            else
            {
                pos = (Vector3)building.BuildingFixCenterPosition;
            }
            // Y is negated and depth forced before the marker is placed; a centre of (100, 40)
            // puts it at (100, -40, -650).
            pos.y = -pos.y;
            pos.z = -650;
            mSelectedBuildRefPoint.transform.position = (Vector3)pos;
        }
    }

    public void DrawGUI(LevelDesigner ld)
    {
        // Left column: the building list, then the New and Delete buttons.
        GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 20,
                                     ld.DockingPoint.y + 140,
                                     125, 550));
        mScrollBarPosBuilding = GUILayout.BeginScrollView(mScrollBarPosBuilding, false, true, GUILayout.Width(110), GUILayout.Height(400));
        // CreateSelectList returns the chosen element, so a click stores another wrapper here.
        mSelectedBuilding = SelectList.CreateSelectList(mBuildingList, mSelectedBuilding, SelectList.RegStyle, SelectList.SelectedStyle);
        GUILayout.EndScrollView();
        
        NewBuildingButton(ld);
        DeleteBuildingButton(ld);

        GUILayout.EndArea();

        // Dropping the old nodes keeps one building's values from reaching the factory for
        // another; the loop below refills them for the new selection.
        if (mSelectedBuilding != mPreviousSelectedBuilding)
        {
            // Selection changed
            mInstanceFields.Clear();
        }
        mPreviousSelectedBuilding = mSelectedBuilding;
        if (mSelectedBuilding != null)
        {
            GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 145,
                                     ld.DockingPoint.y + 140,
                                     180, 550));
            Building building = (mSelectedBuilding as BuildingItem).mObject;
            // Reset to the actual type on each pass so the list highlights it; only a click during
            // this pass leaves a different value.
            mSelectedBuildingType = building.GetBuildingInfo().buildingType;
            mScrollBarPosBuildingType = GUILayout.BeginScrollView(mScrollBarPosBuildingType, false, true, GUILayout.Width(180), GUILayout.Height(250));
            mSelectedBuildingType = SelectList.CreateSelectList(mBuildingTypeList, mSelectedBuildingType, SelectList.RegStyle,SelectList.SelectedStyle);
            GUILayout.EndScrollView();
            // A null result falls back to the current type, so no recreation follows.
            if (mSelectedBuildingType == null)
                mSelectedBuildingType = building.GetBuildingInfo().buildingType;

            // The clamped values are used only as the position of a recreated building; a typed
            // 500 with a max bound of 120 becomes 120.
            int valX = GuiUtils.BuildTextLabelPair("X", building.GridPosX);
            int valY = GuiUtils.BuildTextLabelPair("Y", building.GridPosY);
            if(valX < 0)
                valX = 0;
            if(valX > Grid.GetMaxBoundX())
                valX = Grid.GetMaxBoundX();
            if(valY < 0)
                valY = 0;
            if(valY > Grid.GetMaxBoundY())
                valY = Grid.GetMaxBoundY();

            GUILayout.EndArea();

            GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 145,
                                         ld.DockingPoint.y + 450,
                                         180, 200));
            GUILayout.BeginHorizontal();
            GUILayout.Label("Instance fields");
            GUILayout.EndHorizontal();
            mScrollBarPosInstanceFields = GUILayout.BeginScrollView(mScrollBarPosInstanceFields, false, true, GUILayout.Width(180), GUILayout.Height(170));
            // Each entry reads "type:name"; "int:health" becomes key "INSTANCE_HEALTH" shown as an
            // int field labelled "health". The type prefix is matched case-insensitively, and
            // other types are skipped.
            foreach(string n in building.GetBuildingInfo().InstanceFields)
            {
                string[] instanceString = n.Split(':');
                switch(instanceString[0].ToLower())
                {
                case "string":
                    string strVal = building.BuildingFunctionnality.GetStringInstanceField("INSTANCE_" + instanceString[1].ToUpper());
                    building.BuildingFunctionnality.SetStringInstanceField("INSTANCE_" + instanceString[1].ToUpper(), GuiUtils.BuildTextLabelPair(instanceString[1], strVal));
                    // The node holds the value read before this pass's edit, so an edit reaches
                    // mInstanceFields on the next pass.
                    mInstanceFields["INSTANCE_" + instanceString[1].ToUpper()] = new StringNode("INSTANCE_" + instanceString[1].ToUpper(), strVal);
                    break;
                case "int":
                    int intVal = building.BuildingFunctionnality.GetIntInstanceField("INSTANCE_" + instanceString[1].ToUpper());
                    building.BuildingFunctionnality.SetIntInstanceField("INSTANCE_" + instanceString[1].ToUpper(), GuiUtils.BuildTextLabelPair(instanceString[1], intVal));
                    mInstanceFields["INSTANCE_" + instanceString[1].ToUpper()] = new IntNode("INSTANCE_" + instanceString[1].ToUpper(), intVal);
                    break;
                case "float":
                    float floatVal = building.BuildingFunctionnality.GetFloatInstanceField("INSTANCE_" + instanceString[1].ToUpper());
                    building.BuildingFunctionnality.SetFloatInstanceField("INSTANCE_" + instanceString[1].ToUpper(), GuiUtils.BuildTextLabelPair(instanceString[1], floatVal));
                    mInstanceFields["INSTANCE_" + instanceString[1].ToUpper()] = new FloatNode("INSTANCE_" + instanceString[1].ToUpper(), floatVal);
                    break;
                }
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();

            // Both sides are strings, so the names are compared by value.
            if(mSelectedBuildingType as string != building.GetBuildingInfo().buildingType)
            {
                building = RecreateBuilding(ld, building, valX, valY);
            }
            // The outline uses the building's offset position turned into tool coordinates through
            // ld.Resolution.y, sized by GetSize().
            Vector2 oldBoundaryPos = building.GetPositionWithOffset2();
            Vector2 newBoundaryPos = GuiUtils.ConvertToToolPosition(
                                        new Vector2(oldBoundaryPos.x, oldBoundaryPos.y),
                                        ld.Resolution.y);
            if(building != null)
            {
                GUI.Box(new Rect(newBoundaryPos.x, newBoundaryPos.y,
                                 building.GetSize().x, building.GetSize().y),
                        string.Empty);
            }
        }
        else if (mSelectedBuildRefPoint)
        {
            // Runs once nothing is selected, for example after Delete.
            GameObject.Destroy(mSelectedBuildRefPoint);
        }
    }

    /// <summary>
    /// Order: unregister from BuildingManager, drop it from the designer list, destroy it, then
    /// build the new type at (valX, valY) with the saved instance fields. The wrapper is updated in
    /// place, so mBuildingList and mSelectedBuilding stay valid.
    /// </summary>
    private Building RecreateBuilding(LevelDesigner ld, Building obj, int valX, int valY)
    {
        // remove building from fields
        BuildingManager.Instance().RemoveBuildingByID(obj.GetUniqueID());
        // Remove from LD building list
        ld.mBuildingsList.Remove(obj);
        obj.Destroy();
        obj = LevelElementFactory.CreateBuilding(mSelectedBuildingType as string, valX, valY, mInstanceFields);
        (mSelectedBuilding as BuildingItem).mObject = obj;
        ld.mBuildingsList.Add(obj);

        return obj;
    }

    private void NewBuildingButton(LevelDesigner ld)
    {
        if (GUILayout.Button("New"))
        {
            // A new building is a "building_site" at grid cell (54, 45) with no instance fields,
            // and it becomes selected at once.
            Building newBuilding = LevelElementFactory.CreateBuilding("building_site", 54, 45, new Dictionary<string, Node>());
            ld.mBuildingsList.Add(newBuilding);
            BuildingItem obj = new BuildingItem(newBuilding);
            mBuildingList.Add(obj);
            mSelectedBuilding = obj;
        }
    }

    private void DeleteBuildingButton(LevelDesigner ld)
    {
        if(mSelectedBuilding != null)
        {
            if (GUILayout.Button("Delete"))
            {
                // Removed from the manager, the designer list and this list before being
                // destroyed; clearing the selection lets the next DrawGUI remove the marker.
                BuildingItem bCurr = mSelectedBuilding as BuildingItem;
                BuildingManager.Instance().RemoveBuildingByID(bCurr.mObject.GetUniqueID());
                ld.mBuildingsList.Remove(bCurr.mObject);
                mBuildingList.Remove(mSelectedBuilding);
                bCurr.mObject.Destroy();
                mSelectedBuilding = null;
            }
        }
    }

    public void EnterState(LevelDesigner ld)
    {
        // Wrappers from an earlier visit are discarded and rebuilt from the designer's list.
        mSelectedBuilding = null;

        // convert level designer buildings to state buildings
        mBuildingList.Clear();
        foreach (object n in ld.mBuildingsList)
        {
            Building nB = n as Building;
            BuildingItem obj = new BuildingItem(nB);
            mBuildingList.Add(obj);
        }
        // Sorted so the type list shows the names in order.
        mBuildingTypeList = BuildingsInfoLoader.GetListOfTypeNames();
        mBuildingTypeList.Sort();
    }

    /// <summary>
    /// Nothing is cleared here; EnterState resets the selection and lists on the next visit.
    /// </summary>
    public void LeaveState(LevelDesigner ld)
    {

    }
}
