// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI. A label is recorded with its
// place and colour for the player's look command; text is measured from its length and font size.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct GUILabel
	{
		public string text;
		public Rect position;
		public Color color;
	}

	public static class GUI
	{
		public static readonly List<GUILabel> labels = new List<GUILabel>();

		public static void Label(Rect position, string text, GUIStyle style)
		{
			labels.Add(new GUILabel { text = text, position = position, color = style.normal.textColor });
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();

		// Each character is taken as half the font size wide, a line as the font size high.
		public Vector2 CalcSize(GUIContent content)
		{
			int length = content.text == null ? 0 : content.text.Length;
			return new Vector2(length * fontSize * 0.5f, fontSize);
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}
	}
}
