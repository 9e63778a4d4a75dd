/// <summary>
/// Declares only nested enums: no fields, methods or explicit values. Each member takes an implicit
/// int value that counts from 0 in the order written, so a member's name and its position are the
/// only data it carries. A name can be read back with ToString or matched with Enum.Parse, and
/// Enum.GetNames returns names in value order. The same int means different entries in different
/// enums, so an int is only meaningful together with its enum type. Many enums hold a single member
/// that shares the enum's own name.
/// </summary>
public class SpriteSheet
{
	/// <summary>
	/// The enum's one member has the enum's own name, written
	/// SpriteSheet.air_ballon_state1.air_ballon_state1. C# allows this because the member lives
	/// inside the enum's scope. Its value is 0, as in every one-member enum in this class, so
	/// casting to int cannot tell these enums apart; only the type carries which state is meant.
	/// </summary>
	public enum air_ballon_state1
	{
		air_ballon_state1	
	}
	
	/// <summary>
	/// This is a one-member enum with value 0, like the one above. special_building repeats the
	/// four air_ballon names as members of a single enum, where they take the values 0 to 3.
	/// </summary>
	public enum air_ballon_state2
	{
		air_ballon_state2	
	}
	
	public enum air_ballon_state3
	{
		air_ballon_state3	
	}
	
	public enum air_ballon_state4
	{
		air_ballon_state4	
	}
	
	/// <summary>
	/// There are twenty-three entries, so values run from 0 for c2_column_a to 22 for c2_water_c.
	/// Inserting a member anywhere but at the end shifts every later value by one, so an int taken
	/// earlier from a later member would then name a different entry.
	/// </summary>
	public enum background_cave
	{
		c2_column_a,
		c2_creeper_a,
		c2_creeper_b,
		c2_cristal_a,
		c2_cristal_b,
		c2_cristal_c,
		c2_cristal_d,
		c2_godrays_a,
		c2_godrays_b,
		c2_mush_a,
		c2_mush_b,
		c2_mush_c,
		c2_mush__d,
		c2_rock_a,
		c2_rock_d,
		c2_smite_a,
		c2_smite_c,
		c2_smite_d,
		c2_stite_a,
		c2_stite_b,
		c2_water_a,
		c2_water_b,
		c2_water_c
	}
	
	/// <summary>
	/// There are seven entries, valued 0 for c2_cliff_a to 6 for c2_cliff_g. Each of these names
	/// reappears with a _flip suffix in background_cave_flip at the same value.
	/// </summary>
	public enum background_cave2
	{
		c2_cliff_a,
		c2_cliff_b,
		c2_cliff_c,
		c2_cliff_d,
		c2_cliff_e,
		c2_cliff_f,
		c2_cliff_g	
	}
	
	/// <summary>
	/// The first seven entries match background_cave2 by value, 0 to 6. Then c2_column_a_flip is 7,
	/// c2_rock_a_flip is 8, c2_rock_d_flip is 9 and c2_smite_d_flip is 10, and their unflipped
	/// names sit in background_cave at other values. No code links a name here to its unflipped
	/// form.
	/// </summary>
	public enum background_cave_flip
	{
		c2_cliff_a_flip,
		c2_cliff_b_flip,
		c2_cliff_c_flip,
		c2_cliff_d_flip,
		c2_cliff_e_flip,
		c2_cliff_f_flip,
		c2_cliff_g_flip,
		c2_column_a_flip,
		c2_rock_a_flip,
		c2_rock_d_flip,
		c2_smite_d_flip	
	}
	
	/// <summary>
	/// There are thirty-five entries, 0 to 34. Values come only from position, so c0_grass_a is 17,
	/// c0_grass_a_j is 18 and c0_grass_b is 19.
	/// </summary>
	public enum background_generic
	{
		c0_animal_skin,
		c0_barrow,
		c0_basket_a,
		c0_fishing_rod,
		c0_flag_a,
		c0_flower_a,
		c0_flower_aa,
		c0_flower_b,
		c0_flower_c,
		c0_flower_cc,
		c0_flower_ccc,
		c0_flower_d,
		c0_flower_e,
		c0_flower_f,
		c0_flower_ff,
		c0_flower_g,
		c0_flower_h,
		c0_grass_a,
		c0_grass_a_j,
		c0_grass_b,
		c0_grass_c,
		c0_grass_d,
		c0_grass_e,
		c0_grass_f,
		c0_grass_g,
		c0_grass_h,
		c0_guidepost,
		c0_pottery_a,
		c0_pottery_b,
		c0_pottery_c,
		c0_pottery_d,
		c0_smallrocks_a,
		c0_smallrocks_b,
		c0_table,
		c0_weapons	
	}
	
