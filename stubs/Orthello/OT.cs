// Stand-in for the Orthello 2D plugin: OT, its view and the factory the game makes its sprites
// with. Every sprite made is kept, so the player's look command can list the visible ones.
using System.Collections.Generic;
using UnityEngine;

public enum OTObjectType
{
	Sprite
}

public class OTView
{
	// Follows the screen size, centred on the origin.
	public Rect worldRect { get { return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height); } }
}

public static class OT
{
	public static OTView view = new OTView();
	public static readonly List<OTSprite> sprites = new List<OTSprite>();

	public static GameObject CreateObject(OTObjectType objectType)
	{
		GameObject go = new GameObject();
		sprites.RemoveAll(s => !s);
		sprites.Add(go.AddComponent<OTSprite>());
		return go;
	}
}

public class OTSprite : MonoBehaviour
{
	// World position of the pivot: the screen centre is 0,0 and y grows upwards.
	public Vector2 position;
	public Vector2 size;
	public Texture2D image;
	public bool visible = true;
	public int depth;
	public bool flipHorizontal;
	public Vector2 pivotPoint;
	public float rotation;
	public bool transparent;
	public string materialReference;
}
