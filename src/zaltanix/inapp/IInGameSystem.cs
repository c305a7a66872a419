/*
 * In-game purchase contract, like IInAppSystem but without the screen argument.
 */
using zaltanix.corebase;

namespace zaltanix.inapp
{
  public interface IInGameSystem
  {
    InGameStaticModel inGameData { get; }
    PURCHASE_RESULT lastPurchaseResult { get; }
    
    void Purchase (InGameStaticModel newInGameData, OnPurchase newPurchaseCallback);
  }
}
