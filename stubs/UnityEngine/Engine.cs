// Stand-in for the game engine itself: the scene's objects and the frame loop as the engine runs
// it, for the start to drive. Awake once the scene is built, Start before a component's first
// Update, then each frame of 1/60 s: Update, coroutines, delayed destroys, then OnGUI once.
// Messages are called by name, private or not; Reset is an editor-only message and never called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<IEnumerator, float>> routines = new List<KeyValuePair<IEnumerator, float>>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

		// An empty scene on a screen of that size.
		public static void Load(int width, int height, RuntimePlatform platform)
		{
			objects.Clear();
			routines.Clear();
			destroys.Clear();
			Screen.width = width;
			Screen.height = height;
			Application.platform = platform;
			Time.deltaTime = 1f / 60f;
			Time.timeSinceLevelLoad = 0;
			GUI.skin = null;
		}

		// Takes an object out of the scene to serve as a prefab: it is neither drawn nor hit, its
		// Instantiate copies are.
		public static void MakePrefab(GameObject go)
		{
			objects.Remove(go);
		}

		public static void Awake()
		{
			foreach (MonoBehaviour behaviour in Behaviours())
				Call(behaviour, "Awake");
		}

		// Mouse button 0 goes down for the next frame at X, Y (pixels, y from the top); on a phone
		// a touch begins there instead.
		public static void Click(float x, float y)
		{
			Vector3 position = new Vector3(x, Screen.height - y);
			if (Application.platform == RuntimePlatform.Android)
				Input.touches.Add(new Touch { position = position, phase = TouchPhase.Began });
			else
				Input.mouseDown = true;
			Input.mousePosition = position;
		}

		public static void Press(KeyCode key)
		{
			Input.keysDown.Add(key);
		}

		public static void Frame()
		{
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Behaviours())
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			foreach (MonoBehaviour behaviour in Behaviours())
				Call(behaviour, "Update");

			foreach (KeyValuePair<IEnumerator, float> routine in routines.ToArray())
				if (routine.Value <= Time.timeSinceLevelLoad + 0.0001f)
				{
					routines.Remove(routine);
					Step(routine.Key);
				}
			foreach (KeyValuePair<Object, float> destroy in destroys.ToArray())
				if (destroy.Value <= Time.timeSinceLevelLoad + 0.0001f)
				{
					destroys.Remove(destroy);
					Object.Destroy(destroy.Key);
				}

			GUI.drawn.Clear();
			GUI.color = Color.white;
			Event.current = new Event();
			foreach (MonoBehaviour behaviour in Behaviours())
				Call(behaviour, "OnGUI");
			Event.current = null;

			Input.mouseDown = false;
			Input.touches.Clear();
			Input.keysDown.Clear();
		}

		// What the last frame drew: the GUI in draw order, then each active object with a renderer
		// that is on screen, by its screen rect (y from the top) and its material colour.
		public static List<string> Show()
		{
			List<string> lines = new List<string>(GUI.drawn);
			Camera camera = Camera.main;
			foreach (GameObject go in objects)
			{
				if (!go.active || go.renderer == null || camera == null)
					continue;
				Vector3 half = go.transform.localScale * 0.5f;
				Vector3 min = camera.WorldToScreenPoint(go.transform.position - new Vector3(half.x, half.y));
				Vector3 max = camera.WorldToScreenPoint(go.transform.position + new Vector3(half.x, half.y));
				Rect rect = new Rect(min.x, Screen.height - max.y, max.x - min.x, max.y - min.y);
				if (min.z > 0 && rect.x < Screen.width && rect.y < Screen.height && rect.x + rect.width > 0 && rect.y + rect.height > 0)
					lines.Add("renderer " + go.name + " " + Format(rect) + " " + Format(go.renderer.material.color));
			}
			return lines;
		}

		internal static string Format(Rect r)
		{
			// Adding 0 turns a rounded -0 into 0.
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", MathF.Round(r.x) + 0f, MathF.Round(r.y) + 0f, MathF.Round(r.width) + 0f, MathF.Round(r.height) + 0f);
		}

		internal static string Format(Color c)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:F2} {1:F2} {2:F2} {3:F2}", c.r, c.g, c.b, c.a);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.timeSinceLevelLoad + t));
		}

		// Runs a coroutine to its next yield; it resumes once the seconds of a WaitForSeconds have
		// passed, or next frame for any other value.
		internal static void Step(IEnumerator routine)
		{
			if (!routine.MoveNext())
				return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			routines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.timeSinceLevelLoad + (wait == null ? Time.deltaTime : wait.seconds)));
		}

		internal static MethodInfo Method(System.Type type, string name)
		{
			return type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		}

		static void Call(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = Method(behaviour.GetType(), message);
			if (method != null && behaviour.gameObject.active)
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component component in go.components)
					if (component is MonoBehaviour)
						behaviours.Add((MonoBehaviour)component);
			return behaviours;
		}
	}
}
