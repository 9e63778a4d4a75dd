/*
 * Wraps two native functions for free memory and the OS memory notification level. Off iPhone the
 * natives aren't called: AvailableMemory returns 0 and the level Normal.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class MemoryBinding
{
    public enum OSMemoryNotificationLevel
    {
        Any = -1,
        Normal = 0,
        Warning = 1,
        Urgent = 2,
        Critical = 3
    };

    [DllImport("__Internal")]
    static extern uint _get_free_memory();

    [DllImport("__Internal")]
    static extern int _get_notification_level();


    public static uint AvailableMemory
    {
        get
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
                return 0;

            return _get_free_memory ();
        }
    }

    public static OSMemoryNotificationLevel OSMemoryNotificationCurrentLevel
    {
        get
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
                return OSMemoryNotificationLevel.Normal;

            // The native int is cast straight to the enum, so a value outside -1 to 3 gives an
            // unnamed level.
            return (OSMemoryNotificationLevel)_get_notification_level ();
        }
    }
}
