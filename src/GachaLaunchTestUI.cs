/*
 * Component with empty Start and Update methods, so it does nothing at runtime.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using UnityEngine;
using UnityEngine.UI;

public class GachaLaunchTestUI : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
