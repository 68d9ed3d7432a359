using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Enemy turns and the fairy boss, in battles started from a map scene the game's way.</summary>
public class EnemyTests
{
	/// <summary>A battle started from a map scene the game's way: by the named ghost, else of the given baddies against the whole party.</summary>
	static Play Battle (int scene, string ghost, params int[] baddies)
	{
		var play = new Play (scene);
		if (ghost != null) Engine.Find (ghost).GetComponent<Ghost> ().ForceActivate ();
		else Manager.manager.StartBattle (new List<int> (baddies), new List<int> { 0, 1, 2 });
		return play.Do ("run 2");
	}

	/// <summary>Frames run in steps of 10 until done, or past the bound; how many it took.</summary>
	static int RunUntil (Play play, int bound, System.Func<bool> done)
	{
		int frames = 0;
		for (; frames < bound && !done (); frames += 10) play.Do ("run 10");
		return frames;
	}

	[Theory]
	[InlineData (0)]
	[InlineData (1)]
	[InlineData (2)]
	[InlineData (3)]
	[InlineData (4)]
	[InlineData (5)]
	[InlineData (6)]
	[InlineData (7)]
	[InlineData (8)]
	public void EachEnemyTakesItsTurnsUntilAHeroIsHurt (int baddie)
	{
		var play = Battle (3, null, baddie);
		BattleMenu menu = BattleMenu.battleMenu;
		Assert.True (RunUntil (play, 1500, () => menu.hp1 + menu.hp2 + menu.hp3 < 3f) < 1500);
		play.NoErrors ();
	}

	/// <summary>With full MP the tornado comes first: five pulses, folded once, each hitting the party once.</summary>
	[Theory]
	[InlineData (1)]
	[InlineData (5)]
	[InlineData (6)]
	public void ATornadoHitsThePartyOnceAPulse (int baddie)
	{
		var play = Battle (3, null, baddie);
		BattleMenu menu = BattleMenu.battleMenu;
		menu.Monsters [0].mp = 1f;
		int hits = 0;
		for (int f = 0; f < 450; f++)
		{
			float hp = menu.hp1 + menu.hp2 + menu.hp3;
			play.Do ("run 1");
			if (menu.hp1 + menu.hp2 + menu.hp3 < hp) hits++;
		}
		Assert.Equal (10, hits);
		play.NoErrors ();
	}

	[Fact]
	public void AFallenMonsterTakesNoMoreTurns ()
	{
		// A fallen monster's MP shows full, which would pay for the Sarcophagus's cloud.
		var play = Battle (3, null, 6, 6).Do ("run 10");
		BattleMenu.battleMenu.Monsters [0].Damage (0, 10f, false);
		play.Do ("run 300");
		Assert.Null (Engine.Find ("bacteria(Clone)"));
		play.NoErrors ();
	}

	[Fact]
	public void TheSnakebossStrikesAHeroWhenNoMinionIsDown ()
	{
		var play = Battle (3, "Ghost3");
		Transform boss = BattleMenu.battleMenu.Monsters [1].transform;
		float x = boss.position.x;
		Assert.True (RunUntil (play, 300, () => boss.position.x > x + 3f) < 300);
		play.NoErrors ();
	}

	[Fact]
	public void TheSnakebossRaisesAFallenMinionWhoCountsAsStandingAgain ()
	{
		var play = Battle (3, "Ghost3");
		Monster minion = BattleMenu.battleMenu.Monsters [0];
		minion.Damage (0, 10f, false);
		Assert.True (minion.dead);
		Assert.True (RunUntil (play, 1500, () => minion.hp > 0f) < 1500);
		Assert.False (minion.dead);
		play.NoErrors ();
	}

	/// <summary>The snake's short wait, and the scorpion's long one, which a due hit ends at once.</summary>
	[Theory]
	[InlineData (8, "Snake(Clone)")]
	[InlineData (7, "Scorpion(Clone)")]
	public void AnEnemyBracesWhenAHerosNotifiedHitIsDue (int baddie, string name)
	{
		var play = Battle (3, null, baddie);
		Monster enemy = BattleMenu.battleMenu.Monsters [0];
		float least = 1f;
		// The enemy braces only when its turn comes while the hit is due, so the bear attacks until it does.
		for (int i = 0; i < 10 && least == 1f; i++)
		{
			play.Do ("click BearAttack\nclick " + name);
			for (int f = 0; f < 40; f++)
			{
				play.Do ("run 1");
				least = Mathf.Min (least, enemy.defensefactor);
			}
		}
		Assert.True (least < 1f);
		play.NoErrors ();
	}

	[Fact]
	public void TheFairyBossFallsThriceThroughItsFormsThenLoadsScene14 ()
	{
		var play = Battle (8, "BossFairy");
		Monster fairy = BattleMenu.battleMenu.Monsters [0];
		System.Action fall = () => { fairy.Damage (0, 10f, false); play.Do ("run 60"); };
		fall ();
		Assert.Null (fairy.GetComponent<FairyMonster> ());
		Assert.NotNull (fairy.GetComponent<FairyForm2> ());
		Assert.Same (Manager.manager.fairyform2, fairy.GetComponent<SpriteRenderer> ().sprite);
		fall ();
		Assert.Null (fairy.GetComponent<FairyForm2> ());
		Assert.NotNull (fairy.GetComponent<FairyForm3> ());
		Assert.Same (Manager.manager.fairyform3, fairy.GetComponent<SpriteRenderer> ().sprite);
		fall ();
		Assert.Contains ("[scene] 14", play.Out.ToString ());
		play.NoErrors ();
	}
}
