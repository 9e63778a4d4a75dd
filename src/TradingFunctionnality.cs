/*
 * Holds shared trading behaviour and the trade data of market and port buildings.
 * TradingFunctionnality owns a trader sprite and looping audio. TradeAvailable fades the sprite in
 * through AlphaTweenTrader, creating it with zero alpha when it is missing, plays a warning
 * animation and returns to idle through TradeAvailableAnimComplete; StopTrade and CleanSprites
 * remove the sprite. MarketTradeInfos stores three stone-for-gold offers with one flag per offer.
 * PortTradeInfos turns instance string nodes into a list of resource trades plus a current trade.
 * Both save to delimited strings that their Deserialize methods read back by position.
 */
using System;
using System.Collections.Generic;
using RouteEngine;
using UnityEngine;

public partial class Building
{
    public abstract class TradingFunctionnality : Building.BaseFunctionnality
    {
        /// <summary>
        /// Marks whether a trade offer is open; the market's Serialize writes it first.
        /// </summary>
        [SimpleAttribute]
        protected bool mIsTradeAvailable;
        
        protected AudioSource mTraderAudio;
        protected Sprite mTraderSprite;

        #region accessors
        public bool IsTradeAvailable
        {
            get { return mIsTradeAvailable; }
            set { mIsTradeAvailable = value; }
        }

        public AudioSource TraderAudio
        {
            get { return mTraderAudio; }
            set { mTraderAudio = value; }
        }

        public Sprite TraderSprite
        {
            get { return mTraderSprite; }
            set { mTraderSprite = value; }
        }

        #endregion


        #region init sprites

        public TradingFunctionnality(Building Owner)
            : base(Owner)
        {
        }
        
        public void InstanciateTradeSprite(float alpha)
        {
            // Cleaning first makes a repeated call replace the trader sprite rather than add a
            // second one.
            CleanTrader();
            mTraderSprite = SpriteSet.InstanciateAnimatedSprite("monkey");
            mTraderSprite.PlayAnimRandom("idle_bottom");
			
            // SetTraderPosition is empty here, so the sprite keeps its default position unless a
            // subclass overrides it.
            SetTraderPosition();
			
            // The Z is the owner sprite's centre y, plus its reference offset, minus one, so
            // mOwner.mCurrentSprite must be set. The colour is (0, 0, 0, alpha), so with alpha 0
            // the trader starts invisible until the alpha tween raises it.
            mTraderSprite.SetZ(-mOwner.mCurrentSprite.GetCenterPosition().y + mOwner.mCurrentSprite.ReferencePointOffset.y - 1);
            mTraderSprite.hidden = false;
            mTraderSprite.SetColor(new Color(0f,0f, 0f, alpha));
        }
		
        public virtual void SetTraderPosition()
        {
        }
        
        #endregion


        #region clean sprites

        public override void CleanSprites()
        {
            CleanTrader();
        }

        public override void IsEnteringDemolishPhase()
        {
            //if trade is available then it must be stopped
            StopTrade();
        }

        private void CleanTrader()
        {
            if (mTraderSprite != null)
            {
                Building.RemoveSprite(mTraderSprite);
                mTraderSprite = null;
            }
        }

        #endregion

        #region update trade animation

        public void TradeAvailable()
        {
            // The sprite must exist before the warning animation plays; AlphaTweenTrader creates
            // it when it is missing.
            AlphaTweenTrader();
            AudioManager.PlaySFX("069_market_new_offer");
            mTraderSprite.PlayAnim("warning_bottom", true);
            // The completion delegate decides when the warning gives way to the idle animation.
            mTraderSprite.SetAnimCompleteDelegate(TradeAvailableAnimComplete);
        }

        public void AlphaTweenTrader()
        {
            if(mTraderSprite==null)
            {
                InstanciateTradeSprite(0);
            }

            // Adds a UnityTween that raises the sprite's alpha linearly to 1 over 0.5 seconds,
            // with no delay and no looping.
            if (mTraderSprite.color.a <= 1)
            {
                UnityTween lUnityTween = mTraderSprite.GetGameObject().AddComponent<UnityTween>();
                lUnityTween.spriteAlphas = new TweenSpriteAlphaObject[1];
                TweenSpriteAlphaObject tTweenSpriteAlphaObject = new TweenSpriteAlphaObject(mTraderSprite);

                tTweenSpriteAlphaObject.delay = 0;
                tTweenSpriteAlphaObject.ease = Ease.Linear;
                tTweenSpriteAlphaObject.totalTime = 0.5f;
                tTweenSpriteAlphaObject.tweenValue = 1.0f;

                lUnityTween.spriteAlphas[0] = tTweenSpriteAlphaObject;
                lUnityTween.loopArray = false;
            }
        }

        public void TradeAvailableAnimComplete()
        {
            // Switches back to a random idle only once the sprite reports at least two loops of
            // the warning; earlier completions leave the warning playing.
            if (mTraderSprite != null && mTraderSprite.GetLoopCount() >= 2)
            {
                mTraderSprite.PlayAnimRandom("idle_bottom");
            }
        }

