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
				case "type" when parts.Length > 2:
					Console.WriteLine(Type(parts[1], parts[2]) ? "typed into " + parts[1] : "no input field named " + parts[1]);
					Engine.RunFor(Settle);
					break;
				default:
					Console.WriteLine("commands: tap NAME | type NAME TEXT | wait SECONDS | show | quit");
					break;
			}
			return true;
		}

		private static GameObject[] Active(string name)
		{
			return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(go => go.name == name).ToArray();
		}

		/// <summary>Clicks the active button of that name, or else touches the active object of that name, as EasyTouch reports it.</summary>
		public static bool Tap(string name)
		{
			GameObject[] named = Active(name);
			Button button = named.Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null && b.IsInteractable());
			if (button != null)
				button.onClick.Invoke();
			else if (named.Length > 0)
				EasyTouch.RaiseSimpleTap(new Gesture { touchedObject = named[0] });
			return button != null || named.Length > 0;
		}

		public static bool Type(string name, string text)
		{
			TMP_InputField field = Active(name).Select(go => go.GetComponent<TMP_InputField>()).FirstOrDefault(f => f != null);
			if (field == null)
				return false;
			field.text = text;
			field.onEndEdit.Invoke(text);
			return true;
		}

		/// <summary>The loaded scenes' active objects, with the texts and values of their UI.</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			sb.AppendLine("scene: " + Game.ActiveScene.name);
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
				Describe(t, 1, sb);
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

		private static string Value(Component c)
		{
			switch (c)
			{
				case TMP_Text text: return "text \"" + text.text + "\"";
				case Text text: return "text \"" + text.text + "\"";
				case TMP_InputField field: return "input \"" + field.text + "\"";
				case Slider slider: return "slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
				case Button button: return button.IsInteractable() ? "button" : "button (disabled)";
				default: return c.GetType().Name;
			}
		}
	}
}
