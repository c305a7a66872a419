using Zenject;

namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// The factory of one call type, bound with BindFactory; each Create gives a new call.
    /// </summary>
    public class CallCreator<T> : PlaceholderFactory<T>, ICallCreator where T : CallBase
    {
        public CallBase CreateCall()
        {
            return Create();
        }
    }
}
