/*
 * Turns the view on or off by enabling the Camera component on this object.
 */
using UnityEngine;

/// <summary>
/// Player 2's view.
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
