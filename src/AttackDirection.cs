/// <summary>
/// The direction an attack or special is made in. The double ones come from a direction tapped
/// twice quickly.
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
