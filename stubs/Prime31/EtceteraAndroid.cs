// Stand-in for Prime31's Etcetera plug-in: the native Android alert. No device here: the alert is printed,
// and its button is pressed with PressAlertButton.
using System;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static void showAlert(string title, string message, string positiveButton)
		{
			Debug.Log("Alert: " + title + " | " + message + " [" + positiveButton + "]");
		}
	}
}

namespace Prime31
{
public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	/// <summary>What a press of the alert's button raises.</summary>
	public static void PressAlertButton(string button) { alertButtonClickedEvent?.Invoke(button); }
}
}
