using UnityEngine;

/// <summary>
/// A scarecrow: a hide spot where the werewolf in human form takes its place.
/// </summary>
public class BodyScarecrow : Body, IHideSpot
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