	/// <summary>
	/// There are twenty-six entries, 0 to 25. No c4_cliff_e appears between c4_cliff_d at 5 and
	/// c4_cliff_f at 6, so the letter in a name does not give its value.
	/// </summary>
	public enum background_ice_age
	{
		c4_bush_a,
		c4_bush_b,
		c4_cliff_a,
		c4_cliff_b,
		c4_cliff_c,
		c4_cliff_d,
		c4_cliff_f,
		c4_cliff_g,
		c4_crack,
		c4_flower_a,
		c4_flower_g,
		c4_flower_h,
		c4_ground_a,
		c4_ground_b,
		c4_ground_c,
		c4_lake_a,
		c4_lake_b,
		c4_rock_a,
		c4_rock_b,
		c4_rock_c,
		c4_rock_e,
		c4_rock_f,
		c4_tree_a,
		c4_tree_b,
		c4_tree_c,
		c4_tree_d
	}
	
	/// <summary>
	/// There are forty-one entries, 0 to 40. The seven direction entries from c1_water_down to
	/// c1_water_vertical fill the values 34 to 40.
	/// </summary>
	public enum background_jungle
	{
		c1_border_a,
		c1_border_b,
		c1_border_c,
		c1_lake,
		c1_palm_a,
		c1_palm_b,
		c1_plant_a,
		c1_plant_b,
		c1_plant_c,
		c1_plant_d,
		c1_plant_e,
		c1_plant_f,
		c1_plant_g,
		c1_plant_h,
		c1_plant_i,
		c1_racine_a,
		c1_racine_b,
		c1_racine_c,
		c1_racine_d,
		c1_rock_a,
		c1_rock_b,
		c1_rock_c,
		c1_rock_d,
		c1_small_rock_a,
		c1_small_rock_b,
		c1_tree_a,
		c1_tree_b,
		c1_trunk_a,
		c1_trunk_b,
		c1_trunk_c,
		c1_water_a,
		c1_water_b,
		c1_water_c,
		c1_water_d,
		c1_water_down,
		c1_water_horizontal,
		c1_water_left,
		c1_water_oblique,
		c1_water_right,
		c1_water_up,
		c1_water_vertical
	}
	
	/// <summary>
	/// There are three entries, 0 to 2. c1_bigtree_a and background_jungle.c1_border_a are both 0,
	/// yet they are different entries.
	/// </summary>
	public enum background_jungle_2
	{
		c1_bigtree_a,
		c1_bigtree_b,
		c1_bigtree_c
	}
	
	/// <summary>
	/// There are twenty-six entries, 0 to 25. The cliffs skip e here as well: c3_cliff_d is 6 and
	/// c3_cliff_f is 7. c3_vulcan_d is last at 25.
	/// </summary>
	public enum background_volcano
	{
		c3_bush_a,
		c3_bush_b,
		c3_bush_c,
		c3_cliff_a,
		c3_cliff_b,
		c3_cliff_c,
		c3_cliff_d,
		c3_cliff_f,
		c3_cliff_g,
		c3_ground_a,
		c3_ground_b,
		c3_ground_c,
		c3_rock_a,
		c3_rock_b,
		c3_rock_c,
		c3_rock_d,
		c3_rock_e,
		c3_rock_f,
		c3_tree_a,
		c3_tree_b,
		c3_tree_c,
		c3_tree_d,
		c3_vulcan_a,
		c3_vulcan_b,
		c3_vulcan_c,
		c3_vulcan_d	
	}
	
	/// <summary>
	/// There are sixty-one entries, 0 to 60. Each house has four adjacent states, so houseN_stateK
	/// equals 23 + 4×(N−1) + (K−1). For example, house03_state2 is 23 + 8 + 1 = 32. The formula
	/// holds only while nothing is added before or between these entries. Egg suffixes are not
	/// values: fastegg_state0, state1, state11 and state12 are 12, 13, 14 and 15.
	/// </summary>
	public enum buildings
	{
		bigcavern_state1,
		bigcavern_state2,
		bigcavern_state3,
		black_monolith,
		bridge,
		bridge_broken,
		bridge_front,
		building_site,
		construction_pending,
		embelish_site,
		embelish_site_pending,
		fallencomet,
		fastegg_state0,
		fastegg_state1,
		fastegg_state11,
		fastegg_state12,
		foodegg_state0,
		foodegg_state1,
		foodegg_state11,
		foodegg_state12,
		foodegg_state2,
		foodegg_state3,
		harbour,
		house01_state1,
		house01_state2,
		house01_state3,
		house01_state4,
		house02_state1,
		house02_state2,
		house02_state3,
		house02_state4,
		house03_state1,
		house03_state2,
		house03_state3,
		house03_state4,
		house04_state1,
		house04_state2,
		house04_state3,
		house04_state4,
		icon_chickenleg_rack,
		icon_chickenleg_upgrade,
		market,
		nest,
		quarry,
		rockegg_state0,
		rockegg_state1,
		rockegg_state11,
		rockegg_state12,
		rockegg_state2,
		rockegg_state3,
		slowegg_state0,
		slowegg_state1,
		slowegg_state11,
		slowegg_state12,
		slowegg_state2,
		slowegg_state3,
		slowegg_state4,
		slowegg_state5,
		smoker,
		thief_hideout1,
		thief_hideout2
	}
	
