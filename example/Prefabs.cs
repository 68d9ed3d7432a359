using System;
using UnityEngine;

/// <summary>The prefabs: assets outside every scene, cloned by the scripts' Instantiate.</summary>
public static partial class Scenes
{
	static GameObject managerPrefab;

	/// <summary>The Manager prefab, one asset for every map scene: Manager and its AudioSource, holding the party, the baddies, the fairy forms and blastmaster.</summary>
	public static GameObject ManagerPrefab ()
	{
		if (managerPrefab) return managerPrefab;
		GameObject go = managerPrefab = Engine.Prefab (new GameObject ("Manager"));
		go.AddComponent<AudioSource> ();
		Manager manager = go.AddComponent<Manager> ();
		manager.Party = HeroPrefabs ();
		manager.Baddies = EnemyPrefabs ();
		manager.fairyform2 = new Sprite ("fairy form 2");
		manager.fairyform3 = new Sprite ("fairy form 3");
		manager.blastmaster = Effect ("blastmaster");
		return go;
	}

	/// <summary>A prefab root with a blank sprite.</summary>
	public static GameObject PrefabRoot (string name)
	{
		GameObject go = Engine.Prefab (new GameObject (name));
		Sprite (go, name);
		return go;
	}

	/// <summary>An effect prefab: a sprite, and Bolt frames (cuts repeats them turned) or a spinning Bacteria.</summary>
	public static GameObject Effect (string name, Type script = null, bool cuts = false)
	{
		GameObject go = PrefabRoot (name);
		if (script == typeof(Bolt))
		{
			Bolt bolt = go.AddComponent<Bolt> ();
			bolt.sprites = new[] { new Sprite (name + " 1"), new Sprite (name + " 2"), new Sprite (name + " 3") };
			bolt.cuts = cuts;
		}
		else if (script == typeof(Bacteria))
		{
			go.AddComponent<Bacteria> ();
			go.AddComponent<ParticleSystem> ();
		}
		return go;
	}

	/// <summary>
	/// A monster prefab: Monster and its script, a sprite, a box collider to be clicked, and the bar frame child
	/// (a sprite) holding HP and MP, each with the anchor child their bars shrink toward, as Monster.SetID looks for them.
	/// </summary>
	public static GameObject MonsterPrefab (string name, Type script)
	{
		GameObject go = PrefabRoot (name);
		Box (go, 2f, 2f);
		go.AddComponent<Monster> ();
		go.AddComponent (script);
		GameObject frame = Make ("Bars", 0f, 2f, go.transform);
		Sprite (frame, "bar frame");
		foreach (string bar in new[] { "HP", "MP" })
		{
			GameObject b = Make (bar, 0f, bar == "HP" ? 2.2f : 1.8f, frame.transform);
			Sprite (b, bar + " bar");
			b.transform.localScale = new Vector3 (2f, 0.2f, 1f);
			Make ("anchor", -1f, b.transform.position.y, b.transform);
		}
		return go;
	}
}
