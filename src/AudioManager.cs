/*
 * Static front end for all game audio: one-shot and looping sound effects, and background music.
 * Init must run first: it picks up an external clip loader when the version tag is "AUDIO", reads
 * the saved volume steps, and creates the two owner objects that host transient AudioSources.
 * Music tracks are GameObjects carrying an AudioSource and a Music component, kept in the jukebox
 * by name, with current_BGM naming the one in use. Volume changes are clamped to steps 0..10 and
 * written back to SaveGameGlobals; OnLevelWasLoaded replaces both owner objects.
 */
using System.Collections.Generic;

public class AudioManager
{
    /// <summary>
    /// Set only by Init; when non-null, PlaySFX takes clips from it instead of AssetLoader.
    /// </summary>
    private static AudioExternalLoader mExternalLoader = null;

    /// <summary>
    /// Cached on first use by AddClipToParent, which moves each preloaded object to its position.
    /// </summary>
    private static UnityEngine.GameObject listener = null;
    /// <summary>
    /// Scales the sound volume on the global AudioListener, so it also scales music heard through
    /// that listener.
    /// </summary>
    private static float mVolumeMultiplier = 1f;
    /// <summary>
    /// Volumes are integer steps from 0 to 10; the float properties divide by 10.
    /// </summary>
    private static int mSoundVolume = 10;
    private static int mMusicVolume = 10;

    /// <summary>
    /// Maps a music name to its GameObject. Only Preload with music set adds entries, and only
    /// FadeOutAndDestroyBGM removes them.
    /// </summary>
    private static Dictionary<string, UnityEngine.GameObject> jukebox = new Dictionary<string, UnityEngine.GameObject>();

    /// <summary>
    /// The pausable owner also carries AudioPause, so only sources added to it stop during app or
    /// menu pause.
    /// </summary>
    private static UnityEngine.GameObject soundOwner;
    private static UnityEngine.GameObject pausableSoundOwner;

    static public void Init()
    {
        // When this branch runs, a GameObject named "AudioExternalLoader" must exist in the scene,
        // or the GetComponent call fails on a null object.
        if ( ConfigSwitcher.VersionTag == "AUDIO" )
        {
            UnityEngine.GameObject obj = UnityEngine.GameObject.Find("AudioExternalLoader");

            mExternalLoader = obj.GetComponent<AudioExternalLoader>();
        }

        mMusicVolume = SaveGameGlobals.Instance.MusicVolume;
        mSoundVolume = SaveGameGlobals.Instance.SoundVolume;

        // Both owners must exist before any PlaySFX or PlayLoopingSFX call, since those add
        // components to them.
        soundOwner = new UnityEngine.GameObject("Sound Owner",
            typeof( DontDestroyOnLoadBehavior ),
            typeof( AudioSourceFadeOutAndDestroy )
        );
        pausableSoundOwner = new UnityEngine.GameObject( "Pausable Sound Owner",
            typeof( DontDestroyOnLoadBehavior ),
            typeof( AudioSourceFadeOutAndDestroy ),
            typeof( AudioPause )
        );
    }

    static public float VolumeMultiplier
    {
        get
        {
            return mVolumeMultiplier;
        }
        set
        {
            mVolumeMultiplier = value;
            // Reapplies the listener volume at once with the new multiplier.
            SoundDirty();
        }
    }

    static public float SoundVolume
    {
        get
        {
            // Step 7 gives 0.7.
            return ( float )mSoundVolume / 10f;
        }
    }

    static public int GetSoundVolume()
    {
        return mSoundVolume;
    }

    static public void IncreaseSoundVolume()
    {
        // Stays at 10 once reached; DecreaseSoundVolume likewise stops at 0.
        mSoundVolume = ( mSoundVolume == 10 ? 10 : mSoundVolume + 1 );
        SoundDirty();
    }

    static public void DecreaseSoundVolume()
    {
        mSoundVolume = ( mSoundVolume == 0 ? 0 : mSoundVolume - 1 );
        SoundDirty();
    }

    static private void SoundDirty()
    {
        SaveGameGlobals.Instance.SoundVolume = mSoundVolume;
        // Example: step 7 with multiplier 0.5 sets the listener volume to 0.7 × 0.5 = 0.35.
        UnityEngine.AudioListener.volume = SoundVolume * VolumeMultiplier;
    }

