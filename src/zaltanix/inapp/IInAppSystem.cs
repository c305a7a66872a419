/*
 * Purchase result codes, the callback type that receives one, and an in-app purchase contract.
 */
using zaltanix.corebase;

namespace zaltanix.inapp
{
  public delegate void OnPurchase(PURCHASE_RESULT result);
  
  /// <summary>
  /// ERROR is 0, so default(PURCHASE_RESULT) is ERROR.
  /// </summary>
  public enum PURCHASE_RESULT : int
  {
    ERROR,
    IN_PROCESS,
    SUCCESS,
    CANCEL
  }
  
  public interface IInAppSystem
  {
    InAppStaticModel inAppData { get; }
    PURCHASE_RESULT lastPurchaseResult { get; }
    
    void Purchase (InAppStaticModel newInAppData, string newScreen, OnPurchase newPurchaseCallback);
  }
}
