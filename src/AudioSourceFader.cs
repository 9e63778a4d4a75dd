/// <summary>
/// Ramps its GameObject's AudioSource volume in a straight line from a start level to a target over
/// a duration. When the target is reached, it removes either itself or its whole GameObject.
/// InitFade sets the start volume and rate; Update adds the timer's elapsed value times the rate
/// and clamps once the target is crossed.
/// </summary>
[ UnityEngine.RequireComponent( typeof( UnityEngine.AudioSource ) ) ]
public class AudioSourceFader : UnityEngine.MonoBehaviour
{
    public void InitFade( float fromVolume, float targetVolume, float duration, bool destroyWhenDone )
    {
        isDestroyedWhenDone = destroyWhenDone;

        // Destroy takes effect at the end of the frame, so the rate is cleared and Update, which
        // may run once before removal, leaves the volume alone.
        if ( duration <= float.Epsilon || fromVolume == targetVolume )
        {
            if ( destroyWhenDone )
            {
                UnityEngine.Object.Destroy( base.gameObject );
            }
            else
            {
                UnityEngine.Object.Destroy( this );
            }

            this.targetVolume = targetVolume;
            audio.volume = targetVolume;
            volumeVariationPerSecond = 0f;
            return;
        }

        this.targetVolume = targetVolume;
        audio.volume = fromVolume;
        // Example: 0.2 to 1.0 over 2 seconds gives +0.4 per second; a fade down gives a negative
        // rate.
        volumeVariationPerSecond = ( targetVolume -  fromVolume ) / duration;
    }

    public void InitFade( float targetVolume, float duration, bool destroyWhenDone )
    {
        // Starts from whatever volume the source has now.
        InitFade( this.audio.volume, targetVolume, duration, destroyWhenDone );
    }

    void Start()
    {
        time.resetTime();
        time.startTime();
    }

    void Update()
    {
        time.Update();
        audio.volume += time.getElapsed() * volumeVariationPerSecond;
        // The sign of the rate picks which bound ends the fade; a zero rate matches neither
        // branch, so the volume stays put.
        if ( audio.volume >= targetVolume && volumeVariationPerSecond > 0f )
        {
            audio.volume = targetVolume;

            if ( isDestroyedWhenDone )
            {
                UnityEngine.Object.Destroy( base.gameObject );
            }
            else
            {
                UnityEngine.Object.Destroy( this );
            }
        }
        else if ( audio.volume <= targetVolume && volumeVariationPerSecond < 0f )
        {
            audio.volume = targetVolume;

            if ( isDestroyedWhenDone )
            {
                UnityEngine.Object.Destroy( base.gameObject );
            }
            else
            {
                UnityEngine.Object.Destroy( this );
            }
        }
    }

    private Timer time = new Timer();
    /// <summary>
    /// With no InitFade call the rate stays zero, so Update never reaches this target.
    /// </summary>
    private float targetVolume = 1f;
    private float volumeVariationPerSecond;
    private bool isDestroyedWhenDone = false;
}
