/*
 * Loads a scene additively and reports its progress to the required LoadingScreenWaitableObject.
 * LoadAsyncAdditiveLevel stores the name and starts the coroutine. Update forwards progress while
 * an operation exists, and the coroutine marks loading done when the operation finishes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(LoadingScreenWaitableObject))]
public class AdditiveLoader : MonoBehaviour
{
    private AsyncOperation mAsync;
    private string textureLevel;

    void Update()
    {
        if (mAsync != null)
        {
            // AsyncOperation.progress runs from 0 to 1, so 0.45 is reported as 45.
            GetComponent<LoadingScreenWaitableObject>().SetProgress(mAsync.progress * 100);
        }
    }

    IEnumerator loadLevel()
    {
        mAsync = Application.LoadLevelAdditiveAsync(textureLevel);
        yield return mAsync;
        GetComponent<LoadingScreenWaitableObject>().SetDoneLoaded(true);
    }

    public void LoadAsyncAdditiveLevel(string textureLevel)
    {
        this.textureLevel = textureLevel;
        if (PlatformConfig.UseAdditiveLoader)
        {
            StartCoroutine(loadLevel());
        }
        else
        {
            GetComponent<LoadingScreenWaitableObject>().SetDoneLoaded(true);
        }
    }
}
