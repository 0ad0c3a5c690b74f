using UnityEngine;

/// <summary>
/// Player 2's view. show switches its camera on and off; it is hidden while one player plays.
/// </summary>
[RequireComponent(typeof(Camera))]
public class SecondaryCamera : MonoBehaviour
{
    public bool show
    {
        get { return GetComponent<Camera>().enabled; }
        set { GetComponent<Camera>().enabled = value; }
    }
}
