/*
 * Holds shared GUI constants: depth values, screen sizes and offsets, unlock levels, colours,
 * popup and pause-menu sizes, and fade times.
 */
using UnityEngine;

public class GUIConstant
{
    /// <summary>
    /// Of the three depth values, buttons use the most negative z, then text at -730, then sprites
    /// at -720.
    /// </summary>
    public const int GUI_TEXT_Z = -730;
    public const int GUI_SPRITE_Z = -720;
    public const int GUI_BUTTON_Z = -800;

    /// <summary>
    /// Each offset is half the size difference between the two screen sizes below: (1024-960)/2 =
    /// 32 and (768-640)/2 = 64.
    /// </summary>
    public const int IPOD_OFFSET_X = 32;
    public const int IPOD_OFFSET_Y = 64;
    public const int IPAD_SCREEN_WIDTH = 1024;
    public const int IPAD_SCREEN_HEIGHT = 768;
    public const int IPOD_SCREEN_WIDTH = 960;
    public const int IPOD_SCREEN_HEIGHT = 640;

    public const int JOY_INDICATOR_UNLOCKED_LEVEL = 13;
    public const int EGG_INDICATOR_UNLOCKED_LEVEL = 9;

    /// <summary>
    /// These are static readonly rather than const because Color is a struct, which C# cannot make
    /// a constant. Each hex byte is divided by 255 to give Unity's 0 to 1 range.
    /// </summary>
    static public readonly Color DARK_GRAY = new Color(0x2B / 255f, 0x2B / 255f, 0x26 / 255f);
    static public readonly Color RED_CONTINUE = new Color(0x71 / 255f, 0x00, 0x00);
    static public readonly Color RED = new Color(0xc7 / 255f, 0x0c / 255f, 0x09 / 255f);
    static public readonly Color GREEN = new Color(0x67 / 255f, 0xa4 / 255f, 0x26 / 255f);
    static public readonly Color GOLDER = new Color(0xff / 255f, 0xd7 / 255f, 0x43 / 255f);
    static public readonly Color BROWN = new Color(0x6d / 255f, 0x33 / 255f, 0x02 / 255f);
    static public readonly Color RED_WORLDMAP = new Color(0x65 / 255f, 0x06 / 255f, 0x02 / 255f);
    static public readonly Color RED_GOLD_TIME = new Color(0x7D / 255f, 0x05 / 255f, 0x00);


    static public readonly Color MY_CITY_ROCK_TEXT = new Color(0x63 / 255f, 0x41 / 255f, 0x2C / 255f);
    static public readonly Color BUILD_TAG = new Color( 0xc8 / 255f, 0xc8 / 255f , 0xc8 / 255f );
    
	public const int POPUP_WIDTH = 288;
	public const int POPUP_BUTTON_OFFSET = -122;
	// use when swapping between spruce buildings
	public const float SPRUCE_CROSSFADE_TIME = 0.5f;
	
	public const float TRADER_FADE_TIME = 0.5f;
	
	public const int PAUSE_BUTTON_SPACING = 100;
	public const int PAUSE_BUTTON_WIDTH = 250;
	public const int PAUSE_BUTTON_HEIGHT = 57;
}
