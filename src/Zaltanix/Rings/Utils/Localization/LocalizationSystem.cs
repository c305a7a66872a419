namespace Zaltanix.Rings.Utils.Localization
{
    /// <summary>
    /// Localised texts by category; each category is the Language table of the same name.
    /// </summary>
    public class LocalizationSystem
    {
        public enum ECategory
        {
            CHAPTERS,
            BUILDER
        }

        public static string Localize(string key, ECategory category)
        {
            return Language.Get(key, category.ToString());
        }
    }
}
