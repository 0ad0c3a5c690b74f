using UnityEngine;

/// <summary>
/// Player 1's view. show switches its camera on and off; instant makes the cameras jump onto their
/// targets on the next frame instead of gliding.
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
