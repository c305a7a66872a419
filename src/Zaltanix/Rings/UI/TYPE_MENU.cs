/*
 * Identifiers for the game's menus and popups, such as arena, map, shop, chat, battle, loading and
 * login screens, plus the tutorial arrow controller.
 */
namespace Zaltanix.Rings.UI
{  
    public enum TYPE_MENU
    {
        ArenaMenuUI,
        BattleCharacterSelectionMenuUI,
        BuildingConstructionMenuUI,
        BuildingSelectionMenuUI,
        ChapterMenuUI,
        CharactersMenuUI,
        ChatMenuUI,
        GachaMenu,
        GameMenuUI,
        MapMenuUI,
        OneCharMenuUI,
        QuestMenuUI,
        SummonMenuUI,
        ShopMenuUI,
        BattleMenuUI,
        LoadingPopupUI,
        GachaPopupUI,
        MultiPopupUI,
        SetDefenseMenu,
        TutorialPopup,
        ArrowController,
        LoginPopupUI,
        IntroPopup
    }
}
