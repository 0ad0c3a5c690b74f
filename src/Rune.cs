using UnityEngine;

/// <summary>
/// A portal rune. A hero at it holding up is carried by its Teleporter to the other rune of the
/// same SpawnerID; the hero is recorded and ShouldMoveOn is raised.
/// </summary>
public class Rune : MonoBehaviour
{
    public static MindPlayer LastPlayerUsingPortal;

    /// <summary>
    /// How near a hero must stand, in x and in y, to use it.
    /// </summary>
    public float reach = 1f;

    void Update()
    {
        foreach (MindPlayer player in new[] { MindPlayer.player1, MindPlayer.player2 })
        {
            if (IsPressingUpAt(player, transform, reach) && player.bodyHero.Teleporter.CanTeleport)
            {
                SpawnerID spawner = System.Array.Find(FindObjectsOfType<SpawnerID>(), s => s.enterPortal == this || s.returnPortal == this);
                Rune other = spawner.enterPortal == this ? spawner.returnPortal : spawner.enterPortal;
                player.bodyHero.Teleporter.Teleport(other.transform.position);
                LastPlayerUsingPortal = player;
                StageController.ShouldMoveOn = true;
            }
        }
    }

    /// <summary>
    /// True while the player's hero stands within reach of the point and holds up.
    /// </summary>
    public static bool IsPressingUpAt(MindPlayer player, Transform point, float reach)
    {
        if (!player || player.Input.y <= 0.5f) return false;
        Vector3 d = player.body.transform.position - point.position;
        return Mathf.Abs(d.x) <= reach && Mathf.Abs(d.y) <= reach;
    }
}
