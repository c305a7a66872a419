using System.Collections.Generic;

namespace zaltanix.inapp
{
  /// <summary>
  /// The store products the game sells on this device, by sku.
  /// </summary>
  public class InAppSettings
  {
    public List<string> currentSkus = new List<string>();
  }
}
