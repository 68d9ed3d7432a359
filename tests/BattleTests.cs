using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle scene: battles started the game's own way (a crypt ghost, or Manager.StartBattle
/// from the village) and played with clicks on the menu's options and on the fighters.
/// </summary>
public class BattleTests
{
	/// <summary>Badboars (Baddies 0) against the first heroes of the party, from the village, every saved level at level.</summary>
	static Play Battle (int level, int heroes, int boars)
	{
		var play = new Play (2, "lv0", level, "lv1", level, "lv2", level, "lv3", level);
		Manager.manager.StartBattle (new List<int> (new int[boars]), new List<int> { 0, 1, 2 }.GetRange (0, heroes));
		return play.Do ("run 2");
	}

	static BattleMenu Menu { get { return BattleMenu.battleMenu; } }
	static GameObject Find (string name) { return Engine.Find (name); }
	static SpriteRenderer Sprite (string name) { return Find (name).GetComponent<SpriteRenderer> (); }
	static Character Hero (int slot) { return Menu.Chars [slot]; }

	/// <summary>Runs until the hero can open its book and afford the spell.</summary>
	static void Charge (Play play, string hero, int spell)
	{
		BattleOption open = Find (hero + "Open").GetComponent<BattleOption> (), option = Find (hero + "Spell" + spell).GetComponent<BattleOption> ();
		for (int i = 0; i < 200 && (i == 0 || !(open.clickable && option.clickable)); i++) play.Do ("run 10");
	}

	/// <summary>Once charged, opens the hero's book and clicks the spell and the target.</summary>
	static void Cast (Play play, string hero, int spell, string target)
	{
		Charge (play, hero, spell);
		play.Do ("click " + hero + "Open\nrun 40\nclick " + hero + "Spell" + spell + "\nclick " + target);
	}

	[Fact]
	public void AGhostsBattleSpawnsItsPartyAndMonstersAndHidesEmptySlotsAndSpellsBeyondAFullBar ()
	{
		var play = new Play (3, "lv0", 3, "lv1", 3);
		Find ("Ghost0").GetComponent<Ghost> ().ForceActivate ();
		play.Do ("run 2");
		Assert.Equal ("CyberdemonChan(Clone)", Menu.Monsters [0].name);
		Assert.Equal ("CyberdemonKun(Clone)", Menu.Monsters [1].name);
		Assert.Equal (new[] { 0, 1 }, new[] { Menu.Monsters [0].id, Menu.Monsters [1].id });
		Assert.Equal (new[] { "RudeBear(Clone)", "RadBoar(Clone)" }, new[] { Hero (0).name, Hero (1).name });
		Assert.Null (Find ("RobedBird(Clone)"));
		Assert.True (Menu.Monsters [1].transform.position.x < Hero (0).transform.position.x - 2f);
		Assert.Equal ("Rad Boar", Sprite ("NameTag1").sprite.name);
		Assert.False (Sprite ("NameTag2").enabled || Sprite ("HPBar2").enabled || Sprite ("ChargeBar2").enabled);
		// Level 3 fills a bar with 4 clicks: spell 2 costs 4, spell 3 costs 6.
		Assert.True (Sprite ("BoarSpell2").enabled);
		Assert.False (Sprite ("BoarSpell3").enabled);
		Assert.NotNull (Manager.manager.mat);
		Assert.Same (Manager.manager.mat, Find ("Background").renderer.material);
		Assert.Equal (new[] { 3, 3 }, Menu.level);
		play.NoErrors ();
	}

