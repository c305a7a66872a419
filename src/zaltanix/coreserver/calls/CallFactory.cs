using Zenject;

namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// Builds calls through the container, so their injected members and private or [Inject]
    /// constructors work.
    /// </summary>
    public class CallFactory
    {
        [Inject]
        private DiContainer _container;

        public T Create<T>() where T : CallBase
        {
            return _container.Instantiate<T>();
        }
    }
}
