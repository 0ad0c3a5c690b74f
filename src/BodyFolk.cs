/// <summary>
/// A townsfolk body, walked by its MindFolk or by the stage script through Utils.move.
/// </summary>
public class BodyFolk : Body
{
}
