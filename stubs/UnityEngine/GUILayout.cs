// Stand-in for the Unity engine: the GUI drawn as text lines. A horizontal group is one line,
// text fields are shown with their number in drawing order, buttons in brackets.
using System.Collections.Generic;

namespace UnityEngine {

	public static class GUILayout {
		internal static List<string> lines = new List<string>();
		internal static int fieldCount;
		static List<string> row;
		static int depth;

		static void Put(string text) {
			if (row != null) row.Add(text);
			else lines.Add(text);
		}

		// Ends the groups that a script left open.
		internal static void Close() {
			if (row != null) lines.Add(string.Join(" ", row));
			row = null;
			depth = 0;
		}

		public static void BeginArea(Rect screenRect) {}
		public static void EndArea() {}
		public static void BeginVertical() {}
		public static void EndVertical() {}
		public static void FlexibleSpace() {}
		public static void Space(float pixels) {}

		public static void BeginHorizontal() {
			if (depth++ == 0) row = new List<string>();
		}

		public static void EndHorizontal() {
			if (--depth == 0) Close();
		}

		public static void Label(string text) { Put(text); }
		public static void Label(Texture image) { Put("*" + image.name + "*"); }

		public static string TextField(string text) { return TextField(text, int.MaxValue); }

		// Gives the text that the host typed into this field, cut to maxLength.
		public static string TextField(string text, int maxLength) {
			int nr = fieldCount++;
			string typed;
			if (Host.typed.Remove(nr, out typed)) text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
			Put("{" + nr + ":" + text + "}");
			return text;
		}

		// True once after the host clicked a button with this label.
		public static bool Button(string text) {
			Put("[" + text + "]");
			return Host.clicks.Remove(text);
		}
	}
}
