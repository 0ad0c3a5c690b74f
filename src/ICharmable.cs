/// <summary>
/// An enemy the vampire can charm.
/// </summary>
public interface ICharmable
{
}
