/// <summary>
/// The werewolf's bleeding: a Debuff ticking its damage on the wounded body.
/// </summary>
public class BleedingDebuff : Debuff
{
}
