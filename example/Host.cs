/*
 * Turns one typed line into an action on Engine: run frames, set an input axis, press a key, type
 * text, click an object, or print the scene. The first word picks the action and the rest of the
 * line is its argument. A malformed number, an unknown key name or an unknown word throws instead
 * of being ignored. Click turns an object's world position into a screen point through a camera
 * that shows it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>The typed commands: what the player does, and a look at the scene.</summary>
public static class Host
{
	public static void Command (string line)
	{
		// The line splits into at most two parts, so "type" keeps all its spaces: "type a b" gives
		// "type" and "a b".
		string[] word = line.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return;
		string rest = word.Length > 1 ? word [1] : "";
		switch (word [0])
		{
			case "run": Engine.Run (int.Parse (rest)); break;
			case "axis":
				string[] axis = rest.Split (' ');
				// InvariantCulture makes "0.5" parse the same under any system locale.
				Engine.SetAxis (axis [0], float.Parse (axis [1], CultureInfo.InvariantCulture));
				break;
			case "key": Engine.PressKey ((KeyCode)Enum.Parse (typeof(KeyCode), rest, true)); break;
			case "type": Engine.Type (rest); break;
			case "click":
				string[] click = rest.Split (' ');
				Click (click [0], click.Length > 1 ? int.Parse (click [1]) : 0);
				break;
			case "show": Show (); break;
			default: throw new ArgumentException ("unknown command");
		}
	}

	/// <summary>Puts the mouse over the kth live object of that name, through the camera that shows it, and clicks for one frame.</summary>
	public static void Click (string name, int k = 0)
	{
		GameObject target = Engine.Find (name, k);
		if (target == null) throw new ArgumentException ("no object " + name);
		Vector3 p = target.transform.position;
		Camera shows = Engine.Objects.Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled && Shows (c, p));
		if (shows == null) throw new ArgumentException (name + " is not on screen");
		Engine.MousePosition = shows.WorldToScreenPoint (p);
		Engine.PressMouse (0);
		// This runs one frame, so scripts can react to the press at that position.
		Engine.Run (1);
	}

	static bool Shows (Camera c, Vector3 p)
	{
		Vector3 s = c.WorldToScreenPoint (p);
		// Only x and y are tested against the screen; depth is not checked.
		return s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
	}

	public static void Show ()
	{
		foreach (GameObject o in Engine.Objects)
		{
			string line = o.name + " " + o.transform.position + " scale " + o.transform.localScale;
			SpriteRenderer sprite = o.GetComponent<SpriteRenderer> ();
			if (sprite != null) line += " sprite " + (sprite.sprite != null ? sprite.sprite.name : "-") + (sprite.enabled ? " on " : " off ") + sprite.color;
			TextMesh text = o.GetComponent<TextMesh> ();
			if (text != null) line += " text" + (o.renderer.enabled ? " on" : " off") + " \"" + text.text + "\"";
			Engine.Out.WriteLine (line);
		}
		Engine.Out.WriteLine ("PlayerPrefs:");
		if (File.Exists (Engine.PrefsFile)) Engine.Out.WriteLine (File.ReadAllText (Engine.PrefsFile).TrimEnd ());
	}
}
