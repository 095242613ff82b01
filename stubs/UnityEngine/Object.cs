// Stand-in for the game engine's scripting API (UnityEngine): objects, components and the
// built-in components that the scripts use. It keeps the plain state; nothing is rendered.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied in this stub, and any other Object fails the cast,
			// while Unity's Instantiate also copies components and other objects.
			GameObject prefab = (GameObject)original;
			GameObject copy = new GameObject(prefab.name + "(Clone)");
			copy.components.Clear();
			foreach (Component component in prefab.components)
				copy.components.Add(component.CopyTo(copy));
			return copy;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			// With no delay the object is removed at once in this stub, while Unity destroys it
			// only after the current frame's Update loop.
			if (t > 0f)
				Engine.DestroyLater(obj, t);
			else if (obj is GameObject)
				Engine.objects.Remove((GameObject)obj);
			else if (obj is Component)
				((Component)obj).gameObject.components.Remove((Component)obj);
		}
	}

	public enum PrimitiveType { Cube }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<Renderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return GetComponent<Transform>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
				if (component is T)
					return (T)component;
			return null;
		}

		public void SetActive(bool value)
		{
			active = value;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyTo(GameObject go)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = go;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			Engine.Step(routine);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = Vector3.one;

		// Nothing here turns, so every object looks along +z.
		public Vector3 forward { get { return new Vector3(0, 0, 1); } }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override Component CopyTo(GameObject go)
		{
			Renderer copy = (Renderer)base.CopyTo(go);
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	// A box of the object's position and scale, as a unit cube's collider is.
	public class BoxCollider : Component
	{
	}

	public class Camera : Component
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				// Any active object that has a Camera is taken in this stub, while Unity's
				// Camera.main gives the first enabled camera tagged MainCamera.
				foreach (GameObject go in Engine.objects)
					if (go.active && go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}

		// World units per pixel at one unit in front of the camera.
		float UnitsPerPixel
		{
			get { return 2f * System.MathF.Tan(fieldOfView * System.MathF.PI / 360f) / Screen.height; }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 direction = new Vector3((position.x - Screen.width * 0.5f) * UnitsPerPixel,
			                                (position.y - Screen.height * 0.5f) * UnitsPerPixel, 1);
			return new Ray(transform.position, direction);
		}

		// The screen point (y from the bottom) of a world point, and its depth in z.
		internal Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = position - transform.position;
			return new Vector3(Screen.width * 0.5f + local.x / local.z / UnitsPerPixel,
			                   Screen.height * 0.5f + local.y / local.z / UnitsPerPixel, local.z);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			// The channels and stream arguments are ignored in this stub.
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;

		public void Play()
		{
			// Prints the clip's name where Unity would play the sound.
			System.Console.WriteLine("play " + clip.name);
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// The width and height are not kept in this stub, unlike Unity, whose texture has that
		/// size.
		/// </summary>
		public Texture2D(int width, int height)
		{
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// Reads the text file of that name under Resources/ beside the program.
		public static Object Load(string path)
		{
			string folder = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources");
			foreach (string file in System.IO.Directory.GetFiles(folder))
				if (System.IO.Path.GetFileNameWithoutExtension(file) == path)
					return new TextAsset { name = path, text = System.IO.File.ReadAllText(file) };
			return null;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
