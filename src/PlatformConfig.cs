/*
 * Answers platform questions for the rest of the game from one source: CurrentPlatform, which is
 * PC unless SimulatePlatformSpecificConfig has set another value. Ratio, IsiPhoneiPod, IsPCMac,
 * IsHiDef and AssetPrefix all derive from it. IsHiDef and AssetPrefix also read the saved HiDef
 * setting on desktop platforms. Switches such as UseAdditiveLoader and KeepUnusedTextures return
 * fixed values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class PlatformConfig
{
    public enum Platform
    {
        None,
        PC, Mac, Web,
        iPad,
        iPhone_LD, iPhone_HD,
    }
    /// <summary>
    /// None means no simulation, so passing Platform.None to SimulatePlatformSpecificConfig makes
    /// CurrentPlatform report PC again.
    /// </summary>
    private static Platform mCurrentSimulatePlatform = Platform.None;

    /// <summary>
    /// Built once at type initialization from the machine-wide application data folder, a fixed
    /// subfolder and the project name.
    /// </summary>
    public readonly static string GameSavePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "/PelviRix/" + ConfigSwitcher.PROJECT_NAME;

    public static void SimulatePlatformSpecificConfig(Platform platformToSimulate)
    {
        mCurrentSimulatePlatform = platformToSimulate;
    }

    public static Platform CurrentPlatform
    {
        get
        {
            if (mCurrentSimulatePlatform == Platform.None)
            {
                return Platform.PC;
            }
            else
            {
                return mCurrentSimulatePlatform;
            }
        }
    }

    public enum PlatformRatio
    {
        _4_3,
        _3_2,
    }

    public static PlatformRatio Ratio
    {
        get
        {
            // Only the two iPhone entries are 3:2, and every other platform, iPad included, is
            // 4:3.
            switch (CurrentPlatform)
            {
                case Platform.iPhone_LD:
                case Platform.iPhone_HD:
                    return PlatformRatio._3_2;
                default:
                    return PlatformRatio._4_3;
            }
        }
    }

    public static bool IsiPhoneiPod
    {
        get
        {
            switch (CurrentPlatform)
            {
                case Platform.iPhone_LD:
                case Platform.iPhone_HD:
                    return true;
            }
            return false;
        }
    }

	public static bool IsHiDef
    {
        get
        {
            // PC, Mac and Web use the player's saved HiDef choice, while on mobile only iPhone_LD
            // is low definition, so iPad reports true.
            return (IsPCMac) ? SaveGameGlobals.Instance.HiDef : CurrentPlatform != Platform.iPhone_LD;
        }
    }
	
    public static bool IsPCMac
    {
        get
        {
            switch (CurrentPlatform)
            {
                case Platform.PC:
                case Platform.Mac:
                case Platform.Web:
                    return true;
            }
            return false;
        }
    }

    public static bool IsNativeResolution
    {
        get
        {
            if (!IsPCMac)
            {
                return true;
            }
            if (!Screen.fullScreen)
            {
                return true;  // resolutions settings don't matter in windowed mode
            }
            // Full screen counts as native when either dimension matches 1024x768, so 1024x600
            // also passes.
            return Screen.width == 1024 || Screen.height == 768;
        }
    }

    public static IEnumerable<string> AssetPrefix
    {
        get
        {
            // The level editor always uses the Windows tool folders, whatever platform is
            // simulated.
            if (ConfigSwitcher.IsLevelEditor)
            {
                return ResourceRootFolders.WindowsTool;
            }
			
            switch (CurrentPlatform)
            {
                case Platform.PC:
                case Platform.Mac:
                    return SaveGameGlobals.Instance.HiDef ? ResourceRootFolders.PCMac : ResourceRootFolders.PCMacLowDef;
                // Web has a single folder regardless of HiDef, unlike PC and Mac.
                case Platform.Web:
                    return ResourceRootFolders.Web;
                case Platform.iPad:
                    return ResourceRootFolders.iOSiPad;
                case Platform.iPhone_HD:
                    return ResourceRootFolders.iOSHiDef;
                case Platform.iPhone_LD:
                    return ResourceRootFolders.iOSLowDef;

                default:
                    break;
            }
            return null;
        }
    }

    public static bool KeepUnusedTextures
    {
        get
        {
            return true;
        }
    }

    public static bool UseAdditiveLoader
    {
        get
        {
            return true;
        }
    }

    public static string GetDocumentsPath()
    {
        // Unlike GameSavePath, this path is under Application.dataPath.
        return Application.dataPath + "/Documents";
    }
}
