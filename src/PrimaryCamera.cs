using UnityEngine;

/// <summary>
/// Player 1's view. instant makes the cameras jump onto their targets on the next frame.
/// </summary>
[RequireComponent(typeof(Camera))]
public class PrimaryCamera : MonoBehaviour
{
    public static bool instant;

    public bool show
    {
        get { return GetComponent<Camera>().enabled; }
        set { GetComponent<Camera>().enabled = value; }
    }
}
