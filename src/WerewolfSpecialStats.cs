/*
 * Asset type, created from the editor's asset menu, that adds werewolf-specific speed vectors and
 * costs, grouped per special move, on top of SpecialStats.
 */
using UnityEngine;

[CreateAssetMenu(fileName="Werewolf Special Stats", menuName="From Shadows/Werewolf Special Stats")]
public class WerewolfSpecialStats : SpecialStats
{
    public Vector2 wolfHeadSpeedNormal;
    public Vector2 wolfHeadSpeedUp;
    public Vector2 wolfHeadSpeedDown;
    [Header("Wolf Dash")]
    float wolfDashSpeedDelta;

    [Header("Vulcano")]
    public Vector2 wolfVulcanoSpeed;

    [Header("Etheral Bite")]
    public float wolfHeadSpeedDelta = 1;

    [Header("Wolves Pack")]
    public float circleCostPerSecond = 10;
}
