/*
 * Runs an in-game offer purchase with a single server call, CallInGame with the offer's code; no
 * store payment is involved. lastPurchaseResult reads IN_PROCESS until the call answers, then
 * SUCCESS or ERROR as Finish records it, and the callback, if there is one, gets the same value.
 */
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using Zenject;

namespace zaltanix.inapp
{
  /// <summary>
  /// Buys an in-game offer: one resource for another, exchanged by the server, whose reply brings
  /// the player's resources.
  /// </summary>
  public class InGameSystem : IInGameSystem
  {
    [Inject]
    private CallFactory _callFactory;

    public InGameStaticModel inGameData { get; private set; }
    public PURCHASE_RESULT lastPurchaseResult { get; private set; }

    public void Purchase (InGameStaticModel newInGameData, OnPurchase newPurchaseCallback)
    {
      inGameData = newInGameData;
      lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
      CallInGame call = _callFactory.Create<CallInGame>();
      call.inGame = newInGameData.code;
      call.Call(callObject => Finish(PURCHASE_RESULT.SUCCESS, newPurchaseCallback),
        callObject => Finish(PURCHASE_RESULT.ERROR, newPurchaseCallback));
    }

    private void Finish (PURCHASE_RESULT result, OnPurchase purchaseCallback)
    {
      lastPurchaseResult = result;
      if (purchaseCallback != null)
        purchaseCallback(result);
    }
  }
}
