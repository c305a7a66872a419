using UnityEngine;
using Zaltanix.Rings.RingsCharacter;

/// <summary>
/// Colours and names the menus share: enabled and disabled tints, element colours, the home menu's buttons.
/// </summary>
public static class ConfigUI
{
    public static Color activeColor = new Color(1f, 1f, 1f);
    public static Color deactiveColor = new Color(0.5f, 0.5f, 0.5f);

    public enum GAME_MENU_BUTTON_POSITIONS
    {
        BOTTOM
    }

    /// <summary>
    /// What a home menu button opens.
    /// </summary>
    public enum GAME_MENU_BUTTON_FUNCIONS
    {
        BUILD,
        HEROES,
        INBOX,
        PLAY,
        ARENA,
        MISSIONS,
        SALE,
        SHOP,
        CHAT
    }

    public static Color GetButtonActiveButton()
    {
        return activeColor;
    }

    public static Color GetButtonDesactiveButton()
    {
        return deactiveColor;
    }

    public static Color GetElementColor(ELEMENT_TYPE _element)
    {
        switch (_element)
        {
            case ELEMENT_TYPE.FIRE: return new Color(0.9f, 0.25f, 0.15f);
            case ELEMENT_TYPE.WATER: return new Color(0.2f, 0.5f, 0.95f);
            case ELEMENT_TYPE.NATURE: return new Color(0.3f, 0.8f, 0.25f);
            case ELEMENT_TYPE.LIGHT: return new Color(1f, 0.9f, 0.4f);
            case ELEMENT_TYPE.DARKNESS: return new Color(0.55f, 0.25f, 0.75f);
            default: return activeColor;
        }
    }

    /// <summary>
    /// The element's colour to lay over a portrait; half see-through when _transparent.
    /// </summary>
    public static Color GetElementFilterColor(ELEMENT_TYPE _element, bool _transparent)
    {
        Color color = GetElementColor(_element);
        if (_transparent)
        {
            color.a = 0.5f;
        }
        return color;
    }
}
