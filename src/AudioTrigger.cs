/*
 * Exposes a public method that forwards a sound name to AudioManager.PlaySFX.
 */
using UnityEngine;

public class AudioTrigger : MonoBehaviour 
{
  public void PlaySound(string soundName)
  {
    AudioManager.PlaySFX(soundName);
  }
}
