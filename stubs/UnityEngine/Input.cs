// Stand-in for the Unity engine (UnityEngine): input, as the player sets it each frame. A key is
// down in the one frame it was pressed; there is no gamepad, so every axis is 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Backspace,
		Tab,
		Return,
		Escape,
		Space,
		Period,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		KeypadEnter,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		RightShift,
		LeftShift
	}

	public static class Input
	{
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static readonly bool[] mouseButtons = new bool[3];
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		// By Unity's key name ("space", "joystick button 0"); no joystick button is ever down.
		public static bool GetKeyDown(string name)
		{
			foreach (KeyCode key in keysDown)
				if (key.ToString().ToLowerInvariant() == name)
					return true;
			return false;
		}

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return mouseButtons[button];
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}
	}
}
