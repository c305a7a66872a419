/// <summary>
/// Names of the sounds the menus play through AudioCollection.
/// </summary>
public static class ConfigAudio
{
    public static string click = "click";
    public static string buttonGeneric = "button_generic";
    public static string buttonBack = "button_back";
    public static string close_popup = "close_popup";
    public static string confirm = "confirm";
    public static string build_summon = "build_summon";
    public static string level_up_battle = "level_up_battle";
}
