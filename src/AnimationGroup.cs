/// <summary>
/// Animation actions that share one sprite template in CharacterAnimationBindingHelper.
/// </summary>
public enum AnimationGroup
{
	Worker_Construct_Upgrade_Repair,
	Priest_ActivatePort_ExchangePort_TradeMarket,
	Thief_Idle_Whistle
}
