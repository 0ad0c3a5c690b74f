/*
 * Spawns every prefab in summonPrefabs in a row centred on this enemy, either when Update's timer
 * runs out while its mind exists and is enabled, or at once through ForceSummon.
 */
using UnityEngine;

/// <summary>
/// An enemy that calls its summons around itself every summonCooldown while its mind is on.
/// </summary>
public class BodySummoner : BodyEnemy, ICharmable
{
    [Header("SUMMONER")]
    public GameObject[] summonPrefabs;
    public float summonCooldown = 10;
    public float summonSpacing = 1.5f;
    float summonTimer;

    protected override void Start()
    {
        base.Start();
        summonTimer = summonCooldown;
    }

    protected override void Update()
    {
        base.Update();
        if (mind && mind.enabled && Utils.Countdown(ref summonTimer))
        {
            ForceSummon();
        }
    }

    public void ForceSummon()
    {
        // Resetting here means a forced summon also delays the next timed one.
        summonTimer = summonCooldown;
        for (int i = 0; i < summonPrefabs.Length; i++)
        {
            // Offsets centre the row: for three prefabs and spacing 1.5, x is -1.5, 0 and 1.5.
            float x = (i - (summonPrefabs.Length - 1) / 2f) * summonSpacing;
            Utils.Instantiate(summonPrefabs[i], transform.position + Vector3.right * x);
        }
    }
}
