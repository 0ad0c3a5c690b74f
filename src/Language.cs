/// <summary>
/// Hands out the language pack that every text of the game is read from.
/// </summary>
public static class Language
{
    static LanguagePack pack;

    /// <summary>
    /// The English pack, made on first use.
    /// </summary>
    public static LanguagePack get()
    {
        if (pack == null) pack = new LanguagePack();
        return pack;
    }
}
