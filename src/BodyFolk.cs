/// <summary>
/// A townsfolk body.
/// </summary>
public class BodyFolk : Body
{
}
