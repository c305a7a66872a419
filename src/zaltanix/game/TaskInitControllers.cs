/*
 * Sets dontRunAgain, initializes the injected PooledByTypeController, then completes.
 */
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;
using Zaltanix.Frameworks.MVC;

namespace zaltanix.game {
	public class TaskInitControllers : Task {
		[Inject]
		PooledByTypeController pooledByTypeController;

		protected override void DoStart(){
			dontRunAgain = true;
			pooledByTypeController.Initialize();
			Complete();
		}
	}
}
