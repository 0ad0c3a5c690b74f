using UnityEngine;

/// <summary>
/// Holds the two players' cameras and moves them after everything else has moved.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager cm;

    public CameraFollowScript camera1;
    public CameraFollowScript camera2;
    public PrimaryCamera primaryCamera;
    public SecondaryCamera secondaryCamera;
    public float zoomOutTime = 1f;

    void Awake()
    {
        cm = this;
    }

    void LateUpdate()
    {
        // PrimaryCamera.instant makes both cameras jump onto their targets once.
        camera1.follow(PrimaryCamera.instant);
        camera2.follow(PrimaryCamera.instant);
        PrimaryCamera.instant = false;
    }

    public void CamerasZoomIn(float xOffset, float yOffset, float zOffset, float time)
    {
        camera1.zoom(new Vector3(xOffset, yOffset, zOffset), time);
        camera2.zoom(new Vector3(xOffset, yOffset, zOffset), time);
    }

    public void CamerasZoomOut()
    {
        camera1.zoom(Vector3.zero, zoomOutTime);
        camera2.zoom(Vector3.zero, zoomOutTime);
    }
}
