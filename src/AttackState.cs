/// <summary>
/// The kind of attack a hero makes.
/// </summary>
public enum AttackState
{
    none,
    auto,
    single,
    aoe,
    holdSingle,
    holdAoe,
    special,
    holdSpecial,
}
