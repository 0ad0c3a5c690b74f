/// <summary>
/// The direction of an attack; the double ones come from a direction tapped twice.
/// </summary>
public enum AttackDirection
{
    normal,
    up,
    down,
    forward,
    left,
    right,
    same,
    doubleUp,
    doubleDown,
    doubleLeft,
    doubleRight,
}
