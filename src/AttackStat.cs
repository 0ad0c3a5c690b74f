using UnityEngine;

/// <summary>
/// Values of one attack: a combo step of a hero or one of its specials.
/// </summary>
[System.Serializable]
public class AttackStat
{
    public float dmg;
    /// <summary>
    /// For a hero facing right.
    /// </summary>
    public Vector2 knockback;
    /// <summary>
    /// Also push or shoot the other way.
    /// </summary>
    public bool mirrorKnockback;
    public float cost;
    public AudioClip sound;
}
