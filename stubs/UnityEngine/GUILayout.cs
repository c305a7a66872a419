// Stand-in for UnityEngine's immediate-mode GUI layout: nothing is rendered; the controls that the OnGUI calls of a
// frame draw are recorded, row by row, and a press or a typed text that the host gives is answered by the next frame's
// OnGUI calls, as a click or typing would be.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		private static List<string> _drawn = new List<string>();
		private static List<string> _drawing = new List<string>();
		private static readonly StringBuilder _row = new StringBuilder();
		private static int _horizontal;
		private static string _lastLabel;
		private static string _press;
		private static string _fillLabel, _fillText;
		private static readonly HashSet<string> _buttons = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private static readonly HashSet<string> _fields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private static HashSet<string> _drawingButtons = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private static HashSet<string> _drawingFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>What the last frame drew, a line a row: buttons in brackets, text fields as label=&lt;text&gt;.</summary>
		public static IReadOnlyList<string> Drawn { get { return _drawn; } }

		/// <summary>Presses the button of that text in the next frame, if the last one drew it.</summary>
		public static bool Press(string text)
		{
			if (!_buttons.Contains(text.Trim()))
				return false;
			_press = text.Trim();
			return true;
		}

		/// <summary>Types the text into the field drawn after that label in the next frame, if the last one drew it.</summary>
		public static bool Type(string label, string text)
		{
			if (!_fields.Contains(label.Trim()))
				return false;
			_fillLabel = label.Trim();
			_fillText = text;
			return true;
		}

		/// <summary>Called by the engine around a frame's OnGUI calls.</summary>
		internal static void BeginFrame()
		{
			_drawing = new List<string>();
			_drawingButtons = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			_drawingFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			_row.Clear();
			_horizontal = 0;
			_lastLabel = null;
		}

		internal static void EndFrame()
		{
			EndRow();
			_drawn = _drawing;
			_buttons.Clear();
			_buttons.UnionWith(_drawingButtons);
			_fields.Clear();
			_fields.UnionWith(_drawingFields);
			_press = null;
			_fillLabel = _fillText = null;
		}

		/// <summary>Forgets what was drawn and asked, for a fresh run.</summary>
		internal static void Reset()
		{
			BeginFrame();
			EndFrame();
		}

		private static void Add(string control)
		{
			if (_row.Length > 0)
				_row.Append("  ");
			_row.Append(control);
			if (_horizontal == 0)
				EndRow();
		}

		private static void EndRow()
		{
			if (_row.Length > 0)
				_drawing.Add(_row.ToString());
			_row.Clear();
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }

		public static void EndScrollView() { }

		public static void BeginHorizontal()
		{
			if (_horizontal++ == 0)
				EndRow();
		}

		public static void EndHorizontal()
		{
			if (--_horizontal == 0)
				EndRow();
		}

		public static void Label(string text)
		{
			_lastLabel = text;
			Add(text);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			_drawingButtons.Add(text.Trim());
			Add("[" + text + "]");
			if (_press == null || !string.Equals(_press, text.Trim(), StringComparison.OrdinalIgnoreCase))
				return false;
			_press = null;
			return true;
		}

		public static string TextField(string text)
		{
			string label = _lastLabel ?? string.Empty;
			_drawingFields.Add(label.Trim());
			if (_fillLabel != null && string.Equals(_fillLabel, label.Trim(), StringComparison.OrdinalIgnoreCase))
			{
				text = _fillText;
				_fillLabel = _fillText = null;
			}
			Add("<" + text + ">");
			return text;
		}
	}
}