    static public void PlaySFX(string name)
    {
        // Sound effects are pausable unless the caller says otherwise.
        PlaySFX( name, true );
    }
    static public void PlaySFX(string name, bool affectedByPause)
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return;
        }

        UnityEngine.AudioClip clip = null;

        // A missing clip plays nothing, whether it comes from the external loader or the
        // AssetLoader path.
        if ( mExternalLoader != null )
        {
            clip = mExternalLoader.GetAudioClip( name );

            if ( clip == null )
            {
                return;
            }
        }
        else
        {
            // Clips are looked up under the "Audio/" prefix, the same path Preload and
            // PlayLoopingSFX use.
            clip = AssetLoader.Load<UnityEngine.AudioClip>("Audio/" + name);

            if ( clip == null )
            {
                return;
            }
        }

        UnityEngine.AudioSource source;
        // The owner chosen decides whether AudioPause will pause this sound.
        if ( affectedByPause )
        {
            source = pausableSoundOwner.AddComponent<UnityEngine.AudioSource>();
        }
        else
        {
            source = soundOwner.AddComponent<UnityEngine.AudioSource>();
        }
        // A fresh source per call lets the same clip overlap with itself; the delayed Destroy
        // removes the component once the clip's length has passed.
        source.PlayOneShot( clip );
        UnityEngine.Object.Destroy( source, clip.length );
    }
    static public UnityEngine.AudioSource PlayLoopingSFX(string name)
    {
        return PlayLoopingSFX(name, true);
    }

    /// <summary>
    /// Returns null when sounds are disabled; otherwise the caller holds the source and should end
    /// it with StopLoopingSFX or FadeOutAndDestroyLoopingSFX.
    /// </summary>
    static public UnityEngine.AudioSource PlayLoopingSFX(string name, bool affectedByPause)
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return null;
        }

        UnityEngine.AudioSource source;
        if ( affectedByPause )
        {
            source = pausableSoundOwner.AddComponent<UnityEngine.AudioSource>();
        }
        else
        {
            source = soundOwner.AddComponent<UnityEngine.AudioSource>();
        }
        // Looping clips always load through AssetLoader, even when an external loader is set.
        source.clip = AssetLoader.Load<UnityEngine.AudioClip>("Audio/" + name);
        source.playOnAwake = false;
        source.loop = true;
        source.volume = 1;
        source.Play();

        return source;
    }

    static public void StopLoopingSFX(UnityEngine.AudioSource audiosource)
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return;
        }

        // Unity's overloaded null check also catches a source already destroyed, for example by
        // OnLevelWasLoaded.
        if(audiosource != null)
            UnityEngine.Object.Destroy(audiosource);
    }

    static public void FadeOutAndDestroyLoopingSFX(UnityEngine.AudioSource audiosource, float duration)
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return;
        }

        if (audiosource != null)
            audiosource.gameObject.GetComponent<AudioSourceFadeOutAndDestroy>().Fade(audiosource, duration);
    }

    static public float MusicVolume
    {
        get
        {
            // Step 4 gives 0.4.
            return ( float )mMusicVolume / 10f;
        }
    }

    static public int GetMusicVolume()
    {
        return mMusicVolume;
    }

    static public void IncreaseMusicVolume()
    {
        mMusicVolume = ( mMusicVolume == 10 ? 10 : mMusicVolume + 1 );
        MusicDirty();
    }

    static public void DecreaseMusicVolume()
    {
        mMusicVolume = ( mMusicVolume == 0 ? 0 : mMusicVolume - 1 );
        MusicDirty();
    }

    static public void MuteMusic()
    {
        // The zero is also saved, so the mute persists.
        mMusicVolume = 0;
        MusicDirty();
    }

    static private void MusicDirty()
    {
        // The volume is set on both the Music component and its AudioSource. Playback restarts
        // only when the track is silent and the device media player is not playing its own music.
        SaveGameGlobals.Instance.MusicVolume = mMusicVolume;

        // Set volume for all different sources
        if ( current_BGM != null )
        {
            jukebox[current_BGM].GetComponent<Music>().volume = MusicVolume;
            jukebox[current_BGM].audio.volume = MusicVolume;

            if (!(jukebox[current_BGM].audio.isPlaying || MediaPlayerBinding.IsMusicPlaying()))
            {
                jukebox[current_BGM].audio.Play();
            }
        }
    }

    /// <summary>
    /// Null means no track is selected; otherwise it is a key present in the jukebox.
    /// </summary>
    static public string current_BGM { get; private set; }

    static public void PauseBGM()
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return;
        }

        if ( current_BGM == null )
        {
            return;
        }
        // Pause keeps the playback position, so ResumeBGM continues from the same point.
        jukebox[current_BGM].audio.Pause();
    }

    static public void ResumeBGM()
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return;
        }

        if ( current_BGM == null )
        {
            return;
        }
        if (!(MediaPlayerBinding.IsMusicPlaying() || jukebox[current_BGM].audio.isPlaying)) // Do not do anything if the audio is playing
        {
            jukebox[current_BGM].audio.Play();
        }
    }

    /// <summary>
    /// Asking for the current track again returns true without restarting it. Returns false only
    /// when sounds are disabled.
    /// </summary>
    static public bool PlayBGM(string name)
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return false;
        }

        if ( name == current_BGM )
        {
            return true;
        }

        if ( current_BGM != null )
        {
            StopBGM();
        }

        if (!jukebox.ContainsKey(name))
        {
            // On-demand loading makes the track looping, kept across scene loads, and registered
            // in the jukebox; a missing clip is logged, but the entry is still added.
            Preload(name, true, true, true);
        }

        jukebox[name].audio.volume = MusicVolume;
        jukebox[name].GetComponent<Music>().volume = MusicVolume;

        // Only play if not muted
        if ( mMusicVolume > 0 )
        {
            jukebox[name].GetComponent<Music>().Play( MusicVolume );
        }

        current_BGM = name;
        return true;
    }
    static public void StopBGM()
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return;
        }

        if ( current_BGM != null )
        {
            // The jukebox entry is kept, so a later PlayBGM with this name reuses it.
            jukebox[current_BGM].GetComponent<Music>().Stop();
        }
        current_BGM = null;
    }
  
    /// <summary>
    /// Unlike FadeOutBGM, this drops the jukebox entry, so the next PlayBGM with this name preloads
    /// the track again.
    /// </summary>
    static public void FadeOutAndDestroyBGM(float duration)
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return;
        }

        // audiosource must be set on the gameobject in the jukebox
        if ( current_BGM != null && jukebox[current_BGM] != null )
        {
            jukebox[current_BGM].GetComponent<Music>().volume = MusicVolume;
            jukebox[current_BGM].GetComponent<Music>().FadeOut( true, duration );

            jukebox.Remove( current_BGM );
        }

        current_BGM = null;
    }

    /// <summary>
    /// The track stays in the jukebox; only current_BGM is cleared.
    /// </summary>
    static public void FadeOutBGM(float duration)
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return;
        }

        if ( current_BGM != null )
        {
            jukebox[current_BGM].GetComponent<Music>().volume = MusicVolume;
            jukebox[current_BGM].GetComponent<Music>().FadeOut( false, duration );
        }

        current_BGM = null;
    }

    static public void FadeInBGM(float targetvol, float duration)
    {
        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return;
        }

        // Does nothing when no track is current, so PlayBGM must come first.
        if ( current_BGM != null )
        {
            jukebox[current_BGM].GetComponent<Music>().FadeIn( targetvol, duration );
        }
    }

    /// <summary>
    /// Parents obj under the "Audio" holder, which survives scene loads, or under
    /// "AudioDisposable", which does not. A holder is created on first use and found by name after
    /// that. A GameObject named "AudioListener" must exist when the listener is not yet cached.
    /// </summary>
    static private void AddClipToParent( UnityEngine.GameObject obj, bool nonDisposable )
    {
        string holder = nonDisposable ? "Audio" : "AudioDisposable";
        UnityEngine.GameObject go = UnityEngine.GameObject.Find( holder );
        if( go == null )
        {
            go = new UnityEngine.GameObject();
            if ( nonDisposable )
            {
                UnityEngine.Object.DontDestroyOnLoad( go );
            }
            go.name = holder;
        }

        obj.transform.parent = go.transform;

        if ( listener == null )
        {
            listener = UnityEngine.GameObject.Find( "AudioListener" );
        }
        obj.transform.position = listener.transform.position;
    }

    static public void Preload(string name, bool loop, bool nonDisposable, bool music)
    {
        UnityEngine.AudioClip clip = AssetLoader.Load<UnityEngine.AudioClip>("Audio/" + name);
        Preload( clip, name, loop, nonDisposable, music );
    }

    /// <summary>
    /// A null clip is logged, but the GameObject is still built and registered.
    /// </summary>
    static public void Preload(UnityEngine.AudioClip clip, string name, bool loop, bool nonDisposable, bool music)
    {
        UnityEngine.GameObject temp = new UnityEngine.GameObject();
        temp.AddComponent<UnityEngine.AudioSource>();

        if( clip )
        {
            temp.audio.clip = clip;
        }
        else
        {
            UnityEngine.Debug.LogError( "Sound: " + name + " Does not exist in Resources/Audio" );
        }

        if ( music )
        {
            temp.AddComponent<Music>();
        }
        temp.name = name;

        temp.audio.playOnAwake = false;
        temp.audio.loop = loop;

        AddClipToParent( temp, nonDisposable );

        // Only music enters the jukebox; Dictionary.Add throws on a duplicate name, which is why
        // PlayBGM checks ContainsKey first.
        if ( music )
        {
            jukebox.Add( name, temp );
        }
    }

    // This is called when any new level is loaded.
    static public void OnLevelWasLoaded(int level)
    {
        // Destroying the owners ends every transient sound, looping ones included; references
        // callers still hold then compare equal to null.
        UnityEngine.Object.Destroy( soundOwner );
        UnityEngine.Object.Destroy( pausableSoundOwner );
        soundOwner = new UnityEngine.GameObject("Sound Owner",
          typeof( DontDestroyOnLoadBehavior ),
          typeof( AudioSourceFadeOutAndDestroy )
        );
        pausableSoundOwner = new UnityEngine.GameObject( "Pausable Sound Owner",
          typeof( DontDestroyOnLoadBehavior ),
          typeof( AudioSourceFadeOutAndDestroy ),
          typeof( AudioPause )
        );

        if (ConfigSwitcher.IsSoundsDisabled)
        {
            return;
        }
    }

    public static void OnAudioClipPreloaded(UnityEngine.AudioClip clip, string assetpath)
    {

    }
}
