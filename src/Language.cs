/// <summary>
/// Hands out the language pack that every text of the game is read from.
/// </summary>
public static class Language
{
    static readonly LanguagePack pack = new LanguagePack();

    public static LanguagePack get()
    {
        return pack;
    }
}
