/// <summary>
/// The lich of Renaissance06, found among its poisoner's children.
/// </summary>
public class BodyLich : BodyEnemy
{
}