	[Fact]
	public void AttackHitsTheClickedMonsterAndASpellShowsItsCostSpendsChargeGreysTheHeroAndActs ()
	{
		var play = Battle (1, 3, 1).Do ("click BearAttack\nclick Badboar(Clone)");
		Assert.Equal (0.5f, Sprite ("BearAttack").color.a, 2);
		play.Do ("run 60");
		Assert.True (Menu.Monsters [0].hp < 1f);
		Assert.Equal (1f, Sprite ("BearAttack").color.a);
		// The book opens: its spells take clicks, attack no longer; at level 1 only spell 1 (2 clicks) fits, greyed until charged.
		play.Do ("click BearOpen\nrun 40");
		Assert.True (Find ("BearSpell1").GetComponent<Collider2D> ().enabled);
		Assert.False (Find ("BearAttack").GetComponent<Collider2D> ().enabled);
		Assert.False (Sprite ("BearSpell2").enabled);
		Assert.Equal (0.5f, Sprite ("BearSpell1").color.a, 2);
		play.Do ("click BearSpell1");
		Assert.False (Sprite ("CostBar0").enabled);
		play.Do ("click BearClose\nrun 40");
		Assert.True (Find ("BearAttack").GetComponent<Collider2D> ().enabled);
		Assert.InRange (Find ("BearAttack").transform.position.y, -3.3f, -3.1f);
		// Charged (200 steps), spell 1 shows its cost and, on a click of an ally (all allies), spends the bar.
		play.Do ("run 80\nclick BearOpen\nrun 40\nclick BearSpell1");
		Assert.True (Sprite ("CostBar0").enabled);
		play.Do ("click RadBoar(Clone)\nrun 1");
		Assert.True (Find ("ChargeBar0").transform.localScale.x < 0.05f);
		Assert.Equal (0.5f, Sprite ("BearAttack").color.a, 2);
		// Rude Bear sways for 2.2 s, then bullet time; his menu comes back and his charge refills.
		play.Do ("run 120");
		Assert.Equal (0.75f, Time.timeScale);
		Assert.Equal (1f, Sprite ("BearAttack").color.a);
		Assert.True (Find ("ChargeBar0").transform.localScale.x > 0.01f);
		play.NoErrors ();
	}

	[Fact]
	public void RudeBearsSpellsChargeAnAllyStrikeLightningAndSacrificeHimselfToChargeTheOthers ()
	{
		var play = Battle (9, 3, 3);
		Cast (play, "Bear", 2, "RadBoar(Clone)");
		float charge = Find ("ChargeBar1").transform.localScale.x;
		play.Do ("run 110");
		Assert.True (Find ("ChargeBar1").transform.localScale.x > charge + 0.6f);
		Cast (play, "Bear", 3, "Badboar(Clone)");
		for (int i = 0; i < 150 && Find ("bolt(Clone)") == null; i++) play.Do ("run 1");
		Assert.Equal ("bolt 1", Sprite ("bolt(Clone)").sprite.name);
		Assert.True (Menu.Monsters [0].dead);
		play.Do ("run 3");
		Assert.Equal ("bolt 2", Sprite ("bolt(Clone)").sprite.name);
		play.Do ("run 10");
		Assert.Null (Find ("bolt(Clone)"));
		// Once his bar is full again, Rad Boar spends 4 of his 10 clicks; the sacrifice knocks the bear out and fills Rad Boar's bar.
		Charge (play, "Bear", 5);
		Cast (play, "Boar", 2, "RadBoar(Clone)");
		Cast (play, "Bear", 5, "RudeBear(Clone)");
		play.Do ("run 250");
		Assert.True (Menu.dead [0]);
		Assert.Equal (2f, Find ("ChargeBar1").transform.localScale.x);
		play.NoErrors ();
	}

