using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Localised texts by key, one table a sheet, from the text asset "Language/" + sheet: each key maps
/// language codes to texts.
/// </summary>
public static class Language
{
    private static readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> _sheets = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

    public static LanguageCode CurrentLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Spanish: return LanguageCode.ES;
            case SystemLanguage.German: return LanguageCode.DE;
            case SystemLanguage.French: return LanguageCode.FR;
            case SystemLanguage.Portuguese: return LanguageCode.PT;
            case SystemLanguage.Italian: return LanguageCode.IT;
            default: return LanguageCode.EN;
        }
    }

    /// <summary>
    /// The text in the current language, else in English, else the key itself.
    /// </summary>
    public static string Get(string key, string sheet)
    {
        Dictionary<string, Dictionary<string, string>> table;
        if (!_sheets.TryGetValue(sheet, out table))
        {
            TextAsset asset = Resources.Load<TextAsset>("Language/" + sheet);
            table = string.IsNullOrEmpty(asset.text) ? new Dictionary<string, Dictionary<string, string>>()
                : JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(asset.text);
            _sheets[sheet] = table;
        }
        Dictionary<string, string> texts;
        string text;
        if (!table.TryGetValue(key, out texts))
            return key;
        if (texts.TryGetValue(CurrentLanguage().ToString(), out text) || texts.TryGetValue(LanguageCode.EN.ToString(), out text))
            return text;
        return key;
    }
}
