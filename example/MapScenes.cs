using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map scenes: 2 village, 3 crypt, 4 islands, 6 fairy flight, 7 not a fairy, 8 the boss fairy's lair.
/// Each map scene has the hero at (0,0) and its things along lanes it reaches with held axes; doors lead on to
/// the warppoint id 1 of their scene (village 5 units right of the spawn, elsewhere at the spawn).
/// </summary>
public static partial class Scenes
{
	static readonly AudioClip villageMusic = new AudioClip ("village"), cryptMusic = new AudioClip ("crypt");
	static readonly AudioClip islandsMusic = new AudioClip ("islands"), lairMusic = new AudioClip ("lair");
	static readonly AudioClip ghostMusic = new AudioClip ("ghost battle"), fairyMusic = new AudioClip ("fairy battle");

	static void AddMapScenes ()
	{
		Engine.AddScene (2, "Village", Village);
		Engine.AddScene (3, "Crypt", Crypt);
		Engine.AddScene (4, "Islands", Islands);
		Engine.AddScene (6, "FairyFlight", () => FairyScene (false));
		Engine.AddScene (7, "NotAFairy", () => FairyScene (true));
		Engine.AddScene (8, "Lair", Lair);
	}

	/// <summary>The hero (MapRB on a 1x1 body, its puppet, the Manager prefab it spawns) and the camera following it.</summary>
	static void Hero ()
	{
		GameObject hero = Make ("Hero", 0f, 0f);
		hero.AddComponent<Rigidbody2D> ();
		Box (hero, 1f, 1f);
		MapRB rb = hero.AddComponent<MapRB> ();
		rb.puppet = Make ("Puppet", 0f, 0f);
		Sprite (rb.puppet, "rude bear");
		rb.manager = ManagerPrefab ();
		MainCamera (0f, 0f, 5f).gameObject.AddComponent<Camerapan> ();
	}

	static void Warp (int id, float x, float y, AudioClip music)
	{
		warppoint warp = Make ("Warp" + id, x, y).AddComponent<warppoint> ();
		warp.id = id;
		warp.music = music;
	}

	/// <summary>A door: a 1x2 trigger leading to the warppoint id 1 of that level.</summary>
	static GameObject Door (string name, float x, float y, int level)
	{
		GameObject go = Make (name, x, y);
		Sprite (go, "door");
		Box (go, 1f, 2f, true);
		Entrance door = go.AddComponent<Entrance> ();
		door.level = level;
		door.door = 1;
		return go;
	}

	static Ghost AddGhost (GameObject go, int no, int teammates, int forcedlevel, AudioClip clip, params int[] monsters)
	{
		Ghost ghost = go.AddComponent<Ghost> ();
		ghost.no = no;
		ghost.Monsters = new List<int> (monsters);
		ghost.teammates = teammates;
		ghost.forcedlevel = forcedlevel;
		ghost.clip = clip;
		return ghost;
	}

	/// <summary>A ghost to bump into: a solid box.</summary>
	static void CryptGhost (int no, float x, float y, float w, float h, int teammates, int forcedlevel, Material crypt, params int[] monsters)
	{
		GameObject go = Make ("Ghost" + no, x, y);
		Sprite (go, "ghost");
		Box (go, w, h);
		AddGhost (go, no, teammates, forcedlevel, ghostMusic, monsters).background = crypt;
	}

