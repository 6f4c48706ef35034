// The start: a stand-in for the Unity player, and no more. It creates a GameObject, adds the game's
// GameCore to it and runs its frame loop at about 30 frames a second: Awake and Start once, then
// Update and OnGUI each frame. Typed commands drive the input and print the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public class UnityPlayer
{
	// At 30 frames a second every frame runs one of the game's logic steps (at most 45 a second).
	const int FRAME_MS = 33;
	// A frame starts at least this long after the last Update ended, so that Update runs a step.
	const int STEP_MS = 24;

	GameObject go;
	TextWriter output;
	int iFrameStart;
	int iUpdateEnd;

	public bool bQuit;
	public readonly List<Exception> errors = new List<Exception>();

	public UnityPlayer(TextWriter output)
	{
		this.output = output;
		go = new GameObject();
		go.AddComponent<GameCore>();
		Send("Awake");
		Send("Start");
		iFrameStart = iUpdateEnd = Environment.TickCount - FRAME_MS;
	}

	// Calls the named message on every component that has it, as Unity does. An exception is
	// reported and the game goes on.
	void Send(string sMessage)
	{
		foreach (Component component in go.components.ToArray())
		{
			MethodInfo method = component.GetType().GetMethod(sMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				if (method != null)
					method.Invoke(component, null);
			}
			catch (TargetInvocationException e)
			{
				errors.Add(e.InnerException);
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	void Frame()
	{
		int iWait = Math.Max(iFrameStart + FRAME_MS, iUpdateEnd + STEP_MS) - Environment.TickCount;
		if (iWait > 0)
			System.Threading.Thread.Sleep(iWait);
		Time.deltaTime = (Environment.TickCount - iFrameStart) / 1000f;
		iFrameStart = Environment.TickCount;

		Send("Update");
		iUpdateEnd = Environment.TickCount;
		GUI.labels.Clear();
		Send("OnGUI");
		Input.keysDown.Clear();

		if (Application.quitRequested)
			Quit();
	}

	// Unless a component cancels it, a quit ends the run.
	void Quit()
	{
		Application.quitRequested = false;
		Application.quitCancelled = false;
		Send("OnApplicationQuit");
		if (!Application.quitCancelled)
			bQuit = true;
	}

	// "X Y" in screen pixels from the top left; Unity's mouse origin is the bottom left.
	void MoveMouse(string sPlace)
	{
		string[] sXY = sPlace.Split(' ');
		Input.mousePosition = new Vector3(float.Parse(sXY[0], CultureInfo.InvariantCulture), Screen.height - float.Parse(sXY[1], CultureInfo.InvariantCulture), 0);
	}

	public void Run(string sLine)
	{
		string[] sArgs = sLine.Trim().Split(' ', 2);
		switch (sArgs[0])
		{
			case "wait":
				int iEnd = Environment.TickCount + int.Parse(sArgs[1]);
				while (!bQuit && Environment.TickCount < iEnd)
					Frame();
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), sArgs[1], true);
				Input.keysDown.Add(key);
				Input.keysHeld.Add(key);
				Frame();
				Input.keysHeld.Remove(key);
				Frame();
				break;
			case "click":
				MoveMouse(sArgs[1]);
				Input.mouseButtons[0] = true;
				Frame();
				Input.mouseButtons[0] = false;
				Frame();
				break;
			case "down":
			case "move":
				MoveMouse(sArgs[1]);
				Input.mouseButtons[0] |= sArgs[0] == "down";
				Frame();
				break;
			case "up":
				Input.mouseButtons[0] = false;
				Frame();
				break;
			case "type":
				if (!TouchScreenKeyboard.visible)
				{
					output.WriteLine("no keyboard is open");
					break;
				}
				TouchScreenKeyboard.current.text = sArgs.Length > 1 ? sArgs[1] : string.Empty;
				TouchScreenKeyboard.current.active = false;
				TouchScreenKeyboard.visible = false;
				break;
			case "close":
				Application.Quit();
				Quit();
				break;
			case "look":
				Look();
				break;
			case "":
				break;
			default:
				output.WriteLine("unknown command: " + sArgs[0]);
				break;
		}
		if (bQuit)
			output.WriteLine("quit");
	}

	// Prints the labels drawn in the last frame, the visible sprites from back to front (with their
	// alpha where they are see-through), and the URLs opened and sounds started since the last look,
	// with their volume now. Places are screen pixels from the top left.
	void Look()
	{
		foreach (GUILabel label in GUI.labels)
			if (!string.IsNullOrEmpty(label.text) && label.color.a > 0)
				output.WriteLine("text \"" + label.text + "\" at " + (int)label.position.x + "," + (int)label.position.y);
		List<OTSprite> sprites = OT.sprites.FindAll(s => s && s.visible && s.image != null);
		sprites.Sort((a, b) => b.depth.CompareTo(a.depth));
		foreach (OTSprite sprite in sprites)
		{
			int iAlpha = (int)Math.Round(sprite.renderer.material.color.a * 255);
			output.WriteLine("sprite " + sprite.image.name + " at " + (int)Math.Round(sprite.position.x + Screen.width / 2f) + "," + (int)Math.Round(Screen.height / 2f - sprite.position.y) + (iAlpha < 255 ? " alpha " + iAlpha : ""));
		}
		foreach (string sURL in Application.openedURLs)
			output.WriteLine("url " + sURL);
		foreach (KeyValuePair<string, AudioSource> sound in AudioSource.started)
			output.WriteLine("sound " + sound.Key + " volume " + sound.Value.volume.ToString(CultureInfo.InvariantCulture));
		Application.openedURLs.Clear();
		AudioSource.started.Clear();
	}
}
