/*
 * Silences audio from Start until this component is disabled.
 */
using UnityEngine;

public class LevelLoaderTween : MonoBehaviour
{
    bool quitting = false;

    void Start()
    {
        AudioManager.VolumeMultiplier = 0;
    }

    void OnDisable()
    {
        // OnApplicationQuit runs first on quit, so the volume is left untouched then.
        if (!quitting)
        {
            AudioManager.VolumeMultiplier = 1;
        }
    }

    void OnApplicationQuit()
    {
        quitting = true;
    }
}
