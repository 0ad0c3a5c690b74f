/// <summary>
/// The cerber boss of Medieval02.
/// </summary>
public class BodyCerber : BodyEnemy
{
}
