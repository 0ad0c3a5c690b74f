/// <summary>
/// The kind of attack a hero makes. auto becomes single with a direction and aoe without one.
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
