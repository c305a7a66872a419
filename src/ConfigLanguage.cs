/*
 * Builds localization keys by adding a fixed prefix to an id.
 */
using UnityEngine;

public static class ConfigLanguage
{
    // STATS
    public static string GetStatLocalization(string _idStat)
    {
        return "ST_" + _idStat;
    }

    // FUNCIONES DE LOS BOTONES
    public static string GetButtonFunctionLocalization(ConfigUI.GAME_MENU_BUTTON_FUNCIONS _idFunction)
    {
        // Uses the enum member's name, not its number.
        return "BU_BUTTON_FUNCTION_" + _idFunction.ToString();
    }
}
