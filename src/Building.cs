/*
 * Places a building on screen from grid coordinates and owns its sprites, progress bars, collider
 * and payload. It also gives routing and UI code the building's entry point, display name and info
 * text. CreateBuilding instantiates the shared prefab under the container and attaches the
 * functionality before InitAllPositions, because that step asks the functionality for a sprite to
 * measure. It then calls SetBuildingInfo, registers the building with BuildingManager, creates the
 * progress bars and switches to the Idle state. mBuildingFixPosition and
 * mBuildingFixCenterPosition are the anchors that sprite placement, progress bars and the collider
 * all read, so they must be set before SetBuildingInfo runs. CleanSprites frees every owned sprite
 * and both bars, and Destroy runs it before removing the GameObject.
 */
using System;
                using System.Collections.Generic;
                using System.Linq;

                using UnityEngine;

                public partial class Building : MonoBehaviour
                {
                    #region Attributes
                    [Simple] private bool mSerializeAccessible = false;

                    // Scenario related attributes
                    [Simple] private bool mScenario_InputLocked = false;
                    /// <summary>
                    /// These flags start unlocked, with rent available. SetBuildingInfo registers
                    /// OnScenarioLock, OnScenarioCommand and the begin and end event handlers with
                    /// ScenarioManager.
                    /// </summary>
                    [Simple] private bool mScenario_RentLocked = false;
                    [Simple] private bool mScenario_RentLockedAt85 = false;
                    [Simple] private bool mScenario_DisplayClickAnimOnRent = false;
                    [Simple] private bool mScenario_IsTutorialAnim = false;
                    [Simple] private bool mScenario_EaterPaused = false;
                    [Simple] private bool mScenario_RentAvailable = true;
                    [Simple] private TutorialAnimationType mScenario_AnimTypeOnRent = TutorialAnimationType.none;

                    /// <summary>
                    /// Screen top-left of the grid cell plus the per-type exception offset.
                    /// SetSpritePosition and the progress bar placement use it as their anchor. It
                    /// is written by SetPositionsAndSprite and InitAllPositions.
                    /// </summary>
                    [Vector2] private Vector2 mBuildingFixPosition;
                    /// <summary>
                    /// The fix position plus half the measured sprite's width and height.
                    /// SetSpriteCenterPosition and the box collider center are placed from it.
                    /// </summary>
                    [Vector2] private Vector2 mBuildingFixCenterPosition;

                    /// <summary>
                    /// Both rent values are read from GlobalConfig in SetBuildingInfo, keyed
                    /// RENT_MODIFIER_MAX_JOY and RENT_MODIFIER.
                    /// </summary>
                    [Simple] private int mRentModifierMaxJoy;
                    [Simple] private float mRentModifier;
                    /// <summary>
                    /// Set by SetUniqueID, which also renames the GameObject to this number. That
                    /// name becomes part of the RouteEngine key "B_" + name.
                    /// </summary>
                    [Simple] private int mUniqueID;
                    [SingleReference] private BuildingInfo mBuildingInfo;
                    /// <summary>
                    /// SetDispatchedCelebratingCharacter adds its signed variation here as is. A
                    /// call with +1 followed by one with -1 leaves the count unchanged.
                    /// </summary>
                    [Simple] private int mDispatchedCharacter;
                    /// <summary>
                    /// Grid cell coordinates, stored by both position initialisers and returned
                    /// together by GridPos.
                    /// </summary>
                    [Simple] private int mGridPosX;
                    [Simple] private int mGridPosY;

                    [Simple] private bool mIsDirty = false;

                    /// <summary>
                    /// Exposed through CurrentState. DisplayName, InfoText and
                    /// InstanciateCurrentSprite all query it, so it must hold a state before they
                    /// run. CreateBuildingFromSerial assigns a bare BaseBuildingState, while
                    /// CreateBuilding relies on SwitchState to Idle.
                    /// </summary>
                    [Complex] private Building.BaseBuildingState mCurrentState;

                    /// <summary>
                    /// When true, UpdateConnectionEntryLengthByAction logs each action it receives.
                    /// </summary>
                    public bool myBuildingIsUnderDebug = false;
                    private bool mUnselectRequested = false;
                    private bool mSelectRequested = false;
                    /// <summary>
                    /// When set, CleanSprites clears it and resets the bottom menu, so a destroyed
                    /// building does not stay selected in the GUI.
                    /// </summary>
                    private bool mSelected = false;

                    /// <summary>
                    /// Starts as EmptyPayload.Instance, and the Payload setter maps null back to
                    /// it. Readers can therefore query the payload's flags without a null check.
                    /// </summary>
                    [SingleReference(typeof(EmptyPayload))]
                    private IPayload mPayload = EmptyPayload.Instance;

                    // Sprites
                    private Sprite mSelectedSprite;
                    private Sprite mEffectsSprite;
                    /// <summary>
                    /// The main building sprite. Its width and height feed the center position and
                    /// the collider size. InstanciateCurrentSprite and OverrideCurrentSprite free
                    /// the previous sprite before assigning a new one.
                    /// </summary>
                    private Sprite mCurrentSprite;
                    private Sprite mConstructingSprite;
                    private Sprite mSmoke;
                    private Sprite mBuildingUpgradeLevelGround;

                    // Simple same for everyone
                    private Sprite mHourglass;

                    // Sprites assembled as an array to be manageable
                    private Sprite[] mBuildingUpgradeLevel = new Sprite[3];

                    private Sprite mIconSprite;

                    // Effects
                    private String mEffectsSpriteAnimName = string.Empty;

                    // Accessible
                    private bool mIsAccessible;

                    // Icon
                    private TextMesh mIconTextMesh;
                    private string mOverrideBuildingIcon = string.Empty;
                    private GameObject mIconTextObject;

                    // Progress Bar
                    private ProgressBar mProgressBar;

                    // Collect Progress Bar
                    private ProgressBar mCollectProgressBar;
                    /// <summary>
                    /// Small action sprite placed beside the timer bar. SetProgressBarChip frees
                    /// any previous chip before creating the next one.
                    /// </summary>
                    private Sprite mProgressBarChip;

                    /// <summary>
                    /// InfoText returns this when it is non-empty, but only after the house, market
                    /// and port rules have had their chance to return first.
                    /// </summary>
                    [Simple] private string mOverrideBuildingInfoText = string.Empty;
                    /// <summary>
                    /// When it is non-empty, DisplayName returns it ahead of every other source.
                    /// </summary>
                    private string mOverrideBuildingDisplayName = string.Empty;

                    /// <summary>
                    /// SetBuildingInfo turns input handling off for Port_Deco.
                    /// </summary>
                    [Simple] private bool mHandleInput = true;
                    /// <summary>
                    /// SetBuildingInfo hides the icon for Port_Deco and for every obstacle.
                    /// </summary>
                    [Simple] private bool mShowIcon = true;

                    // Positions
                    [Vector2] private Vector2 mSerializeCenterPos = Vector2.zero;
                    [Vector2] private Vector2 mSerializeConstructingSpriteCenterPos = Vector2.zero;

                    public String myFunctionnalityName = string.Empty;
                    public String myBuildingName = string.Empty;
                    public String myCurrentStateName = string.Empty;

                    /// <summary>
                    /// IDs of characters currently celebrating here.
                    /// SetDispatchedCelebratingCharacter removes a character's EaterID when the
                    /// variation is negative; List.Remove drops only the first match and does
                    /// nothing when the ID is absent.
                    /// </summary>
                    private List<int> mCelebratingCharactersID = new List<int>();

                    /// <summary>
                    /// The 0.5 default holds until SetBuildingInfo overwrites it from the
                    /// TRANSITION_TIME config value.
                    /// </summary>
                    private float mTransitionTimeEffect = 0.5f;

                    /// <summary>
                    /// Random.Range with int arguments excludes the upper bound, so each instance
                    /// gets 0, 1 or 2, drawn once when the component is constructed.
                    /// </summary>
                    private int mMaxCelebrate = UnityEngine.Random.Range(0, 3);

                    /// <summary>
                    /// Route location of the building's entry. Its Position is shifted by entry
                    /// offsets and pushed to RouteEngine under "B_" + name.
                    /// </summary>
                    private RouteEngine.Location mLocation;

                    /// <summary>
                    /// The unsheared offset currently applied to mLocation.Position. It is kept so
                    /// the next change can subtract it before applying a new one.
                    /// </summary>
                    private Vector2 mCurrentEntryVec = new Vector2();
                    #endregion

                    #region Unity Common Methods

                    /// <summary>
                    /// Per-type screen corrections added to the grid top-left. GetExceptionOffset
                    /// and the switch in InitAllPositions both use them, so the two must cover the
                    /// same types.
                    /// </summary>
                    private static readonly Vector2 RockOffset = new Vector2(-55f, -85f);
                    private static readonly Vector2 NomadOffset = new Vector2(-83f, -83f);
                    private static readonly Vector2 BridgeOffset = new Vector2(-35f, -62f);
                    private static readonly Vector2 CrocoOffset = new Vector2(-105f, -65f);

                    #endregion

                    #region Payload Management

                    /// <summary>
                    /// Replacing the payload always succeeds. The only check is a warning when the
                    /// outgoing payload is charged but not yet delivered.
                    /// </summary>
                    public IPayload Payload {
                        get { return mPayload; }
                        set {
                            if (mPayload != null && !mPayload.IsDelivered && mPayload.IsCharged) {
                                Debug.LogWarning("Payload was dropped while not delivered!");
                            }

                            // A null value is turned into the shared empty payload, which keeps
                            // the field non-null.
                            if (value == null) {
                                mPayload = EmptyPayload.Instance;
                            } else {
                                mPayload = value;
                            }
                        }
                    }

                    #endregion

                    #region Accessors

                    public Vector2 BuildingFixPosition {
                        get { return mBuildingFixPosition; }
                    }

                    public Vector2 BuildingFixCenterPosition {
                        get { return mBuildingFixCenterPosition; }
                    }

                    public int GridPosX { get { return mGridPosX; } }
                    public int GridPosY { get { return mGridPosY; } }
                    /// <summary>
                    /// Builds a new Vector2 from the two integer grid coordinates on each read.
                    /// </summary>
                    public Vector2 GridPos { get { return new Vector2(mGridPosX, mGridPosY); } }

                    /// <summary>
                    /// Assigned by SetCorrespondingFunctionnality. InitAllPositions and
                    /// InstanciateCurrentSprite both call into it, so it must be set first.
                    /// </summary>
                    [Complex]
                    public Building.BaseFunctionnality BuildingFunctionnality { get; private set; }

                    public Building.BaseBuildingState CurrentState {
                        get {
 return mCurrentState;
}
                        private set {
 mCurrentState = value;
}
                    }

                    public int MaxCelebrate {
                        get {
 return mMaxCelebrate;
}
                    }

                    /// <summary>
                    /// Moves the route entry point to suit the given action, then pushes the new
                    /// location to RouteEngine. Example: after a Collect the stored vector is
                    /// (0,-25); a PriestTrade_Level1 call removes Unshear((0,-25)) from the
                    /// position, builds (-0.5,-0.5)*20 = (-10,-10), and adds Unshear((-10,-10)).
                    /// </summary>
                    public void UpdateConnectionEntryLengthByAction(Character.ActionType.CharacterAction Action)
                    {
                        Vector2 relPos = mLocation.Position;
                        // BigCavern keeps the fixed entry that SetBigCavernEntry sets and returns
                        // before any offset change or debug log.
                        if (mBuildingInfo.buildingTypeID == BuildingTypeID.BigCavern)
                            return;
                        if (myBuildingIsUnderDebug)
                            Debug.Log("UpdateConnectionEntryLengthByAction : " + Action);

                        // Removing the previous offset first keeps repeated calls from
                        // accumulating, so the position is always base plus one offset.
                        relPos -= Grid.UnshearCoordinate(mCurrentEntryVec);

                        // The default direction is straight down. Priest trade and port actions
                        // use the diagonal (-0.5,-0.5), whose length is about 0.707, so a length
                        // of 20 moves them only about 14.1 units.
                        Vector2 dir = -Vector2.up;
                        switch (Action)
                        {
                            case Character.ActionType.CharacterAction.PriestTrade_Level1:
                            case Character.ActionType.CharacterAction.PriestTrade_Level2:
                            case Character.ActionType.CharacterAction.PriestTrade_Level3:
                            case Character.ActionType.CharacterAction.Activate_Port:
                            case Character.ActionType.CharacterAction.Exchange_Port:
                                dir = new Vector2(-0.5f, -0.5f);

                                break;
                        }

                        float offsetLen = GetEntryOffsetLength(Action);
                        // Actions with zero length produce a zero vector, which returns the
                        // location to its base point.
                        mCurrentEntryVec = dir * offsetLen;

                        mLocation.Position = relPos + Grid.UnshearCoordinate(mCurrentEntryVec);
                        // The key uses the GameObject name, which SetUniqueID sets to the
                        // building's ID.
                        RouteEngine.RouteEngine.ModifyLocation("B_" + name, ref mLocation);
                    }

                    // Return the offset length of the character from the building pos
                    // BEWARE : modifying these offsets could break the anim sorting (+9 instead of -9 offset for example)
                    public float GetEntryOffsetLength(Character.ActionType.CharacterAction Action)
                    {
                        // Any action not matched below keeps this zero.
                        float offsetLength = 0;
                        switch (Action)
                        {
                            case Character.ActionType.CharacterAction.Demolish:
                                // Demolish offsets only non-embellishment buildings;
                                // embellishments stay at 0.
                                if (mBuildingInfo.IsEmbelish == false)
                                    offsetLength = 25f;
                                break;
                            case Character.ActionType.CharacterAction.PriestTrade_Level1:
                            case Character.ActionType.CharacterAction.PriestTrade_Level2:
                            case Character.ActionType.CharacterAction.PriestTrade_Level3:
                                offsetLength = 20f;
                                break;
                            case Character.ActionType.CharacterAction.Activate_Port:
                            case Character.ActionType.CharacterAction.Exchange_Port:
                                offsetLength = 20f;
                                break;
                            case Character.ActionType.CharacterAction.Build_Food_Egg:
                            case Character.ActionType.CharacterAction.Build_Stone_Egg:
                            case Character.ActionType.CharacterAction.Build_Fast_Egg:
                            case Character.ActionType.CharacterAction.Build_Slow_Egg:
                                offsetLength = 45f;
                                break;
                            case Character.ActionType.CharacterAction.Harvest_Egg:
                                offsetLength = 25f;
                                break;
                            case Character.ActionType.CharacterAction.Collect:
                            case Character.ActionType.CharacterAction.Collect_Smoker:
                                offsetLength = 25f;
                                break;
                            case Character.ActionType.CharacterAction.WorkerTrade_Level1:
                            case Character.ActionType.CharacterAction.WorkerTrade_Level2:
                            case Character.ActionType.CharacterAction.WorkerTrade_Level3:
                                offsetLength = 15f;
                                break;
                            case Character.ActionType.CharacterAction.RunAround:
                            case Character.ActionType.CharacterAction.SuperJump:
                            case Character.ActionType.CharacterAction.Activate_WorkTent:
                            case Character.ActionType.CharacterAction.Build:
                            case Character.ActionType.CharacterAction.Build_Large:
                            case Character.ActionType.CharacterAction.Upgrade_Level1:
                            case Character.ActionType.CharacterAction.Upgrade_Level2:
                            case Character.ActionType.CharacterAction.OpenCagePodium:
                            case Character.ActionType.CharacterAction.Repair:
                            case Character.ActionType.CharacterAction.WorkerTrade_Level1Shared:
                            case Character.ActionType.CharacterAction.WorkerTrade_Level2Shared:
                            case Character.ActionType.CharacterAction.WorkerTrade_Level3Shared:
                            case Character.ActionType.CharacterAction.Decorate:
                            case Character.ActionType.CharacterAction.Pickup_Payload:
                            case Character.ActionType.CharacterAction.Inauguration:
                            case Character.ActionType.CharacterAction.WorkerTrade:
                            // The listed actions share the default branch on purpose of
                            // readability; all of them, like any unlisted action, return 0.
                            default:
                                offsetLength = 0;
                                break;
                        }
                        return offsetLength;
                    }

                    public RouteEngine.Location Location {
                        get { return mLocation; }
                        set {
 this.mLocation = value;
}
                    }

                    /// <summary>
                    /// Resolves the name by priority: the override, then the state's pending
                    /// BuildingInfo, then a house in the Upgrade family, then the current info.
                    /// </summary>
                    public string DisplayName
                    {
                        get
                        {
                            if (!string.IsNullOrEmpty(mOverrideBuildingDisplayName))
                            {
                                return mOverrideBuildingDisplayName;
                            }
                            else if (CurrentState.GetPendingBuildingInfo() != null)
                            {
                                // When the state reports a pending BuildingInfo, that info's name
                                // is shown instead of the current one.
                                return CurrentState.GetPendingBuildingInfo().DisplayName;
                            }
                            //Upgrading a house = display the target house info text
                            //This happens because we change the house's building info when we enter the wait for worker state
                            else if (CurrentState.BuildingStateFamilyID == Building.BuildingStateFamilyID.Upgrade && mBuildingInfo.IsHouse)
                            {
                                // The name is fetched from the loader's entry for the same type ID
                                // instead of from mBuildingInfo's own DisplayName.
                                return BuildingsInfoLoader.GetBuildingInfo(mBuildingInfo.buildingTypeID).DisplayName;
                            }
                            else
                            {
                                return mBuildingInfo.DisplayName;
                            }
                        }
                    }

                    /// <summary>
                    /// The rules are checked in a fixed order. The house states come first, then
                    /// the blanking rules for markets and ports, then the override, then the
                    /// pending info, and finally the current info.
                    /// </summary>
                    public string InfoText
                    {
                        get
                        {
                            //HOUSES
                            if (mBuildingInfo.IsHouse)
                            {
                                // Houses that are upgrading or waiting for a worker or house
                                // priest show their own text, even when an override is set.
                                if (CurrentState.BuildingStateFamilyID == Building.BuildingStateFamilyID.Upgrade ||
                                    CurrentState.BuildingStateID == Building.BuildingStateID.Wait_Worker ||
                                    CurrentState.BuildingStateID == Building.BuildingStateID.Wait_HousePriest)
                                {
                                    return mBuildingInfo.InfoText;
                                }
                            }
                            //Every other buildings
                            if (mBuildingInfo.buildingTypeID == BuildingTypeID.Market && !IsAccessible())
                            {
                                // A market that is not accessible shows no text.
                                return string.Empty;
                            }
                            else if (CurrentState.BuildingStateID == Building.BuildingStateID.Activate_Port || CurrentState.BuildingStateID == Building.BuildingStateID.Idle_PortNotActivated || 
                                        CurrentState.BuildingStateID == Building.BuildingStateID.Wait_Priest)
                            {
                                // Port activation states and Wait_Priest blank the text for every
                                // building type.
                                return string.Empty;
                            }
                            else if (!string.IsNullOrEmpty(mOverrideBuildingInfoText))
                            {
                                return mOverrideBuildingInfoText;
                            }
                            else if (CurrentState.GetPendingBuildingInfo() != null)
                            {
                                // A pending market under construction shows no text; any other
                                // pending building shows its own text.
                                if (CurrentState.GetPendingBuildingInfo().buildingTypeID == BuildingTypeID.Market &&
                                    (CurrentState.BuildingStateID == Building.BuildingStateID.Construction_Default ||
                                     CurrentState.BuildingStateID == Building.BuildingStateID.Wait_Priest))
                                {
                                    return string.Empty;
                                }
                                return CurrentState.GetPendingBuildingInfo().InfoText;
                            }
                            else
                            {
                                return mBuildingInfo.InfoText;
                            }
                        }
                    }
                    #endregion

                    /// <summary>
                    /// Returns zero for every type not listed. Only the listed obstacles and the
                    /// two hideouts get a correction.
                    /// </summary>
                    public Vector2 GetExceptionOffset()
                    {
                        Vector2 offset = Vector2.zero;
                        switch (mBuildingInfo.buildingTypeID)
                        {
                            case BuildingTypeID.Rock_Obstacle:
                                offset = RockOffset;
                                break;
                            case BuildingTypeID.Nomad_Obstacle:
                                offset = NomadOffset;
                                break;
                            case BuildingTypeID.Thief_Hideout_Urn:
                                offset = new Vector2(0, -25f);
                                break;
                            case BuildingTypeID.Bridge_Obstacle:
                                offset = BridgeOffset;
                                break;
                            case BuildingTypeID.Crocodile_Obstacle:
                                offset = CrocoOffset;
                                break;
                            case BuildingTypeID.Thief_Hideout_Monolith:
                                offset = new Vector2(0, -25f);
                                break;
                        }

                        return offset;
                    }

                    /// <summary>
                    /// Requires mCurrentSprite, whose size sets the center. Example: top-left
                    /// (100,200) for a Rock_Obstacle gives fix (45,115); a 110x170 sprite then
                    /// gives center (100,200).
                    /// </summary>
                    public void SetPositionsAndSprite(int GridXPos, int GridYPos)
                    {
                        Vector2 offset = GetExceptionOffset();

                        // Calculate the fix pos from the grid
                        mBuildingFixPosition = Grid.Instance().GetScreenTopLeftPosition(GridXPos, GridYPos) + offset;

                        // Calculate the fix pos from the sprite current pos
                        mBuildingFixCenterPosition = mBuildingFixPosition + new Vector2(mCurrentSprite.width / 2, mCurrentSprite.height / 2);

                        // Inits the grid pos variables
                        mGridPosX = GridXPos;
                        mGridPosY = GridYPos;

                        // Re-centers the current sprite on the freshly computed center.
                        SetSpriteCenterPosition(ref mCurrentSprite);
                    }

                    /// <summary>
                    /// Computes the same anchors as SetPositionsAndSprite before mBuildingInfo and
                    /// mCurrentSprite exist. It switches on the passed info and measures a
                    /// temporary default sprite.
                    /// </summary>
                    public void InitAllPositions(int GridXPos, int GridYPos, BuildingInfo InitialBuildingInfos)
                    {
                        Vector2 offset = Vector2.zero;

                        switch (InitialBuildingInfos.buildingTypeID)
                        {
                            case BuildingTypeID.Rock_Obstacle:
                                offset = RockOffset;
                                break;
                            case BuildingTypeID.Nomad_Obstacle:
                                offset = NomadOffset;
                                break;
                            case BuildingTypeID.Thief_Hideout_Urn:
                                offset = new Vector2(0, -25f);
                                break;
                            case BuildingTypeID.Bridge_Obstacle:
                                offset = BridgeOffset;
                                break;
                            case BuildingTypeID.Crocodile_Obstacle:
                                offset = CrocoOffset;
                                break;
                            case BuildingTypeID.Thief_Hideout_Monolith:
                                offset = new Vector2(0, -25f);
                                break;
                        }

                        // Needs BuildingFunctionnality to be set already, which is why the
                        // factories attach the functionality first.
                        Sprite initialSprite = BuildingFunctionnality.GetBuildingInfoDefaultSprite(InitialBuildingInfos);

                        // Calculate the fix pos from the grid
                        mBuildingFixPosition = Grid.Instance().GetScreenTopLeftPosition(GridXPos, GridYPos) + offset;

                        // Calculate the fix pos from the sprite current pos
                        mBuildingFixCenterPosition = mBuildingFixPosition + new Vector2(initialSprite.width / 2, initialSprite.height / 2);

                        // Inits the grid pos variables
                        mGridPosX = GridXPos;
                        mGridPosY = GridYPos;

                        // The sprite was needed only for its size and is freed at once.
                        initialSprite.FreeSprite();
                    }

                    public void SetSpritePosition(ref Sprite Sprite)
                    {
                        // Shorthand for the top-left placement with no extra offset.
                        SetSpritePosition(ref Sprite, Vector2.zero);
                    }

                    public void SetSpriteCenterPosition(ref Sprite Sprite)
                    {
                        // Shorthand for the center placement with no extra offset.
                        SetSpriteCenterPosition(ref Sprite, Vector2.zero);
                    }

                    /// <summary>
                    /// Places the sprite's top-left at the fix position plus its own reference
                    /// point offset plus the caller's offset. A null sprite is ignored.
                    /// </summary>
                    public void SetSpritePosition(ref Sprite Sprite, Vector2 Offset)
                    {
                        if (Sprite != null)
                        {
                            Sprite.SetPosition(mBuildingFixPosition + Sprite.ReferencePointOffset + Offset);
                        }
                    }

                    /// <summary>
                    /// Same as the top-left version but anchored on the fix center, through
                    /// SetCenterPosition.
                    /// </summary>
                    public void SetSpriteCenterPosition(ref Sprite Sprite, Vector2 Offset)
                    {
                        if (Sprite != null)
                        {
                            Sprite.SetCenterPosition(mBuildingFixCenterPosition + Sprite.ReferencePointOffset + Offset);
                        }
                    }

                    /// <summary>
                    /// Builds a building from parsed nodes. It expects a BUILDINGTYPE string node
                    /// and POSX and POSY int nodes; a missing key makes the dictionary indexer
                    /// throw, and a node of another type makes the cast throw. An unknown type logs
                    /// an error and returns null.
                    /// </summary>
                    public static Building CreateBuilding(Dictionary<string, Node> Element)
                    {
                        string type = ((StringNode)Element["BUILDINGTYPE"]).stringValue;
                        BuildingInfo buildingInfo = BuildingsInfoLoader.GetBuildingInfo(type);
                        Building building = null;

                        // Sanity checks
                        if (buildingInfo != null)
                        {
                            // Create a building under the BuildingContainer gameobject
                            var buildingContainer = GameObject.Find("BuildingContainer");
                            // Every building comes from the same prefab and is parented under the
                            // object named BuildingContainer.
                            var buildingPrefab = AssetLoader.Load<GameObject>("Prefabs/Building");
                            var buildingInstance = GameObject.Instantiate(buildingPrefab) as GameObject;
                            buildingInstance.transform.parent = buildingContainer.transform;

                            // Set the class
                            building = buildingInstance.GetComponent<Building>();

                            // Must be called before Building::InitAllPositions()
                            building.SetCorrespondingFunctionnality(buildingInfo.buildingTypeID, Element);

                            // The fix positions computed here are what SetBuildingInfo and Init
                            // read next.
                            building.InitAllPositions(((IntNode)Element["POSX"]).intValue,
                                ((IntNode)Element["POSY"]).intValue,
                                buildingInfo);

                            // Creates the current sprite, effect sprite and collider from the
                            // positions computed above.
                            building.SetBuildingInfo(buildingInfo, false);

                            // The building is registered with the manager before Init and before
                            // the first state switch.
                            BuildingManager.Instance().AddBuilding(building);

                            // Init only creates the progress bars, placed from
                            // mBuildingFixPosition.
                            building.Init();

                            // Entering Idle gives CurrentState its first real state.
                            Building.BuildingStateMachine.SwitchState(Building.BuildingStateFamilyID.Idle, building);
                        }
                        else
                        {
                            Debug.LogError("Unable to create this building type [" + type + "] in function CreateBuilding()!");
                        }

                        return building;
                    }

                    /// <summary>
                    /// Only instantiates the prefab, attaches the functionality with no element and
                    /// sets a bare state. Positions, building info, manager registration and
                    /// progress bars are not set up here.
                    /// </summary>
                    public static Building CreateBuildingFromSerial(string BuildingName)
                    {
                        // Create a building under the BuildingContainer gameobject
                        var buildingContainer = GameObject.Find("BuildingContainer");
                        var buildingPrefab = AssetLoader.Load<GameObject>("Prefabs/Building");
                        var buildingInstance = GameObject.Instantiate(buildingPrefab) as GameObject;
                        buildingInstance.transform.parent = buildingContainer.transform;

                        // Set the class
                        Building building = buildingInstance.GetComponent<Building>();

                        // Looked up by name, the same way CreateBuilding resolves BUILDINGTYPE.
                        BuildingInfo buildingInfo = BuildingsInfoLoader.GetBuildingInfo(BuildingName);

                        // Must be called before Building::InitAllPositions()
                        building.SetCorrespondingFunctionnality(buildingInfo.buildingTypeID, null);
                        // Gives CurrentState an object, so state queries made before a real state
                        // is entered have something to call.
                        building.CurrentState = new BaseBuildingState(building);

                        return building;
                    }

                    /// <summary>
                    /// Adjusts the dispatched count by variation and, on a negative variation,
                    /// forgets the character's celebration entry.
                    /// </summary>
                    public void SetDispatchedCelebratingCharacter(Character c, int variation)
                    {
                        mDispatchedCharacter += variation;
                        if (variation < 0)
                        {
                            mCelebratingCharactersID.Remove(c.EaterID);
                        }

                        // On a smoker, any character other than a thief or priest removes the
                        // icon, whether it arrives or leaves.
                        if (mBuildingInfo.buildingTypeID == BuildingTypeID.smoker && !(c is ThiefCharacter) && !(c is PriestCharacter))
                        {
                            RemoveIcon();
                        }

                    }

                    /// <summary>
                    /// Sets the cavern entry to 25 units straight down, unsheared, and records that
                    /// vector in mCurrentEntryVec before pushing the location to RouteEngine.
                    /// </summary>
                    public void SetBigCavernEntry()
                    {
                        Vector2 dir = -Vector2.up;
                        Vector2 relPos = mLocation.Position;
                        mCurrentEntryVec = dir * 25;
                        mLocation.Position = relPos + Grid.UnshearCoordinate(mCurrentEntryVec);
                        RouteEngine.RouteEngine.ModifyLocation("B_" + name, ref mLocation);
                    }

                    #region Init

                    private void Init()
                    {
                        // The progress bars are the only part of the setup done here.
                        CreateProgressBar();
                    }

                    private void CreateProgressBar()
                    {
                        // Example: with zero info offsets and fix (100,200), the bar position is
                        // (109.5,154.5) before CalculatetIPhonePosition adjusts it.
                        var position = new Vector2(mBuildingInfo.ProgressbarOffsetX, mBuildingInfo.ProgressbarOffsetY) + this.mBuildingFixPosition + new Vector2(9.5f, -45.5f);
                        position = CalculatetIPhonePosition(position, 36f, 47f);

                        // Each bar is created only if missing, so repeated calls keep the existing
                        // bars. Both bars share the same position and size and read their progress
                        // from GetProgress.
                        if (mProgressBar == null)
                        {
                            var progressbarPrefab = AssetLoader.Load<GameObject>("GUI/ProgressBar");
                            var progressbarInstance = GameObject.Instantiate(progressbarPrefab) as GameObject;

                            mProgressBar = progressbarInstance.GetComponent<ProgressBar>();
                            mProgressBar.SetDelegate(GetProgress);
                            mProgressBar.Init("time_bar_little_green_back", "time_bar_little_green_loadingbar", "time_bar_little_green_front",
                                position,
                                new Vector2(9f, 5f),
                                ProgressBar.Orientation.Horizontal,
                                ProgressBar.Direction.Fill);

                            // Both bars sit at Z -718.
                            mProgressBar.SetZ(-718);
                        }

                        if (mCollectProgressBar == null)
                        {
                            var collectProgressbarPrefab = AssetLoader.Load<GameObject>("GUI/ProgressBar");
                            var collectProgressbarInstance = GameObject.Instantiate(collectProgressbarPrefab) as GameObject;

                            mCollectProgressBar = collectProgressbarInstance.GetComponent<ProgressBar>();
                            mCollectProgressBar.SetDelegate(GetProgress);
                            // The yellow collect bar also takes its tint from GetRentColor.
                            mCollectProgressBar.SetColorDelegate(GetRentColor);
                            mCollectProgressBar.Init("time_bar_little_yellow_back", "time_bar_little_yellow_loadingbar", "time_bar_little_yellow_front",
                                position,
                                new Vector2(9f, 5f),
                                ProgressBar.Orientation.Horizontal,
                                ProgressBar.Direction.Fill);

                            mCollectProgressBar.SetZ(-718);
                        }
                    }

                    /// <summary>
                    /// Creates any missing bar, sets both visibilities, then re-applies the
                    /// position from the current fix position so the bars follow a moved building.
                    /// </summary>
                    public void SetProgressBars(bool IsCollectProgressBarVisible, bool IsProgressBarVisible)
                    {
                        if (mProgressBar == null || mCollectProgressBar == null)
                        {
                            CreateProgressBar();
                        }

                        mProgressBar.SetVisible(IsProgressBarVisible);
                        mCollectProgressBar.SetVisible(IsCollectProgressBarVisible);
                        var position = new Vector2(mBuildingInfo.ProgressbarOffsetX, mBuildingInfo.ProgressbarOffsetY) + this.mBuildingFixPosition + new Vector2(9.5f, -45.5f);
                        position = CalculatetIPhonePosition(position, 36f, 47f);
                        mCollectProgressBar.SetPosition(position);
                        mProgressBar.SetPosition(position);
                    }

                    /// <summary>
                    /// Requires mProgressBar to exist, because UpdateProgressBarChipPosition reads
                    /// its screen position.
                    /// </summary>
                    public void SetProgressBarChip(string ActionSpriteName, bool IsVisible)
                    {
                        if (mProgressBarChip != null)
                        {
                            mProgressBarChip.FreeSprite();
                        }
                        mProgressBarChip = SpriteSet.InstanciateSprite((string)ActionSpriteName);
                        mProgressBarChip.hidden = !IsVisible;
                        UpdateProgressBarChipPosition();
                    }

                    private void UpdateProgressBarChipPosition()
                    {
                        // The chip sits at the bar's screen position shifted by (-12,+12) plus the
                        // chip's reference point offset.
                        var position = new Vector2(mProgressBar.ScreenPosition.x - 12f, mProgressBar.ScreenPosition.y + 12f);
                        position += new Vector2(mProgressBarChip.ReferencePointOffset.x, mProgressBarChip.ReferencePointOffset.y);
                        mProgressBarChip.SetCenterPosition(position);
                        // Drawn on layer 30 at Z -723, a different depth from the bars' -718.
                        mProgressBarChip.SetDrawLayer(30);
                        mProgressBarChip.SetZ(-723);
                    }
                    #endregion

                    #region FreeTheSprites
                    /// <summary>
                    /// Frees everything the building draws. State and functionality sprites go
                    /// first, then the building's own sprites, then both progress bars. Each freed
                    /// field is nulled so later calls and recreation start clean.
                    /// </summary>
                    public void CleanSprites()
                    {
                        if (mSelected)
                        {
                            mSelected = false;
                            // Deselecting also clears the bottom menu found by name.
                            BottomMenuGUI menu = GameObject.Find("BottomMenuGUI").GetComponent<BottomMenuGUI>();
                            menu.SetCurrentMenu(null);
                        }

                        mCurrentState.CleanSprites();
                        BuildingFunctionnality.CleanSprites();
                        RemoveSprite(mCurrentSprite);
                        mCurrentSprite = null;
                        RemoveSprite(mSelectedSprite);
                        mSelectedSprite = null;
                        RemoveSprite(mConstructingSprite);
                        mConstructingSprite = null;
                        RemoveSprite(mSmoke);
                        mSmoke = null;
                        RemoveIcon();
                        RemoveBuildingUpgradeLevel();
                        RemoveSprite(mProgressBarChip);
                        mProgressBarChip = null;

                        // Each bar is torn down with its own Destroy and then removed as a Unity
                        // component. Nulling the fields lets CreateProgressBar rebuild them.
                        if (mCollectProgressBar != null)
                        {
                            mCollectProgressBar.Destroy();
                            Destroy(mCollectProgressBar);
                            mCollectProgressBar = null;
                        }
                        if (mProgressBar != null)
                        {
                            mProgressBar.Destroy();
                            Destroy(mProgressBar);
                            mProgressBar = null;
                        }
                    }

                    /// <summary>
                    /// Frees sprites and bars before the GameObject is destroyed, since sprites are
                    /// not children that Unity would remove with it.
                    /// </summary>
                    public void Destroy()
                    {
                        CleanSprites();
                        GameObject.Destroy(this.gameObject);
                    }

                    /// <summary>
                    /// Ignores null sprites. In the level editor, a freed sprite is also removed
                    /// from SpriteUpdater.
                    /// </summary>
                    private static void RemoveSprite(Sprite sp)
                    {
                        if (sp != null)
                        {
                            sp.FreeSprite();
                            if (ConfigSwitcher.IsLevelEditor)
                            {
                                SpriteUpdater.Instance().RemoveSprite(sp);
                            }
                        }
                    }
                    #endregion

                    #region Unique ID
                    /// <summary>
                    /// Reads mBuildingInfo, so SetBuildingInfo must run before this.
                    /// </summary>
                    public void SetUniqueID(int ID)
                    {
                        mUniqueID = ID;
                        gameObject.name = mUniqueID.ToString();

                        myBuildingName = mBuildingInfo.buildingType;
                    }
                    #endregion

                    #region Utils

                    /// <summary>
                    /// Unlike the Vector2 overload, this one has no null check and needs
                    /// mCurrentSprite to be set. The Vector2 result converts implicitly to a
                    /// Vector3 with z 0.
                    /// </summary>
                    public Vector3 GetCenterPositionWithOffset3()
                    {
                        return mBuildingFixCenterPosition + mCurrentSprite.ReferencePointOffset;
                    }

                    /// <summary>
                    /// Falls back to the bare fix position when there is no current sprite.
                    /// </summary>
                    public Vector2 GetPositionWithOffset2()
                    {
                        if (mCurrentSprite != null)
                        {
                            return mBuildingFixPosition + mCurrentSprite.ReferencePointOffset;
                        }
                        return mBuildingFixPosition;
                    }

                    public Vector3 GetPositionWithOffset3()
                    {
                        if (mCurrentSprite != null)
                        {
                            return mBuildingFixPosition + mCurrentSprite.ReferencePointOffset;
                        }
                        return mBuildingFixPosition;
                    }

                    /// <summary>
                    /// Falls back to the bare fix center when there is no current sprite.
                    /// </summary>
                    public Vector2 GetCenterPositionWithOffset2()
                    {
                        if (mCurrentSprite != null)
                        {
                            return mBuildingFixCenterPosition + mCurrentSprite.ReferencePointOffset;
                        }
                        return mBuildingFixCenterPosition; 
                    }

                    public float GetZ()
                    {
                        // Needs mCurrentSprite to be set.
                        return mCurrentSprite.GetZ();
                    }

                    public int GetUniqueID()
                    {
                        return mUniqueID;
                    }

                    public BuildingInfo GetBuildingInfo()
                    {
                        return mBuildingInfo;
                    }

                    /// <summary>
                    /// Swaps in new building info and rebuilds everything that depends on it: the
                    /// current sprite, the effect sprite, the collider, the smoker icon, the
                    /// upgrade level sprites, the input and icon flags, the config values, the
                    /// scenario callbacks and the animation component. The savegame flag is not
                    /// read here.
                    /// </summary>
                    public void SetBuildingInfo(BuildingInfo info, bool savegame)
                    {
                        mBuildingInfo = info;
                        InstanciateCurrentSprite(mBuildingInfo);

                        SetSpritePosition(ref mCurrentSprite);
                        
                        // On finish, create the smoke
                        String animName = "construction_complete";
                        if (mBuildingInfo.buildingTypeID == BuildingTypeID.smoker)
                        {
                            animName = "add_meat";
                        }

                        // The effect animation starts hidden and sits one Z unit below the
                        // building sprite. Smokers use add_meat in place of construction_complete.
                        mEffectsSprite = SpriteSet.InstanciateAnimatedSprite(animName, false);
                        mEffectsSprite.hidden = true;
                        SetSpriteCenterPosition(ref mEffectsSprite);
                        mEffectsSprite.SetZ(mCurrentSprite.GetZ() - 1f);

                        // Set the box collider center to the top left position + (w/2 , h/2) to have a transparent, proper clickable collider
                        BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
                        // The collider size is the sprite size scaled per info. Example: a 100x80
                        // sprite with scales 1 and 0.5 gives a 100x40 box.
                        boxCollider.size = new Vector3(mCurrentSprite.width * mBuildingInfo.ColliderScaleX,
                                                            mCurrentSprite.height* mBuildingInfo.ColliderScaleY,
                                                            1);
                        // The screen y is negated for the world-space center. Example: a center
                        // with offset (100,200) and zero collider offsets gives a center of
                        // (100,-200,1).
                        boxCollider.center = new Vector3(GetCenterPositionWithOffset2().x + mBuildingInfo.ColliderOffsetX,
                                                        -GetCenterPositionWithOffset2().y + mBuildingInfo.ColliderOffsetY,
                                                        1);

                        // The transform is kept at the origin so the collider center above is read
                        // as an absolute position.
                        this.gameObject.transform.position = Vector3.zero;

                        if (info.buildingTypeID == BuildingTypeID.smoker)
                        {
                            // A smoker starts with a steak count icon reading 0.
                            SetIconInfo("icon_count_steak", "0", Vector2.zero, new Vector3(0.22f, 0.22f, 0.22f), new Color(255, 255, 255));
                        }

                        SetBuildingUpgradeLevel();

                        if (mBuildingInfo.buildingTypeID == BuildingTypeID.Port_Deco)
                        {
                            mHandleInput = false;
                            mShowIcon = false;
                        }

                        if (mBuildingInfo.IsObstacle)
                        {
                            mShowIcon = false;
                        }

                        // These config reads run on every SetBuildingInfo call, so changed config
                        // values apply on the next info change.
                        GlobalConfig globalConfig = GlobalConfig.GetOrCreate();
                        mTransitionTimeEffect = globalConfig.GetFloatValue("TRANSITION_TIME");
                        mRentModifierMaxJoy = globalConfig.GetIntValue("RENT_MODIFIER_MAX_JOY");
                        mRentModifier = globalConfig.GetFloatValue("RENT_MODIFIER");

                        ScenarioManager.RegisterLock(OnScenarioLock);
                        ScenarioManager.RegisterCommand(OnScenarioCommand);
                        ScenarioManager.RegisterBeginEvent(OnScenarioEvent);
                        ScenarioManager.RegisterEndEvent(OnScenarioEndEvent);

                        // The animation component is driven by the new info and the sprite just
                        // created.
                        BuildingAnimation animationComponent = gameObject.AddComponent<BuildingAnimation>();
                        animationComponent.SetAnimationInfo(info, mCurrentSprite);
                    }

                    /// <summary>
                    /// Outlines the collider with a five-point line whose last point repeats the
                    /// first to close the rectangle. It is drawn at Z -650 and parented under the
                    /// given object.
                    /// </summary>
                    public void DrawColliderBox(GameObject parent)
                    {
                        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
                        var colliderBoxPrefab = AssetLoader.Load<GameObject>("Debug/RoadRenderer");
                        var colliderBox = GameObject.Instantiate(colliderBoxPrefab) as GameObject;
                        colliderBox.name = "Collider Box / " + mCurrentSprite.Name;
                        LineRenderer renderer = colliderBox.GetComponent<LineRenderer>();
                        renderer.SetVertexCount(5);
                        renderer.SetPosition(0, new Vector3(collider.center.x - collider.extents.x, collider.center.y - collider.extents.y, -650 /* for debug rendering*/));
                        renderer.SetPosition(1, new Vector3(collider.center.x - collider.extents.x, collider.center.y + collider.extents.y, -650 /* for debug rendering*/));
                        renderer.SetPosition(2, new Vector3(collider.center.x + collider.extents.x, collider.center.y + collider.extents.y, -650 /* for debug rendering*/));
                        renderer.SetPosition(3, new Vector3(collider.center.x + collider.extents.x, collider.center.y - collider.extents.y, -650 /* for debug rendering*/));
                        renderer.SetPosition(4, new Vector3(collider.center.x - collider.extents.x, collider.center.y - collider.extents.y, -650 /* for debug rendering*/));

                        colliderBox.transform.parent = parent.transform;
                    }

                    /// <summary>
                    /// Egg buildings let their functionality choose the sprite from the current
                    /// state ID; all others use the info's default sprite. The result is then
                    /// centered and put on draw layer 0.
                    /// </summary>
                    public void InstanciateCurrentSprite(BuildingInfo info)
                    {
                        if (mCurrentSprite != null)
                        {
                            mCurrentSprite.FreeSprite();
                        }

                        EggFunctionnality currentFunctionnality = null;
                        if(BaseFunctionnality.GetThisFunctionnality(BuildingFunctionnality, out currentFunctionnality))
                        {
                            currentFunctionnality.SetEggCurrentSprite(CurrentState.BuildingStateID);
                        }
                        else
                        {
                            mCurrentSprite = BuildingFunctionnality.GetBuildingInfoDefaultSprite(info);
                        }

                        SetSpriteCenterPosition(ref mCurrentSprite);
                        mCurrentSprite.SetDrawLayer(0);
                    }

                    /// <summary>
                    /// Replaces the building sprite by name. Embellishments get an animated sprite
                    /// and everything else a static one, centered on the fix center at draw layer
                    /// 0.
                    /// </summary>
                    public void OverrideCurrentSprite(String SpriteName)
                    {
                        if (mCurrentSprite != null)
                        {
                            mCurrentSprite.FreeSprite();
                        }

                        mCurrentSprite = null;

                        if (mBuildingInfo.IsEmbelish)
                        {
                            mCurrentSprite = SpriteSet.InstanciateAnimatedSprite(SpriteName, true);
                        }
                        else {
                            mCurrentSprite = SpriteSet.InstanciateSprite(SpriteName, true);
                        }

                        SetSpriteCenterPosition(ref mCurrentSprite);
                        mCurrentSprite.SetDrawLayer(0);
                    }
                    #endregion
                }
