/// <summary>
/// The experience heroes may gain in the stage, up to the cap the stage sets.
/// </summary>
public static class Experience
{
    public static int XpMaxCap { get; private set; }

    public static void SetXpMaxCap(int cap)
    {
        XpMaxCap = cap;
    }
}
