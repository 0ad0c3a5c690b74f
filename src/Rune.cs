using UnityEngine;

/// <summary>
/// A portal rune: a hero at it pressing up is carried to the other rune of its SpawnerID.
/// </summary>
public class Rune : MonoBehaviour
{
    public static MindPlayer LastPlayerUsingPortal;

    public float reach = 1f;

    private readonly bool[] upHeld = new bool[2];

    void Update()
    {
        MindPlayer player = PressedUpAt(transform, reach, upHeld);
        if (!player) return;

        SpawnerID spawner = System.Array.Find(FindObjectsOfType<SpawnerID>(), s => s.enterPortal == this || s.returnPortal == this);
        Rune other = spawner.enterPortal == this ? spawner.returnPortal : spawner.enterPortal;
        if (player.bodyHero.Teleporter.Teleport(other.transform.position))
        {
            LastPlayerUsingPortal = player;
            StageController.ShouldMoveOn = true;
        }
    }

    /// <summary>
    /// The first hero within reach whose up press starts now; upHeld keeps each player's last up.
    /// </summary>
    public static MindPlayer PressedUpAt(Transform point, float reach, bool[] upHeld)
    {
        MindPlayer pressed = null;
        MindPlayer[] players = { MindPlayer.player1, MindPlayer.player2 };
        for (int i = 0; i < players.Length; i++)
        {
            bool up = players[i] && players[i].Input.y > 0.5f;
            if (up && !upHeld[i] && !pressed)
            {
                Vector3 d = players[i].body.transform.position - point.position;
                if (Mathf.Abs(d.x) <= reach && Mathf.Abs(d.y) <= reach) pressed = players[i];
            }
            upHeld[i] = up;
        }
        return pressed;
    }
}
