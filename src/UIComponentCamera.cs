/*
 * Records itself as the shared instance and stores the visible half-extents in world units, taken
 * from its own camera or else the main camera.
 */
using UnityEngine;

public class UIComponentCamera : MonoBehaviour
{
    private static UIComponentCamera instance;

    public static UIComponentCamera GetInstance()
    {
        return instance;
    }

    public static float cameraWidth { get; private set; }
    public static float cameraHeight { get; private set; }

    private Camera camera;
    public Camera Camera
    {
        get
        {
            return camera;
        }
    }

    private void Awake()
    {
        instance = this;
        camera = GetComponent<Camera>();

        if (camera != null)
        {
            camera.enabled = true;
            // Clears nothing, so it draws over the output of earlier cameras.
            camera.clearFlags = CameraClearFlags.Nothing;
        }
        else
            camera = Camera.mainCamera;

        cameraHeight = camera.orthographicSize;
        // orthographicSize is half the height, so a size of 5 with aspect 1.5 gives a width of
        // 7.5.
        cameraWidth = cameraHeight * camera.aspect;
    }
}
