/// <summary>
/// Keeps one player's revive point.
/// </summary>
public class ReviveController
{
    public static readonly ReviveController Reviver1 = new ReviveController(true);
    public static readonly ReviveController Reviver2 = new ReviveController(false);

    private readonly bool isPlayer1;
    private Checkpoint checkpoint;

    ReviveController(bool isPlayer1)
    {
        this.isPlayer1 = isPlayer1;
    }

    /// <summary>
    /// Setting a new checkpoint turns the old one off for this player and the new one on.
    /// </summary>
    public Checkpoint Checkpoint
    {
        get { return checkpoint; }
        set
        {
            if (checkpoint == value) return;
            if (checkpoint) checkpoint.Disable(isPlayer1);
            checkpoint = value;
            if (checkpoint) checkpoint.Enable(isPlayer1);
        }
    }
}
