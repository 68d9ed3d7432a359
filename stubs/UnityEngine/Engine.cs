// A stand-in of the Unity engine (not Unity): the host's side. The host registers a builder for each scene,
// marks prefabs, loads the first scene, sets what the player does and runs frames of 0.02 s.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Where logs, text, scene loads and music are written.</summary>
		public static TextWriter Out = Console.Out;
		/// <summary>Where scripts' exceptions and Unity's error lines are written.</summary>
		public static TextWriter Errors = Console.Error;

		/// <summary>Forgets every object, scene, time and input; the next load starts afresh.</summary>
		public static void Reset (int seed)
		{
			Scene.Clear ();
			Time.frameTime = Time.fixedTime = 0;
			Time.timeScale = 1f;
			Input.axes.Clear ();
			Input.mousePosition = Vector3.zero;
			pendingKeys.Clear ();
			pendingButtons.Clear ();
			pendingText = "";
			Random.source = new System.Random (seed);
			PlayerPrefs.values = null;
		}

		/// <summary>The file PlayerPrefs keeps its values in; it is read afresh at the next use.</summary>
		public static string PrefsFile
		{
			get { return PlayerPrefs.file; }
			set { PlayerPrefs.file = value; PlayerPrefs.values = null; }
		}

		public static void AddScene (int index, string name, Action build)
		{
			Scene.builders [index] = new KeyValuePair<string, Action> (name, build);
		}

		/// <summary>Marks a hierarchy as an asset: outside every scene, never updated or found, only cloned.</summary>
		public static GameObject Prefab (GameObject root)
		{
			root.prefab = true;
			return root;
		}

		/// <summary>Loads a scene at once, as the player starts the game on it.</summary>
		public static void Load (int index) { Scene.Load (index, null); }

		public static void Run (int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Input.keys = pendingKeys;
				Input.buttons = pendingButtons;
				Input.typed = pendingText;
				pendingKeys = new HashSet<KeyCode> ();
				pendingButtons = new HashSet<int> ();
				pendingText = "";
				Scene.Frame ();
			}
		}

		public static IEnumerable<GameObject> Objects
		{
			get
			{
				foreach (GameObject go in Scene.objects.ToArray ()) if (go.live) yield return go;
			}
		}

		/// <summary>The nth live object of that name, or null.</summary>
		public static GameObject Find (string name, int nth = 0)
		{
			foreach (GameObject go in Objects)
				if (go.name == name && nth-- == 0) return go;
			return null;
		}

		static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode> ();
		static HashSet<int> pendingButtons = new HashSet<int> ();
		static string pendingText = "";

		/// <summary>Held until changed.</summary>
		public static void SetAxis (string name, float value) { Input.axes [name] = value; }
		/// <summary>Down for the next frame only.</summary>
		public static void PressKey (KeyCode key) { pendingKeys.Add (key); }
		/// <summary>Input.inputString for the next frame only.</summary>
		public static void Type (string text) { pendingText += text; }
		/// <summary>Down for the next frame only.</summary>
		public static void PressMouse (int button) { pendingButtons.Add (button); }
		public static Vector3 MousePosition { set { Input.mousePosition = value; } }
	}
}
