using UnityEngine;

/// <summary>
/// A place a hero can hide in, found by the hero's collideHideSpots.
/// </summary>
public interface IHideSpot
{
    /// <summary>
    /// Takes the hero in: the hero is put in the spot's place.
    /// </summary>
    void hide(BodyHero hero);

    Transform getTransform();
}
