using UnityEngine;

public static partial class Scenes
{
	/// <summary>Manager.Baddies, in the order ghosts and battles name them.</summary>
	static GameObject[] EnemyPrefabs ()
	{
		GameObject badboar = MonsterPrefab ("Badboar", typeof(Badboar));
		Badboar boar = badboar.GetComponent<Badboar> ();
		boar.Bacteria = Effect ("bacteria", typeof(Bacteria));
		boar.cut = Effect ("cut", typeof(Bolt), true);
		boar.boltcharge = Effect ("boltcharge", typeof(Bolt));
		return new[] { badboar, null, null, null, null, null, null, null, null, null };
	}
}
