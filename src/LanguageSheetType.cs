/// <summary>
/// The localisation sheets: each is read as the Language table of the same name.
/// </summary>
public enum LanguageSheetType
{
    BATTLE,
    BUILDER,
    CHAPTERS,
    CHARACTERS,
    ITEMS,
    LEVELUP,
    MESSAGES,
    NOTIFICATIONS,
    SKILLS,
    STATS
}