        public void StopTrade()
        {
            // Audio is faded out over 0.1 seconds when present. The sprite is removed either way,
            // and mIsTradeAvailable is left unchanged.
            if (mTraderAudio != null)
            {
                AudioManager.FadeOutAndDestroyLoopingSFX(mTraderAudio, 0.1f);
            }
            CleanTrader();
        }

        #endregion

    }

    #region Market trade
    /// <summary>
    /// Three offers, each with a stone cost and a gold amount, plus one flag per offer.
    /// </summary>
    public class MarketTradeInfos
    {
        public int Trade_1_StoneCost;
		public int Trade_1_Gold;	
        public int Trade_2_StoneCost;
        public int Trade_2_Gold;
        public int Trade_3_StoneCost;
		public int Trade_3_Gold;
        
        protected bool IsTrade1Updated;
        protected bool IsTrade2Updated;
        protected bool IsTrade3Updated;

        public MarketTradeInfos()
        {
        }

        public string Serialize()
        {
            // Nine '|'-separated values: stone cost and gold for offers 1 to 3, then the three
            // flags. Deserialize reads them back by position.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            sb.Append(Trade_1_StoneCost.ToString());
            sb.Append('|');
            sb.Append(Trade_1_Gold.ToString());
            sb.Append('|');
            sb.Append(Trade_2_StoneCost.ToString());
            sb.Append('|');
            sb.Append(Trade_2_Gold.ToString());
            sb.Append('|');
            sb.Append(Trade_3_StoneCost.ToString());
            sb.Append('|');
            sb.Append(Trade_3_Gold.ToString());
            sb.Append('|');
            sb.Append(IsTrade1Updated.ToString());
            sb.Append('|');
            sb.Append(IsTrade2Updated.ToString());
            sb.Append('|');
            sb.Append(IsTrade3Updated.ToString());

            return sb.ToString();
        }

        public void Deserialize(string s)
        {
            // int.Parse throws on a non-numeric field, so the string must come from Serialize with
            // all nine parts.
            string[] split = s.Split('|');
            Trade_1_StoneCost = int.Parse(split[0]);
            Trade_1_Gold = int.Parse(split[1]);
            Trade_2_StoneCost = int.Parse(split[2]);
            Trade_2_Gold = int.Parse(split[3]);
            Trade_3_StoneCost = int.Parse(split[4]);
            Trade_3_Gold = int.Parse(split[5]);
            IsTrade1Updated = (bool)TypeConverter.ConvertType(split[6], typeof(bool));
            IsTrade2Updated = (bool)TypeConverter.ConvertType(split[7], typeof(bool));
            IsTrade3Updated = (bool)TypeConverter.ConvertType(split[8], typeof(bool));
        }

        /// <summary>
        /// Sets the flags of all three offers to the same value.
        /// </summary>
        public void SetUpdatedFlag(bool updated)
        {
            IsTrade1Updated = updated;
            IsTrade2Updated = updated;
            IsTrade3Updated = updated;
        }

        public bool IsUpdateNeeded(int tradeID)
        {
            // Returns the flag for offers 1 to 3; any other ID gives false.
            switch (tradeID)
            {
                case 1:
                    return IsTrade1Updated;
                    
                case 2:
                    return IsTrade2Updated;
                    
                case 3:
                    return IsTrade3Updated;
                    
                default:
                    return false;
            }
        }
    }
    #endregion

    #region Port Trade
    public class PortTradeInfos
    {
        public struct TradeInfoData
        {
            public ResourceType GiveResourceType;
            public ResourceType ReceiveResourceType;
            public int GiveResourceCount;
            public int ReceiveResourceCount;

            public TradeInfoData(int GivenResourceCount, ResourceType GivenResourceType, int ReceivedResourceCount, ResourceType ReceivedResourceType)
            {
                GiveResourceType = GivenResourceType;
                GiveResourceCount = GivenResourceCount;
                ReceiveResourceType = ReceivedResourceType;
                ReceiveResourceCount = ReceivedResourceCount;
            }
        }

        /// <summary>
        /// Counts of -1 and None types mark that no current trade is set.
        /// </summary>
        TradeInfoData mCurrentTrade = new TradeInfoData(-1, ResourceType.None, -1, ResourceType.None);

        /// <summary>
        /// Maps keys to StringNode values that InitAllTradeList parses; it is filled through the
        /// TradeInstance accessor.
        /// </summary>
        Dictionary<string, Node> mTradeInstance = new Dictionary<string, Node>();

        List<TradeInfoData> mAllTrade = new List<TradeInfoData>();

        public PortTradeInfos()
        {
        }

