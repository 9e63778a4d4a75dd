/*
 * Holds Building's state, family and action enums, plus three nested behaviours: market deal
 * pricing, port trading with its ship animation, and a five-slot treasure harvest. The market
 * works out three stone-for-gold deals from the player's stone, the building's cap, and
 * percentages and multipliers drawn at random from per-row tables. The port filters its configured
 * trades by current population and spruce state and picks one at random as CurrentTrade.
 * ApplyTrade later grants that trade's resource. The ship is driven by a chain of
 * animation-complete delegates and a dock timer that UpdateFunctionnality advances. Port and
 * treasure state round-trip through '$'-separated strings, and instance fields map onto the same
 * arrays and dictionaries by name.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Building : MonoBehaviour
{
    public enum BuildingStateFamilyID
    {
        Idle,
        Upgrade,
        Construction,
        Destroy,
        Collect,
        Trade,
        Orphan,
        Wait
    }

    /// <summary>
    /// Most names start with the name of a BuildingStateFamilyID member, but nothing in this file
    /// maps one enum onto the other.
    /// </summary>
    public enum BuildingStateID
    {
        None,
        Idle_Default,
        Idle_BuildSite,
        Idle_Obstacle,
        Idle_NomadObstacle,
        Idle_CrocodileObstacle,
        Idle_ObstacleRemoved,
        Idle_BridgeRepaired,
        Idle_House,
        Idle_ThiefHideout,
        Idle_Bank,
        Idle_BigCavern,
        Idle_Embellishment,
        Idle_Treasure,
        Idle_Quarry,
        Idle_PortNotActivated,
        Idle_Market,
        Idle_Eater,
        Idle_Egg_StartUp,
        Construction_Default,
        Collect_Default,
        Collect_Bank,
        Upgrade_Default,
        Upgrade_Eater,
        Upgrade_DigTreasure,
        Destroy_Default,
        Destroy_Embellish,
        Destroy_Croco,
        Destroy_Obstacle,
        Destroy_Bridge,
        Destroy_Nomad,
        Trading_Port,
        Trading_Market,
        Repair_Embellish,
        Burglary,
        Activate_Port,
        SpruceUp,
        Training,
        DigStone,
        HarvestEgg,
        Wait_Worker,
        Wait_Priest,
        Wait_HousePriest,
        Wait_Rent,
        WaitBoat_Port,
        Wait_PortTradeAvailable,
        Wait_MarketTradeAvailable,
        Wait_EmbellishNeedsCare,
        Wait_EmbellishBroken,
        Wait_TreasureHarvestAvailable,
        Wait_Egg_Growth,
        Wait_Egg_Mature,
        Wait_Egg_Rotten,
    }

    public enum BuildingAction
    {
        None,
        Collect,
        Harvest,
        Build,
        Upgrade,
        RepairEmbellish,
        Cancel,
        Demolish,
        SpruceUp,
        Dig,
        Burglary,
        ActivatePort,
        Trade,
        Eat,
    }

    public partial class TradingMarketFunctionnality : TradingFunctionnality
    {
        /// <summary>
        /// Rebuilds the three market deals. The stone base is the player's stone passed through
        /// /100*100 and clamped to the range 100 to StoneCap. Each deal's stone cost is that base
        /// times one of three percentages from its row, and its gold is that rounded cost times one
        /// of three multipliers. Example: base 800 and percentage 0.25 give 200 stone, and
        /// multiplier 1.5 then gives 300 gold.
        /// </summary>
        public void UpdateTradeValue()
        {
            MarketBuildingInfo mInfo = (MarketBuildingInfo)mOwner.mBuildingInfo;

            // ShuffleDeals runs before the lookups below, which read DealsOrder on the same info
            // object to pick each slot's row.
            mInfo.ShuffleDeals();
            // With fewer than 100 stone, the clamp below raises the base to 100, so a deal never
            // prices off less than 100 stone.
            float trade_stone_cost_base = ResourceManager.Instance().GetStone()/100*100;
            //Clamp it
            trade_stone_cost_base = Mathf.Clamp(trade_stone_cost_base, 100f, (float)mInfo.StoneCap);

            // Random.Range with int arguments excludes its upper bound, so each index is 0, 1 or
            // 2, one of the three entries in the row. The percentage and the multiplier are drawn
            // independently, and gold is computed from the already rounded stone cost.
            mMarketTradeInfo.Trade_1_StoneCost = Mathf.RoundToInt(trade_stone_cost_base * GetStonePercentage(0)[Random.Range(0,3)]);
            mMarketTradeInfo.Trade_1_Gold = Mathf.RoundToInt(mMarketTradeInfo.Trade_1_StoneCost * GetGoldMultiplier(0)[Random.Range(0, 3)]);

            // Slots 2 and 3 repeat the same steps with levels 1 and 2, so each slot reads its own
            // DealsOrder entry.
            mMarketTradeInfo.Trade_2_StoneCost = Mathf.RoundToInt(trade_stone_cost_base * GetStonePercentage(1)[Random.Range(0, 3)]);
            mMarketTradeInfo.Trade_2_Gold = Mathf.RoundToInt(mMarketTradeInfo.Trade_2_StoneCost * GetGoldMultiplier(1)[Random.Range(0, 3)]);

            mMarketTradeInfo.Trade_3_StoneCost = Mathf.RoundToInt(trade_stone_cost_base * GetStonePercentage(2)[Random.Range(0, 3)]);
            mMarketTradeInfo.Trade_3_Gold = Mathf.RoundToInt(mMarketTradeInfo.Trade_3_StoneCost * GetGoldMultiplier(2)[Random.Range(0, 3)]);
        }

        /// <summary>
        /// Returns the three stone percentages of the row named by DealsOrder[level]: row 0 holds
        /// the Bad values, row 1 Best and row 2 Max. level is the deal slot 0 to 2, and DealsOrder
        /// entries must lie in 0 to 2 or the indexing throws. Example: with DealsOrder {2,0,1},
        /// slot 0 gets the Max percentages. The table is rebuilt from the info on each call, so
        /// edits to those fields apply at once.
        /// </summary>
        private List<float> GetStonePercentage(int level)
        {
            MarketBuildingInfo Info = mOwner.mBuildingInfo as MarketBuildingInfo;
            List<List<float>> Percentages = new List<List<float>>
            {
                new List<float> { Info.TradeBadStonePercentage1, Info.TradeBadStonePercentage2, Info.TradeBadStonePercentage3 }
              , new List<float> { Info.TradeBestStonePercentage1, Info.TradeBestStonePercentage2, Info.TradeBestStonePercentage3 }
              , new List<float> { Info.TradeMaxStonePercentage1, Info.TradeMaxStonePercentage2, Info.TradeMaxStonePercentage3 }
            };

            return Percentages[Info.DealsOrder[level]];
        }

        /// <summary>
        /// Same row lookup as GetStonePercentage but over the gold multipliers, so a slot's
        /// percentage and multiplier always come from the same Bad, Best or Max row.
        /// </summary>
        private List<float> GetGoldMultiplier(int level)
        {
            MarketBuildingInfo Info = mOwner.mBuildingInfo as MarketBuildingInfo;
            List<List<float>> Multipliers = new List<List<float>>
            {
                new List<float> { Info.TradeBadGoldMultiplier1, Info.TradeBadGoldMultiplier2, Info.TradeBadGoldMultiplier3 }
              , new List<float> { Info.TradeBestGoldMultiplier1, Info.TradeBestGoldMultiplier2, Info.TradeBestGoldMultiplier3 }
              , new List<float> { Info.TradeMaxGoldMultiplier1, Info.TradeMaxGoldMultiplier2, Info.TradeMaxGoldMultiplier3 }
            };

            return Multipliers[Info.DealsOrder[level]];
        }
    }


    /// <summary>
    /// Port trading: owns the current trade and its timer, a candidate list rebuilt before each
    /// renewal, and the ship sprite shown while a delivery plays.
    /// </summary>
    public class TradingPortFunctionnality : TradingFunctionnality
    {
        [SimpleAttribute]
        private bool mIsShipStarted;     // Is Ship Started for the port (displayed)

        /// <summary>
        /// Created by StartShip and released by StopShip or CleanBoat. Both set it back to null, so
        /// the next StartShip creates a fresh sprite.
        /// </summary>
        private Sprite mShipSprite;
        /// <summary>
        /// Measures how long the ship has idled at the dock. StartAnimCompleted restarts it,
        /// UpdateFunctionnality advances it, and FlipShip compares it with
        /// TIME_SHIP_IS_STAYING_AT_DOCKS.
        /// </summary>
        private Timer mDockTimer = new Timer();

        // Trade Infos
        [ComplexAttribute]
        private PortTradeInfos mPortTradeInfo = new PortTradeInfos();

        // Timer
        [ComplexAttribute]
        private Timer mPortTradeTimer = new Timer();

        // Port resource
        private List<PortTradeInfos.TradeInfoData> mPortTradeList = new List<PortTradeInfos.TradeInfoData>();

        /// <summary>
        /// Threshold checked by FlipShip, in the units returned by the dock timer's getTime.
        /// </summary>
        public static float TIME_SHIP_IS_STAYING_AT_DOCKS = 2.0f;
        public static int WIDTH_FOR_SHIP_TO_TRAVEL = 315;
        public static float TIME_FOR_SHIP_TO_ARRIVE = 3.0f;
        /// <summary>
        /// Added to the owner's offset position in StartShip to place the ship beside the dock.
        /// </summary>
        private static readonly Vector2 mShipOffsetFromDock = new Vector2(20.0f, -20.0f);

        public bool IsShipStarted
        {
            get { return this.mIsShipStarted; }
            set { this.mIsShipStarted = value; }
        }

        public PortTradeInfos PortTradeInfo
        {
            get { return this.mPortTradeInfo; }
            private set { this.mPortTradeInfo = value; }
        }

        public Timer PortTradeTimer
        {
            get { return this.mPortTradeTimer; }
            private set { this.mPortTradeTimer = value; }
        }

        public Sprite ShipSprite
        {
            get { return this.mShipSprite; }
            set { this.mShipSprite = value; }
        }

        public TradingPortFunctionnality(Building Owner)
                            : base(Owner)
        {

        }

        /// <summary>
        /// Writes four '$'-separated fields in the order Deserialize reads them: ship started,
        /// trade available, trade timer, trade info. The timer and trade info strings must contain
        /// no '$' themselves, or Deserialize's split would shift the indexes.
        /// </summary>
        public override string Serialize()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            sb.Append(this.mIsShipStarted.ToString());
            sb.Append('$');

            sb.Append(this.mIsTradeAvailable.ToString());
            sb.Append('$');

            sb.Append(this.mPortTradeTimer.Serialize());
            sb.Append('$');

            sb.Append(this.mPortTradeInfo.Serialize());
            return sb.ToString();
        }

        /// <summary>
        /// Reads the fields by fixed position, so the input needs at least four '$'-separated
        /// parts; fewer throws an index error. The ship sprite is not rebuilt here.
        /// </summary>
        public override void Deserialize(string s)
        {
            string[] sArray = s.Split('$');
            // TypeConverter turns the first two parts into bools; parts 2 and 3 are handed to the
            // timer and the trade info to parse themselves.
            this.mIsShipStarted = (bool)TypeConverter.ConvertType(sArray[0], typeof(bool));
            this.mIsTradeAvailable = (bool)TypeConverter.ConvertType(sArray[1], typeof(bool));
            this.mPortTradeTimer.Deserialize(sArray[2]);
            this.mPortTradeInfo.Deserialize(sArray[3]);
        }

        public override void SetTraderPosition()
        {
            // Places the trader sprite at a fixed (35, 37) offset from the owner's offset
            // position.
            mTraderSprite.SetPosition(mOwner.GetPositionWithOffset2() + new Vector2(35f, 37f));
        }

        public override void CleanSprites()
        {
            CleanBoat();
        }

        // Clean sprite
        private void CleanBoat()
        {
            // The null check turns repeated cleanup, such as CleanSprites followed by
            // IsEnteringDemolishPhase, into a no-op after the first call.
            if (this.mShipSprite != null)
            {
                Building.RemoveSprite(this.mShipSprite);
                this.mShipSprite = null;
            }
        }

        /// <summary>
        /// Collects the numbered keys INSTANCE_TRADE_PORT_1, _2 and so on into TradeInstance,
        /// stopping at the first number with no key. A gap ends the scan: with keys 1, 2 and 4,
        /// only 1 and 2 are read. Keys whose value text is empty are skipped but do not stop the
        /// scan.
        /// </summary>
        public override void SetInstanceValues(Dictionary<string, Node> Element)
        {
            if (Element != null)
            {
                for (int i = 1; ; i++)
                {
                    string key = "INSTANCE_TRADE_PORT_" + i;

                    if (Element.ContainsKey(key))
                    {
                        if (Element[key].ToString().Length > 0)
                        {
                            mPortTradeInfo.TradeInstance.Add(key, Element[key]);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Runs after the scan, on the TradeInstance contents just collected, and also runs
            // when Element is null.
            mPortTradeInfo.InitAllTradeList();
        }

        public override string GetStringInstanceField(string FieldName)
        {
            // Any name starting with this prefix is accepted, including one that the numbered scan
            // in SetInstanceValues would never reach.
            if (FieldName.StartsWith("INSTANCE_TRADE_PORT"))
            {
                // Reading a missing field adds an empty StringNode under that name, so a lookup
                // also grows TradeInstance.
                if (!mPortTradeInfo.TradeInstance.ContainsKey(FieldName))
                {
                    mPortTradeInfo.TradeInstance.Add(FieldName, new StringNode(FieldName, string.Empty));
                }
                // The as cast yields null for a stored node that is not a StringNode, and reading
                // stringValue then throws.
                return (mPortTradeInfo.TradeInstance[FieldName] as StringNode).stringValue;
            }
            else
            {
                Debug.LogWarning("No override for this function [GetStringInstanceField] in child called! FieldName : " + FieldName);
            }

            return string.Empty;
        }

        public override void SetStringInstanceField(string FieldName, string Value)
        {
            if (FieldName.StartsWith("INSTANCE_TRADE_PORT"))
            {
                // Both branches end the same way: TradeInstance holds a new StringNode with Value
                // under FieldName.
                if (!mPortTradeInfo.TradeInstance.ContainsKey(FieldName))
                {
                    mPortTradeInfo.TradeInstance.Add(FieldName, new StringNode(FieldName, Value));
                }
                mPortTradeInfo.TradeInstance[FieldName] = new StringNode(FieldName, Value);
            }
            else
            {
                Debug.LogWarning("No override for this function [SetStringInstanceField] in child called! FieldName : " + FieldName);
            }
        }

        public override Sprite GetBuildingInfoDefaultSprite(BuildingInfo Info)
        {
            // Ports get the animated harbour sprite; any other building type falls back to the
            // static sprite for Info.buildingType.
            if (Info.buildingTypeID == BuildingTypeID.Port)
            {
                return SpriteSet.InstanciateAnimatedSprite(SpriteSheet.buildings.harbour, true);
            }
            else
            {
                return SpriteSet.InstanciateSprite(Info.buildingType, true);
            }
        }

        public override void UpdateFunctionnality()
        {
            // Once ObjectiveManager reports the level completed, an existing ship sprite gets
            // Transform on each update.
            if (ObjectiveManager.LevelCompleted && mShipSprite != null)
            {
                mShipSprite.Transform();
            }

            // Advances on every call whether or not a ship is shown; FlipShip depends on this to
            // see the dock time grow.
            mDockTimer.Update();
        }

        public override void IsEnteringDemolishPhase()
        {
            // Base handling runs first, then the ship sprite is removed so no boat stays on a port
            // being demolished.
            base.IsEnteringDemolishPhase();
            CleanBoat();
        }

        // Functionality

        public void StartShip()
        {
            // First step of the delivery sequence StartShip, StartAnimCompleted, FlipShip,
            // StopShip. Each step installs the next as the animation-complete delegate. An
            // existing sprite is reused rather than created again.
            if (this.mShipSprite == null)
            {
                this.mShipSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.effects.plesiosaur);
            }

            Vector2 pos = this.mOwner.GetPositionWithOffset2() + Building.TradingPortFunctionnality.mShipOffsetFromDock;

            this.mShipSprite.SetPosition(pos);
            this.mShipSprite.SetZ(-598f);
            // When start_left finishes, StartAnimCompleted switches the ship to its idle phase.
            this.mShipSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(this.StartAnimCompleted));
            this.mShipSprite.PlayAnim("start_left", true);

            // Among the ship steps only StartShip sets this flag; StopShip leaves it as it is.
            this.mIsShipStarted = true;

            AudioManager.PlaySFX("073_port_delivery_arrive");
        }

        /// <summary>
        /// Second step: swaps to idle_left with FlipShip as the completion handler and restarts the
        /// dock timer from zero, so the stay at the dock is timed from this moment.
        /// </summary>
        public void StartAnimCompleted()
        {
            this.mShipSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(this.FlipShip));
            this.mShipSprite.PlayAnim("idle_left", true);

            this.mDockTimer.resetTime();
            this.mDockTimer.startTime();
        }

        public void FlipShip()
        {
            // Until the timer reaches the threshold nothing changes and FlipShip stays the
            // delegate, so a later completion of idle_left repeats the check. With a 2.0
            // threshold, a completion at 1.4 keeps idling and one at 2.1 starts end_left.
            if (this.mDockTimer.getTime() >= TradingPortFunctionnality.TIME_SHIP_IS_STAYING_AT_DOCKS)
            {
                AudioManager.PlaySFX("074_port_leave");
                this.mShipSprite.SetAnimCompleteDelegate(new Sprite.AnimCompleteDelegate(this.StopShip));
                this.mShipSprite.PlayAnim("end_left", true);
            }
        }

        /// <summary>
        /// Final step: the delegate is cleared first so no handler fires while the sprite is
        /// stopped and freed, and nulling the field lets the next StartShip build a new sprite.
        /// </summary>
        public void StopShip()
        {
            this.mShipSprite.SetAnimCompleteDelegate(null);
            this.mShipSprite.StopAnim();
            this.mShipSprite.FreeSprite();
            this.mShipSprite = null;
        }

        /// <summary>
        /// Rebuilds mPortTradeList from AllTrade with the trades that can be taken now. Food, stone
        /// and egg trades are always kept. Priest and worker trades are kept only if the received
        /// count still fits under the big cavern's maximum, and spruce trades only if they would be
        /// an upgrade. Resource types not listed in the switch are dropped.
        /// </summary>
        protected void BuildPortTradeList()
        {
            this.mPortTradeList.Clear();
            foreach (PortTradeInfos.TradeInfoData TradeData in this.mPortTradeInfo.AllTrade)
            {
                switch (TradeData.ReceiveResourceType)
                {
                    case ResourceType.Food:
                    case ResourceType.Stone:
                    case ResourceType.FoodEgg:
                    case ResourceType.StoneEgg:
                    case ResourceType.SlowEgg:
                    case ResourceType.FastEgg:
                        {
                            // Each kept trade is a new TradeInfoData built from the source's four
                            // fields, not the AllTrade entry itself.
                            PortTradeInfos.TradeInfoData Data = new PortTradeInfos.TradeInfoData(TradeData.GiveResourceCount, TradeData.GiveResourceType, TradeData.ReceiveResourceCount, TradeData.ReceiveResourceType);
                            mPortTradeList.Add(Data);
                        }
                        break;
                    case ResourceType.Priest:
                        {
                            BigCavernBuildingInfo info = BuildingManager.GetBigCavern().GetBuildingInfo() as BigCavernBuildingInfo;
                            // Equality passes: with 4 priests, a trade giving 1 and MaximumPriest
                            // 5, 4 + 1 = 5 is kept, while at 5 priests it is left out.
                            if ((ResourceManager.Instance().GetPriests() + TradeData.ReceiveResourceCount) <= info.MaximumPriest)
                            {
                                PortTradeInfos.TradeInfoData Data = new PortTradeInfos.TradeInfoData(TradeData.GiveResourceCount, TradeData.GiveResourceType, TradeData.ReceiveResourceCount, TradeData.ReceiveResourceType);
                                mPortTradeList.Add(Data);
                            }
                        }
                        break;
                    case ResourceType.Worker:
                        {
                            BigCavernBuildingInfo info = BuildingManager.GetBigCavern().GetBuildingInfo() as BigCavernBuildingInfo;
                            // Same cap test as for priests, against builders and MaximumWorker.
                            if ((ResourceManager.Instance().GetBuilders() + TradeData.ReceiveResourceCount) <= info.MaximumWorker)
                            {
                                PortTradeInfos.TradeInfoData Data = new PortTradeInfos.TradeInfoData(TradeData.GiveResourceCount, TradeData.GiveResourceType, TradeData.ReceiveResourceCount, TradeData.ReceiveResourceType);
                                mPortTradeList.Add(Data);
                            }
                        }
                        break;

                    case ResourceType.SpruceFirstSet:
                        {
                            // The first set is offered only from a state that is neither set, so
                            // it never replaces the second set.
                            if (CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_FirstSet
                                && CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_SecondSet)
                            {
                                PortTradeInfos.TradeInfoData Data = new PortTradeInfos.TradeInfoData(TradeData.GiveResourceCount, TradeData.GiveResourceType, TradeData.ReceiveResourceCount, TradeData.ReceiveResourceType);
                                mPortTradeList.Add(Data);
                            }
                        }
                        break;
                    case ResourceType.SpruceSecondSet:
                        {
                            // The second set is offered from any other spruce state, including the
                            // first set.
                            if (CharacterManager.Instance().GetCurrentSpruceType() != SpruceType.SpruceType_SecondSet)
                            {
                                PortTradeInfos.TradeInfoData Data = new PortTradeInfos.TradeInfoData(TradeData.GiveResourceCount, TradeData.GiveResourceType, TradeData.ReceiveResourceCount, TradeData.ReceiveResourceType);
                                mPortTradeList.Add(Data);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Picks CurrentTrade uniformly from the freshly filtered list; Random.Range with ints
        /// excludes Count, so every index is valid. With an empty list CurrentTrade keeps its
        /// previous value. The owner's menu info is refreshed in both cases.
        /// </summary>
        public void RenewPortTrade()
        {
            this.BuildPortTradeList();      // First we update the aviable trade list
            if (this.mPortTradeList.Count > 0)
            {
                int randomTradeIndex = Random.Range(0, this.mPortTradeList.Count);
                this.mPortTradeInfo.CurrentTrade = this.mPortTradeList[randomTradeIndex];
            }
            this.mOwner.UpdateMenuInfo();
        }

        /// <summary>
        /// Grants the resource of CurrentTrade; nothing here removes the given side of the trade.
        /// Every handled type calls FreePriests(1). Priest and worker trades add exactly one
        /// whatever ReceiveResourceCount says, while stone and food add ReceiveResourceCount.
        /// </summary>
        public void ApplyTrade()
        {
            switch (this.mPortTradeInfo.CurrentTrade.ReceiveResourceType)
            {
                case ResourceType.Priest:
                    {
                        // Priest trades raise the total priest count by one; worker trades below
                        // use ChangeTrainedBuilder instead.
                        ResourceManager.Instance().ChangeTotalPriest(1);
                        ResourceManager.Instance().FreePriests(1);
                        // The feedback icon follows the current spruce type; for a type other than
                        // these three no feedback is shown.
                        if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_Normal)
                        {
                            ResourceAddedFeedback.CreateFeedback(this.mOwner.GetCenterPositionWithOffset2(), "icon_count_woman", "  + 1");
                        }
                        else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
                        {
                            ResourceAddedFeedback.CreateFeedback(this.mOwner.GetCenterPositionWithOffset2(), "icon_count_white_mamoth", "  + 1");
                        }
                        else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
                        {
                            ResourceAddedFeedback.CreateFeedback(this.mOwner.GetCenterPositionWithOffset2(), "icon_count_ostrish", "  + 1");
                        }
                    }
                    break;
                case ResourceType.Worker:
                    {
                        ResourceManager.Instance().ChangeTrainedBuilder(1);
                        ResourceManager.Instance().FreePriests(1);
                        if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_Normal)
                        {
                            ResourceAddedFeedback.CreateFeedback(this.mOwner.GetCenterPositionWithOffset2(), "icon_count_man", "  + 1");
                        }
                        else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_FirstSet)
                        {
                            ResourceAddedFeedback.CreateFeedback(this.mOwner.GetCenterPositionWithOffset2(), "icon_count_brown_mamoth", "  + 1");
                        }
                        else if (CharacterManager.Instance().GetCurrentSpruceType() == SpruceType.SpruceType_SecondSet)
                        {
                            ResourceAddedFeedback.CreateFeedback(this.mOwner.GetCenterPositionWithOffset2(), "icon_count_trice", "  + 1");
                        }
                    }
                    break;
                case ResourceType.SpruceFirstSet:
                    {
                        // Spruce trades play a sound, show a top icon and apply the set to all
                        // characters through CharacterManager.
                        ResourceManager.Instance().FreePriests(1);
                        AudioManager.PlaySFX("075_mount_1_completed");
                        ResourceAddedFeedback.CreateFeedback(this.mOwner.GetCenterPositionWithOffset2(), "top_icon_brown_mamoth", string.Empty);
                        CharacterManager.Instance().SpruceAllCharacters(SpruceType.SpruceType_FirstSet);
                    }
                    break;
                case ResourceType.SpruceSecondSet:
                    {
                        ResourceManager.Instance().FreePriests(1);
                        AudioManager.PlaySFX("082_mount_2_completed");
                        ResourceAddedFeedback.CreateFeedback(this.mOwner.GetCenterPositionWithOffset2(), "top_icon_triceratops", string.Empty);
                        CharacterManager.Instance().SpruceAllCharacters(SpruceType.SpruceType_SecondSet);
                    }
                    break;
                case ResourceType.FastEgg:
                    {
                        ResourceManager.Instance().FreePriests(1);
                        // Each egg trade adds one egg of the matching EggType and tells the owner
                        // which type changed.
                        ResourceManager.Instance().ChangeEggTypeCount(EggType.FastUnknownEgg, 1);
                        this.mOwner.EggChanged(EggType.FastUnknownEgg);
                    }
                    break;
                case ResourceType.SlowEgg:
                    {
                        ResourceManager.Instance().FreePriests(1);
                        ResourceManager.Instance().ChangeEggTypeCount(EggType.SlowUnknownEgg, 1);
                        this.mOwner.EggChanged(EggType.SlowUnknownEgg);
                    }
                    break;
                case ResourceType.StoneEgg:
                    {
                        ResourceManager.Instance().FreePriests(1);
                        ResourceManager.Instance().ChangeEggTypeCount(EggType.StoneEgg, 1);
                        this.mOwner.EggChanged(EggType.StoneEgg);
                    }
                    break;
                case ResourceType.FoodEgg:
                    {
                        ResourceManager.Instance().FreePriests(1);
                        ResourceManager.Instance().ChangeEggTypeCount(EggType.FoodEgg, 1);
                        this.mOwner.EggChanged(EggType.FoodEgg);
                    }
                    break;
                case ResourceType.Stone:
                    {
                        ResourceManager.Instance().FreePriests(1);
                        // The same amount goes to the stock and to the owner's change handler: a
                        // trade receiving 50 stone adds 50 and reports 50 to StoneChanged.
                        ResourceManager.Instance().ChangeStoneRessource(this.mPortTradeInfo.CurrentTrade.ReceiveResourceCount);
                        this.mOwner.StoneChanged(this.mPortTradeInfo.CurrentTrade.ReceiveResourceCount);
                    }
                    break;
                case ResourceType.Food:
                    {
                        ResourceManager.Instance().FreePriests(1);
                        ResourceManager.Instance().ChangeFoodRessource(this.mPortTradeInfo.CurrentTrade.ReceiveResourceCount);
                        this.mOwner.FoodChanged(this.mPortTradeInfo.CurrentTrade.ReceiveResourceCount, false);
                    }
                    break;
                default:
                    {
                        // Any other receive type is only logged; no resource changes and
                        // FreePriests is not called.
                        Debug.LogWarning("TradePortFunctionnality: ApplyTrade() unknown Resource Type : " + this.mPortTradeInfo.CurrentTrade.ReceiveResourceType);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Treasure with up to five harvest slots, each holding food, stone and a time before collect.
    /// mCurrentTreasureHarvestIndex selects the slot the properties read.
    /// </summary>
    public class TreasureFunctionnality : BaseFunctionnality
    {
        /// <summary>
        /// Fixes the slot count for all three arrays, the serialized layout, and the instance keys
        /// numbered 1 to 5.
        /// </summary>
        private static readonly int HARVEST_MAX_COUNT = 5;

        private int[] mTreasureFood = new int[HARVEST_MAX_COUNT];
        private int[] mTreasureStone = new int[HARVEST_MAX_COUNT];
        private float[] mTimeBeforeCollect = new float[HARVEST_MAX_COUNT];
        /// <summary>
        /// Starts at 0 and changes only through NextHarvest, which adds one, or Deserialize.
        /// </summary>
        private int mCurrentTreasureHarvestIndex;

        /// <summary>
        /// The three properties index the arrays directly, so they throw once the index reaches 5;
        /// check IsCurrentlyHarvestable before reading them.
        /// </summary>
        public int TreasureFood
        {
            get { return this.mTreasureFood[this.mCurrentTreasureHarvestIndex]; }
            private set { this.mTreasureFood[this.mCurrentTreasureHarvestIndex] = value; }
        }

        public int TreasureStone
        {
            get { return this.mTreasureStone[this.mCurrentTreasureHarvestIndex]; }
            private set { this.mTreasureStone[this.mCurrentTreasureHarvestIndex] = value; }
        }

        public float TimeBeforeCollect
        {
            get { return this.mTimeBeforeCollect[this.mCurrentTreasureHarvestIndex]; }
            private set { this.mTimeBeforeCollect[this.mCurrentTreasureHarvestIndex] = value; }
        }

        public TreasureFunctionnality(Building Owner)
                            : base(Owner)
        {
            // C# already zero-fills new int and float arrays, so the loop only restates that every
            // slot begins empty.
            for (int i = 0; i < TreasureFunctionnality.HARVEST_MAX_COUNT; i++)
            {
                mTreasureFood[i] = 0;
                mTreasureStone[i] = 0;
                mTimeBeforeCollect[i] = 0.0f;
            }
        }

        public void NextHarvest()
        {
            // No bound is applied; once the index reaches 5, IsCurrentlyHarvestable returns false.
            mCurrentTreasureHarvestIndex++;
        }

        public bool IsCurrentlyHarvestable()
        {
            if (mCurrentTreasureHarvestIndex < TreasureFunctionnality.HARVEST_MAX_COUNT)
            {
                // A slot counts as harvestable if either amount is positive. A slot with 0 food
                // and 0 stone returns false even when later slots hold treasure.
                return this.mTreasureFood[this.mCurrentTreasureHarvestIndex] > 0 || this.mTreasureStone[this.mCurrentTreasureHarvestIndex] > 0;
            }
            else
            {
                return false;
            }
        }

        public override Sprite GetBuildingInfoDefaultSprite(BuildingInfo Info)
        {
            // A new animated sprite is built on every call, and its idle animation is started
            // before it is returned.
            Sprite mCurrentSprite = SpriteSet.InstanciateAnimatedSprite(SpriteSheet.characters_plant.beartrap_plant, true);

            mCurrentSprite.PlayAnimRandom("idleopened_bottom");

            return mCurrentSprite;
        }

        /// <summary>
        /// The layout is 16 '$'-separated fields: the index, then five stone amounts, five food
        /// amounts and five collect times. For example, "1$10$0$0$0$0$0$5$0$0$0$..." is index 1
        /// with stone 10 in slot 0 and food 5 in slot 1. Stone comes before food here and in
        /// Deserialize, the reverse of the order SetInstanceValues uses.
        /// </summary>
        public override string Serialize()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            sb.Append(mCurrentTreasureHarvestIndex.ToString());

            for (int i = 0; i < TreasureFunctionnality.HARVEST_MAX_COUNT; i++)
            {
                sb.Append('$');
                sb.Append(mTreasureStone[i]);
            }

            for (int i = 0; i < TreasureFunctionnality.HARVEST_MAX_COUNT; i++)
            {
                sb.Append('$');
                sb.Append(mTreasureFood[i]);
            }

            for (int i = 0; i < TreasureFunctionnality.HARVEST_MAX_COUNT; i++)
            {
                sb.Append('$');
                sb.Append(mTimeBeforeCollect[i]);
            }

            return sb.ToString();
        }

        public override void Deserialize(string s)
        {
            string[] sArray = s.Split('$');
            this.mCurrentTreasureHarvestIndex = (int)TypeConverter.ConvertType(sArray[0], typeof(int));

            // StringTableIndex steps by 5 after each block, so stone reads parts 1 to 5, food 6 to
            // 10 and times 11 to 15; fewer than 16 parts throws.
            int StringTableIndex = 1;
            for (int i = 0; i < TreasureFunctionnality.HARVEST_MAX_COUNT; i++)
            {
                mTreasureStone[i] = (int)TypeConverter.ConvertType(sArray[StringTableIndex + i], typeof(int));
            }
            StringTableIndex += TreasureFunctionnality.HARVEST_MAX_COUNT;

            for (int i = 0; i < TreasureFunctionnality.HARVEST_MAX_COUNT; i++)
            {
                mTreasureFood[i] = (int)TypeConverter.ConvertType(sArray[StringTableIndex + i], typeof(int));
            }
            StringTableIndex += TreasureFunctionnality.HARVEST_MAX_COUNT;


            for (int i = 0; i < TreasureFunctionnality.HARVEST_MAX_COUNT; i++)
            {
                mTimeBeforeCollect[i] = (float)TypeConverter.ConvertType(sArray[StringTableIndex + i], typeof(float));
            }
        }

        public override void SetInstanceValues(Dictionary<string, Node> Element)
        {
            // With a null Element nothing changes; in either case the current slot index is left
            // as it is.
            if (Element != null)
            {
                for (int i = 0; i < TreasureFunctionnality.HARVEST_MAX_COUNT; i++)
                {
                    string KeyPrefix = "INSTANCE_HARVEST" + (i + 1);
                    // All fifteen keys, INSTANCE_HARVEST1_FOOD through INSTANCE_HARVEST5_STONE and
                    // INSTANCE_TIME_BEFORE_COLLECT_1 through _5, must exist. The Dictionary
                    // indexer throws on a missing key, and a node of another type makes the as
                    // cast null.
                    mTreasureFood[i] = (Element[KeyPrefix + "_FOOD"] as IntNode).intValue;
                }

                for (int i = 0; i < TreasureFunctionnality.HARVEST_MAX_COUNT; i++)
                {
                    string KeyPrefix = "INSTANCE_HARVEST" + (i + 1);
                    mTreasureStone[i] = (Element[KeyPrefix + "_STONE"] as IntNode).intValue;
                }
                for (int i = 0; i < TreasureFunctionnality.HARVEST_MAX_COUNT; i++)
                {
                    string KeyPrefix = "INSTANCE_TIME_BEFORE_COLLECT_" + (i + 1);
                    mTimeBeforeCollect[i] = (Element[KeyPrefix] as FloatNode).floatValue;
                }
            }
        }

        /// <summary>
        /// Maps the 1-based field names onto array slots 0 to 4; an unknown name logs a warning and
        /// returns 0.
        /// </summary>
        public override float GetFloatInstanceField(string FieldName)
        {
            switch (FieldName)
            {
                case "INSTANCE_TIME_BEFORE_COLLECT_1":
                    return this.mTimeBeforeCollect[0];
                case "INSTANCE_TIME_BEFORE_COLLECT_2":
                    return this.mTimeBeforeCollect[1];
                case "INSTANCE_TIME_BEFORE_COLLECT_3":
                    return this.mTimeBeforeCollect[2];
                case "INSTANCE_TIME_BEFORE_COLLECT_4":
                    return this.mTimeBeforeCollect[3];
                case "INSTANCE_TIME_BEFORE_COLLECT_5":
                    return this.mTimeBeforeCollect[4];
                default:
                    {
                        Debug.LogWarning("Unknown field [" + FieldName + "] with function GetFloatInstanceField() in building functionnality [TreasureFunctionnality]");
                    } return 0.0f;
            }
        }

        /// <summary>
        /// Same mapping as GetFloatInstanceField; an unknown name only logs and changes nothing.
        /// </summary>
        public override void SetFloatInstanceField(string FieldName, float Value)
        {
            switch (FieldName)
            {
                case "INSTANCE_TIME_BEFORE_COLLECT_1":
                    this.mTimeBeforeCollect[0] = Value;
                    break;
                case "INSTANCE_TIME_BEFORE_COLLECT_2":
                    this.mTimeBeforeCollect[1] = Value;
                    break;
                case "INSTANCE_TIME_BEFORE_COLLECT_3":
                    this.mTimeBeforeCollect[2] = Value;
                    break;
                case "INSTANCE_TIME_BEFORE_COLLECT_4":
                    this.mTimeBeforeCollect[3] = Value;
                    break;
                case "INSTANCE_TIME_BEFORE_COLLECT_5":
                    this.mTimeBeforeCollect[4] = Value;
                    break;
                default:
                    {
                        Debug.LogWarning("Unknown field [" + FieldName + "] with function SetIntInstanceField() in building functionnality [TreasureFunctionnality]");
                    }
                    break;
            }
        }

        /// <summary>
        /// Each of the five slots exposes a _STONE and a _FOOD name, with slot N mapping to array
        /// index N-1; an unknown name logs and returns 0.
        /// </summary>
        public override int GetIntInstanceField(string FieldName)
        {
            switch (FieldName)
            {
                case "INSTANCE_HARVEST1_STONE":
                    return this.mTreasureStone[0];
                case "INSTANCE_HARVEST1_FOOD":
                    return this.mTreasureFood[0];
                case "INSTANCE_HARVEST2_STONE":
                    return this.mTreasureStone[1];
                case "INSTANCE_HARVEST2_FOOD":
                    return this.mTreasureFood[1];
                case "INSTANCE_HARVEST3_STONE":
                    return this.mTreasureStone[2];
                case "INSTANCE_HARVEST3_FOOD":
                    return this.mTreasureFood[2];
                case "INSTANCE_HARVEST4_STONE":
                    return this.mTreasureStone[3];
                case "INSTANCE_HARVEST4_FOOD":
                    return this.mTreasureFood[3];
                case "INSTANCE_HARVEST5_STONE":
                    return this.mTreasureStone[4];
                case "INSTANCE_HARVEST5_FOOD":
                    return this.mTreasureFood[4];
                default:
                    {
                        Debug.LogWarning("Unknown field [" + FieldName + "] with function GetIntInstanceField() in building functionnality [TreasureFunctionnality]");
                    } return 0;
            }
        }

        /// <summary>
        /// Write side of GetIntInstanceField with the same names; an unknown name only logs.
        /// </summary>
        public override void SetIntInstanceField(string FieldName, int Value)
        {
            switch (FieldName)
            {
                case "INSTANCE_HARVEST1_STONE":
                    this.mTreasureStone[0] = Value;
                    break;
                case "INSTANCE_HARVEST1_FOOD":
                    this.mTreasureFood[0] = Value;
                    break;
                case "INSTANCE_HARVEST2_STONE":
                    this.mTreasureStone[1] = Value;
                    break;
                case "INSTANCE_HARVEST2_FOOD":
                    this.mTreasureFood[1] = Value;
                    break;
                case "INSTANCE_HARVEST3_STONE":
                    this.mTreasureStone[2] = Value;
                    break;
                case "INSTANCE_HARVEST3_FOOD":
                    this.mTreasureFood[2] = Value;
                    break;
                case "INSTANCE_HARVEST4_STONE":
                    this.mTreasureStone[3] = Value;
                    break;
                case "INSTANCE_HARVEST4_FOOD":
                    this.mTreasureFood[3] = Value;
                    break;
                case "INSTANCE_HARVEST5_STONE":
                    this.mTreasureStone[4] = Value;
                    break;
                case "INSTANCE_HARVEST5_FOOD":
                    this.mTreasureFood[4] = Value;
                    break;
                default:
                    {
                        Debug.LogWarning("Unknown field [" + FieldName + "] with function SetIntInstanceField() in building functionnality [TreasureFunctionnality]");
                    }
                    break;
            }
        }
    }

    public enum TransitionDataType
    {
        Base,
        Standard,
        BigCavern,
        Egg
    }
}
