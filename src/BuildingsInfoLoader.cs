/*
 * Loads building and egg tuning data from a sectioned config into static tables that the rest of
 * the game reads through static lookups. On Awake, LoadBuildings picks a source: a file on disk
 * when ConfigSwitcher.IsLoadFromSVN is set, otherwise a TextAsset from AssetLoader. It hands the
 * node list from ConfigManager.getConfig to ParseConfig and then sends
 * BuildingsInfoLoaderCompleted to the GameObject. ParseConfig builds a BuildingInfo at each
 * BUILDING section end and stores it under its BUILDINGTYPE string, and an EGG_INFOS section end
 * fills the shared EggInfos object. Both tables are static, so they outlive this component and
 * every loader instance shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Unity component that drives the loading; IDisposable lets a caller release the WWW request held
/// in www, which only happens through an explicit Dispose call.
/// </summary>
public class BuildingsInfoLoader : MonoBehaviour, IDisposable {
    /// <summary>
    /// Download handle awaited by getConfig; Dispose(true) disposes it and sets it to null.
    /// </summary>
    private WWW www;

    public readonly string DEV_LOADING_PATH = "http://dev.studio.example/pyramid/";

    /// <summary>
    /// Maps each BUILDINGTYPE string to its BuildingInfo. Being static, the filled table is still
    /// there for a later loader instance, and LoadBuildings relies on that to skip reparsing.
    /// </summary>
    private static Hashtable BuildingsInfo = new Hashtable();
    /// <summary>
    /// Single shared egg settings object. ParseConfig overwrites its fields in place rather than
    /// replacing it, so the reference returned by EggInfos stays the same object after a reload,
    /// and ClearBuildings leaves it untouched.
    /// </summary>
    private static EggInfos mEggInfos = new EggInfos();

    public static EggInfos EggInfos {
        get {
            return mEggInfos;
        }
    }

    /// <summary>
    /// Looks up by BUILDINGTYPE string. For a name not in the table the Hashtable indexer returns
    /// null, so that case returns null without logging; the catch runs only when the indexer or the
    /// cast throws, for example for a null name or a stored value that is not a BuildingInfo.
    /// </summary>
    public static BuildingInfo GetBuildingInfo(string buildingName) {
        try {
            return (BuildingInfo)BuildingsInfo[buildingName];
        }
        catch {
            Debug.LogWarning("Unknown Building");
            return null;
        }
    }

    /// <summary>
    /// Linear scan over every entry that returns the first buildingTypeID match. Hashtable
    /// enumeration order is unspecified, so if two building types shared one ID, which one comes
    /// back is not fixed. Logs and returns null when nothing matches, including before any load.
    /// </summary>
    public static BuildingInfo GetBuildingInfo(BuildingTypeID buildingtype) {
        foreach (DictionaryEntry info in BuildingsInfo) {
            BuildingInfo currentBuildingInfo = info.Value as BuildingInfo;
            if (currentBuildingInfo.buildingTypeID == buildingtype) {
                return currentBuildingInfo;
            }
        }
        Debug.LogWarning("Unknown Building : " + buildingtype.ToString());
        return null;
    }

    /// <summary>
    /// Returns the BUILDINGTYPE keys of all loaded buildings except the four egg types and
    /// Bridge_Repaired. The order is Hashtable enumeration order, not config order, and the list is
    /// empty before loading.
    /// </summary>
    public static ArrayList GetListOfTypeNames() {
        ArrayList _list = new ArrayList();

        foreach (DictionaryEntry info in BuildingsInfo) {
            BuildingInfo currentBuildingInfo = info.Value as BuildingInfo;
            if (currentBuildingInfo.buildingTypeID != BuildingTypeID.FastEgg &&
                currentBuildingInfo.buildingTypeID != BuildingTypeID.FoodEgg &&
                currentBuildingInfo.buildingTypeID != BuildingTypeID.StoneEgg &&
                currentBuildingInfo.buildingTypeID != BuildingTypeID.SlowEgg &&
                currentBuildingInfo.buildingTypeID != BuildingTypeID.Bridge_Repaired) {
                _list.Add(info.Key);
            }
        }

        return _list;
    }

    /// <summary>
    /// Coroutine source: yielding the WWW suspends until the download finishes, then its text is
    /// parsed and completion is announced. It does not clear BuildingsInfo first, so it needs a
    /// table without these building types, since ParseConfig adds with Hashtable.Add, which throws
    /// on a repeated key.
    /// </summary>
    private IEnumerator getConfig() {
        yield return www;
        string configstring = www.text;

        List<Node> config_array = new List<Node>();
        config_array = ConfigManager.getConfig(configstring);
        ParseConfig(config_array);
        // SendMessage calls BuildingsInfoLoaderCompleted on every MonoBehaviour of this GameObject
        // that defines it; with Unity's default options it logs an error if none does.
        SendMessage("BuildingsInfoLoaderCompleted");
    }

    private void LoadBuildings() {
        // The disk source always reparses and clears the table first, so Hashtable.Add in
        // ParseConfig does not meet keys from an earlier load. The path is relative to the process
        // working directory, and a missing file makes ReadAllText throw before the completion
        // message is sent.
        if (ConfigSwitcher.IsLoadFromSVN) {
            ClearBuildings();
            ParseConfig(ConfigManager.getConfig(File.ReadAllText("SVN/Configs/Buildings.txt")));
            SendMessage("BuildingsInfoLoaderCompleted");
        }
        else {
            // Because the static table persists, once anything is loaded the asset source reports
            // completion without parsing again; changed asset content is not read until the table
            // is cleared.
            if (BuildingsInfo.Count > 0) {
                SendMessage("BuildingsInfoLoaderCompleted");
                return;
            }
            TextAsset asset = AssetLoader.Load<TextAsset>("Configs/Buildings");
            List<Node> config_array = new List<Node>();
            // When the asset cannot be loaded, the list stays empty, ParseConfig adds nothing, and
            // completion is still announced, so callers see an empty table and lookups return
            // null.
            if (asset != null) {
                config_array = ConfigManager.getConfig(asset);
            }
            ParseConfig(config_array);
            SendMessage("BuildingsInfoLoaderCompleted");
        }
    }

    /// <summary>
    /// Turns a flat node stream into records. A BeginSectionNode clears the scratch dictionary, and
    /// each ValueNode is stored by name, with a repeated name in a section keeping the last value.
    /// Only end nodes named BUILDING or EGG_INFOS consume what was gathered; other section ends are
    /// ignored. Every key read below is required: an absent key throws KeyNotFoundException, and a
    /// node of the wrong kind makes the as cast yield null and the field read throw. Either aborts
    /// the rest of the parse but keeps the buildings already added.
    /// </summary>
    private static void ParseConfig(List<Node> config_array) {
        Dictionary<string, ValueNode> hash = new Dictionary<string, ValueNode>();

        foreach (Node node in config_array) {
            if (node is BeginSectionNode) {
                hash.Clear();
            }
            else if (node is ValueNode) {
                hash[node.name] = (ValueNode)node;
            }
            else if (node is EndSectionNode && node.name == "BUILDING") {
                BuildingInfo _info;
                // The numeric BUILDINGTYPEID picks which BuildingInfo subclass to build. The cast
                // accepts any int, including values with no named member, and those reach the
                // default branch.
                BuildingTypeID currType = (BuildingTypeID)(hash["BUILDINGTYPEID"] as IntNode).intValue;
                switch (currType) {
                    // BigCavern adds hiring limits, hiring times and costs, plus the cost and
                    // spruce time of its first and second sets.
                    case BuildingTypeID.BigCavern:
                        _info = (new BigCavernBuildingInfo() {
                            MaximumPriest = (hash["MAXIMUM_PRIEST"] as IntNode).intValue,
                            MaximumWorker = (hash["MAXIMUM_WORKER"] as IntNode).intValue,
                            HirePriestTimeInSecond = (hash["HIREPRIESTTIMEINSECOND"] as FloatNode).floatValue,
                            HireWorkerTimeInSecond = (hash["HIREWORKERTIMEINSECOND"] as FloatNode).floatValue,
                            HirePriestCost = (hash["HIREPRIESTCOST"] as IntNode).intValue,
                            HireWorkerCost = (hash["HIREWORKERCOST"] as IntNode).intValue,
                            FirstSetCost = (hash["FIRSTSET_COST"] as IntNode).intValue,
                            SecondSetCost = (hash["SECONDSET_COST"] as IntNode).intValue,
                            TimeToSpruceToFirstSet = (hash["TIME_TO_SPRUCE_TO_FIRSTSET_IN_SECOND"] as FloatNode).floatValue,
                            TimeToSpruceToSecondSet = (hash["TIME_TO_SPRUCE_TO_SECONDSET_IN_SECOND"] as FloatNode).floatValue
                        });
                        break;

                    // Quarry reads three trades, each with time, gold cost, stone and workers,
                    // repeated for the base, first set and second set: 3 × 4 × 3 = 36 values.
                    case BuildingTypeID.Quarry:
                        _info = (new QuarryBuildingInfo() {
                            Trade_1_TimeInSecond = (hash["TRADE_1_TIMEINSECOND"] as FloatNode).floatValue,
                            Trade_1_GoldCost = (hash["TRADE_1_GOLDCOST"] as IntNode).intValue,
                            Trade_1_Stone = (hash["TRADE_1_STONE"] as IntNode).intValue,
                            Trade_1_Required_Worker = (hash["TRADE_1_REQUIRED_WORKER"] as IntNode).intValue,
                            Trade_2_TimeInSecond = (hash["TRADE_2_TIMEINSECOND"] as FloatNode).floatValue,
                            Trade_2_GoldCost = (hash["TRADE_2_GOLDCOST"] as IntNode).intValue,
                            Trade_2_Stone = (hash["TRADE_2_STONE"] as IntNode).intValue,
                            Trade_2_Required_Worker = (hash["TRADE_2_REQUIRED_WORKER"] as IntNode).intValue,
                            Trade_3_TimeInSecond = (hash["TRADE_3_TIMEINSECOND"] as FloatNode).floatValue,
                            Trade_3_GoldCost = (hash["TRADE_3_GOLDCOST"] as IntNode).intValue,
                            Trade_3_Stone = (hash["TRADE_3_STONE"] as IntNode).intValue,
                            Trade_3_Required_Worker = (hash["TRADE_3_REQUIRED_WORKER"] as IntNode).intValue,

                            Trade_1_FirstSet_TimeInSecond = (hash["TRADE_1_FIRSTSET_TIMEINSECOND"] as FloatNode).floatValue,
                            Trade_1_FirstSet_GoldCost = (hash["TRADE_1_FIRSTSET_GOLDCOST"] as IntNode).intValue,
                            Trade_1_FirstSet_Stone = (hash["TRADE_1_FIRSTSET_STONE"] as IntNode).intValue,
                            Trade_1_FirstSet_Required_Worker = (hash["TRADE_1_FIRSTSET_REQUIRED_WORKER"] as IntNode).intValue,
                            Trade_2_FirstSet_TimeInSecond = (hash["TRADE_2_FIRSTSET_TIMEINSECOND"] as FloatNode).floatValue,
                            Trade_2_FirstSet_GoldCost = (hash["TRADE_2_FIRSTSET_GOLDCOST"] as IntNode).intValue,
                            Trade_2_FirstSet_Stone = (hash["TRADE_2_FIRSTSET_STONE"] as IntNode).intValue,
                            Trade_2_FirstSet_Required_Worker = (hash["TRADE_2_FIRSTSET_REQUIRED_WORKER"] as IntNode).intValue,
                            Trade_3_FirstSet_TimeInSecond = (hash["TRADE_3_FIRSTSET_TIMEINSECOND"] as FloatNode).floatValue,
                            Trade_3_FirstSet_GoldCost = (hash["TRADE_3_FIRSTSET_GOLDCOST"] as IntNode).intValue,
                            Trade_3_FirstSet_Stone = (hash["TRADE_3_FIRSTSET_STONE"] as IntNode).intValue,
                            Trade_3_FirstSet_Required_Worker = (hash["TRADE_3_FIRSTSET_REQUIRED_WORKER"] as IntNode).intValue,

                            Trade_1_SecondSet_TimeInSecond = (hash["TRADE_1_SECONDSET_TIMEINSECOND"] as FloatNode).floatValue,
                            Trade_1_SecondSet_GoldCost = (hash["TRADE_1_SECONDSET_GOLDCOST"] as IntNode).intValue,
                            Trade_1_SecondSet_Stone = (hash["TRADE_1_SECONDSET_STONE"] as IntNode).intValue,
                            Trade_1_SecondSet_Required_Worker = (hash["TRADE_1_SECONDSET_REQUIRED_WORKER"] as IntNode).intValue,
                            Trade_2_SecondSet_TimeInSecond = (hash["TRADE_2_SECONDSET_TIMEINSECOND"] as FloatNode).floatValue,
                            Trade_2_SecondSet_GoldCost = (hash["TRADE_2_SECONDSET_GOLDCOST"] as IntNode).intValue,
                            Trade_2_SecondSet_Stone = (hash["TRADE_2_SECONDSET_STONE"] as IntNode).intValue,
                            Trade_2_SecondSet_Required_Worker = (hash["TRADE_2_SECONDSET_REQUIRED_WORKER"] as IntNode).intValue,
                            Trade_3_SecondSet_TimeInSecond = (hash["TRADE_3_SECONDSET_TIMEINSECOND"] as FloatNode).floatValue,
                            Trade_3_SecondSet_GoldCost = (hash["TRADE_3_SECONDSET_GOLDCOST"] as IntNode).intValue,
                            Trade_3_SecondSet_Stone = (hash["TRADE_3_SECONDSET_STONE"] as IntNode).intValue,
                            Trade_3_SecondSet_Required_Worker = (hash["TRADE_3_SECONDSET_REQUIRED_WORKER"] as IntNode).intValue
                        });
                        break;

                    case BuildingTypeID.smoker:
                        _info = (new SmokerBuildingInfo() {
                            MaximumGoldKept = (hash["MAXIMUMGOLDKEPT"] as IntNode).intValue,
                            MaximumGoldPerCollect = (hash["MAXIMUMGOLDPERCOLLECT"] as IntNode).intValue
                        });
                        break;

                    case BuildingTypeID.Market:
                        _info = (new MarketBuildingInfo() {
                            TimeBeforeDeal = (hash["TIMEBEFOREDEAL"] as FloatNode).floatValue,

                            TradeBadStonePercentage1 = (hash["TRADEBADSTONEPERCENTAGE1"] as FloatNode).floatValue,
                            TradeBadStonePercentage2 = (hash["TRADEBADSTONEPERCENTAGE2"] as FloatNode).floatValue,
                            TradeBadStonePercentage3 = (hash["TRADEBADSTONEPERCENTAGE3"] as FloatNode).floatValue,

                            TradeBadGoldMultiplier1 = (hash["TRADEBADGOLDMULTIPLIER1"] as FloatNode).floatValue,
                            TradeBadGoldMultiplier2 = (hash["TRADEBADGOLDMULTIPLIER2"] as FloatNode).floatValue,
                            TradeBadGoldMultiplier3 = (hash["TRADEBADGOLDMULTIPLIER3"] as FloatNode).floatValue,

                            TradeBestStonePercentage1 = (hash["TRADEBESTSTONEPERCENTAGE1"] as FloatNode).floatValue,
                            TradeBestStonePercentage2 = (hash["TRADEBESTSTONEPERCENTAGE2"] as FloatNode).floatValue,
                            TradeBestStonePercentage3 = (hash["TRADEBESTSTONEPERCENTAGE3"] as FloatNode).floatValue,

                            TradeBestGoldMultiplier1 = (hash["TRADEBESTGOLDMULTIPLIER1"] as FloatNode).floatValue,
                            TradeBestGoldMultiplier2 = (hash["TRADEBESTGOLDMULTIPLIER2"] as FloatNode).floatValue,
                            TradeBestGoldMultiplier3 = (hash["TRADEBESTGOLDMULTIPLIER3"] as FloatNode).floatValue,

                            TradeMaxStonePercentage1 = (hash["TRADEMAXSTONEPERCENTAGE1"] as FloatNode).floatValue,
                            TradeMaxStonePercentage2 = (hash["TRADEMAXSTONEPERCENTAGE2"] as FloatNode).floatValue,
                            TradeMaxStonePercentage3 = (hash["TRADEMAXSTONEPERCENTAGE3"] as FloatNode).floatValue,

                            TradeMaxGoldMultiplier1 = (hash["TRADEMAXGOLDMULTIPLIER1"] as FloatNode).floatValue,
                            TradeMaxGoldMultiplier2 = (hash["TRADEMAXGOLDMULTIPLIER2"] as FloatNode).floatValue,
                            TradeMaxGoldMultiplier3 = (hash["TRADEMAXGOLDMULTIPLIER3"] as FloatNode).floatValue,

                            Trade_1_StoneCost = (hash["TRADE_1_STONECOST"] as IntNode).intValue,
                            Trade_1_Gold = (hash["TRADE_1_GOLD"] as IntNode).intValue,
                            Trade_2_StoneCost = (hash["TRADE_2_STONECOST"] as IntNode).intValue,
                            Trade_2_Gold = (hash["TRADE_2_GOLD"] as IntNode).intValue,
                            Trade_3_StoneCost = (hash["TRADE_3_STONECOST"] as IntNode).intValue,
                            Trade_3_Gold = (hash["TRADE_3_GOLD"] as IntNode).intValue,
                            StoneCap = (hash["STONECAP"] as IntNode).intValue
                        });
                        break;

                    // Both thief hideout variants share one info class and the same two keys.
                    case BuildingTypeID.Thief_Hideout_Monolith:
                    case BuildingTypeID.Thief_Hideout_Urn:
                        _info = (new ThiefBuildingInfo() {
                            TimeToStealInSeconds = (hash["TIMETOSTEALINSECONDS"] as FloatNode).floatValue,
                            TimeToGetBackMoneyInSeconds = (hash["TIMETOGETBACKMONEYINSECONDS"] as FloatNode).floatValue
                        });
                        break;

                    case BuildingTypeID.Port:
                        _info = (new PortBuildingInfo() {
                            ActivationCostInGold = (hash["ACTIVATIONCOSTINGOLD"] as IntNode).intValue,
                            TimeToActivateInSeconds = (hash["TIMETOACTIVATEINSECONDS"] as FloatNode).floatValue,
                            TimeToExchangeInSeconds = (hash["TIMETOEXCHANGEINSECONDS"] as FloatNode).floatValue,
                            TimeBetweenOffersInSeconds = (hash["TIMEBETWEENOFFERSINSECONDS"] as FloatNode).floatValue
                        });
                        break;

                    default:
                        // IDs 1022 to 1027 inclusive, for example 1025, become EmbellishInfo with
                        // durations, repair costs and sprite names. Any other unlisted ID gets a
                        // plain BuildingInfo that carries only the common fields set after the
                        // switch.
                        if ((int)currType >= 1022 &&
                            (int)currType <= 1027) {

                            _info = (new EmbellishInfo() {
                                FullyFunctionnalDurationInSecond = (hash["FULLYFUNCTIONNALDURATIONINSECOND"] as FloatNode).floatValue,
                                MalfunctionnalDurationInSecond = (hash["MALFUNCTIONNALDURATIONINSECOND"] as FloatNode).floatValue,
                                MalfunctionnalFullRepairCostInSecond = (hash["MALFUNCTIONNALFULLREPAIRCOSTINSECOND"] as FloatNode).floatValue,
                                BrokenFullRepairCostInSecond = (hash["BROKENFULLREPAIRCOSTINSECOND"] as FloatNode).floatValue,
                                MalfunctionnalSpriteName = (hash["MALFUNCTIONNALSPRITENAME"] as StringNode).stringValue,
                                BrokenSpriteName = (hash["BROKENSPRITENAME"] as StringNode).stringValue
                            });
                        }
                        else {
                            _info = (new BuildingInfo());
                        }

                        break;
                }

                // Fields that every building type must define, assigned after the switch so each
                // subclass gets them the same way. The ID comes from the cast above, while the
                // table key comes from the BUILDINGTYPE string.
                _info.buildingTypeID = currType;
                _info.buildingType = (hash["BUILDINGTYPE"] as StringNode).stringValue;
                _info.displayName = (hash["DISPLAYNAME"] as StringNode).stringValue;
                _info.GoldCost = (hash["GOLDCOST"] as IntNode).intValue;
                _info.StoneCost = (hash["STONECOST"] as IntNode).intValue;
                _info.WorkersCost = (hash["WORKERSCOST"] as IntNode).intValue;
                _info.PriestCost = (hash["PRIESTCOST"] as IntNode).intValue;
                _info.TimeToBuildInSeconds = (hash["TIMETOBUILDINSECONDS"] as FloatNode).floatValue;

                _info.SelectionScaleMin = (hash["SELECT_SCALE_MIN"] as FloatNode).floatValue;
                _info.SelectionScaleMax = (hash["SELECT_SCALE_MAX"] as FloatNode).floatValue;
                _info.SelectionOffsetX = (hash["SELECT_OFFSET_X"] as FloatNode).floatValue;
                _info.SelectionOffsetY = (hash["SELECT_OFFSET_Y"] as FloatNode).floatValue;

                _info.TimeToCollectInSeconds = (hash["TIMETOCOLLECTINSECONDS"] as FloatNode).floatValue;
                _info.TimeBetweenCollectionInSeconds = (hash["TIMEBETWEENCOLLECTIONINSECONDS"] as FloatNode).floatValue;
                _info.CollectedGold = (hash["COLLECTEDGOLD"] as IntNode).intValue;
                _info.CollectedStone = (hash["COLLECTEDSTONE"] as IntNode).intValue;

                _info.IconOffsetX = (hash["ICONOFFSETX"] as FloatNode).floatValue;
                _info.IconOffsetY = (hash["ICONOFFSETY"] as FloatNode).floatValue;
                _info.IconName = (hash["ICONNAME"] as StringNode).stringValue;
                _info.ProgressbarOffsetX = (hash["PROGRESSBAROFFSETX"] as FloatNode).floatValue;
                _info.ProgressbarOffsetY = (hash["PROGRESSBAROFFSETY"] as FloatNode).floatValue;
                _info.JoyPerHouse = (hash["JOYPERHOUSE"] as IntNode).intValue;
                _info.NeedFirstSet = (hash["NEED_FIRSTSET"] as BoolNode).boolValue;
                _info.NeedSecondSet = (hash["NEED_SECONDSET"] as BoolNode).boolValue;

                _info.ColliderOffsetX = (hash["COLLIDER_OFFSETX"] as FloatNode).floatValue;
                _info.ColliderOffsetY = (hash["COLLIDER_OFFSETY"] as FloatNode).floatValue;
                _info.ColliderScaleX = (hash["COLLIDER_SCALEX"] as FloatNode).floatValue;
                _info.ColliderScaleY = (hash["COLLIDER_SCALEY"] as FloatNode).floatValue;

                _info.AnimRandom = (hash["ANIM_RANDOM"] as BoolNode).boolValue;
                _info.AnimLoop = (hash["ANIM_LOOP"] as BoolNode).boolValue;
                _info.AnimFront = (hash["ANIM_FRONT"] as BoolNode).boolValue;
                _info.AnimBack = (hash["ANIM_BACK"] as BoolNode).boolValue;
                _info.AnimRandomMinDelay = (hash["ANIM_MIN_DELAY"] as FloatNode).floatValue;
                _info.AnimRandomMaxDelay = (hash["ANIM_MAX_DELAY"] as FloatNode).floatValue;
                _info.AnimRandomLoopRepetition = (hash["ANIM_LOOP_REPETITION"] as IntNode).intValue;

                // The config stores line breaks as @@, so a description written as A@@B becomes
                // two lines.
                _info.Description = (hash["DESCRIPTION"] as StringNode).stringValue.Replace("@@", "\n");

                // Collects INSTANCE_FIELDS_1, _2 and so on until the first missing number; with
                // keys 1, 2 and 4, only the first two are added. It reads the untyped value, so
                // any node kind is accepted here.
                for (int i = 1; hash.ContainsKey("INSTANCE_FIELDS_" + i); i++) {
                    _info.InstanceFields.Add(hash["INSTANCE_FIELDS_" + i].value);
                }

                // Hashtable.Add throws ArgumentException if this BUILDINGTYPE is already present,
                // so each BUILDING section needs a distinct BUILDINGTYPE.
                BuildingsInfo.Add(_info.buildingType, _info);
            }
            else if (node is EndSectionNode && node.name == "EGG_INFOS") {
                // Egg timings and value variations go straight into the shared object, so a later
                // EGG_INFOS section overwrites these fields.
                mEggInfos.FastEggValueVariation = (hash["FASTEGGVALUEVARIATION"] as FloatNode).floatValue;
                mEggInfos.SlowEggValueVariation = (hash["SLOWEGGVALUEVARIATION"] as FloatNode).floatValue;

                mEggInfos.SlowStartDurationInSec = (hash["SLOWSTARTDURATIONINSEC"] as FloatNode).floatValue;
                mEggInfos.SlowGrowthDurationInSec = (hash["SLOWGROWTHDURATIONINSEC"] as FloatNode).floatValue;
                mEggInfos.SlowMatureDurationInSec = (hash["SLOWMATUREDURATIONINSEC"] as FloatNode).floatValue;
                mEggInfos.SlowRottenDuration = (hash["SLOWROTTENDURATION"] as FloatNode).floatValue;

                mEggInfos.MediumStartDurationInSec = (hash["MEDIUMSTARTDURATIONINSEC"] as FloatNode).floatValue;
                mEggInfos.MediumGrowthDurationInSec = (hash["MEDIUMGROWTHDURATIONINSEC"] as FloatNode).floatValue;
                mEggInfos.MediumMatureDurationInSec = (hash["MEDIUMMATUREDURATIONINSEC"] as FloatNode).floatValue;
                mEggInfos.MediumRottenDuration = (hash["MEDIUMROTTENDURATION"] as FloatNode).floatValue;

                mEggInfos.FastStartDurationInSec = (hash["FASTSTARTDURATIONINSEC"] as FloatNode).floatValue;
                mEggInfos.FastGrowthDurationInSec = (hash["FASTGROWTHDURATIONINSEC"] as FloatNode).floatValue;
                mEggInfos.FastMatureDurationInSec = (hash["FASTMATUREDURATIONINSEC"] as FloatNode).floatValue;
                mEggInfos.FastRottenDuration = (hash["FASTROTTENDURATION"] as FloatNode).floatValue;

                // Four chapters are read, and the chapter prefix is joined to the key with no
                // separator, so food growth for chapter 2, level 3 is read from CHAP_2FOODGROWTH3.
                for (int chapterIndex = 0; chapterIndex < 4; chapterIndex++) {
                    string prefix = "CHAP_" + (chapterIndex + 1);
                    for (int i = 0; i < EggPresetByChapter.EGG_LEVEL; ++i) {
                        mEggInfos.EggPresetByChapter[chapterIndex].FoodGrowth[i] = (hash[prefix + "FOODGROWTH" + (i + 1)] as IntNode).intValue;
                        // Each level count ends as the highest level with positive growth in the
                        // last chapter that has any, because later chapters overwrite earlier
                        // ones. For example, chapter 1 positive up to level 5 and then chapter 2
                        // up to level 3 leaves 3. Zero levels never lower the count, and with no
                        // positive level at all it keeps its prior value.
                        if (mEggInfos.EggPresetByChapter[chapterIndex].FoodGrowth[i] > 0) {
                            mEggInfos.FoodGrowthLevelCount = i + 1;
                        }
                        mEggInfos.EggPresetByChapter[chapterIndex].StoneGrowth[i] = (hash[prefix + "STONEGROWTH" + (i + 1)] as IntNode).intValue;
                        if (mEggInfos.EggPresetByChapter[chapterIndex].StoneGrowth[i] > 0) {
                            mEggInfos.StoneGrowthLevelCount = i + 1;
                        }

                        mEggInfos.EggPresetByChapter[chapterIndex].FastFoodGrowth[i] = (hash[prefix + "FASTFOODGROWTH" + (i + 1)] as IntNode).intValue;
                        mEggInfos.EggPresetByChapter[chapterIndex].FastStoneGrowth[i] = (hash[prefix + "FASTSTONEGROWTH" + (i + 1)] as IntNode).intValue;
                        // A level counts toward the fast and slow totals only when both its food
                        // and its stone growth are positive.
                        if (mEggInfos.EggPresetByChapter[chapterIndex].FastFoodGrowth[i] > 0 &&
                            mEggInfos.EggPresetByChapter[chapterIndex].FastStoneGrowth[i] > 0) {
                            mEggInfos.FastGrowthLevelCount = i + 1;
                        }

                        mEggInfos.EggPresetByChapter[chapterIndex].SlowFoodGrowth[i] = (hash[prefix + "SLOWFOODGROWTH" + (i + 1)] as IntNode).intValue;
                        mEggInfos.EggPresetByChapter[chapterIndex].SlowStoneGrowth[i] = (hash[prefix + "SLOWSTONEGROWTH" + (i + 1)] as IntNode).intValue;
                        if (mEggInfos.EggPresetByChapter[chapterIndex].SlowFoodGrowth[i] > 0 &&
                            mEggInfos.EggPresetByChapter[chapterIndex].SlowStoneGrowth[i] > 0) {
                            mEggInfos.SlowGrowthLevelCount = i + 1;
                        }
                        mEggInfos.EggPresetByChapter[chapterIndex].SlowFirstMountAvailable[i] = (hash[prefix + "SLOWFIRSTMOUNTAVAILABLE" + (i + 1)] as BoolNode).boolValue;
                        mEggInfos.EggPresetByChapter[chapterIndex].SlowSecondMountAvailable[i] = (hash[prefix + "SLOWSECONDMOUNTAVAILABLE" + (i + 1)] as BoolNode).boolValue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empties only the building table; EggInfos keeps its last values.
    /// </summary>
    private static void ClearBuildings() {
        BuildingsInfo.Clear();
    }

    /// <summary>
    /// Loading runs synchronously here, so the completion message is sent during Awake itself.
    /// </summary>
    public void Awake() {
        LoadBuildings();
    }

    /// <summary>
    /// The finalizer passes false, which releases nothing; the WWW is disposed only through the
    /// public Dispose.
    /// </summary>
    ~BuildingsInfoLoader() {
        Dispose(false);
    }

    public void Dispose() {

        Dispose(true);

        // After a manual Dispose, suppressing finalization skips the finalizer, which would have
        // no work left.
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing) {
        if (disposing) {
            // The null check and reset make repeated Dispose calls harmless.
            if (www != null) {
                www.Dispose();
                www = null;
            }
        }
    }
}