	[Fact]
	public void RadBoarsSpellsSlamKickShieldBuffAndHitEveryMonster ()
	{
		var play = Battle (9, 3, 3);
		Vector3 camera = Find ("Main Camera").transform.position;
		Cast (play, "Boar", 1, "Badboar(Clone)");
		play.Do ("run 120");
		Assert.True (Menu.Monsters [0].dead);
		Assert.NotEqual (camera, Find ("Main Camera").transform.position);
		Cast (play, "Boar", 2, "RudeBear(Clone)");
		play.Do ("run 110");
		Assert.Equal (0, Menu.kicked);
		Assert.True (Sprite ("kickme").enabled);
		Cast (play, "Boar", 3, "RobedBird(Clone)");
		play.Do ("run 110");
		Assert.True (Hero (2).barrier);
		Assert.False (Hero (0).barrier);
		play.Do ("run 100");
		Assert.True (Hero (2).shield.renderer.material.color.a > 0.5f);
		Cast (play, "Boar", 5, "RadBoar(Clone)");
		play.Do ("run 200");
		Assert.True (Hero (0).barrier);
		Assert.True (Hero (1).GetComponent<RadBoar> ().dead);
		play.NoErrors ();

		play = Battle (9, 3, 2);
		Cast (play, "Boar", 4, "Badboar(Clone) 1");
		play.Do ("run 60");
		Assert.NotNull (Find ("bacteria(Clone)"));
		Assert.True (Menu.Monsters [0].hp < 0.6f && Menu.Monsters [1].hp < 0.6f);
		play.NoErrors ();
	}

	[Fact]
	public void RobedBirdsSpellsWindHealReviveCutAndSacrificeToReviveTheOthers ()
	{
		// Level 3: the wind hits each monster five times, a second apart, then bullet time; it is not enough to down them.
		var play = Battle (3, 3, 2);
		Cast (play, "Bird", 2, "Badboar(Clone)");
		play.Do ("run 310");
		Assert.NotNull (Find ("wind(Clone)"));
		Assert.Equal (0.75f, Time.timeScale);
		float hit = 0.03f * Mathf.Pow (1.3f, 3) * 1.0954452f;
		Assert.Equal (1f - 5 * hit, Menu.Monsters [0].hp, 3);
		Assert.Equal (1f - 5 * hit, Menu.Monsters [1].hp, 3);
		// The wind is a Bacteria effect: gone 9 s after it started.
		play.Do ("run 200");
		Assert.Null (Find ("wind(Clone)"));
		play.NoErrors ();

		play = Battle (9, 3, 2);
		Menu.ReduceHP (0.5f, 0);
		Menu.ReduceHP (2f, 1);
		Cast (play, "Bird", 1, "RobedBird(Clone)");
		play.Do ("run 60");
		Assert.InRange (Menu.hp1, 0.7f, 0.75f);
		Assert.Equal (0f, Menu.hp2);
		Cast (play, "Bird", 3, "RadBoar(Clone)");
		play.Do ("run 110");
		Assert.False (Menu.dead [1]);
		Assert.Equal (1f, Menu.hp2);
		Cast (play, "Bird", 4, "Badboar(Clone)");
		play.Do ("run 150");
		Assert.True (Menu.Monsters [0].dead);
		Menu.ReduceHP (2f, 0);
		Cast (play, "Bird", 5, "RobedBird(Clone)");
		play.Do ("run 250");
		Assert.False (Menu.dead [0]);
		Assert.True (Hero (2).GetComponent<RobedBird> ().dead);
		play.NoErrors ();
	}

