using UnityEngine;

/// <summary>
/// Scene 1 "Battle" (BattleMenu) and the hero prefabs (Manager.Party) with their spell books.
/// The fighters stand under the main camera, monsters left of the heroes, in the upper half of the screen; the menu sits
/// around x = 100 under its own GUI camera, its options in the lower part of the screen, so the menu's two raycasts never
/// meet each other's colliders. Options are named by hero and kind: BearAttack, BearDefend, BearOpen, BearClose,
/// BearSpell1..5, and likewise Boar... and Bird....
/// </summary>
public static partial class Scenes
{
	static readonly string[] heroNames = { "RudeBear", "RadBoar", "RobedBird" };
	static readonly string[] bookNames = { "Bear", "Boar", "Bird" };
	/// <summary>Target modes of spells 1 to 5 (option ids 3 to 7), by hero: 1 one fighter, 2 one hero, 3 all enemies, 4 all allies, 7 self with allies.</summary>
	static readonly int[][] spellTargets = { new[] { 4, 2, 1, 3, 7 }, new[] { 1, 2, 2, 3, 7 }, new[] { 4, 3, 2, 1, 7 } };

	static void AddBattleScene ()
	{
		Engine.AddScene (1, "Battle", Battle);
	}

	static void Battle ()
	{
		MainCamera (0f, 0f, 8f);
		GameObject background = Make ("Background", 0f, 0f);
		Sprite (background, "background");
		GameObject rain = Make ("Rain", 0f, 0f);
		rain.transform.localScale = new Vector3 (22f, 16f, 1f);
		Sprite (rain, "rain").sharedMaterial = new Material ("rain");
		rain.AddComponent<Rain> ();
		Make ("Vlambeer", 0f, 0f).AddComponent<Vlambeer> ();

		GameObject gui = Make ("GUI Camera", 100f, 0f);
		gui.transform.position = new Vector3 (100f, 0f, -10f);
		BattleMenu menu = Make ("BattleMenu", 100f, 0f).AddComponent<BattleMenu> ();
		menu.GUICam = gui.AddComponent<Camera> ();
		menu.GUICam.orthographicSize = 8f;
		menu.background = background;
		menu.c1 = Make ("c1", 0f, 2f);
		menu.c2 = Make ("c2", 3f, 2.5f);
		menu.c3 = Make ("c3", 6f, 3f);
		menu.spawnpoint = Make ("SpawnPoint", -9f, 1.5f);
		menu.swagcharge = new Color (0.3f, 0.6f, 1f, 1f);
		menu.swaggedout = new Color (1f, 0.8f, 0f, 1f);
		menu.nametags = new[] { new Sprite ("Rude Bear"), new Sprite ("Rad Boar"), new Sprite ("Robed Bird") };
		menu.spellbooks = new[] { SpellBook (0), SpellBook (1), SpellBook (2) };
		menu.cursor = Make ("Cursor", 100f, -10f);
		Sprite (menu.cursor, "cursor");
		GameObject[] prompts = new GameObject[7];
		string[] prompt = { "ChooseTarget", "ChooseEnemy", "ChooseAlly", "TargetAll", "TargetEnemies", "TargetAllies", "SelfSacrifice" };
		for (int i = 0; i < 7; i++) Sprite (prompts [i] = Make (prompt [i], 100f, 6.5f), prompt [i]);
		menu.choosetarget = prompts [0];
		menu.chooseenemy = prompts [1];
		menu.chooseally = prompts [2];
		menu.targetall = prompts [3];
		menu.targetenemies = prompts [4];
		menu.targetallies = prompts [5];
		menu.selfsacrifice = prompts [6];

		// Per slot: the spell spot, the name tag, the HP bar and the charge bar (each with its anchor at the left edge), the cost bar.
		GameObject[] spot = new GameObject[3], tag = new GameObject[3], hbar = new GameObject[3], sbar = new GameObject[3];
		GameObject[] ha = new GameObject[3], sa = new GameObject[3], cost = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			float x = 93f + 7f * i;
			spot [i] = Make ("SpellSpot" + i, x, -3.2f);
			Sprite (tag [i] = Make ("NameTag" + i, x, -0.6f), "name tag");
			hbar [i] = Bar ("HPBar" + i, x, -1.2f);
			ha [i] = Make ("HPAnchor" + i, x - 1f, -1.2f);
			sbar [i] = Bar ("ChargeBar" + i, x, -1.8f);
			sa [i] = Make ("ChargeAnchor" + i, x - 1f, -1.8f);
			cost [i] = Bar ("CostBar" + i, x, -1.8f);
			cost [i].GetComponent<SpriteRenderer> ().enabled = false;
		}
		menu.spellspot = spot;
		menu.lefttag = tag [0];
		menu.middletag = tag [1];
		menu.righttag = tag [2];
		menu.hbar1 = hbar [0];
		menu.hbar2 = hbar [1];
		menu.hbar3 = hbar [2];
		menu.h1a = ha [0];
		menu.h2a = ha [1];
		menu.h3a = ha [2];
		menu.sbar1 = sbar [0];
		menu.sbar2 = sbar [1];
		menu.sbar3 = sbar [2];
		menu.s1a = sa [0];
		menu.s2a = sa [1];
		menu.s3a = sa [2];
		menu.costbar1 = cost [0];
		menu.costbar2 = cost [1];
		menu.costbar3 = cost [2];
		menu.bars1 = new[] { hbar [0], sbar [0] };
		menu.bars2 = new[] { hbar [1], sbar [1] };
		menu.bars3 = new[] { hbar [2], sbar [2] };
	}

	/// <summary>A full bar, 2 units wide.</summary>
	static GameObject Bar (string name, float x, float y)
	{
		GameObject go = Make (name, x, y);
		Sprite (go, name);
		go.transform.localScale = new Vector3 (2f, 0.3f, 1f);
		return go;
	}

	/// <summary>
	/// A hero's spell book prefab: book, page, options (layer 5). Attack, defend and open sit 5 up, so they show at the spot
	/// while the book rests 5 below it; the spells and close show there once the book is open.
	/// </summary>
	static GameObject SpellBook (int hero)
	{
		GameObject book = Engine.Prefab (new GameObject (bookNames [hero] + "Book"));
		Transform page = Make ("Page", 0f, 0f, book.transform).transform;
		string[] main = { "Attack", "Defend", "Open" };
		for (int id = 0; id < 3; id++) Option (page, bookNames [hero] + main [id], id, 0, 5f - 0.9f * id);
		for (int n = 1; n <= 5; n++) Option (page, bookNames [hero] + "Spell" + n, n + 2, spellTargets [hero] [n - 1], 0.9f - 0.9f * n);
		Option (page, bookNames [hero] + "Close", 8, 0, -4.5f);
		return book;
	}

	static void Option (Transform page, string name, int id, int target, float y)
	{
		GameObject go = Make (name, 0f, y, page);
		go.layer = 5;
		Sprite (go, name);
		Box (go, 2.4f, 0.8f);
		BattleOption option = go.AddComponent<BattleOption> ();
		option.id = id;
		option.target = target;
	}

	/// <summary>
	/// Manager.Party: 0 RudeBear, 1 RadBoar, 2 RobedBird. Each: a sprite and a box (layer 0), Character with its kick marker
	/// and shield children, the hero script and its effect prefabs.
	/// </summary>
	static GameObject[] HeroPrefabs ()
	{
		GameObject[] heroes = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			heroes [i] = PrefabRoot (heroNames [i]);
			Box (heroes [i], 2f, 2f);
			Character character = heroes [i].AddComponent<Character> ();
			character.kickme = Make ("kickme", 0f, 1.5f, heroes [i].transform);
			Sprite (character.kickme, "kick me");
			character.shield = Make ("shield", 0f, 0f, heroes [i].transform);
			Sprite (character.shield, "shield").sharedMaterial = new Material ("shield");
			character.shield.AddComponent<Shield> ();
		}
		RudeBear bear = heroes [0].AddComponent<RudeBear> ();
		bear.bolt = Effect ("bolt", typeof(Bolt));
		bear.boltcharge = Effect ("boltcharge", typeof(Bolt));
		RadBoar boar = heroes [1].AddComponent<RadBoar> ();
		boar.Bacteria = Effect ("bacteria", typeof(Bacteria));
		boar.Bacteria.transform.position = new Vector3 (-6.5f, 2f, 0f);
		boar.cut = Effect ("cut", typeof(Bolt), true);
		RobedBird bird = heroes [2].AddComponent<RobedBird> ();
		bird.cuts = Effect ("cuts", typeof(Bolt), true);
		bird.Wind = Effect ("wind", typeof(Bacteria));
		bird.blackness = PrefabRoot ("blackness");
		bird.blackness.GetComponent<SpriteRenderer> ().color = new Color (0f, 0f, 0f, 0f);
		return heroes;
	}
}
