/// <summary>
/// Marks an enemy that the vampire's seventh AoE hit may charm instead of hurting.
/// </summary>
public interface ICharmable
{
}
