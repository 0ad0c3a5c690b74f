/// <summary>
/// The cerber boss of Medieval02. Its mind stays off until the stage starts its fight.
/// </summary>
public class BodyCerber : BodyEnemy
{
}
