/*
 * A Unity component whose only hook, Start, is empty and does nothing.
 */
using UnityEngine;


namespace ObneZo.uPrefabs
{
	public class uObject : MonoBehaviour 
	{		
		private void Start()
		{
		}
	}
}