	/// <summary>
	/// This is a one-member enum with value 0. The matching special_building.catapult_state1 is 4,
	/// so converting between the two by int does not work. Going by name does.
	/// </summary>
	public enum catapult_state1
	{
		catapult_state1	
	}
	
	public enum catapult_state2
	{
		catapult_state2	
	}
	
	public enum catapult_state3
	{
		catapult_state3	
	}
	
	public enum catapult_state4
	{
		catapult_state4	
	}
	
	/// <summary>
	/// The only member is croco, with value 0.
	/// </summary>
	public enum characters_croco
	{
		croco	
	}
	
	/// <summary>
	/// There are two entries, 0 and 1. sabertoothed_kittens_1 to _4 are spread across four enums:
	/// this one, characters_woman, characters_ostrich and characters_man. Their values there are 1,
	/// 1, 2 and 2.
	/// </summary>
	public enum characters_mamothman
	{
		mamothman,
		sabertoothed_kittens_1	
	}
	
	public enum characters_man
	{
		man,
		monkey,
		sabertoothed_kittens_4	
	}
	
	/// <summary>
	/// Here mamothman_2 is 0, ostrich is 1 and sabertoothed_kittens_3 is 2. mamothman_2 is a
	/// separate member from characters_mamothman.mamothman, and the two share no value link.
	/// </summary>
	public enum characters_ostrich
	{
		mamothman_2,
		ostrich,
		sabertoothed_kittens_3	
	}
	
	/// <summary>
	/// beartrap_plant is 0 and plant is 1.
	/// </summary>
	public enum characters_plant
	{
		beartrap_plant,
		plant	
	}
	
	public enum characters_quarry
	{
		pterodactyl_quarry	
	}
	
	public enum characters_triceratops
	{
		triceratops	
	}
	
	/// <summary>
	/// mamothwoman is 0, sabertoothed_kittens_2 is 1, triceratops_2 is 2 and woman is 3.
	/// triceratops_2 is unrelated by value to characters_triceratops.triceratops, which is 0.
	/// </summary>
	public enum characters_woman
	{
		mamothwoman,
		sabertoothed_kittens_2,
		triceratops_2,
		woman	
	}
	
	/// <summary>
	/// pterodactyl_bottom is 0 and pterodactyl_left is 1.
	/// </summary>
	public enum decors_anim_over_gui
	{
		pterodactyl_bottom,
		pterodactyl_left	
	}
	
	/// <summary>
	/// There are thirty entries, 0 to 29. bird_cry1 to bird_cry3 have no underscore before the
	/// digit, but bird_cry_4 and bird_cry_5 do. Enum.Parse matches names exactly and is
	/// case-sensitive by default, so a name string has to use the exact spelling.
	/// </summary>
	public enum decors_anim_under_building
	{
		bird_cry1,
		bird_cry2,
		bird_cry3,
		bird_cry_4,
		bird_cry_5,
		cavern_bird_cry_1,
		cavern_bird_cry_2,
		cavern_bird_cry_3,
		cavern_cry_2,
		cavern_frog,
		cavern_monkey,
		cavern_water_drop_v1,
		cavern_water_drop_v2,
		cavern_wind,
		dodo,
		env_cicadas,
		env_river,
		fennec,
		generic_cry_1,
		generic_cry_2,
		generic_cry_3,
		hippopotame,
		monkey_cry_1,
		stegosaurus,
		volcano_smoke01,
		waterdrop,
		waterfall_loop,
		wave,
		waves,
		wind	
	}
	
	/// <summary>
	/// There are four entries, 0 to 3.
	/// </summary>
	public enum effects
	{
		halo,
		halo_special,
		kitten_disapear,
		plesiosaur	
	}
	
	/// <summary>
	/// There are three entries, 0 to 2.
	/// </summary>
	public enum effects_over_building
	{
		add_meat,
		construction_complete,
		construction_smoke	
	}
	
	/// <summary>
	/// There are six entries, 0 to 5. gui has a button_buildings_&lt;name&gt;_normal member for
	/// each of these six names. The two enums are linked by name only: campfire is 0 here, while
	/// gui.button_buildings_campfire_normal is 12.
	/// </summary>
	public enum embellish
	{
		campfire,
		crystal,
		fountain,
		gears,
		musical_horn,
		statue	
	}
	
	/// <summary>
	/// This is a one-member enum with value 0. The golem_dino states are 8 to 10 in
	/// special_building.
	/// </summary>
	public enum golem_dino_state1
	{
		golem_dino_state1	
	}
	
	public enum golem_dino_state2
	{
		golem_dino_state2	
	}
	
	public enum golem_dino_state3
	{
		golem_dino_state3	
	}
	
