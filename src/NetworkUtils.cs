using UnityEngine;
using System.Runtime.InteropServices;

public static class NetworkUtils {

#if UNITY_IPHONE
    [DllImport ("__Internal")]
    private static extern bool _isNetworkAvailable();
#endif

    public static bool isNetworkAvailable()
    {
#if UNITY_IPHONE
        return _isNetworkAvailable();
#else
        return false;
#endif
    }

}
