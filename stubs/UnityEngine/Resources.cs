// Stand-in for the Unity engine (UnityEngine): Resources.Load and the assets it gives, read from
// Assets/Resources under the current folder (the repo root, as the Unity project root).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// "Textures/logo" finds Assets/Resources/Textures/logo.<ext>; nothing found gives null.
		public static Object Load(string path)
		{
			string dir = Path.Combine("Assets", "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, name + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != name)
					continue;
				switch (Path.GetExtension(file).ToLowerInvariant())
				{
					case ".txt":
					case ".xml":
						return new TextAsset { name = name, text = File.ReadAllText(file) };
					case ".png":
						byte[] png = File.ReadAllBytes(file);
						// The IHDR chunk holds the size as big-endian integers at bytes 16 and 20.
						return new Texture2D { name = name, width = BigEndian(png, 16), height = BigEndian(png, 20) };
					case ".wav":
						byte[] wav = File.ReadAllBytes(file);
						// Bytes per second sit at 28 of the canonical 44-byte header.
						int byteRate = BitConverter.ToInt32(wav, 28);
						return new AudioClip { name = name, length = byteRate > 0 ? (float)(wav.Length - 44) / byteRate : 0 };
					case ".ttf":
						return new Font { name = name };
				}
			}
			return null;
		}

		static int BigEndian(byte[] bytes, int index)
		{
			return (bytes[index] << 24) | (bytes[index + 1] << 16) | (bytes[index + 2] << 8) | bytes[index + 3];
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture2D : Object
	{
		public int width;
		public int height;
	}

	public class Font : Object
	{
	}
}
