// Stand-in for Zenject's installers: the context injects them, then calls InstallBindings.
using UnityEngine;

namespace Zenject
{
	public abstract class MonoInstallerBase : MonoBehaviour
	{
		[Inject] protected DiContainer Container { get; private set; }

		public virtual void InstallBindings() { }
	}

	public class MonoInstaller : MonoInstallerBase { }

	public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }
}
