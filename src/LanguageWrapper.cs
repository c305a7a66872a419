/// <summary>
/// Localised texts by sheet; hands on to Language, which reads the tables.
/// </summary>
public static class LanguageWrapper
{
    /// <summary>
    /// A key from the BUILDER sheet, where the menus' "BU_" texts are.
    /// </summary>
    public static string Get(string key)
    {
        return Get(key, LanguageSheetType.BUILDER);
    }

    public static string Get(string key, LanguageSheetType sheet)
    {
        return Get(key, sheet.ToString());
    }

    public static string Get(string key, string sheet)
    {
        return Language.Get(key, sheet);
    }
}
