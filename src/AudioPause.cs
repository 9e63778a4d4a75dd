/// <summary>
/// Pauses every AudioSource on its own GameObject while the application is paused or unfocused, or
/// while a menu pause is set. Each cause has its own flag, and sources resume only when both flags
/// are clear. Losing focus counts as an app pause.
/// </summary>
public class AudioPause : UnityEngine.MonoBehaviour
{
    private void OnApplicationFocus( bool focus )
    {
        OnApplicationPause( !focus );
    }

    private void OnApplicationPause( bool pause )
    {
        appPaused = pause;
        DoPause();
    }

    public void OnMenuPause( bool pause )
    {
        menuPaused = pause;
        DoPause();
    }

    private void DoPause()
    {
        UnityEngine.AudioSource[] audioSources = base.GetComponents<UnityEngine.AudioSource>();
        if ( appPaused || menuPaused )
        {
            foreach ( UnityEngine.AudioSource audioSource in audioSources )
            {
                audioSource.Pause();
            }
        }
        else
        {
            foreach ( UnityEngine.AudioSource audioSource in audioSources )
            {
                // Resuming calls UnPause, so a paused source continues and a stopped one stays
                // stopped.
                audioSource.UnPause();
            }
        }
    }

    private bool menuPaused;
    private bool appPaused;
}
