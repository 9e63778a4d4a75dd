/*
 * Fades out AudioSources handed to Fade and destroys each one once its volume reaches about zero.
 * Fade stores a per-second rate for each source. Update lowers each source's volume by the timer's
 * elapsed value times that rate.
 */
using System.Collections.Generic;

public class AudioSourceFadeOutAndDestroy : UnityEngine.MonoBehaviour
{
    void Start()
    {
        time.resetTime();
        time.startTime();
    }

    public void Fade( UnityEngine.AudioSource src, float duration )
    {
        // A silent source or a zero duration is destroyed at once, since a rate would be
        // meaningless or divide by zero.
        if ( src.volume <= float.Epsilon || duration <= float.Epsilon )
        {
            UnityEngine.Object.Destroy( src );
        }
        else
        {
            // Example: volume 0.8 over 2 seconds gives 0.4 per second. Calling Fade again on the
            // same source replaces its rate.
            fade[ src ] = src.volume / duration;
        }
    }

    void Update()
    {
        time.Update();
        float elapsed = time.getElapsed();
        // Removals are collected first because a Dictionary cannot be changed while it is being
        // enumerated.
        IList<UnityEngine.AudioSource> destroyList = new List<UnityEngine.AudioSource>();

        foreach ( KeyValuePair<UnityEngine.AudioSource, float> p in fade )
        {
            // A source destroyed elsewhere compares equal to null and is only dropped from the
            // map.
            if ( p.Key == null )
            {
                destroyList.Add( p.Key );
                continue;
            }
            p.Key.volume -= elapsed * p.Value;
            if ( p.Key.volume <= float.Epsilon )
            {
                destroyList.Add( p.Key );
            }
        }

        foreach ( UnityEngine.AudioSource src in destroyList )
        {
            fade.Remove( src );
            if ( src != null )
            {
                UnityEngine.Object.Destroy( src );
            }
        }
    }

    private Timer time = new Timer();
    private Dictionary<UnityEngine.AudioSource, float> fade = new Dictionary<UnityEngine.AudioSource, float>();
}
