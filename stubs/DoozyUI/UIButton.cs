// Stand-in for DoozyUI's UIButton: the component a button widget finds on its object.
using UnityEngine;

namespace DoozyUI
{
	public class UIButton : MonoBehaviour { }
}
