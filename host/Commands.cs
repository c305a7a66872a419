// The host's stand-in for the touch screen: typed commands, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Commands
	{
		/// <summary>Seconds of game time run after a tap or a typed text, for its effects to show.</summary>
		public const float Settle = 1f;

		/// <summary>Runs one command; false when it asks to quit.</summary>
		public static bool Execute(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return true;
			switch (parts[0])
			{
				case "quit":
					return false;
				case "wait":
					Engine.RunFor(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : Settle);
					break;
				case "show":
					Console.Write(Show());
					break;
				case "tap" when parts.Length > 1:
					Console.WriteLine(Tap(line.Trim().Substring(4).Trim()) ? "tapped " + parts[1] : "nothing to tap named " + parts[1]);
					Engine.RunFor(Settle);
					break;
				case "open" when parts.Length > 1:
					Console.WriteLine(Open(parts[1]) ? "opened " + parts[1] : "no screen named " + parts[1]);
					Engine.RunFor(Settle);
					break;
				case "swipe" when parts.Length > 1:
					Run(() => Swipe(float.Parse(parts[1], CultureInfo.InvariantCulture)));
					Engine.RunFor(Settle);
					break;
				case "pinch" when parts.Length > 1:
					Run(() => Pinch(float.Parse(parts[1], CultureInfo.InvariantCulture)));
					Engine.RunFor(Settle);
					break;
				case "type" when parts.Length > 2:
					Console.WriteLine(Type(parts[1], parts[2]) ? "typed into " + parts[1] : "no input field named " + parts[1]);
					Engine.RunFor(Settle);
					break;
				default:
					Console.WriteLine("commands: tap NAME | type NAME TEXT | open NAME | swipe DX | pinch D | wait SECONDS | show | quit");
					break;
			}
			return true;
		}

		private static GameObject[] Active(string name)
		{
			return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(go => go.name == name).ToArray();
		}

		/// <summary>
		/// Clicks the active, interactable button of that object name, or else the one showing that text, or else
		/// the toggle of that name (one of a group turns on, another flips), or else the IMGUI button of that text
		/// that the last frame drew (answered in the next frame, run here), or else touches the active object of
		/// that name that takes touches (no graphic that is not a raycast target), as EasyTouch reports it and as
		/// Unity tells the object's scripts (OnMouseUpAsButton).
		/// </summary>
		public static bool Tap(string name)
		{
			Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.IsInteractable()).ToArray();
			Button button = buttons.FirstOrDefault(b => b.name == name)
				?? buttons.FirstOrDefault(b => b.GetComponentsInChildren<TMP_Text>().Any(t => Shows(t.text, name)) || b.GetComponentsInChildren<Text>().Any(t => Shows(t.text, name)));
			if (button != null)
			{
				Run(button.onClick.Invoke);
				return true;
			}
			Toggle toggle = UnityEngine.Object.FindObjectsOfType<Toggle>().FirstOrDefault(t => t.name == name && t.IsInteractable());
			if (toggle != null)
			{
				Run(() => toggle.isOn = toggle.group != null || !toggle.isOn);
				return true;
			}
			if (GUILayout.Press(name))
			{
				Engine.Frame();
				return true;
			}
			GameObject[] named = Active(name).Where(go => go.GetComponent<Graphic>()?.raycastTarget ?? true).ToArray();
			if (named.Length == 0)
				return false;
			Run(() => EasyTouch.RaiseSimpleTap(new Gesture { touchedObject = named[0] }));
			Run(() => named[0].SendMessage("OnMouseUpAsButton"));
			return true;
		}

		private static bool Shows(string text, string name)
		{
			return string.Equals(text?.Trim(), name, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Frames a swipe lasts.</summary>
		private const int SwipeFrames = 5;

		/// <summary>A finger drawn sideways by dx screen units over a few frames, then lifted, as EasyTouch reports it.</summary>
		public static void Swipe(float dx)
		{
			EasyTouch.RaiseSwipeStart(new Gesture());
			for (int i = 0; i < SwipeFrames; i++)
			{
				EasyTouch.RaiseSwipe(new Gesture { deltaPosition = new Vector2(dx / SwipeFrames, 0) });
				Engine.Frame();
			}
			EasyTouch.RaiseSwipeEnd(new Gesture());
		}

		/// <summary>Two fingers drawn apart by d screen units (together, for a negative d), as EasyTouch reports it.</summary>
		public static void Pinch(float d)
		{
			var gesture = new Gesture { deltaPinch = Math.Abs(d) };
			EasyTouch.RaisePinch(gesture);
			if (d > 0)
				EasyTouch.RaisePinchOut(gesture);
			else
				EasyTouch.RaisePinchIn(gesture);
			EasyTouch.RaisePinchEnd(gesture);
		}

		/// <summary>
		/// Opens a screen that only the scene's data would open: a menu by its TYPE_MENU name, through the
		/// menu provider, or else the hidden object of that name, shown, with its Initialize run.
		/// </summary>
		public static bool Open(string name)
		{
			DoozyUI.UIElement element = DoozyUI.UIManager.GetUiElements(name).FirstOrDefault();
			Zaltanix.Rings.UI.BaseMenuUI menu = element != null ? element.GetComponent<Zaltanix.Rings.UI.BaseMenuUI>() : null;
			if (menu != null)
			{
				Run(() => Zaltanix.Rings.UI.MenuProvider.GoNextMenu(menu));
				return true;
			}
			GameObject go = element != null ? element.gameObject : Game.ActiveScene.GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).FirstOrDefault(o => o.name == name && !o.activeInHierarchy);
			if (go == null)
				return false;
			Run(() =>
			{
				go.SetActive(true);
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
					mb.GetType().GetMethod("Initialize", System.Type.EmptyTypes)?.Invoke(mb, null);
			});
			return true;
		}

		/// <summary>Runs what a touch sets off; as in the player, an exception is logged and the game goes on.</summary>
		private static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}
		}

		/// <summary>
		/// Types into the active input field of that name, or picks the option showing that text in the dropdown of
		/// that name, or else types into the IMGUI text field drawn after that label.
		/// </summary>
		public static bool Type(string name, string text)
		{
			GameObject[] named = Active(name);
			TMP_InputField field = named.Select(go => go.GetComponent<TMP_InputField>()).FirstOrDefault(f => f != null);
			TMP_Dropdown dropdown = named.Select(go => go.GetComponent<TMP_Dropdown>()).FirstOrDefault(d => d != null);
			if (field != null)
			{
				field.text = text;
				field.onEndEdit.Invoke(text);
				return true;
			}
			if (dropdown != null)
			{
				int option = dropdown.options.FindIndex(o => Shows(o.text, text));
				if (option >= 0)
					Run(() => dropdown.value = option);
				return option >= 0;
			}
			if (!GUILayout.Type(name, text))
				return false;
			Engine.Frame();
			return true;
		}

		/// <summary>The loaded scenes' active objects, with the texts and values of their UI, then what IMGUI drew.</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			sb.AppendLine("scene: " + Game.ActiveScene.name);
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				Describe(t, 1, sb);
			if (GUILayout.Drawn.Count > 0)
				sb.AppendLine("gui:");
			foreach (string row in GUILayout.Drawn)
				sb.Append("  ").AppendLine(row);
			return sb.ToString();
		}

		private static void Describe(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.activeInHierarchy)
				return;
			var parts = t.GetComponents<Component>().Where(c => !(c is Transform)).Select(Value).ToList();
			sb.Append(' ', depth * 2).Append(t.name);
			if (parts.Count > 0)
				sb.Append(" [").Append(string.Join(", ", parts)).Append(']');
			sb.AppendLine();
			foreach (Transform child in t)
				Describe(child, depth + 1, sb);
		}

		private static string Format(Vector3 v)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
		}

		private static string Value(Component c)
		{
			switch (c)
			{
				case TMP_Text text: return "text \"" + text.text + "\"";
				case Text text: return "text \"" + text.text + "\"";
				case TMP_InputField field: return "input \"" + field.text + "\"";
				case TMP_Dropdown dropdown: return "dropdown \"" + (dropdown.options.Count > 0 ? dropdown.options[dropdown.value].text : "") + "\" of " + string.Join("|", dropdown.options.Select(o => o.text));
				case Slider slider: return "slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
				case Button button: return button.IsInteractable() ? "button" : "button (disabled)";
				case Toggle toggle: return toggle.isOn ? "toggle (on)" : "toggle";
				case Camera camera: return "Camera at " + Format(camera.transform.position);
				case Zaltanix.Rings.Camera.CameraPathController path: return "CameraPathController time " + path.currentTime.ToString("0.###", CultureInfo.InvariantCulture) + ", zoom " + path.currentZoom.ToString("0.###", CultureInfo.InvariantCulture);
				default: return c.GetType().Name;
			}
		}
	}
}
