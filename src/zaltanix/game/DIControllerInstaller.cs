/*
 * Hands the container the exact PooledByTypeController assigned to this component's public field.
 */
using Zaltanix.Frameworks.MVC;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
	public class DIControllerInstaller : MonoInstaller<DIControllerInstaller> {
		public PooledByTypeController pooledByTypeController;
		public override void InstallBindings()
		{
			Container.Bind<PooledByTypeController>().FromInstance(pooledByTypeController);
		}
	}
}
