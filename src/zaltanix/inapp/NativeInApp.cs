namespace zaltanix.inapp
{
  /// <summary>
  /// A product as the device's store tells it: its price text, and the price as a number with its
  /// currency symbol.
  /// </summary>
  public class NativeInApp
  {
    public string sku;
    public string price;
    public string currencySymbol;
    public float priceValue;
  }
}