	/// <summary>
	/// There are one hundred fifty-two entries, 0 to 151, and missing_asset is 82. For buttons,
	/// only the _normal state sits here; the _disable and _down states are in gui2. For example,
	/// button_cancel_normal is 28 here, while button_cancel_disable and button_cancel_down are 42
	/// and 43 in gui2.
	/// </summary>
	public enum gui
	{
		bar_bottom_left,
		bar_bottom_right,
		bar_egg,
		bar_left_time,
		bar_top_left,
		bar_top_menu,
		bar_top_right,
		button_add_steak_normal,
		button_bear_trap_normal,
		button_black_monolith_normal,
		button_bridge_normal,
		button_buildingsite_normal,
		button_buildings_campfire_normal,
		button_buildings_category_normal,
		button_buildings_crystal_normal,
		button_buildings_egg_normal,
		button_buildings_fastegg_normal,
		button_buildings_foodegg_normal,
		button_buildings_fountain_normal,
		button_buildings_gears_normal,
		button_buildings_harbour_normal,
		button_buildings_market_normal,
		button_buildings_musical_horn_normal,
		button_buildings_quarry_normal,
		button_buildings_rockegg_normal,
		button_buildings_slowegg_normal,
		button_buildings_smoker_normal,
		button_buildings_statue_normal,
		button_cancel_normal,
		button_carnivorous_normal,
		button_crocodile_normal,
		button_embelish_site_normal,
		button_fallen_comet_normal,
		button_go_parent_normal,
		button_house01_normal,
		button_house02_normal,
		button_house03_normal,
		button_house04_normal,
		button_houses_category_normal,
		button_house_broken_normal,
		button_locked,
		button_mamoth_brown_normal,
		button_mamoth_white_normal,
		button_man_normal,
		button_market_normal,
		button_open_egg_normal,
		button_ostrich_normal,
		button_quarry01_normal,
		button_quarry02_normal,
		button_quarry03_normal,
		button_repair_embellishment_normal,
		button_triceratops_normal,
		button_upgrade_mamoth_normal,
		button_upgrade_normal,
		button_upgrade_trice_ostrish_normal,
		button_woman_normal,
		chickenleg_text,
		icon_amber,
		icon_button_moins_normal,
		icon_button_plus_normal,
		icon_hammer_worker_count_off,
		icon_hammer_worker_count_on,
		icon_objectif_off,
		icon_objectif_on,
		icon_tooltip_brown_mammoth_normal,
		icon_tooltip_fast_egg_normal,
		icon_tooltip_food_egg_normal,
		icon_tooltip_man_normal,
		icon_tooltip_moins_normal,
		icon_tooltip_ostrich_normal,
		icon_tooltip_plus_normal,
		icon_tooltip_slow_egg_normal,
		icon_tooltip_steak_normal,
		icon_tooltip_stone_egg_normal,
		icon_tooltip_stone_normal,
		icon_tooltip_triceratop_normal,
		icon_tooltip_upgrade_mamoth_normal,
		icon_tooltip_upgrade_trice_ostrish_normal,
		icon_tooltip_white_mammoth_normal,
		icon_tooltip_woman_normal,
		icon_unsued_1,
		icon_unsued_2,
		missing_asset,
		preview_bear_trap,
		preview_bigcavern,
		preview_black_monolith,
		preview_bridge,
		preview_buildingsite,
		preview_buildings_air_ballon,
		preview_buildings_campfire,
		preview_buildings_catapult,
		preview_buildings_crystal,
		preview_buildings_egg,
		preview_buildings_fastegg,
		preview_buildings_foodegg,
		preview_buildings_fountain,
		preview_buildings_gears,
		preview_buildings_golem_dino,
		preview_buildings_harbour,
		preview_buildings_magnifying_glass,
		preview_buildings_market,
		preview_buildings_musical_horn,
		preview_buildings_parameteor,
		preview_buildings_quarry,
		preview_buildings_rockegg,
		preview_buildings_slowegg,
		preview_buildings_smoker,
		preview_buildings_statue,
		preview_buildings_stone_boat,
		preview_buildings_sundial,
		preview_buildings_windmill,
		preview_carnivorous,
		preview_crocodile,
		preview_embelish_site,
		preview_fallen_comet,
		sound,
		time_bar_countdown_back,
		time_bar_countdown_front,
		time_bar_countdown_frozen,
		time_bar_countdown_loadingbar,
		time_bar_countdown_warning,
		time_bar_fastegg_back,
		time_bar_fastegg_front,
		time_bar_fastegg_loadingbar,
		time_bar_foodegg_back,
		time_bar_foodegg_front,
		time_bar_foodegg_loadingbar,
		time_bar_foodegg_mature,
		time_bar_large_back,
		time_bar_large_front,
		time_bar_large_loadingbar,
		time_bar_medium_green_back,
		time_bar_medium_green_front,
		time_bar_medium_green_loadingbar,
		time_bar_medium_yellow_back,
		time_bar_medium_yellow_front,
		time_bar_medium_yellow_loadingbar,
		time_bar_slowegg_back,
		time_bar_slowegg_front,
		time_bar_slowegg_loadingbar,
		tooltip,
		tooltip_separate,
		top_icon_brown_mamoth,
		top_icon_civilization,
		top_icon_egg,
		top_icon_man,
		top_icon_ostrish,
		top_icon_rock,
		top_icon_steak,
		top_icon_triceratops,
		top_icon_white_mamoth,
		top_icon_woman	
	}
	
