/*
 * Callback-based location lookup: a GeoIpResult to onOk, or onFail with no data.
 */
using System;
using UnityEngine;

namespace zaltanix.coreserver.calls
{
  public interface ICallGeoIp
  {
		void Localize(Action<GeoIpResult> onOk, Action onFail);
	}
}
