using System;
using System.Collections.Generic;
using zaltanix.corebase;
using Zenject;

namespace zaltanix.inapp
{
  /// <summary>
  /// Stands in for the device's store, which cannot be had here: it sells the in-apps of the static
  /// data at their pseudoprice in dollars, and answers every purchase unpaid (ERROR), except on a
  /// test account, which a test makes by its own call and where a purchase is paid at no cost.
  /// </summary>
  public class NativeInAppSystem : INativeInAppSystem
  {
    [Inject]
    private IGameStaticModel _gameStaticModel;

    private readonly InAppSettings _settings = new InAppSettings();
    private readonly Dictionary<string, NativeInApp> _nativeInApps = new Dictionary<string, NativeInApp>();

    public InAppSettings settings { get { return _settings; } }
    public Dictionary<string, NativeInApp> nativeInApps { get { return _nativeInApps; } }
    public bool areNativeInAppsLoaded { get; private set; }
    public PURCHASE_RESULT lastPurchaseResult { get; private set; }

    public string receipt { get; private set; }
    public string signature { get; private set; }

    public bool isTestAccount { get; set; }

    /// <summary>
    /// The store opens with its products as soon as the game asks for it, which is once logged in.
    /// </summary>
    [Inject]
    private void OnInject ()
    {
      Initialize();
      RequestInAppsData();
    }

    /// <summary>
    /// Takes the skus of the static data's in-apps as the products on sale.
    /// </summary>
    public void Initialize ()
    {
      _settings.currentSkus.Clear();
      foreach (string id in _gameStaticModel.InApps)
        _settings.currentSkus.Add(_gameStaticModel.GetInApp(id).sku);
    }

    public void RequestInAppsData ()
    {
      _nativeInApps.Clear();
      foreach (string id in _gameStaticModel.InApps)
      {
        InAppStaticModel inApp = _gameStaticModel.GetInApp(id);
        if (!_settings.currentSkus.Contains(inApp.sku))
          continue;
        _nativeInApps[inApp.sku] = new NativeInApp { sku = inApp.sku, price = "$ " + inApp.pseudoprice, currencySymbol = "$", priceValue = inApp.pseudoprice };
      }
      areNativeInAppsLoaded = true;
    }

    public void Purchase (string sku, OnPurchase newPurchaseCallback)
    {
      receipt = null;
      signature = null;
      lastPurchaseResult = PURCHASE_RESULT.ERROR;
      if (isTestAccount && _nativeInApps.ContainsKey(sku))
      {
        receipt = Guid.NewGuid().ToString("N");
        signature = string.Empty;
        lastPurchaseResult = PURCHASE_RESULT.SUCCESS;
      }
      if (newPurchaseCallback != null)
        newPurchaseCallback(lastPurchaseResult);
    }
  }
}