	/// <summary>
	/// There are one hundred sixty-four entries, 0 to 163. Each button's _disable entry sits
	/// directly before its _down entry, so the pair is adjacent. button_menu, button_menu_down and
	/// button_menu_rollover are 74, 75 and 76. preview_house01 to 04 are 160 to 163, while the
	/// other preview entries are in gui.
	/// </summary>
	public enum gui2
	{
		button_add_steak_disable,
		button_add_steak_down,
		button_bear_trap_disable,
		button_bear_trap_down,
		button_black_monolith_disable,
		button_black_monolith_down,
		button_bridge_disable,
		button_bridge_down,
		button_buildingsite_disable,
		button_buildingsite_down,
		button_buildings_campfire_disable,
		button_buildings_campfire_down,
		button_buildings_category_disable,
		button_buildings_category_down,
		button_buildings_crystal_disable,
		button_buildings_crystal_down,
		button_buildings_egg_disable,
		button_buildings_egg_down,
		button_buildings_fastegg_disable,
		button_buildings_fastegg_down,
		button_buildings_foodegg_disable,
		button_buildings_foodegg_down,
		button_buildings_fountain_disable,
		button_buildings_fountain_down,
		button_buildings_gears_disable,
		button_buildings_gears_down,
		button_buildings_harbour_disable,
		button_buildings_harbour_down,
		button_buildings_market_disable,
		button_buildings_market_down,
		button_buildings_musical_horn_disable,
		button_buildings_musical_horn_down,
		button_buildings_quarry_disable,
		button_buildings_quarry_down,
		button_buildings_rockegg_disable,
		button_buildings_rockegg_down,
		button_buildings_slowegg_disable,
		button_buildings_slowegg_down,
		button_buildings_smoker_disable,
		button_buildings_smoker_down,
		button_buildings_statue_disable,
		button_buildings_statue_down,
		button_cancel_disable,
		button_cancel_down,
		button_carnivorous_disable,
		button_carnivorous_down,
		button_crocodile_disable,
		button_crocodile_down,
		button_embelish_site_disable,
		button_embelish_site_down,
		button_fallen_comet_disable,
		button_fallen_comet_down,
		button_go_parent_disable,
		button_go_parent_down,
		button_house01_disable,
		button_house01_down,
		button_house02_disable,
		button_house02_down,
		button_house03_disable,
		button_house03_down,
		button_house04_disable,
		button_house04_down,
		button_houses_category_disable,
		button_houses_category_down,
		button_house_broken_disable,
		button_house_broken_down,
		button_mamoth_brown_disable,
		button_mamoth_brown_down,
		button_mamoth_white_disable,
		button_mamoth_white_down,
		button_man_disable,
		button_man_down,
		button_market_disable,
		button_market_down,
		button_menu,
		button_menu_down,
		button_menu_rollover,
		button_open_egg_disable,
		button_open_egg_down,
		button_ostrich_disable,
		button_ostrich_down,
		button_quarry01_disable,
		button_quarry01_down,
		button_quarry02_disable,
		button_quarry02_down,
		button_quarry03_disable,
		button_quarry03_down,
		button_repair_embellishment_disable,
		button_repair_embellishment_down,
		button_triceratops_disable,
		button_triceratops_down,
		button_upgrade_disable,
		button_upgrade_down,
		button_upgrade_mamoth_disable,
		button_upgrade_mamoth_down,
		button_upgrade_trice_ostrish_disable,
		button_upgrade_trice_ostrish_down,
		button_woman_disable,
		button_woman_down,
		glow_text,
		icon_big_broken_house,
		icon_big_carnivorous_plant_eating,
		icon_big_comet_broken,
		icon_big_construction,
		icon_big_create_brown_mamoth,
		icon_big_create_man,
		icon_big_create_ostrish,
		icon_big_create_trice,
		icon_big_create_white_mamoth,
		icon_big_create_woman,
		icon_big_croco_splashing,
		icon_big_deal,
		icon_big_egg_ready,
		icon_big_harbour_activation,
		icon_big_load_bear_trap,
		icon_big_load_egg,
		icon_big_quarry01,
		icon_big_quarry02,
		icon_big_quarry03,
		icon_big_rent_loading,
		icon_big_steak_smoker,
		icon_big_upgrade,
		icon_big_upgrade_mamoth,
		icon_big_upgrade_trice_ostrish,
		icon_button_moins_disable,
		icon_button_moins_down,
		icon_button_plus_disable,
		icon_button_plus_down,
		icon_tooltip_brown_mammoth_disable,
		icon_tooltip_brown_mammoth_down,
		icon_tooltip_fast_egg_disable,
		icon_tooltip_fast_egg_down,
		icon_tooltip_food_egg_disable,
		icon_tooltip_food_egg_down,
		icon_tooltip_man_disable,
		icon_tooltip_man_down,
		icon_tooltip_moins_disable,
		icon_tooltip_moins_down,
		icon_tooltip_ostrich_disable,
		icon_tooltip_ostrich_down,
		icon_tooltip_plus_disable,
		icon_tooltip_plus_down,
		icon_tooltip_slow_egg_disable,
		icon_tooltip_slow_egg_down,
		icon_tooltip_steak_disable,
		icon_tooltip_steak_down,
		icon_tooltip_stone_disable,
		icon_tooltip_stone_down,
		icon_tooltip_stone_egg_disable,
		icon_tooltip_stone_egg_down,
		icon_tooltip_triceratop_disable,
		icon_tooltip_triceratop_down,
		icon_tooltip_upgrade_mamoth_disable,
		icon_tooltip_upgrade_mamoth_down,
		icon_tooltip_upgrade_trice_ostrish_disable,
		icon_tooltip_upgrade_trice_ostrish_down,
		icon_tooltip_white_mammoth_disable,
		icon_tooltip_white_mammoth_down,
		icon_tooltip_woman_disable,
		icon_tooltip_woman_down,
		preview_house01,
		preview_house02,
		preview_house03,
		preview_house04
	}
	
