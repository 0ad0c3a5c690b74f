/// <summary>
/// Combo direction of the older HeroController.
/// </summary>
public enum Direction
{
    normal,
    up,
    forward,
    down,
}
