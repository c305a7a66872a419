/*
 * Register and login contracts taking location data, a success callback and a failure callback
 * with two ints.
 */
namespace zaltanix.coreserver.controllers
{
	using System;
	using coreserver.calls;

	public interface ICallUserController
	{
		void Register(Action actionRegisterCompleted, Action<int, int> actionRegisterFailed, GeoIpResult geoData);
		void Login(Action actionLoginCompleted, Action<int, int> actionLoginFailed, GeoIpResult geoData);
	}
}
