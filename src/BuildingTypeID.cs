/// <summary>
/// Building kinds. The numbers are the BUILDINGTYPEID values of the buildings config and the build
/// codes of Character.ActionType.CharacterAction (a build action cast to this enum names the
/// building it makes). Upgrades go to the next value, so every *_StateN chain is consecutive.
/// </summary>
public enum BuildingTypeID
{
	None = 0,
	NONE = None,

	House01_State1 = 1001,
	House01_State2,
	House01_State3,
	House01_State4,
	House02_State1 = 1005,
	House02_State2,
	House02_State3,
	House02_State4,
	House03_State1 = 1009,
	House03_State2,
	House03_State3,
	House03_State4,
	BigCavern = 1013,
	BuildSite = 1014,
	Quarry = 1015,
	Market = 1016,
	Golem_Dino_State1 = 1017,
	Golem_Dino_State2,
	Golem_Dino_State3,
	smoker = 1020,
	Embelish_Site = 1021,
	/// <summary>
	/// The embellishments are 1022 to 1027; EmbelishMin and EmbelishMax bound the range.
	/// </summary>
	Campfire = 1022,
	Statue = 1023,
	Crystal = 1024,
	Fountain = 1025,
	MusicalHorn = 1026,
	Gears = 1027,
	EmbelishMin = Campfire,
	EmbelishMax = Gears,
	Rock_Obstacle = 1030,

	Air_Ballon_State1 = 1101,
	Air_Ballon_State2,
	Air_Ballon_State3,
	Air_Ballon_State4,
	Catapult_State1 = 1111,
	Catapult_State2,
	Catapult_State3,
	Catapult_State4,
	Magnifying_Glass_State1 = 1121,
	Magnifying_Glass_State2,
	Magnifying_Glass_State3,
	Monolith_Scrap_State1 = 1131,
	Monolith_Scrap_State2,
	Monolith_Scrap_State3,
	Monolith_Scrap_State4,
	Parameteor_State1 = 1141,
	Parameteor_State2,
	Parameteor_State3,
	Parameteor_State4,
	Parameteor_State5,
	Stone_Boat_State1 = 1151,
	Stone_Boat_State2,
	Stone_Boat_State3,
	Stone_Boat_State4,
	Sundial_State1 = 1161,
	Sundial_State2,
	Sundial_State3,
	Windmill_State1 = 1171,
	Windmill_State2,
	Windmill_State3,

	Treasure = 2001,
	Treasure_Uncovered = 2002,
	Nomad_Obstacle = 3001,
	Bridge_Obstacle = 4001,
	Bridge_Repaired = 4002,
	Thief_Hideout_Monolith = 5001,
	Thief_Hideout_Urn = 5002,
	Crocodile_Obstacle = 7001,
	Port = 8001,
	Port_Deco = 8002,

	/// <summary>
	/// The eggs are built by the 9001-9004 actions; the fast and slow eggs are of unknown yield, so
	/// each has both names.
	/// </summary>
	FoodEgg = 9001,
	StoneEgg = 9002,
	FastEgg = 9003,
	SlowEgg = 9004,
	FastUnknownEgg = FastEgg,
	SlowUnknownEgg = SlowEgg,

	House04_State1 = 10013,
	House04_State2,
	House04_State3,
	House04_State4
}
