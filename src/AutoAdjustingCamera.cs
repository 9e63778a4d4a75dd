/// <summary>
/// In Awake, registers itself as LastInstance and sizes its camera for the selected platform.
/// Orthographic cameras get size 320 for iPhone and 384 otherwise; perspective cameras get a 60°
/// field of view only for iPhone. Update reapplies these settings whenever PlatformCamera changes,
/// for example through SetupIPadCamera or SetupIPhoneCamera. Under Direct3D the camera is shifted
/// by half a unit to match that renderer's half-pixel offset.
/// </summary>
public class AutoAdjustingCamera : UnityEngine.MonoBehaviour
{
    public enum CameraType
    {
        iPhoneCamera,
        iPadCamera,
    }

    public CameraType PlatformCamera;
    private CameraType mPreviousCameraType;

    public static AutoAdjustingCamera LastInstance { get; private set; }

    void Awake()
    {
        LastInstance = this;
        mPreviousCameraType = PlatformCamera;
        AdjustCameraSettings();

        // D3D has a different half-pixel shift:
        // http://forum.unity3d.com/threads/38996-Half-pixel-texel-offset
        if ( GraphicUtils.IsDirect3D )
        {
            camera.transform.Translate( 0.5f, -0.5f, 0f );
        }
    }

    void SetupIPadCamera()
    {
        PlatformCamera = CameraType.iPadCamera;
    }

    void SetupIPhoneCamera()
    {
        PlatformCamera = CameraType.iPhoneCamera;
    }

    void Update()
    {
        if ( PlatformCamera != mPreviousCameraType )
        {
            AdjustCameraSettings();
        }

        mPreviousCameraType = PlatformCamera;
    }

    private void AdjustCameraSettings()
    {
        UnityEngine.Camera myCamera = camera;
        if ( myCamera.orthographic )
        {
            if ( PlatformCamera == CameraType.iPhoneCamera )
            {
                myCamera.orthographicSize = 320;
            }
            else
            {
                myCamera.orthographicSize = 384;
            }
        }
        else if ( PlatformCamera == CameraType.iPhoneCamera )
        {
            myCamera.fieldOfView = 60f;
        }
    }
}