	[Fact]
	public void DamageIsDividedByDefenceScaledByElementGuardAndBarrierHealsAreCappedAndOnlyBelowZeroKnocksOut ()
	{
		var play = Battle (9, 3, 1);
		float level = Mathf.Pow (1.3f, 9);
		// Defence divides (Rad Boar's def is 1.2 level); fire heals the fire type (magic defence 0.913 level), capped at 1.
		Hero (1).Damage (-1, 2f, false);
		Assert.Equal (1f - 2f / (level * 1.2f), Menu.hp2, 4);
		Hero (1).Damage (0, 0.5f, true);
		Assert.Equal (1f - 2f / (level * 1.2f) + 0.5f / (level * 0.91287094f), Menu.hp2, 4);
		Hero (1).Damage (0, 100f, true);
		Assert.Equal (1f, Menu.hp2);
		// Ghost is strong (x1.5) on Rude Bear's nature type; nature does nothing to a water type, lightning is strong on it.
		Hero (0).Damage (5, 1f, true);
		Assert.Equal (1f - 1.5f / (level * 0.8333333f), Menu.hp1, 4);
		Monster boar = Menu.Monsters [0];
		boar.element1 = 2;
		boar.Damage (4, 1f, true);
		Assert.Equal (1f, boar.hp);
		boar.Damage (1, 0.1f, true);
		Assert.Equal (0.85f, boar.hp, 4);
		// A barrier (as Rad Boar's spell 3 gives) halves a hit and doubles a heal (lightning on the lightning type).
		Hero (2).Shield (true, false);
		Hero (2).Damage (-1, 2f, false);
		float hp = 1f - 1f / (level * 0.8333333f);
		Assert.Equal (hp, Menu.hp3, 4);
		Hero (2).Damage (1, 0.5f, true);
		Assert.Equal (hp + 1f / (level * 1.2f), Menu.hp3, 4);
		// Defend steps back and lowers the guard factor, which scales the hit.
		float bear = Menu.hp1;
		play.Do ("click BearDefend\nrun 20");
		Assert.True (Hero (0).transform.position.x > 1f);
		float guard = Hero (0).defensefactor;
		Assert.InRange (guard, 0f, 0.5f);
		Hero (0).Damage (-1, 2f, false);
		Assert.Equal (bear - 2f * guard / (level * 1.0954452f), Menu.hp1, 4);
		// Exactly 0 stands; below 0 knocks out, and a fallen hero takes no heal.
		Menu.ReduceHP (Menu.hp1, 0);
		Assert.False (Menu.dead [0]);
		Menu.ReduceHP (0.01f, 0);
		Assert.True (Menu.dead [0] && Hero (0).GetComponent<RudeBear> ().dead);
		Menu.ReduceHP (-1f, 0);
		Assert.Equal (0f, Menu.hp1);
		// The shield fades in, and after 30 s it is off and fades out.
		play.Do ("run 130");
		Assert.True (Hero (2).shield.renderer.material.color.a > 0.9f);
		play.Do ("run 1400");
		Assert.False (Hero (2).barrier);
		play.Do ("run 130");
		Assert.True (Hero (2).shield.renderer.material.color.a < 0.05f);
		play.NoErrors ();
	}

	[Fact]
	public void RudeBearsRainHitsEveryMonsterAndTheWinSavesOakswitchRaisesEveryLevelOnceAndReturnsToTheVillage ()
	{
		var play = Battle (7, 3, 3);
		Cast (play, "Bear", 4, "Badboar(Clone)");
		Assert.True (Find ("Rain").renderer.enabled);
		play.Do ("run 30");
		float hit = 0.075f * Mathf.Pow (1.3f, 7) * 0.91287094f;
		foreach (Monster m in Menu.Monsters) Assert.Equal (1f - hit, m.hp, 3);
		play.Do ("run 200");
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal (1, play.Saved ("Oakswitch"));
		Assert.Equal (new[] { 8, 8, 8, 8 }, new[] { play.Saved ("lv0"), play.Saved ("lv1"), play.Saved ("lv2"), play.Saved ("lv3") });
		play.NoErrors ();
	}

	[Fact]
	public void LosingEveryHeroReloadsTheBattle ()
	{
		var play = Battle (0, 1, 1);
		for (int i = 0; i < 400 && !Menu.dead [0]; i++) play.Do ("run 10");
		Assert.True (Menu.dead [0]);
		play.Do ("run 102");
		Assert.Equal (2, play.Out.ToString ().Split ("[scene] 1 Battle").Length - 1);
		Assert.False (Menu.dead [0]);
		Assert.Equal (2, Manager.manager.loadedlevel);
		play.NoErrors ();
	}
}
