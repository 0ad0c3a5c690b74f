using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exposes this object's Text through a static field. The last instance to wake overwrites it.
/// </summary>
public class ComboTextTest : MonoBehaviour
{
    public static Text text;

	// Use this for initialization
	void Awake ()
    {
        text = GetComponent<Text>();
	}
}
