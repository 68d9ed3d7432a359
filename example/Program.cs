using System;
using UnityEngine;

/// <summary>
/// dotnet run --project example [-- SCENE]: builds and loads SCENE (default 0, the title), then reads one command a line:
/// run N · axis NAME VALUE · key NAME · type TEXT · click NAME [K] · show
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		Scenes.Register ();
		Engine.Load (args.Length > 0 ? int.Parse (args [0]) : 0);
		string line;
		while ((line = Console.ReadLine ()) != null)
		{
			try
			{
				Host.Command (line);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.Error.WriteLine ("? " + line + ": " + e.Message);
			}
		}
	}
}
