/*
 * Keeps this object across scene loads and, under Direct3D, shifts its camera half a unit left and
 * down once at start.
 */
using UnityEngine;

public class LevelDesignerCamera : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (GraphicUtils.IsDirect3D)
        {
            camera.transform.Translate(-0.5f, -0.5f, 0);
        }
    }
}
