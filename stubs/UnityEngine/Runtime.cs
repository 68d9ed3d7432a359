// A stand-in of the Unity engine (not Unity): time, input set by the host, saved preferences, scene loads and the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double frameTime, fixedTime;
		internal static bool inFixedStep;
		/// <summary>Scaled seconds: the fixed step's time inside FixedUpdate, the frame's elsewhere.</summary>
		public static float time { get { return (float)(inFixedStep ? fixedTime : frameTime); } }
		public static float timeScale = 1f;
	}

	public enum KeyCode { Return = 13, Space = 32 }

	/// <summary>What the player does, as the host sets it: axes held until changed, keys, clicks and text for one frame.</summary>
	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		internal static HashSet<int> buttons = new HashSet<int> ();
		internal static string typed = "";

		public static float GetAxis (string axisName)
		{
			float v;
			return axes.TryGetValue (axisName, out v) ? v : 0f;
		}
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return buttons.Contains (button); }
		public static Vector3 mousePosition { get; internal set; }
		public static string inputString { get { return typed; } }
	}

	/// <summary>Ints and strings in a plain text file (one "kind key value" a line), read at first use and written on each set.</summary>
	public static class PlayerPrefs
	{
		internal static string file = "PlayerPrefs.txt";
		internal static Dictionary<string, object> values;

		internal static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object> ();
				if (File.Exists (file))
				{
					foreach (string line in File.ReadAllLines (file))
					{
						string[] part = line.Split (new[] { '\t' }, 3);
						if (part.Length < 3) continue;
						if (part [0] == "int") values [part [1]] = int.Parse (part [2]);
						else values [part [1]] = part [2];
					}
				}
				return values;
			}
		}

		static void Set (string key, object value)
		{
			Values [key] = value;
			var lines = new List<string> ();
			foreach (var pair in values)
				lines.Add ((pair.Value is int ? "int" : "string") + "\t" + pair.Key + "\t" + pair.Value);
			File.WriteAllLines (file, lines);
		}

		public static void SetInt (string key, int value) { Set (key, value); }
		public static void SetString (string key, string value) { Set (key, value); }
		public static int GetInt (string key) { return GetInt (key, 0); }
		public static int GetInt (string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue (key, out v) && v is int i ? i : defaultValue;
		}
		public static string GetString (string key)
		{
			object v;
			return Values.TryGetValue (key, out v) && v is string s ? s : "";
		}
	}

	public static class Application
	{
		public static int loadedLevel { get { return Scene.level; } }
		public static void LoadLevel (int index) { Scene.RequestLoad (index, null); }
		public static void LoadLevel (string name) { Scene.RequestLoad (-1, name); }
	}

	public static class Debug
	{
		public static void Log (object message) { Engine.Out.WriteLine (message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal bool done;
		internal double resumeAt = double.MinValue;
		internal long resumeFrame;
	}
}
