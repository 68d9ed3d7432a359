using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>A fresh run of the game as the README starts it: the example's scenes over the engine, its own save file and output.</summary>
public sealed class Play
{
	public readonly StringWriter Out = new StringWriter ();
	public readonly StringWriter Errors = new StringWriter ();
	public readonly string PrefsFile = Path.GetTempFileName ();

	/// <summary>Save values (int or string) written before the game reads them.</summary>
	public Play (int scene, params object[] save)
	{
		Engine.Reset (0);
		Engine.Out = Out;
		Engine.Errors = Errors;
		Engine.PrefsFile = PrefsFile;
		for (int i = 0; i < save.Length; i += 2)
		{
			if (save [i + 1] is int n) PlayerPrefs.SetInt ((string)save [i], n);
			else PlayerPrefs.SetString ((string)save [i], (string)save [i + 1]);
		}
		Scenes.Register ();
		Engine.Load (scene);
	}

	/// <summary>Runs typed commands, one a line, as the README's start reads them.</summary>
	public Play Do (string commands)
	{
		foreach (string line in commands.Split ('\n')) Host.Command (line);
		return this;
	}

	/// <summary>The same save file read by a new run of the engine.</summary>
	public int Saved (string key)
	{
		Engine.PrefsFile = PrefsFile;
		return PlayerPrefs.GetInt (key);
	}

	public void NoErrors () { Assert.Equal ("", Errors.ToString ()); }
}
