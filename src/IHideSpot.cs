using UnityEngine;

/// <summary>
/// A place a hero can hide in.
/// </summary>
public interface IHideSpot
{
    /// <summary>
    /// The hero is put in the spot's place.
    /// </summary>
    void hide(BodyHero hero);

    Transform getTransform();
}
