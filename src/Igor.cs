using UnityEngine;

/// <summary>
/// The vampire's servant: a hide spot.
/// </summary>
public class Igor : MonoBehaviour, IHideSpot
{
    public void hide(BodyHero hero)
    {
        Vector3 position = hero.transform.position;
        position.x = transform.position.x;
        hero.transform.position = position;
    }

    public Transform getTransform()
    {
        return transform;
    }
}
