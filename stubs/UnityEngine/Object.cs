// Stand-in for the Unity engine (UnityEngine): the object model the game and the Orthello stand-in
// use. A GameObject holds components; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		bool destroyed;

		// Destroying null does nothing; a destroyed component leaves its GameObject, and a destroyed
		// GameObject takes its components with it.
		public static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			obj.destroyed = true;
			Component component = obj as Component;
			if (component != null && component.gameObject != null)
				component.gameObject.components.Remove(component);
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
				foreach (Object part in gameObject.components)
					part.destroyed = true;
		}

		// As in Unity, a destroyed object tests false.
		public static implicit operator bool(Object obj)
		{
			return (object)obj != null && !obj.destroyed;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		Renderer rendererOf;

		public Renderer renderer { get { return rendererOf ?? (rendererOf = new Renderer()); } }

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject : Object
	{
		public readonly List<Component> components = new List<Component>();
		public Transform transform = new Transform();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}
	}

	public class Transform
	{
		public Vector3 position;
	}

	public class Renderer
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Color color;

		public void SetColor(string propertyName, Color color)
		{
			this.color = color;
		}
	}

	public class ExecuteInEditMode : System.Attribute
	{
	}
}