	/// <summary>
	/// There are eight entries in adjacent pairs. Each selected entry is 2k and its unselected
	/// partner is 2k+1: amber is 0 and 1, broken 2 and 3, cinematic 4 and 5, done 6 and 7. This
	/// holds only while the pairs keep this order.
	/// </summary>
	public enum gui_icon_worldmap
	{
		icon_map_amber_selected,
		icon_map_amber_unselected,
		icon_map_broken_selected,
		icon_map_broken_unselected,
		icon_map_cinematic_selected,
		icon_map_cinematic_unselected,
		icon_map_done_selected,
		icon_map_done_unselected	
	}
	
	/// <summary>
	/// There are fifty-four entries, 0 to 53. The ten icon_count entries fill 0 to 9.
	/// </summary>
	public enum gui_ingame
	{
		icon_count_brown_mamoth,
		icon_count_egg,
		icon_count_man,
		icon_count_ostrish,
		icon_count_rock,
		icon_count_steak,
		icon_count_stolen_steak,
		icon_count_trice,
		icon_count_white_mamoth,
		icon_count_woman,
		icon_egg_nothing,
		icon_egg_rotten,
		icon_egg_timebar_grow,
		icon_egg_timebar_start_up,
		icon_egg_time_bar_rotten,
		icon_embelishment_broken,
		icon_hourglass,
		icon_inaccessible,
		icon_mini_carnivorous_plant_eating,
		icon_mini_comet_broken,
		icon_mini_construction,
		icon_mini_create_brown_mamoth,
		icon_mini_create_man,
		icon_mini_create_ostrish,
		icon_mini_create_trice,
		icon_mini_create_white_mamoth,
		icon_mini_create_woman,
		icon_mini_crocodile_splashed,
		icon_mini_deal,
		icon_mini_egg_ready,
		icon_mini_harbour_activation,
		icon_mini_house_broken,
		icon_mini_load_bear_trap,
		icon_mini_load_egg,
		icon_mini_quarry01,
		icon_mini_quarry02,
		icon_mini_quarry03,
		icon_mini_steack_loading,
		icon_mini_steack_rent_ready,
		icon_mini_steak_smoker,
		icon_mini_steak_stolen,
		icon_mini_upgrade,
		icon_mini_upgrade_mamoth,
		icon_mini_upgrade_trice_ostrish,
		icon_rent,
		icon_upgrade_mamoth,
		icon_upgrade_trice_ostrish,
		time_bar_little_green_back,
		time_bar_little_green_front,
		time_bar_little_green_loadingbar,
		time_bar_little_red_loadingbar,
		time_bar_little_yellow_back,
		time_bar_little_yellow_front,
		time_bar_little_yellow_loadingbar
	}
	
	/// <summary>
	/// The only member has value 0.
	/// </summary>
	public enum gui_loading
	{
		icon_hourglass_loading	
	}
	
	/// <summary>
	/// There are twenty-six entries, 0 to 25. Unlike gui and gui2, each button's states all sit in
	/// this one enum: button_main_big disable, down, normal and rollover are 4 to 7.
	/// button_main_delete has no disable entry, so its three states are 9 to 11.
	/// </summary>
	public enum gui_mainmenu
	{
		button_buy_disable,
		button_buy_down,
		button_buy_normal,
		button_buy_rollover,
		button_main_big_disable,
		button_main_big_down,
		button_main_big_normal,
		button_main_big_rollover,
		button_main_counter,
		button_main_delete_down,
		button_main_delete_normal,
		button_main_delete_rollover,
		button_main_medium_disable,
		button_main_medium_down,
		button_main_medium_normal,
		button_main_medium_rollover,
		button_main_small_disable,
		button_main_small_down,
		button_main_small_normal,
		button_main_small_rollover,
		button_more_games_down,
		button_more_games_normal,
		checkbox_off,
		checkbox_on,
		isplash_ipad_silver,
		pub_pr2	
	}
	
	/// <summary>
	/// amber is 0 and stone_without_amber is 1.
	/// </summary>
	public enum gui_overtext
	{
		amber,
		stone_without_amber	
	}
	
