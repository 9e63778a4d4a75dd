/*
 * Maps sprite names to sprite definitions read from text configs, and creates Sprite objects from
 * those definitions. Init loads Configs/SpriteSetList, where each section describes one sprite
 * manager. That manager's own config asset is then parsed into SPRITE sections, which hold nested
 * animation and frame sections, and SETTINGS sections. All parsed sprites go into one name-keyed
 * table shared by every manager, and the InstanciateSprite and InstanciateAnimatedSprite entry
 * points look names up in it, running Init on first use. The typed overloads turn a SpriteSheet
 * enum value into its name and forward to the string versions. Clear destroys the Unity objects
 * behind the managers, while ResetSpriteSet forgets the loaded tables so the next call reloads
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


public static class SpriteSet {

// Begin Texture
public static Sprite InstanciateSprite(SpriteSheet.air_ballon_state1 sprite) {
	// Every typed overload works the same way: the enum value's ToString() gives its member name,
	// and only that name is looked up. The enum type decides which overload compiles but plays no
	// part in the lookup, so equal member names in two SpriteSheet enums reach the same entry of
	// the shared table. A value with no named member becomes its digits, is not found, and the
	// call logs and returns null.
	return InstanciateSprite(sprite.ToString());
}

/// <summary>
/// Animated form of the overload above. The string version it forwards to also attaches a
/// UVAnimation for every animation the sprite defines.
/// </summary>
public static Sprite InstanciateAnimatedSprite(SpriteSheet.air_ballon_state1 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

/// <summary>
/// Overloads without the bool pass false for useZManager, and this form lets the caller choose. The
/// flag is written onto the shared SpriteInfo before creation, so it stays set there until the next
/// instantiation of the same name overwrites it.
/// </summary>
public static Sprite InstanciateSprite(SpriteSheet.air_ballon_state1 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

/// <summary>
/// Same as the two-argument InstanciateSprite form above, with the animations added afterwards.
/// </summary>
public static Sprite InstanciateAnimatedSprite(SpriteSheet.air_ballon_state1 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

/// <summary>
/// The four-overload pattern repeats for each SpriteSheet enum down to windmill_state3. Numbered
/// states such as state1 and state2 are separate enum types, each with its own four overloads.
/// </summary>
public static Sprite InstanciateSprite(SpriteSheet.air_ballon_state2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.air_ballon_state2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.air_ballon_state2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.air_ballon_state2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.air_ballon_state3 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.air_ballon_state3 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.air_ballon_state3 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.air_ballon_state3 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.air_ballon_state4 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.air_ballon_state4 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.air_ballon_state4 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.air_ballon_state4 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

/// <summary>
/// The non-animated forms return the sprite without any UVAnimation objects attached. Use the
/// Animated variants when the entry's animations are needed on the instance.
/// </summary>
public static Sprite InstanciateSprite(SpriteSheet.background_cave sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_cave sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.background_cave sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_cave sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.background_cave2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_cave2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.background_cave2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_cave2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.background_cave_flip sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_cave_flip sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.background_cave_flip sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_cave_flip sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.background_generic sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_generic sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.background_generic sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_generic sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.background_ice_age sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_ice_age sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.background_ice_age sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_ice_age sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.background_jungle sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_jungle sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.background_jungle sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_jungle sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.background_jungle_2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_jungle_2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.background_jungle_2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_jungle_2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.background_volcano sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_volcano sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.background_volcano sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.background_volcano sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.buildings sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.buildings sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.buildings sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.buildings sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.catapult_state1 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.catapult_state1 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.catapult_state1 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.catapult_state1 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.catapult_state2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.catapult_state2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.catapult_state2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.catapult_state2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.catapult_state3 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.catapult_state3 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.catapult_state3 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.catapult_state3 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.catapult_state4 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.catapult_state4 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.catapult_state4 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.catapult_state4 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

/// <summary>
/// A null return means the member name was not in the loaded table, for example because the config
/// asset of its set was missing and that set registered no sprites. The cause shows only in the
/// Debug.Log output.
/// </summary>
public static Sprite InstanciateSprite(SpriteSheet.characters_croco sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_croco sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.characters_croco sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_croco sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.characters_mamothman sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_mamothman sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.characters_mamothman sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_mamothman sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.characters_man sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_man sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.characters_man sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_man sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.characters_ostrich sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_ostrich sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.characters_ostrich sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_ostrich sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.characters_plant sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_plant sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.characters_plant sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_plant sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.characters_quarry sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_quarry sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.characters_quarry sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_quarry sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.characters_triceratops sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_triceratops sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.characters_triceratops sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_triceratops sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.characters_woman sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_woman sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.characters_woman sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.characters_woman sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.decors_anim_over_gui sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.decors_anim_over_gui sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.decors_anim_over_gui sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.decors_anim_over_gui sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.decors_anim_under_building sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.decors_anim_under_building sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.decors_anim_under_building sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.decors_anim_under_building sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.effects sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.effects sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.effects sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.effects sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.effects_over_building sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.effects_over_building sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.effects_over_building sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.effects_over_building sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.embellish sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.embellish sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.embellish sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.embellish sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.golem_dino_state1 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.golem_dino_state1 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.golem_dino_state1 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.golem_dino_state1 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.golem_dino_state2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.golem_dino_state2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.golem_dino_state2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.golem_dino_state2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.golem_dino_state3 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.golem_dino_state3 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.golem_dino_state3 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.golem_dino_state3 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

/// <summary>
/// Calling any overload before Init is fine, because the string form it reaches loads the configs
/// on first use.
/// </summary>
public static Sprite InstanciateSprite(SpriteSheet.gui sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui_icon_worldmap sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_icon_worldmap sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui_icon_worldmap sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_icon_worldmap sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui_ingame sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_ingame sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui_ingame sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_ingame sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui_loading sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_loading sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui_loading sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_loading sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui_mainmenu sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_mainmenu sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui_mainmenu sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_mainmenu sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui_overtext sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_overtext sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui_overtext sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_overtext sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui_pause_menu sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_pause_menu sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui_pause_menu sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_pause_menu sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui_tuto1_ontop sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_tuto1_ontop sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui_tuto1_ontop sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_tuto1_ontop sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui_tuto2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_tuto2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui_tuto2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_tuto2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui_under_building sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_under_building sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui_under_building sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_under_building sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.gui_worldmap sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_worldmap sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.gui_worldmap sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.gui_worldmap sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.magnifying_glass_state1 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.magnifying_glass_state1 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.magnifying_glass_state1 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.magnifying_glass_state1 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.magnifying_glass_state2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.magnifying_glass_state2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.magnifying_glass_state2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.magnifying_glass_state2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.magnifying_glass_state3 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.magnifying_glass_state3 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.magnifying_glass_state3 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.magnifying_glass_state3 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.main_menu sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.main_menu sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.main_menu sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.main_menu sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.main_menu_2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.main_menu_2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.main_menu_2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.main_menu_2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.main_menu_perso sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.main_menu_perso sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.main_menu_perso sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.main_menu_perso sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.metagoal_1 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.metagoal_1 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.metagoal_1 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.metagoal_1 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.metagoal_2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.metagoal_2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.metagoal_2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.metagoal_2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.metagoal_3 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.metagoal_3 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.metagoal_3 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.metagoal_3 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

/// <summary>
/// SpriteSet itself keeps no per-name cache of created sprites. Every call goes through to the
/// owning manager, and repeated calls for one name share one SpriteInfo.
/// </summary>
public static Sprite InstanciateSprite(SpriteSheet.monolith_scrap_state1 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.monolith_scrap_state1 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.monolith_scrap_state1 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.monolith_scrap_state1 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.monolith_scrap_state2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.monolith_scrap_state2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.monolith_scrap_state2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.monolith_scrap_state2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.monolith_scrap_state3 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.monolith_scrap_state3 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.monolith_scrap_state3 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.monolith_scrap_state3 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.monolith_scrap_state4 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.monolith_scrap_state4 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.monolith_scrap_state4 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.monolith_scrap_state4 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.parameteor_state1 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.parameteor_state1 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.parameteor_state1 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.parameteor_state1 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.parameteor_state2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.parameteor_state2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.parameteor_state2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.parameteor_state2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.parameteor_state3 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.parameteor_state3 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.parameteor_state3 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.parameteor_state3 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.parameteor_state4 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.parameteor_state4 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.parameteor_state4 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.parameteor_state4 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.parameteor_state5 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.parameteor_state5 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.parameteor_state5 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.parameteor_state5 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

/// <summary>
/// With useZManager true, the flag also remains on the shared SpriteInfo afterwards. A later
/// one-argument call for the same name sets it back to false.
/// </summary>
public static Sprite InstanciateSprite(SpriteSheet.special_building sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.special_building sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.special_building sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.special_building sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.stone_boat_state1 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.stone_boat_state1 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.stone_boat_state1 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.stone_boat_state1 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.stone_boat_state2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.stone_boat_state2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.stone_boat_state2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.stone_boat_state2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.stone_boat_state3 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.stone_boat_state3 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.stone_boat_state3 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.stone_boat_state3 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.stone_boat_state4 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.stone_boat_state4 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.stone_boat_state4 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.stone_boat_state4 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.sundial_state1 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.sundial_state1 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.sundial_state1 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.sundial_state1 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.sundial_state2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.sundial_state2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.sundial_state2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.sundial_state2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.sundial_state3 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.sundial_state3 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.sundial_state3 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.sundial_state3 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

/// <summary>
/// Last enum group. All overloads above end in the string-based InstanciateSprite and
/// InstanciateAnimatedSprite further down.
/// </summary>
public static Sprite InstanciateSprite(SpriteSheet.windmill_state1 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.windmill_state1 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.windmill_state1 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.windmill_state1 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.windmill_state2 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.windmill_state2 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.windmill_state2 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.windmill_state2 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateSprite(SpriteSheet.windmill_state3 sprite) {
	return InstanciateSprite(sprite.ToString());
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.windmill_state3 sprite) {
	return InstanciateAnimatedSprite(sprite.ToString());
}

public static Sprite InstanciateSprite(SpriteSheet.windmill_state3 sprite, bool useZManager) {
	return InstanciateSprite(sprite.ToString(), useZManager);
}

public static Sprite InstanciateAnimatedSprite(SpriteSheet.windmill_state3 sprite, bool useZManager) {
	return InstanciateAnimatedSprite(sprite.ToString(), useZManager);
}
    // level editor methods
    private static SpriteUpdater mSpriteUpdater = null;
    /// <summary>
    /// Looks up a scene object named SpriteUpdater, called from Init only when the level editor
    /// switch is on. If no such object exists, the method returns early and mSpriteUpdater keeps
    /// whatever value it had. If the object lacks a SpriteUpdater component, GetComponent gives
    /// null and sprite registration becomes a no-op. Since Init runs once until ResetSpriteSet, an
    /// updater added to the scene later is not picked up.
    /// </summary>
    private static void InitLevelEditor()
    {
        GameObject go = GameObject.Find("SpriteUpdater");
        if (go == null)
            return;
        mSpriteUpdater = go.GetComponent<SpriteUpdater>();
    }

    /// <summary>
    /// Hands each newly created sprite to the level editor's updater, and does nothing when no
    /// updater was found.
    /// </summary>
    private static void LevelEditorAddSprite(Sprite sprite)
    {
        if (mSpriteUpdater == null)
            return;
        mSpriteUpdater.AddSprite(sprite);
    }
    /// <summary>
    /// Names of the GameObjects made by CreateNoBatchingManager, in creation order. Init and
    /// ResetSpriteSet empty the list but do not destroy the objects it names.
    /// </summary>
    public static List<string> mBakedElement = new List<string>();
    /// <summary>
    /// Suffix for the next Baked_ object name. It only ever increases, and neither Init nor
    /// ResetSpriteSet resets it, so names stay distinct across reloads.
    /// </summary>
    private static int mBakedElementID = 0;
    /// <summary>
    /// Every loaded sprite, keyed by sprite name across all managers. On a duplicate name the later
    /// sprite replaces the earlier one (see AddSpriteInfo).
    /// </summary>
    private static Dictionary<string, SpriteInfo> mSprites = new Dictionary<string, SpriteInfo>();
    /// <summary>
    /// Manager infos keyed by name, which is also the asset path of that manager's own config. The
    /// first list section with a given name wins.
    /// </summary>
    private static Dictionary<string, SpriteManagerInfo> mSpriteManagers = new Dictionary<string, SpriteManagerInfo>();
    /// <summary>
    /// Manager infos queued by AddPreloadInGame. Membership uses SpriteManagerInfo.Comparer rather
    /// than reference equality, so adding an equal entry twice keeps one.
    /// </summary>
    private static HashSet<SpriteManagerInfo> mPreloadInGame = new HashSet<SpriteManagerInfo>(new SpriteManagerInfo.Comparer());
    private static Dictionary<SpriteManagerInfo, List<SpriteInfo>> managerSprite = new Dictionary<SpriteManagerInfo, List<SpriteInfo>>();
    
    /// <summary>
    /// Returns null for an unknown name instead of throwing. It does not trigger Init, so it also
    /// returns null before anything is loaded.
    /// </summary>
    public static SpriteManagerInfo GetManagerInfo(string name)
    {
        if(!mSpriteManagers.ContainsKey(name))
            return null;
        return mSpriteManagers[name];
    }

    /// <summary>
    /// Live views over the sprite table, not copies. Enumerating one while Init, ResetSpriteSet or
    /// a load changes the table throws InvalidOperationException. Both views are empty before Init
    /// has run.
    /// </summary>
    public static IEnumerable<string> SpriteNames { get { return mSprites.Keys; } }
    public static IEnumerable<SpriteInfo> SpriteInfos { get { return mSprites.Values; } }

    /// <summary>
    /// Tears down the Unity objects behind every registered manager but keeps all parsed sprite and
    /// manager infos. ResetSpriteSet does the opposite: it drops the infos and destroys nothing.
    /// Managers made by CreateNoBatchingManager are not in mSpriteManagers, so this method does not
    /// reach them.
    /// </summary>
    public static void Clear()
    {
        EclipseHandler.Instance().ClearMaterials();

        foreach (SpriteManagerInfo managerInfo in mSpriteManagers.Values)
        {
            // An entry whose manager is already null was cleared earlier or never created, so a
            // second Clear skips it.
            if (managerInfo.manager != null)
            {
                // The manager's own Clear runs while its objects still exist. GameObject.Destroy
                // is deferred by Unity until the end of the frame, so the three Destroy calls only
                // schedule removal.
                managerInfo.manager.Clear();
				GameObject.Destroy(managerInfo.manager.renderer);
				GameObject.Destroy(managerInfo.manager.material);
                GameObject.Destroy(managerInfo.manager.gameObject);
                // Nulling the reference marks the entry as cleared, so a later Clear does not
                // destroy the same objects again.
                managerInfo.manager = null;
            }
        }
    }

    public static void OnLevelWasLoaded(int level)
    {

    }

    /// <summary>
    /// Forgets all loaded data and lowers the initialized flag, so the next Init or Instanciate
    /// call rereads Configs/SpriteSetList from scratch. Manager objects already created are not
    /// destroyed here; Clear is the method that destroys them. The level editor updater reference
    /// and the Baked_ counter are left as they are.
    /// </summary>
    public static void ResetSpriteSet()
    {
        mInitialized = false;
        mBakedElement.Clear();
        mSprites.Clear();
        mSpriteManagers.Clear();
        mPreloadInGame.Clear();
    }

    /// <summary>
    /// Guards Init so the configs load only once. Init sets it, and only ResetSpriteSet clears it.
    /// </summary>
    private static bool mInitialized = false;
    /// <summary>
    /// Loads every sprite set listed in Configs/SpriteSetList. The Instanciate methods call it on
    /// demand, so an explicit call is only needed to load early.
    /// </summary>
    public static void Init()
    {
        if (mInitialized)
            return;
        // The flag is raised before loading. If the list asset is missing, the method returns with
        // empty tables, and later calls do not retry until ResetSpriteSet runs.
        mInitialized = true;
        mBakedElement.Clear();
        mSprites.Clear();
        // Unlike ResetSpriteSet, this does not clear mPreloadInGame, so queued entries survive a
        // first Init.
        mSpriteManagers.Clear();

        if (ConfigSwitcher.IsLevelEditor)
            InitLevelEditor();

        // A null result means no sets are loaded, and every later name lookup misses and returns
        // null.
        TextAsset spriteSheetList = AssetLoader.Load<TextAsset>("Configs/SpriteSetList");
        if (spriteSheetList == null)
            return;
        
        AddSpriteSheetList(spriteSheetList);

        // The full sprite and animation list is written once per Init, only after every set has
        // been loaded.
        if (ConfigSwitcher.IsLogSpriteUsage)
            WriteSpriteSpriteList();
    }

    /// <summary>
    /// The list config is read as a flat run of sections. Each ValueNode sets a key for the current
    /// section, and each EndSectionNode hands the collected keys to AddSpriteSet. Other node types,
    /// including BeginSectionNode, are ignored, so nesting is not tracked. For example, values for
    /// one manager, an end node, then values for a second manager and another end node, give two
    /// AddSpriteSet calls. Keys left after the last end node are dropped.
    /// </summary>
    private static void AddSpriteSheetList(TextAsset configData)
    {
        List<Node> config_array = ConfigManager.getConfig(configData);
        Dictionary<string, string> sSSettings = new Dictionary<string, string>();

        foreach (Node node in config_array)
        {
            if (node is EndSectionNode)
            {
                AddSpriteSet(sSSettings);
                // The same dictionary instance is reused for the next section, and clearing it
                // stops a key set in one section from leaking into the next. A key repeated inside
                // one section keeps its last value.
                sSSettings.Clear();
            }
            else if (node is ValueNode)
            {
                sSSettings[node.name] = ((ValueNode)node).value;
            }
        }
    }

    /// <summary>
    /// Builds the manager info from the collected keys and registers it only if no manager with
    /// that name is loaded yet. A later section with the same name is discarded without its config
    /// being loaded.
    /// </summary>
    private static void AddSpriteSet(IDictionary<string, string> settings)
    {
        SpriteManagerInfo managerInfo = new SpriteManagerInfo(settings);
        if (mSpriteManagers.ContainsKey(managerInfo.name))
            return;

        AddSpriteSet(managerInfo);
    }

    /// <summary>
    /// Parses the manager's own config asset, loaded by using the manager name as the path. A
    /// missing asset leaves an empty node list, so the manager is still registered, with no
    /// sprites. Top-level nodes other than the starts of SPRITE and SETTINGS sections are skipped
    /// one at a time.
    /// </summary>
    private static void AddSpriteSet(SpriteManagerInfo managerInfo)
    {
        TextAsset configData = AssetLoader.Load<TextAsset>(managerInfo.name);
        List<Node> config_array = new List<Node>();

        if (configData != null)
            config_array = ConfigManager.getConfig(configData);

        List<SpriteInfo> sprites = new List<SpriteInfo>();

        int i = 0;
        // i always points at the next unread node, and the section readers take it by ref and move
        // it forward. CreateSpriteInfo and SetSpriteSetSettings stop on their closing
        // EndSectionNode without consuming it, so the next pass of this loop reads that end node
        // and ignores it.
        while (i < config_array.Count)
        {
            Node node = config_array[i++];

            // Section names are matched exactly, including case. Any other section at top level is
            // not skipped as a whole, so this loop sees its inner nodes one by one.
            if (node is BeginSectionNode && node.name == "SPRITE")
            {
                sprites.Add(CreateSpriteInfo(ref i, config_array, managerInfo));
            }
            else if (node is BeginSectionNode && node.name == "SETTINGS")
            {
                SetSpriteSetSettings(ref i, config_array, managerInfo);
            }
        }

        // Sprites are registered only after the whole file has been parsed, and the manager is
        // recorded last. Once this method returns, each of these sprites in mSprites points to a
        // manager present in mSpriteManagers.
        foreach (SpriteInfo spriteInfo in sprites)
        {
            AddSpriteInfo(spriteInfo);
            managerInfo.Add(spriteInfo);
        }

        // Registration happens even when the config asset was missing. The name is then taken,
        // which stops a later list entry with the same name from loading.
        mSpriteManagers[managerInfo.name] = managerInfo;
    }

    /// <summary>
    /// Reads a SETTINGS section, in which only SCALE is applied and other keys are skipped. SCALE
    /// must be a FloatNode, because the as-cast gives null otherwise and the assignment throws
    /// NullReferenceException. The reader stops on the section's EndSectionNode and leaves the
    /// index there. A section with no end node runs past the list and throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static void SetSpriteSetSettings(ref int nodeIndex, List<Node> config_array, SpriteManagerInfo managerInfo)
    {
        while (!(config_array[nodeIndex] is EndSectionNode))
        {
            Node node = config_array[nodeIndex++];
            switch (node.name)
            {
                case "SCALE":
                    {
                        managerInfo.Scale = (node as FloatNode).floatValue;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Reads a SPRITE section, starting just after its begin node. Any nested section is an
    /// animation read by CreateAnimationInfo, which also consumes that animation's end node. Plain
    /// values become sprite settings, and a repeated key keeps its last value. Example: begin
    /// SPRITE, a value, begin anim, one frame section, end anim, end SPRITE gives one SpriteInfo
    /// with one animation of one frame. The reader stops on the sprite's own end node without
    /// consuming it.
    /// </summary>
    private static SpriteInfo CreateSpriteInfo(ref int nodeIndex, List<Node> config_array, SpriteManagerInfo managerInfo)
    {
        Dictionary<string, string> settings = new Dictionary<string, string>();
        List<AnimationInfo> animations = new List<AnimationInfo>();
        while (!(config_array[nodeIndex] is EndSectionNode))
        {
            Node node = config_array[nodeIndex++];
            if (node is BeginSectionNode)
            {
                animations.Add(CreateAnimationInfo(ref nodeIndex, config_array));
            }
            else if (node is ValueNode)
            {
                settings[node.name] = ((ValueNode)node).value;
            }
        }

        return new SpriteInfo(settings, animations, managerInfo);
    }

    /// <summary>
    /// A repeated sprite name logs an error but still replaces the earlier entry, so the sprite
    /// from the set loaded most recently wins the global lookup. The earlier set's manager info
    /// keeps its own entry through managerInfo.Add.
    /// </summary>
    private static void AddSpriteInfo(SpriteInfo spriteInfo)
    {
        if (mSprites.ContainsKey(spriteInfo.name))
			Debug.LogError("ALREADY EXISTS " + spriteInfo.name);
        mSprites[spriteInfo.name] = spriteInfo;
    }

    /// <summary>
    /// Uses the plain indexer, so an unknown name throws KeyNotFoundException. It does not call
    /// Init, so it also throws if nothing is loaded yet. The Instanciate methods instead log and
    /// return null.
    /// </summary>
    public static SpriteInfo GetSpriteInfo(string name)
    {
        return mSprites[name];
    }

    /// <summary>
    /// Reads an animation section, in which nested sections are frames and plain values are
    /// animation settings. Unlike the sprite reader, it steps past its own EndSectionNode before
    /// returning.
    /// </summary>
    private static AnimationInfo CreateAnimationInfo(ref int nodeIndex, List<Node> config_array)
    {
        Dictionary<string, string> settings = new Dictionary<string, string>();
        List<Spriteoid> frames = new List<Spriteoid>();
        while (!(config_array[nodeIndex] is EndSectionNode))
        {
            Node node = config_array[nodeIndex++];
            if (node is BeginSectionNode)
            {
                frames.Add(CreateSpriteoidInfo(ref nodeIndex, config_array));
            }
            else if (node is ValueNode)
            {
                settings[node.name] = ((ValueNode)node).value;
            }
        }
        // Consumes the animation's end node, so the caller resumes at the node after the
        // animation.
        nodeIndex++;

        return new AnimationInfo(settings, frames);
    }

    /// <summary>
    /// Reads one frame section, storing each node up to the end under its name. A node that is not
    /// a ValueNode is stored as null, and a later node with the same name overwrites an earlier
    /// one. A nested begin node gets no special handling, and the first end node met closes the
    /// frame, so a frame section must hold only values. The frame's end node is consumed before
    /// returning.
    /// </summary>
    private static Spriteoid CreateSpriteoidInfo(ref int nodeIndex, List<Node> config_array)
    {
        Dictionary<string, ValueNode> settings = new Dictionary<string, ValueNode>();
        while (!(config_array[nodeIndex] is EndSectionNode))
        {
            Node node = config_array[nodeIndex++];
            settings[node.name] = node as ValueNode;
        }
        nodeIndex++;

        return new Spriteoid(settings);
    }

    /// <summary>
    /// Non-animated instance with useZManager defaulting to false.
    /// </summary>
    public static Sprite InstanciateSprite(string spriteName)
    {
        return InstanciateSprite(spriteName, false);
    }

    /// <summary>
    /// Entry point shared by every typed overload, with the configs loaded on first use. An unknown
    /// name logs an error through Debug.Log and returns null, so callers must check the result.
    /// </summary>
    public static Sprite InstanciateSprite(string spriteName, bool useZManager)
    {
        if (!mInitialized)
            Init();

        if (!mSprites.ContainsKey(spriteName))
        {
            Debug.Log("(Error) Sprite Not Found : " + spriteName);
            return null;
        }
        // The flag is stored on the shared SpriteInfo, not on the new sprite. It therefore applies
        // to this creation and later ones of the same name until another call changes it.
        mSprites[spriteName].UseZManager = useZManager;
        return InstantiateSprite(mSprites[spriteName]);
    }

    /// <summary>
    /// Creates the sprite through the manager that owns this sprite's info. If that manager reports
    /// DuplicateOnCreateSprite, a fresh single-sprite manager is built and the sprite is created
    /// there, so each such sprite gets its own GameObject. Usage logging and level editor
    /// registration run after creation, on the returned sprite.
    /// </summary>
    private static Sprite InstantiateSprite(SpriteInfo spriteInfo)
    {
        SpriteManagerInfo managerInfo = spriteInfo.ManagerInfo;
        SpriteManager manager = managerInfo.ManagerInstance;

        if (manager.DuplicateOnCreateSprite())
            manager = CreateNoBatchingManager(manager);
        Sprite sprite = manager.InstantiateSprite(spriteInfo);
        // When usage logging is on, a file is opened, appended to and closed on every sprite
        // creation.
        if (ConfigSwitcher.IsLogSpriteUsage)
            LogSpriteUsage(sprite);

        // level editor 
        if (ConfigSwitcher.IsLevelEditor)
            LevelEditorAddSprite(sprite);
		return sprite;
    }

    /// <summary>
    /// Writes SpriteList.txt, replacing any earlier file. It writes one SPRITE line per sprite of
    /// each manager and one ANIMATION line per animation except the one named _default, for example
    /// SPRITE : setName/spriteName. The relative path resolves against the process working
    /// directory.
    /// </summary>
    private static void WriteSpriteSpriteList()
    {
        System.IO.TextWriter writerFile = new StreamWriter("SpriteList.txt", false);
        foreach (SpriteManagerInfo managerInfo in mSpriteManagers.Values)
        {
            foreach (SpriteInfo spriteInfo in managerInfo.SpriteInfos)
            {
                writerFile.WriteLine("SPRITE : " + managerInfo.name + "/" + spriteInfo.name);
                foreach (AnimationInfo animInfo in spriteInfo.Animations.Values)
                {
                    if (animInfo.Name == "_default")
                        continue;

                    writerFile.WriteLine("ANIMATION : " + managerInfo.name + "/" + spriteInfo.name + " => " + animInfo.Name);
                }
            }
        }
        writerFile.Close();
    }

    /// <summary>
    /// Appends one line per created sprite to SpriteUsage.txt. The file grows across runs because
    /// append is true, and it is opened and closed on each call.
    /// </summary>
    private static void LogSpriteUsage(Sprite spriteToLog)
    {
        System.IO.TextWriter writerFile = new StreamWriter("SpriteUsage.txt", true);
        writerFile.WriteLine("SPRITE : " + spriteToLog.manager.name + "/" + spriteToLog.Name);
        writerFile.Close();
    }

    /// <summary>
    /// Builds a manager that serves a single sprite, on a new GameObject named Baked_ plus a
    /// post-incremented counter (Baked_0, Baked_1 and so on). The object's name is kept in
    /// mBakedElement. The manager takes the source manager's Infos, render queue and material, so
    /// it draws with the same settings but from its own object. It is not registered in
    /// mSpriteManagers, so Clear and UpdateFilterMode do not reach it.
    /// </summary>
    private static SpriteManager CreateNoBatchingManager(SpriteManager manager)
    {
        GameObject go = new GameObject();
        go.name = "Baked_" + (mBakedElementID++);
        mBakedElement.Add(go.name);
        SpriteManager newManager = go.AddComponent<SpriteManager>();
        newManager.Infos = manager.Infos;
        newManager.SetRenderQueue(manager.Infos.renderQueue);
        newManager.Init(manager.material, 1, true, false);
        return newManager;
    }

    /// <summary>
    /// Forwards to every registered manager info. The per-sprite Baked_ managers are not in
    /// mSpriteManagers, so they are not visited here.
    /// </summary>
    public static void UpdateFilterMode()
    {
        foreach (SpriteManagerInfo managerInfo in mSpriteManagers.Values)
        {
            managerInfo.UpdateFilterMode();
        }
    }

    /// <summary>
    /// Animated counterpart of InstanciateSprite(string), with useZManager false.
    /// </summary>
    public static Sprite InstanciateAnimatedSprite(string spriteName)
    {
        return InstanciateAnimatedSprite(spriteName, false);
    }

    /// <summary>
    /// Same lazy Init, lookup, null on a miss and flag handling as InstanciateSprite(string, bool).
    /// Only the final step differs.
    /// </summary>
    public static Sprite InstanciateAnimatedSprite(string spriteName, bool useZManager)
    {
        if (!mInitialized)
            Init();

        if (!mSprites.ContainsKey(spriteName))
        {
            Debug.Log("(Error) Sprite Not Found : " + spriteName);
            return null;
        }
        mSprites[spriteName].UseZManager = useZManager;
        return InstantiateAnimatedSprite(mSprites[spriteName]);
    }

    /// <summary>
    /// Creates the plain sprite first, then adds one UVAnimation for each entry in the sprite's
    /// animation table, including one named _default if the config defines it. The animations are
    /// read from sprite.Infos rather than from the spriteInfo argument.
    /// </summary>
    private static Sprite InstantiateAnimatedSprite(SpriteInfo spriteInfo)
    {
        Sprite sprite = InstantiateSprite(spriteInfo);

        foreach (AnimationInfo animInfo in sprite.Infos.Animations.Values)
        {
            UVAnimation animation = new UVAnimation(sprite, animInfo);
            sprite.AddAnimation(animation);
        }
        return sprite;
    }


    /// <summary>
    /// Queues a manager info for DoPreloadInGame. An entry equal to one already queued under
    /// SpriteManagerInfo.Comparer is ignored.
    /// </summary>
    public static void AddPreloadInGame(SpriteManagerInfo smi)
    {
        mPreloadInGame.Add(smi);
    }
    /// <summary>
    /// Does nothing unless PlatformConfig.KeepUnusedTextures is true. Otherwise it reads
    /// ManagerInstance for each queued entry and discards the value, so any effect comes from that
    /// property's getter. The queue is not emptied, so a second call repeats the reads.
    /// </summary>
    public static void DoPreloadInGame()
    {
        if (!PlatformConfig.KeepUnusedTextures) return;
        foreach (SpriteManagerInfo smi in mPreloadInGame)
        {
            SpriteManager sm = smi.ManagerInstance;
        }
    }
}
