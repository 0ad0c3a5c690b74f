/*
 * Scene-wide colour palette set in the inspector; Awake stores the instance in cm, so other code
 * can read it after Awake.
 */
using UnityEngine;

public class ColorManager : MonoBehaviour
{
    public static ColorManager cm;
    public Color expColor;
    public Color p1Color;
    public Color p2Color;
    public Color damageColor;
    public Color buffColor;
    public Color debuffColor;
    public Color friendlyColor;

    // Use this for initialization
    void Awake ()
    {
        cm = this;
	}
}