	/// <summary>
	/// The four button_pause states are 0 to 3, and filter_pause is 4.
	/// </summary>
	public enum gui_pause_menu
	{
		button_pause_disable,
		button_pause_down,
		button_pause_normal,
		button_pause_rollover,
		filter_pause	
	}
	
	/// <summary>
	/// There are twenty-six entries, 0 to 25. tuto1_kitten is 10 and tuto1_kitten_01 to _04 are 11
	/// to 14. tuto1_numberN equals 20 + N, so tuto1_number2 is 22, but only while the order holds.
	/// </summary>
	public enum gui_tuto1_ontop
	{
		button_market_rollover,
		button_simple_rollover,
		tuto1_arrow_double,
		tuto1_arrow_down,
		tuto1_arrow_up,
		tuto1_arrow_up_right,
		tuto1_broken,
		tuto1_civ,
		tuto1_hand,
		tuto1_ipod,
		tuto1_kitten,
		tuto1_kitten_01,
		tuto1_kitten_02,
		tuto1_kitten_03,
		tuto1_kitten_04,
		tuto1_mamoth,
		tuto1_mouse_pointeur_black,
		tuto1_mouse_pointeur_white,
		tuto1_nork_01,
		tuto1_nork_02,
		tuto1_number0,
		tuto1_number1,
		tuto1_number2,
		tuto1_steack,
		tuto1_stone,
		tuto1_trice	
	}
	
	/// <summary>
	/// There are twelve entries, 0 to 11. The continue button's four states are 1 to 4 and the skip
	/// button's are 5 to 8.
	/// </summary>
	public enum gui_tuto2
	{
		tuto2_bottom,
		tuto2_button_continue_disable,
		tuto2_button_continue_down,
		tuto2_button_continue_normal,
		tuto2_button_continue_rollover,
		tuto2_button_skip_disable,
		tuto2_button_skip_down,
		tuto2_button_skip_normal,
		tuto2_button_skip_rollover,
		tuto2_middle,
		tuto2_top_hattie,
		tuto2_top_senmout	
	}
	
	/// <summary>
	/// tuto1_selection_big is 0 and tuto1_selection_small is 1.
	/// </summary>
	public enum gui_under_building
	{
		tuto1_selection_big,
		tuto1_selection_small	
	}
	
	/// <summary>
	/// There are seven entries, 0 to 6.
	/// </summary>
	public enum gui_worldmap
	{
		bar_map_amber_box,
		bar_map_bottom,
		bar_map_bottom_02,
		bar_map_cinematic_box,
		bar_map_left_arrow,
		bar_map_noamber_box,
		bar_map_right_arrow	
	}
	
	/// <summary>
	/// This is a one-member enum with value 0. The magnifying_glass states are 11 to 13 in
	/// special_building.
	/// </summary>
	public enum magnifying_glass_state1
	{
		magnifying_glass_state1	
	}
	
	public enum magnifying_glass_state2
	{
		magnifying_glass_state2	
	}
	
	public enum magnifying_glass_state3
	{
		magnifying_glass_state3	
	}
	
	/// <summary>
	/// There are four entries, 0 to 3. animal_skin here is unrelated to
	/// background_generic.c0_animal_skin.
	/// </summary>
	public enum main_menu
	{
		animal_skin,
		cave_left,
		profil_box,
		rock_big	
	}
	
	/// <summary>
	/// The only member is cave_right, with value 0.
	/// </summary>
	public enum main_menu_2
	{
		cave_right	
	}
	
	/// <summary>
	/// There are thirty-six entries, 0 to 35. The four cat entries are 0 to 3. hapou, hattie,
	/// senmout and touti then each have eight entries in the same order, starting at 4, 12, 20 and
	/// 28. Within each group of eight, open is at offset 6, so senmout_open is 20 + 6 = 26.
	/// </summary>
	public enum main_menu_perso
	{
		cat_anim,
		cat_eyes_bg,
		cat_left_eye,
		cat_right_eye,
		hapou_anim,
		hapou_body,
		hapou_closed,
		hapou_eyes_bg,
		hapou_intermediate,
		hapou_left_eye,
		hapou_open,
		hapou_right_eye,
		hattie_anim,
		hattie_body,
		hattie_closed,
		hattie_eyes_bg,
		hattie_intermediate,
		hattie_left_eye,
		hattie_open,
		hattie_right_eye,
		senmout_anim,
		senmout_body,
		senmout_closed,
		senmout_eyes_bg,
		senmout_intermediate,
		senmout_left_eye,
		senmout_open,
		senmout_right_eye,
		touti_anim,
		touti_body,
		touti_closed,
		touti_eyes_bg,
		touti_intermediate,
		touti_left_eye,
		touti_open,
		touti_right_eye	
	}
	
