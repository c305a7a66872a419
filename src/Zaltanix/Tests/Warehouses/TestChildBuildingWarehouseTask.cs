/*
 * Task that receives a building warehouse by injection and logs it when started.
 */
using UnityEngine;
using Zenject;
using zaltanix.taskmanager;
using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.corebase;

namespace Zaltanix.Tests.Warehouses
{
    public class TestChildBuildingWarehouseTask : Task
    {
        /// <summary>
        /// Filled by Zenject with whatever IWarehouse&lt;Building&gt; is bound in the scene's
        /// container.
        /// </summary>
        [Inject]
        private IWarehouse<Building> _childBuildingsWarehouse;

        protected override void DoStart()
        {
            Debug.Log("Warehouse found:" + _childBuildingsWarehouse);
        }
    }
}
