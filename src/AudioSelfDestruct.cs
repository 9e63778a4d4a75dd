/// <summary>
/// From Start, waits the length of its AudioSource's clip and then destroys the whole GameObject.
/// </summary>
[ UnityEngine.RequireComponent( typeof( UnityEngine.AudioSource ) ) ]
public class AudioSelfDestruct : UnityEngine.MonoBehaviour
{
    private System.Collections.IEnumerator selfDestruct()
    {
        yield return new UnityEngine.WaitForSeconds( length );
        UnityEngine.Object.Destroy( base.gameObject );
    }

    void Start()
    {
        length = audio.clip.length;
        UnityEngine.Object.DontDestroyOnLoad( this );
        StartCoroutine( selfDestruct() );
    }

    private float length;
}
