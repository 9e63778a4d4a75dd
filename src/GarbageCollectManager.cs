/*
 * Logs the OS memory warning level on each frame it changes. lastLevel starts as Normal, the
 * enum's zero value, so off iPhone, where MemoryBinding returns Normal, nothing is logged.
 */
using UnityEngine;

public class GarbageCollectManager : MonoBehaviour
{
    public int frameFreq = 30;

    // Last known memory level received
    private MemoryBinding.OSMemoryNotificationLevel lastLevel;

    void Update()
    {
        MemoryBinding.OSMemoryNotificationLevel newLevel = MemoryBinding.OSMemoryNotificationCurrentLevel;
        if (this.lastLevel != newLevel)
        {
            Debug.Log("MEMORY LEVEL: " + newLevel);
        }
        this.lastLevel = newLevel;
    }

    private AsyncOperation assetUnload = null;
}
