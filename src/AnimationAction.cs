/// <summary>
/// A character animation. CharacterAnimationBindingHelper binds each to a sprite animation name;
/// saves store it by value.
/// </summary>
public enum AnimationAction
{
	None,
	Generic_Idle,
	Generic_Walk,
	Generic_Run,
	Generic_EndDance,

	Worker_Construct,
	Worker_Upgrade,
	Worker_Repair,
	Worker_Destroy,
	Worker_DigQuarry,
	Worker_Idle_OnlyWorker,
	Worker_OpenTreasure,
	Worker_PlaceEgg,
	Worker_RemoveRock,
	Worker_RepairBridge,
	Worker_RepairEmbellish,
	Worker_Spit,

	Priest_ActivatePort,
	Priest_Collect,
	Priest_CollectEgg,
	Priest_ExchangePort,
	Priest_PayNomad,
	Priest_TradeMarket,

	Thief_Caught,
	Thief_Caught_FullMouth,
	Thief_NoLuck,
	Thief_Shake,
	Thief_Shake_FullMouth,
	Thief_Walk,
	Thief_Walk_FullMouth,
	Thief_Whistle,
	Thief_Whistle_FullMouth
}
