/*
 * Runs one purchase in two steps: the native store is asked to buy the sku, and only if it
 * succeeds does a CallInApp redeem the in-app's code with the server. A failure at either step
 * ends in Finish, like success does. Finish records the outcome in lastPurchaseResult and calls
 * the caller's callback. inAppData and lastPurchaseResult describe the latest purchase only.
 */
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using Zenject;

namespace zaltanix.inapp
{
  /// <summary>
  /// Buys an in-app: the device's store takes the payment, then the server grants the in-app's
  /// resources (a test account's purchase is sent as a test).
  /// </summary>
  public class InAppSystem : IInAppSystem
  {
    [Inject]
    private INativeInAppSystem _nativeInAppSystem;
    [Inject]
    private CallFactory _callFactory;

    public InAppStaticModel inAppData { get; private set; }
    public PURCHASE_RESULT lastPurchaseResult { get; private set; }

    public void Purchase (InAppStaticModel newInAppData, string newScreen, OnPurchase newPurchaseCallback)
    {
      inAppData = newInAppData;
      lastPurchaseResult = PURCHASE_RESULT.IN_PROCESS;
      _nativeInAppSystem.Purchase(newInAppData.sku, nativeResult =>
      {
        if (nativeResult != PURCHASE_RESULT.SUCCESS)
        {
          // The store's own result is passed on as it is, and no server call is made.
          Finish(nativeResult, newPurchaseCallback);
          return;
        }
        CallInApp call = _callFactory.Create<CallInApp>();
        call.inApp = newInAppData.code;
        call.test = _nativeInAppSystem.isTestAccount ? "1" : "0";
        call.Call(callObject => Finish(PURCHASE_RESULT.SUCCESS, newPurchaseCallback),
          callObject => Finish(PURCHASE_RESULT.ERROR, newPurchaseCallback));
      });
    }

    private void Finish (PURCHASE_RESULT result, OnPurchase purchaseCallback)
    {
      lastPurchaseResult = result;
      if (purchaseCallback != null)
        purchaseCallback(result);
    }
  }
}
