/// <summary>
/// On Start, picks a chapter track from the level number stored in LoadLevelHelper's parameter
/// object. Levels 1–12 use "chap1", 13–22 "chap2", 23–32 "chap3", and every other number "chap4".
/// The track is started through PlayBGM and faded in over one second to the current music volume.
/// On disable it fades the track out over half a second and drops it from the jukebox, so it is
/// loaded again next time.
/// </summary>
public class BGMPlayer : UnityEngine.MonoBehaviour
{
    void Start()
    {
        int levelnum = LoadLevelHelper.GetOrCreateParamObject().mLevelToLoad;
        switch ( levelnum )
        {
        // Level_01_Manor
        case 1: case 2: case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            SoundName = "chap1";
            break;
        // Level_02_SilverMine
        case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
            SoundName = "chap2";
            break;
        // Level_03_Underground
        case 23: case 24: case 25: case 26: case 27: case 28: case 29: case 30: case 31: case 32:  
            SoundName = "chap3";
            break;
        // Level_04_MysticAltar // Credits
        case 33: case 34: case 35: case 36: case 37: case 38: case 39: case 40:
            SoundName = "chap4";
            break;
        
        default:
            SoundName = "chap4";
            break;
        }

        if ( !string.IsNullOrEmpty( SoundName ) )
        {
            AudioManager.PlayBGM( SoundName );
            AudioManager.FadeInBGM( AudioManager.MusicVolume, 1f );
        }
        else
        {
            AudioManager.StopBGM();
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
    public void OnDisable()
    {
        AudioManager.FadeOutAndDestroyBGM(0.5f);
    }

    string SoundName;
};