        public string Serialize()
        {
            // Writes the current trade as give count, give type, receive count and receive type
            // joined by '|', then a '*', then each listed trade in the same form separated by '#'.
            // Types are written as enum names. With an empty list, the string ends with '*'.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);

            sb.Append(mCurrentTrade.GiveResourceCount.ToString());
            sb.Append('|');
            sb.Append(mCurrentTrade.GiveResourceType.ToString());
            sb.Append('|');
            sb.Append(mCurrentTrade.ReceiveResourceCount.ToString());
            sb.Append('|');
            sb.Append(mCurrentTrade.ReceiveResourceType.ToString());
            sb.Append('*');

            for (int i = 0; i < mAllTrade.Count; i++)
            {
                TradeInfoData lTrade = mAllTrade[i];
                if (i > 0)
                    sb.Append('#');

                sb.Append(lTrade.GiveResourceCount.ToString());
                sb.Append('|');
                sb.Append(lTrade.GiveResourceType.ToString());
                sb.Append('|');
                sb.Append(lTrade.ReceiveResourceCount.ToString());
                sb.Append('|');
                sb.Append(lTrade.ReceiveResourceType.ToString());
            }

            return sb.ToString();
        }

        public void Deserialize(string s)
        {
            // The four parts before '*' are passed to the constructor in the order Serialize wrote
            // them, so the first count and type come back as the give side.
            string[] lSplit = s.Split('*');
            string[] lCurrentTrade = lSplit[0].Split('|');
            int lReceiveResourceCount = int.Parse(lCurrentTrade[0]);
            ResourceType lReceiveResourceType = (ResourceType)Enum.Parse(typeof(ResourceType), lCurrentTrade[1]);
            int lGiveResourceCount = int.Parse(lCurrentTrade[2]);
            ResourceType lGiveResourceType = (ResourceType)Enum.Parse(typeof(ResourceType), lCurrentTrade[3]);

            mCurrentTrade = new TradeInfoData(lReceiveResourceCount, lReceiveResourceType, lGiveResourceCount, lGiveResourceType);

            // An empty list, saved as nothing after '*', splits into one empty entry that fails
            // the four-part check and is skipped. Parsed trades are appended to mAllTrade.
            string[] lTradeSplit = lSplit[1].Split('#');
            for (int i = 0; i < lTradeSplit.Length; i++)
            {
                string[] lTradeInfo = lTradeSplit[i].Split('|');
                if (lTradeInfo.Length == 4)
                {
                    int lCount1 = int.Parse(lTradeInfo[0]);
                    ResourceType lType1 = (ResourceType)Enum.Parse(typeof(ResourceType), lTradeInfo[1]);
                    int lCount2 = int.Parse(lTradeInfo[2]);
                    ResourceType lType2 = (ResourceType)Enum.Parse(typeof(ResourceType), lTradeInfo[3]);

                    TradeInfoData lTradeData = new TradeInfoData(lCount1, lType1, lCount2, lType2);
                    mAllTrade.Add(lTradeData);
                }
            }
        }

        #region accessors
        public TradeInfoData CurrentTrade
        {
            get { return mCurrentTrade; }
            set { mCurrentTrade = value; }
        }

        public Dictionary<string, Node> TradeInstance
        {
            get { return mTradeInstance; }
        }

        public List<TradeInfoData> AllTrade
        {
            get { return mAllTrade; }
        }
        #endregion

        public void InitAllTradeList()
        {
            // Rebuilds the list from scratch on each call, in the order the dictionary enumerates
            // its keys.
            mAllTrade.Clear();
            foreach (string lString in mTradeInstance.Keys)
            {
                // Each non-empty value must hold four '|'-separated parts: give count, give type
                // name, receive count and receive type name. Values with any other number of parts
                // are skipped.
                if (((StringNode)mTradeInstance[lString]).stringValue.Length > 0)
                {
                    string[] lSplit = ((StringNode)mTradeInstance[lString]).stringValue.Split('|');
                    if (lSplit.Length == 4)
                    {
                        TradeInfoData lTrade = new TradeInfoData();
                        int lOutCount = 0;
                        ResourceType lOutType = ResourceType.None;
                        int lInCount = 0;
                        ResourceType lInType = ResourceType.None;
                        // A count that fails to parse stays 0, and that drops the trade at the
                        // check below.
                        int.TryParse(lSplit[0], out lOutCount);
                        object lOut = Enum.Parse(typeof(ResourceType), lSplit[1]);
                        if (lOut != null)
                        {
                            lOutType = (ResourceType)lOut;
                        }
                        int.TryParse(lSplit[2], out lInCount);
                        object lIn = Enum.Parse(typeof(ResourceType), lSplit[3]);
                        if (lIn != null)
                        {
                            lInType = (ResourceType)lIn;
                        }
                        // Only trades with both counts above zero and neither type None are kept,
                        // so a value with a count of 0 on either side is ignored.
                        if (lOutCount > 0 && lOutType != ResourceType.None && lInCount > 0 && lInType != ResourceType.None)
                        {
                            lTrade.GiveResourceCount = lOutCount;
                            lTrade.GiveResourceType = lOutType;
                            lTrade.ReceiveResourceCount = lInCount;
                            lTrade.ReceiveResourceType = lInType;
                            mAllTrade.Add(lTrade);
                        }

                    }
                }
            }
        }
    }
    #endregion
}