	/// <summary>
	/// Scene 2. Right: the pink cap (trigger) at 3, the crypt door at 7 (arrival at 5). Down: the outside boar.
	/// Left: the bridge at -6 (solid until Ghost3), the islands door at -10. Oak stands above with his line;
	/// the second Oak (no cap wired) is the one still there after the crypt.
	/// </summary>
	static void Village ()
	{
		Hero ();
		Warp (1, 5f, 0f, villageMusic);
		GameObject doorCrypt = Door ("DoorCrypt", 7f, 0f, 3);
		Door ("DoorIsland", -10f, 0f, 4);
		TextMesh oakText = Text ("OakText", 0f, 5.5f, true);
		Material boarfield = new Material ("boarfield");

		GameObject cap = Make ("Cap", 3f, 0f);
		Sprite (cap, "pink cap");
		Box (cap, 1f, 2f, true);
		TriggerThing item = cap.AddComponent<TriggerThing> ();
		item.stuff = new[] { cap };

		GameObject radboar = PrefabRoot ("Rad Boar");
		radboar.transform.position = new Vector3 (-2f, 3f, 0f);
		Oakrad rad = radboar.AddComponent<Oakrad> ();
		rad.text = Text ("RadText", -2f, 4.5f, false, radboar.transform);
		rad.hailsatan = Make ("Hailsatan", 0f, 0f, radboar.transform);
		Sprite (rad.hailsatan, "white").color = new Color (1f, 1f, 1f, 0f);
		rad.hailsatan.transform.localScale = new Vector3 (40f, 40f, 1f);
		rad.earthbound = new AudioClip ("earthbound");

		GameObject go = Make ("Oak", 0f, 4f);
		Sprite (go, "oak");
		Oak oak = go.AddComponent<Oak> ();
		oak.text = oakText;
		oak.radboar = radboar;
		oak.marilyn = Make ("Marilyn", 3f, 2.5f);
		Sprite (oak.marilyn, "marilyn manson cd");
		oak.door = doorCrypt;
		oak.cap = cap;
		oak.background = boarfield;

		go = Make ("OakBridge", -3f, 4f);
		Sprite (go, "oak");
		oak = go.AddComponent<Oak> ();
		oak.text = oakText;
		oak.background = boarfield;

		go = Make ("OutsideBoar", 0f, -4f);
		Sprite (go, "rad boar");
		Box (go, 2f, 1f);
		TextMesh line = Text ("BoarText", 0f, -5.2f, false, go.transform);
		line.text = "Hey. Stay out of the tall grass.";
		go.AddComponent<OutsideBoar> ().texts = new[] { line };

		go = Make ("Bridge", -6f, 0f);
		Sprite (go, "bridge").enabled = false;
		Box (go, 1f, 6f);
		go.AddComponent<CertainManAreOnABridgeTing> ();
	}

	/// <summary>
	/// Scene 3. Left: the village door. Up: Ghost0; up-right Ghost1; down-right Ghost2; right at 8 Ghost3 (the crypt's
	/// boss). Down: Robed Bird, whose ghost is a child without a collider.
	/// </summary>
	static void Crypt ()
	{
		Hero ();
		Warp (1, 0f, 0f, cryptMusic);
		Door ("DoorVillage", -4f, 0f, 2);
		Material crypt = new Material ("crypt");
		CryptGhost (0, 0f, 4f, 2f, 1f, 2, 0, crypt, 1, 2);
		CryptGhost (1, 4f, 4f, 2f, 2f, 2, 0, crypt, 4, 5);
		CryptGhost (2, 4f, -4f, 2f, 2f, 3, 0, crypt, 6, 7);
		CryptGhost (3, 8f, 0f, 1f, 2f, 3, 9, crypt, 8, 9, 8);

		GameObject go = Make ("RobedBird", 0f, -4f);
		Sprite (go, "robed bird");
		Box (go, 2f, 1f);
		Mapbird bird = go.AddComponent<Mapbird> ();
		bird.text = Text ("BirdText", 0f, -5.5f, false, go.transform);
		bird.ghost = Make ("BirdGhost", 0f, -4f, go.transform);
		AddGhost (bird.ghost, 4, 3, 0, ghostMusic, 4).background = crypt;
	}

	/// <summary>Scene 4. Up: the floating platform (a trigger, 12 units clear above). Right: the door to the lair.</summary>
	static void Islands ()
	{
		Hero ();
		Warp (1, 0f, 0f, islandsMusic);
		Door ("DoorLair", 6f, 0f, 8);
		GameObject go = Make ("Platform", 0f, 5f);
		Sprite (go, "platform");
		Box (go, 2f, 1f, true);
		FloatingPlatform platform = go.AddComponent<FloatingPlatform> ();
		platform.fade = Make ("Fade", 0f, 0f);
		Sprite (platform.fade, "black").color = new Color (0f, 0f, 0f, 0f);
		platform.fade.transform.localScale = new Vector3 (40f, 40f, 1f);
		go = Make ("Island", -6f, -5f);
		Sprite (go, "island");
		go.AddComponent<IslandHover> ();
	}

	/// <summary>Scene 8. The boss fairy above the hero: her lines, then her ghost's battle.</summary>
	static void Lair ()
	{
		Hero ();
		Warp (1, 0f, 0f, lairMusic);
		GameObject go = Make ("BossFairy", 0f, 6f);
		Sprite (go, "boss fairy");
		Box (go, 2f, 1f);
		go.AddComponent<BossFairy> ().text = Text ("BossText", 0f, 7.5f, true, go.transform);
		AddGhost (go, 5, 3, 9, fairyMusic, 3);
	}

	/// <summary>Scenes 6 and 7: the camera follows the fairy (or the one that is not a fairy); no hero.</summary>
	static void FairyScene (bool notafairy)
	{
		MainCamera (0f, 0f, 5f).gameObject.AddComponent<Camerapan> ();
		GameObject go = Make ("Fairy", 0f, 0f);
		Sprite (go, "fairy");
		go.AddComponent<Fairy> ().notactuallyfairy = notafairy;
	}
}
