using UnityEngine;

/// <summary>
/// Values of one attack: a combo step of a hero or one of its specials.
/// </summary>
[System.Serializable]
public class AttackStat
{
    public float dmg;
    /// <summary>
    /// Knockback for a hero facing right; x is mirrored when it faces left.
    /// </summary>
    public Vector2 knockback;
    /// <summary>
    /// Also push or shoot the other way.
    /// </summary>
    public bool mirrorKnockback;
    /// <summary>
    /// RP a special costs.
    /// </summary>
    public float cost;
    public AudioClip sound;
}
