using UnityEngine;

public static partial class Scenes
{
	static void AddBattleScene ()
	{
	}

	/// <summary>Manager.Party: 0 RudeBear, 1 RadBoar, 2 RobedBird.</summary>
	static GameObject[] HeroPrefabs ()
	{
		return new GameObject[3];
	}
}
