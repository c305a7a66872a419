using zaltanix.buildings;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// Last loading step of the game scene: shows the home screen, initialized, as the current menu, and from it
    /// the menu a battle asked to come back to.
    /// </summary>
    public class TaskInitGameMenu : Task
    {
        [Inject]
        private BuildingSystem _buildingSystem;

        protected override void DoStart()
        {
            _buildingSystem.Init();
            GameMenuUI menu = MenuProvider.GetMenu<GameMenuUI>(TYPE_MENU.GameMenuUI);
            menu.Initialize();
            DoozyUI.UIManager.ShowUiElement(menu.uiElement.elementName);
            MenuProvider.SetCurrentMenu(menu);
            menu.SendMessage("ForceMenu");
            Complete();
        }
    }
}
