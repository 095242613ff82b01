// The start's scenes: each is built as the engine's editor would load it, with the objects, their
// components and the values that their public fields are given in the editor.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Builds the scene, wakes it and runs its first frame.
	/// </summary>
	public static void Start(string scene, bool android)
	{
		RuntimePlatform platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		if (scene == "game")
		{
			Engine.Load(480, 800, platform);
			Camera(new Vector3(0, 0, -10));
			GameObject go = new GameObject("GameManager");
			Add<TileManager>(go).cubePrefab = Prefab(true);
			Add<HudManager>(go);
			Add<DeathManager>(go);
			Add<ModeManager>(go);
			Add<VictoryManager>(go);
			Add<MoreHudManager>(go);
			Add<ThemeManager>(go);
			Add<SoundManager>(go);
			Add<GameManager>(go);
		}
		else if (scene == "editor")
		{
			Engine.Load(1280, 720, platform);
			Camera(new Vector3(0, -3, -10));
			LevelEditor editor = Add<LevelEditor>(new GameObject("LevelEditor"));
			editor.BeatsPrefab = Prefab(false);
			editor.HitPrefab = Prefab(true);
		}
		else if (scene == "unscramble")
		{
			Engine.Load(800, 600, platform);
			Add<Unscramble>(new GameObject("Unscramble"));
		}
		else
			throw new ArgumentException("no scene " + scene + ": game, editor or unscramble");

		Engine.Awake();
		Engine.Frame();
	}

	static void Camera(Vector3 position)
	{
		GameObject go = new GameObject("Main Camera");
		go.AddComponent<Camera>();
		go.transform.position = position;
	}

	static GameObject Prefab(bool collider)
	{
		GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		if (!collider)
			UnityEngine.Object.Destroy(cube.GetComponent<BoxCollider>());
		Engine.MakePrefab(cube);
		return cube;
	}

	// Every Texture2D field gets a 1x1 white texture, every AudioClip a blank clip named after
	// its field, and every AudioClip[] the eleven blank piano notes.
	static T Add<T>(GameObject go) where T : MonoBehaviour, new()
	{
		T component = go.AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.FieldType == typeof(Texture2D))
				field.SetValue(component, new Texture2D(1, 1));
			else if (field.FieldType == typeof(AudioClip))
				field.SetValue(component, Clip(field.Name));
			else if (field.FieldType == typeof(AudioClip[]))
			{
				AudioClip[] notes = new AudioClip[11];
				for (int i = 0; i < notes.Length; i++)
					notes[i] = Clip("note" + i);
				field.SetValue(component, notes);
			}
		}
		return component;
	}

	static AudioClip Clip(string name)
	{
		return AudioClip.Create(name, 22050, 1, 44100, false);
	}
}
