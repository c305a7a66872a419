using UnityEngine;

/// <summary>
/// Names of the icons the asset provider loads, built from the ids of what they show.
/// </summary>
public static class ConfigResources
{
    public enum TYPE_ICON
    {
        QUAD,
        HEXAGON
    }

    /// <summary>
    /// Frame colours by rarity tier, from common up.
    /// </summary>
    private static readonly Color[] rarityColors =
    {
        new Color(1f, 1f, 1f),
        new Color(0.3f, 0.8f, 0.25f),
        new Color(0.2f, 0.5f, 0.95f),
        new Color(0.55f, 0.25f, 0.75f),
        new Color(1f, 0.6f, 0.1f)
    };

    public static string GetIconDefault(string _id)
    {
        return "icon_" + _id.ToLower();
    }

    public static string GetIconBigDefault(string _id)
    {
        return "icon_big_" + _id.ToLower();
    }

    public static string GetIconStar(int _nStars)
    {
        return "icon_star_" + _nStars;
    }

    public static string GetIconCharacter(string _view, TYPE_ICON _type)
    {
        return "icon_character_" + _type.ToString().ToLower() + "_" + _view.ToLower();
    }

    public static string GetIconCrafting(string _itemId)
    {
        return "icon_crafting_" + _itemId.ToLower();
    }

    public static string GetIconCraftingRarity(string _itemId)
    {
        return "icon_crafting_rarity_" + GetRarity(_itemId);
    }

    public static string GetIconShopBackground(string _itemId, Zaltanix.Rings.UI.ShopSectionWidgetData.SHOP_SECTION _section)
    {
        return "shop_background_" + _section.ToString().ToLower() + "_" + _itemId.ToLower();
    }

    public static Color GetRarityColor(string _itemId)
    {
        return rarityColors[GetRarity(_itemId)];
    }

    /// <summary>
    /// The rarity tier an item id ends with ("RUNE_ATK_3" is tier 3); ids without one are common (0).
    /// </summary>
    private static int GetRarity(string _itemId)
    {
        int tier;
        string suffix = _itemId.Substring(_itemId.LastIndexOf('_') + 1);
        if (!int.TryParse(suffix, out tier) || tier < 0)
        {
            return 0;
        }
        return Mathf.Min(tier, rarityColors.Length - 1);
    }
}
