using UnityEngine;

/// <summary>The enemy prefabs (Manager.Baddies): each Monster with its script and bars, and the effect prefabs its moves reach.</summary>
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
		// CyberdemonChan's tornado switches its own particles: a child with no sprite, so SetID does not take it for the bars.
		GameObject chan = MonsterPrefab ("CyberdemonChan", typeof(CyberdemonChan));
		GameObject particles = Make ("particles", 0f, 0f, chan.transform);
		particles.AddComponent<ParticleSystem> ();
		chan.GetComponent<CyberdemonChan> ().Bacteria = particles;
		// Hellhound's and Sarcophagus's tornadoes spawn a bacteria cloud.
		GameObject hound = MonsterPrefab ("Hellhound", typeof(Hellhound));
		hound.GetComponent<Hellhound> ().Bacteria = boar.Bacteria;
		GameObject sarcophagus = MonsterPrefab ("Sarcophagus", typeof(Sarcophagus));
		sarcophagus.GetComponent<Sarcophagus> ().Bacteria = boar.Bacteria;
		return new[] { badboar, chan, MonsterPrefab ("CyberdemonKun", typeof(CyberdemonKun)), MonsterPrefab ("FairyMonster", typeof(FairyMonster)),
			MonsterPrefab ("Ghostmon", typeof(Ghostmon)), hound, sarcophagus, MonsterPrefab ("Scorpion", typeof(Scorpion)),
			MonsterPrefab ("Snake", typeof(Snake)), MonsterPrefab ("Snakeboss", typeof(Snakeboss)) };
	}
}
