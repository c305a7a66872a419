/*
 * Native store contract: string-keyed in-app items with a loaded flag, the last result, receipt
 * and signature strings, and a test-account flag. Purchase takes a raw sku instead of a static
 * model.
 */
using System.Collections.Generic;

namespace zaltanix.inapp
{
  public interface INativeInAppSystem
  {
    InAppSettings settings { get; }
    Dictionary<string, NativeInApp> nativeInApps { get; }
    bool areNativeInAppsLoaded { get; }
    PURCHASE_RESULT lastPurchaseResult { get; }
    
    string receipt { get; }
    string signature { get; }
    
    bool isTestAccount { get; }
    
    void Initialize ();
    void RequestInAppsData ();
    void Purchase (string sku, OnPurchase newPurchaseCallback);
  }
}
