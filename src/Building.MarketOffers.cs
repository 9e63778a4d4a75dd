public partial class Building
{
    public partial class TradingMarketFunctionnality : Building.TradingFunctionnality
    {
        [ComplexAttribute]
        MarketTradeInfos mMarketTradeInfo = new MarketTradeInfos();

        public TradingMarketFunctionnality(Building Owner)
            : base(Owner)
        {
        }

        public MarketTradeInfos MarketTradeInfo
        {
            get { return mMarketTradeInfo; }
            private set { mMarketTradeInfo = value; }
        }

        /// <summary>
        /// Writes the trade flag, a '$', then the offers. The offers use '|' internally, so the '$'
        /// split in Deserialize yields exactly two parts, flag first.
        /// </summary>
        public override string Serialize()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            sb.Append(mIsTradeAvailable.ToString());
            sb.Append('$');
            sb.Append(mMarketTradeInfo.Serialize());
            return sb.ToString();
        }

        /// <summary>
        /// Expects the two-part string from Serialize; a string without '$' has no second part to
        /// read.
        /// </summary>
        public override void Deserialize(string s)
        {
           string[] split = s.Split('$');
            mIsTradeAvailable = (bool)TypeConverter.ConvertType(split[0], typeof(bool));
            mMarketTradeInfo.Deserialize(split[1]);
        }

        public override void SetTraderPosition()
        {
            // The trader sits at a fixed (10, 55) offset from the owner's offset position.
            mTraderSprite.SetPosition(mOwner.GetPositionWithOffset2() + new UnityEngine.Vector2(10,55));
        }
    }
}
