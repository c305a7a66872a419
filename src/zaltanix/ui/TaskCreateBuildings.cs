/*
 * On its first start the task initializes the buttons warehouse and then sets up the building
 * constructor manager; on every start it completes. The initialized flag keeps the setup from
 * running again if the same task instance is started a second time.
 */
using Zaltanix.Rings.UI;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.ui
{
    public class TaskCreateBuildings : Task
    {
        [Inject]
        private BuildingConstructorManager buildingManager;
        [Inject]
        private BuildingsButtonsWarehouse buildingsButtonsWarehouse;
        private bool initialized;
        protected override void DoStart()
        {
            if(!initialized)
            {
                initialized = true;
                buildingsButtonsWarehouse.Initialize();
                buildingManager.Setup();
                Complete();
            }
            else
            {
                Complete();
            }
        }
    }
}
