/*
 * Keeps one battle coordinator alive across scene loads: the first instance becomes the static
 * manager and reads the saved levels, and later copies destroy themselves. Map scripts fill the
 * enemy and party lists through BoarBattle or StartBattle. SpawnBattle then records the player's
 * map position and the current scene before loading Battle. EndBattle raises and saves every level
 * and, by fairytype, returns to that scene, revives the first battle monster in a new form, or
 * loads scene 14. OnLevelWasLoaded re-arms the end guard and puts the map player back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager : MonoBehaviour 
{
	/// <summary>
	/// ElementFactor multiplies one of these in for each matching defender element, so two strong
	/// matches give 1.5 × 1.5 = 2.25.
	/// </summary>
	private const float largedamage = 1.5f;
	private const float weakdamage = 0.6666667f;

	public static Manager manager;
	public GameObject [] Baddies;
	public GameObject [] Party;

	// the list of monsters in battle
	public List<int> baddies;
	public List<int> party;
	public int fairytype;
	public Material mat;
	private Vector3 RBPos;
	public int loadedlevel;
	public int storedid;
	public int [] level;
	public static Vector3 startpos;
	public Sprite fairyform2;
	public Sprite fairyform3;
	public bool battleended;
	public GameObject blastmaster;

	/// <summary>
	/// Starts at 1 and multiplies in every rule whose element appears in either defender slot; a
	/// defender with the same element in both slots counts once. A factor of -1 makes
	/// Monster.Damage heal, and 0 cancels the hit. Example: attack 1 against elements 0 and 2 gives
	/// 2.25, and attack 2 against 2 and 4 gives -1 × 1.5 = -1.5. Attack numbers with no branch
	/// return 1.
	/// </summary>
	public float ElementFactor (int attacktype, int defendtype1, int defendtype2)
	{
		float boost = 1f;

		// normal
		if (attacktype == -1) {}
		// fire
		else if (attacktype == 0) 
		{
			if (defendtype1 == 0 || defendtype2 == 0)
				boost *= -1f;
			if (defendtype1 == 1 || defendtype2 == 1)
				boost *= weakdamage;
			if (defendtype1 == 2 || defendtype2 == 2)
				boost *= largedamage;

		}
		// lightning
		else if (attacktype == 1)
		{
			if (defendtype1 == 0 || defendtype2 == 0)
				boost *= largedamage;
			if (defendtype1 == 1 || defendtype2 == 1)
				boost *= -1f;
			if (defendtype1 == 2 || defendtype2 == 2)
				boost *= largedamage;
			if (defendtype1 == 3 || defendtype2 == 3)
				boost *= weakdamage;
			if (defendtype1 == 4 || defendtype2 == 4)
				boost *= weakdamage;
		}
		// water
		else if (attacktype == 2)
		{
			if (defendtype1 == 0 || defendtype2 == 0)
				boost *= weakdamage;
			if (defendtype1 == 1 || defendtype2 == 1)
				boost *= weakdamage;
			if (defendtype1 == 2 || defendtype2 == 2)
				boost *= -1f;
			if (defendtype1 == 3 || defendtype2 == 3)
				boost *= weakdamage;
			if (defendtype1 == 4 || defendtype2 == 4)
				boost *= largedamage;
			if (defendtype1 == 5 || defendtype2 == 5)
				boost *= largedamage;
		}
		// ice
		else if (attacktype == 3)
		{
			if (defendtype1 == 0 || defendtype2 == 0)
				boost *= largedamage;
			if (defendtype1 == 2 || defendtype2 == 2)
				boost *= largedamage;
			if (defendtype1 == 3 || defendtype2 == 3)
				boost *= -1f;
			if (defendtype1 == 5 || defendtype2 == 5)
				boost *= weakdamage;
			if (defendtype1 == 4 || defendtype2 == 4)
				boost *= weakdamage;
		}
		// nature
		else if (attacktype == 4)
		{
			if (defendtype1 == 0 || defendtype2 == 0)
				boost *= weakdamage;
			if (defendtype1 == 1 || defendtype2 == 1)
				boost *= largedamage;
			if (defendtype1 == 2 || defendtype2 == 2)
				boost *= 0f;
			if (defendtype1 == 4 || defendtype2 == 4)
				boost *= weakdamage;
			if (defendtype1 == 5 || defendtype2 == 5)
				boost *= largedamage;
		}
		// Ghost
		else if (attacktype == 5)
		{
			if (defendtype1 == 2 || defendtype2 == 2)
				boost *= 0f;
			if (defendtype1 == 4 || defendtype2 == 4)
				boost *= largedamage;
			if (defendtype1 == 5 || defendtype2 == 5)
				boost *= weakdamage;
		}
		return boost;
	}

	/// <summary>
	/// The first instance claims the static slot, allocates four level slots and a one-member
	/// party, loads saves and persists; a later instance destroys itself so the live one keeps its
	/// state.
	/// </summary>
	void Awake()
	{
		if (manager != null)
			Destroy (gameObject);
		else
		{
			manager = this;
			level = new int [4];
			party = new List <int> (1){0};
			LoadGame ();
			DontDestroyOnLoad(gameObject);
		}
		// This runs on duplicates too, so every Awake puts the live Manager's fairy outcome back to
		// the plain return-to-map case.
		manager.fairytype = 0;
	}

	void LoadGame()
	{
		for (int i = 0; i < 4; i++) {
			// Missing keys read as 0, so a fresh save starts every level at 0.
			level [i] = PlayerPrefs.GetInt ("lv" + i);
		} 

	}

	void Start () 
	{
	}

	void UnlockAll()
	{
	}

	/// <summary>
	/// Only the live instance acts: it re-arms EndBattle, undoes any pause and restores the map
	/// player's position from SpawnBattle, except in scenes 2 and 12.
	/// </summary>
	void OnLevelWasLoaded()
	{
		if (manager == this) {
			battleended = false;
			Time.timeScale = 1f;
			print ("warparama " + RBPos);
			if (MapRB.maprb != null && Application.loadedLevel != 2 && Application.loadedLevel != 12)
				MapRB.maprb.transform.position = RBPos;
		}
	}

	public void BoarBattle()
	{
		baddies = new List<int>(1){0};
		SpawnBattle();
	}

	void ExampleBattle()
	{
		party = new List<int>{0,1,2};
		
		baddies = new List<int>();
		
		int a = Random.Range(3, 5);
		for (int i = 0; i < a; i++)
			baddies.Add (0);
		
		SpawnBattle();
	}

	/// <summary>
	/// Call only after baddies and party are set: it stores where the player stood and which scene
	/// to return to, and both are read back after the battle.
	/// </summary>
	void SpawnBattle()
	{
		if (MapRB.maprb != null)
		{
			RBPos = MapRB.maprb.transform.position; 
			print (RBPos);
		}
		loadedlevel = Application.loadedLevel;
		Application.LoadLevel("Battle");
	}

	public void StartBattle(List<int> bads, List<int> teammates)
	{
		baddies = bads;
		party = teammates;
		SpawnBattle();
	}

	/// <summary>
	/// Zeroes the Oakswitch and boid flags, lv0–lv19 and the Ghost keys 0–19, 100–103 and 200–203.
	/// </summary>
	public static void GameWipe()
	{
		PlayerPrefs.SetInt ("Oakswitch", 0);
		PlayerPrefs.SetInt ("boid", 0);
		
		for (int i = 0; i < 20; i++)
		{
			PlayerPrefs.SetInt("lv" + i , 0);
			PlayerPrefs.SetInt("Ghost" + i, 0);
		}
		
		for (int i = 100; i < 104; i++)
			PlayerPrefs.SetInt("Ghost" + i, 0);
		
		for (int i = 200; i < 204; i++)
			PlayerPrefs.SetInt("Ghost" + i, 0);
	}
	public void ForceLevel(int val)
	{
		for (int i = 0; i < 4; i++) {
			level[i] = val;				
		}
	}
	/// <summary>
	/// battleended lets this run once per battle even if several KO coroutines reach it;
	/// OnLevelWasLoaded clears it. Every level rises by one and is saved, e.g. lv2 from 3 to 4.
	/// </summary>
	public void EndBattle()
	{
		if (!battleended) {
			battleended = true;

			// add win level up
			for (int i = 0; i < level.Length; i++) {
				level [i] += 1;
				PlayerPrefs.SetInt ("lv" + i, level [i]);
			} 
			// The return scene is copied before loadedlevel is set to -1.
			int t = loadedlevel;
			loadedlevel = -1;
			if (fairytype == 0) {
				Application.LoadLevel (t);	
			} else if (fairytype == 1) {
			
				// Forms 1 and 2 keep the battle going: the first battle monster comes back at full
				// hp with an empty mp bar and a swapped form component and sprite. Form 3's mspeed
				// of 0.1 refills its mp ten times slower.
				BattleMenu.battleMenu.Monsters [0].hp = 1f;
				BattleMenu.battleMenu.Monsters [0].SendMessage ("Revive");
				Destroy (BattleMenu.battleMenu.Monsters [0].GetComponent<FairyMonster> ());
				BattleMenu.battleMenu.Monsters [0].gameObject.AddComponent<FairyForm2> ();
				BattleMenu.battleMenu.Monsters [0].GetComponent<SpriteRenderer> ().sprite = fairyform2;
				BattleMenu.battleMenu.Monsters [0].mp = 0f;
				BattleMenu.battleMenu.Monsters [0].mspeed = 1f;
				BattleMenu.battleMenu.Monsters [0].dead = false;
			} else if (fairytype == 2) {
				BattleMenu.battleMenu.Monsters [0].hp = 1f;
				BattleMenu.battleMenu.Monsters [0].SendMessage ("Revive");
				Destroy (BattleMenu.battleMenu.Monsters [0].GetComponent<FairyForm2> ());
				BattleMenu.battleMenu.Monsters [0].gameObject.AddComponent<FairyForm3> ();
				BattleMenu.battleMenu.Monsters [0].GetComponent<SpriteRenderer> ().sprite = fairyform3;
				BattleMenu.battleMenu.Monsters [0].mp = 0f;
				BattleMenu.battleMenu.Monsters [0].mspeed = .1f;
				BattleMenu.battleMenu.Monsters [0].dead = false;
			} else if (fairytype == 3) {
				Application.LoadLevel (14);
			}

		}
	}

	void FixedUpdate () 
	{
		
	}

}
