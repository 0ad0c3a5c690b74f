using UnityEngine;

/// <summary>
/// A player's camera rig, moved by CameraManager towards objectToFollow.
/// </summary>
public class CameraFollowScript : MonoBehaviour
{
    public Transform objectToFollow;
    public Vector3 offset = new Vector3(0f, 1f, -10f);
    /// <summary>
    /// Share of the way to the target covered per second.
    /// </summary>
    public float followSpeed = 5f;

    private Vector3 zoomOffset, zoomFrom, zoomTo;
    private float zoomTime, zoomElapsed;

    public void follow(bool instant)
    {
        if (zoomElapsed < zoomTime)
        {
            zoomElapsed += Time.deltaTime;
            zoomOffset = Vector3.Lerp(zoomFrom, zoomTo, zoomElapsed / zoomTime);
        }

        if (!objectToFollow) return;

        Vector3 target = objectToFollow.position + offset + zoomOffset;
        transform.position = instant ? target : Vector3.Lerp(transform.position, target, followSpeed * Time.deltaTime);
    }

    public void zoom(Vector3 offset, float time)
    {
        zoomFrom = zoomOffset;
        zoomTo = offset;
        zoomElapsed = 0f;
        zoomTime = time;
        if (time <= 0f) zoomOffset = offset;
    }
}
