/*
 * Contract that produces a CallBase request object on demand.
 */
namespace zaltanix.coreserver.calls
{
	public interface ICallCreator
	{
		CallBase CreateCall();
	}
}
