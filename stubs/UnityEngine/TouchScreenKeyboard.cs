// Stand-in for the Unity engine (UnityEngine): the on-screen keyboard. Open shows one; the player's
// type command puts text into it and hides it.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default
	}

	public class TouchScreenKeyboard
	{
		public static bool visible;
		public static TouchScreenKeyboard current;

		public string text;
		public bool active;

		public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			this.text = text;
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			current = new TouchScreenKeyboard(text, keyboardType, true, false, false, false, string.Empty);
			current.active = true;
			visible = true;
			return current;
		}
	}
}