	/// <summary>
	/// There are eighteen entries, 0 to 17. The number in a name is not its value: assets_state11
	/// is 0 and assets_state5 is 10.
	/// </summary>
	public enum metagoal_1
	{
		assets_state11,
		assets_state14,
		assets_state21,
		assets_state26,
		assets_state30,
		assets_state31,
		assets_state32,
		assets_state35,
		assets_state37,
		assets_state41,
		assets_state5,
		assets_state53,
		assets_state55,
		assets_state56,
		assets_state58,
		assets_state59,
		assets_state6,
		assets_state8	
	}
	
	/// <summary>
	/// There are twenty entries, 0 to 19, from assets_state1 to assets_state9. Across the three
	/// metagoal enums, each suffix from 1 to 41 and from 50 to 59 occurs exactly once, and 42 to 49
	/// occur in none. A suffix therefore belongs to exactly one of these enums.
	/// </summary>
	public enum metagoal_2
	{
		assets_state1,
		assets_state13,
		assets_state15,
		assets_state16,
		assets_state17,
		assets_state19,
		assets_state2,
		assets_state20,
		assets_state23,
		assets_state24,
		assets_state29,
		assets_state3,
		assets_state36,
		assets_state38,
		assets_state39,
		assets_state4,
		assets_state50,
		assets_state51,
		assets_state52,
		assets_state9
	}
	
	/// <summary>
	/// There are thirteen entries, 0 to 12, and assets_state7 is last at 12.
	/// </summary>
	public enum metagoal_3
	{
		assets_state10,
		assets_state12,
		assets_state18,
		assets_state22,
		assets_state25,
		assets_state27,
		assets_state28,
		assets_state33,
		assets_state34,
		assets_state40,
		assets_state54,
		assets_state57,
		assets_state7	
	}
	
	/// <summary>
	/// This is a one-member enum with value 0. The monolith_scrap states are 14 to 17 in
	/// special_building.
	/// </summary>
	public enum monolith_scrap_state1
	{
		monolith_scrap_state1	
	}
	
	public enum monolith_scrap_state2
	{
		monolith_scrap_state2	
	}
	
	public enum monolith_scrap_state3
	{
		monolith_scrap_state3	
	}
	
	public enum monolith_scrap_state4
	{
		monolith_scrap_state4	
	}
	
	/// <summary>
	/// This is a one-member enum with value 0. The five parameteor states are 18 to 22 in
	/// special_building.
	/// </summary>
	public enum parameteor_state1
	{
		parameteor_state1	
	}
	
	public enum parameteor_state2
	{
		parameteor_state2	
	}
	
	public enum parameteor_state3
	{
		parameteor_state3	
	}
	
	public enum parameteor_state4
	{
		parameteor_state4	
	}
	
	public enum parameteor_state5
	{
		parameteor_state5	
	}
	
	/// <summary>
	/// There are thirty-three entries, 0 to 32. Each name here is also the name of a one-member
	/// enum in this class, but the values differ: windmill_state3 is 32 here and 0 in its own enum.
	/// Only air_ballon_state1 is 0 in both. Converting between them has to go by name, through
	/// ToString and Enum.Parse, not by casting the int.
	/// </summary>
	public enum special_building
	{
		air_ballon_state1,
		air_ballon_state2,
		air_ballon_state3,
		air_ballon_state4,
		catapult_state1,
		catapult_state2,
		catapult_state3,
		catapult_state4,
		golem_dino_state1,
		golem_dino_state2,
		golem_dino_state3,
		magnifying_glass_state1,
		magnifying_glass_state2,
		magnifying_glass_state3,
		monolith_scrap_state1,
		monolith_scrap_state2,
		monolith_scrap_state3,
		monolith_scrap_state4,
		parameteor_state1,
		parameteor_state2,
		parameteor_state3,
		parameteor_state4,
		parameteor_state5,
		stone_boat_state1,
		stone_boat_state2,
		stone_boat_state3,
		stone_boat_state4,
		sundial_state1,
		sundial_state2,
		sundial_state3,
		windmill_state1,
		windmill_state2,
		windmill_state3	
	}
	
	/// <summary>
	/// This is a one-member enum with value 0. The stone_boat states are 23 to 26 in
	/// special_building.
	/// </summary>
	public enum stone_boat_state1
	{
		stone_boat_state1	
	}
	
	public enum stone_boat_state2
	{
		stone_boat_state2	
	}
	
	public enum stone_boat_state3
	{
		stone_boat_state3	
	}
	
	public enum stone_boat_state4
	{
		stone_boat_state4	
	}
	
	/// <summary>
	/// This is a one-member enum with value 0. The sundial states are 27 to 29 in special_building.
	/// </summary>
	public enum sundial_state1
	{
		sundial_state1	
	}
	
	public enum sundial_state2
	{
		sundial_state2	
	}
	
	public enum sundial_state3
	{
		sundial_state3	
	}
	
	/// <summary>
	/// This is a one-member enum with value 0. The windmill states are 30 to 32 in
	/// special_building, the last three values there.
	/// </summary>
	public enum windmill_state1
	{
		windmill_state1	
	}
	
	public enum windmill_state2
	{
		windmill_state2	
	}
	
	public enum windmill_state3
	{
		windmill_state3	
	}
	
	
}
