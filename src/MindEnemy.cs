/// <summary>
/// Base class for the minds of enemies.
/// </summary>
public class MindEnemy : Mind
{
}
