/// <summary>
/// The furrious boss of Medieval02, walked and fired by the stage script.
/// </summary>
public class BodyFurrious : BodyEnemy
{
}
