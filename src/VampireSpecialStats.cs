/*
 * Holds the vampire's tuning values as an asset created from the editor menu; BodyVampire reads
 * them through its specialStats property.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Vampire Special Stats", menuName = "From Shadows/Vampire Special Stats")]
public class VampireSpecialStats : SpecialStats
{
    [Header("Wave")]
    public GameObject wavePrefab;
    /// <summary>
    /// X and y give the wave velocity; z is the distance a wave travels before it is destroyed.
    /// </summary>
    public Vector3 waveSpeed;

    [Header("Charm")]
    public float charmBaseDuration = 5f;
    public  GameObject charmDebuffPrefab;
    public float charmCost = 20;
    
    [Header("Leech")]
    public GameObject LeechDebuffPrefab;
    public float LeechDuration = 5;
    /// <summary>
    /// Also sets the period of the repeating UpdateLeeches timer.
    /// </summary>
    public float LeechInterval = 1f;
    public float LeechDPS = 3;
    public int LeechTargets = 3;
    public AudioClip leechSuckSound;

    [Header("Bat Throw")]
    public GameObject batPrefab;
    public Vector2 batSpeed;

    [Header("Detonate Leech")]
    public GameObject detonateExplosionPrefab;    

    [Header ("Bat Dash")]
    float _b;

    [Header ("Bat Storm")]
    float _a; 

}
