/*
 * Drives the example's map scenes through Play and typed Host commands, then checks positions,
 * printed "[scene]", "[text]" and "[audio]" lines, Manager fields and saved values. A test starts
 * a Play on a scene index. The name and number pairs after the index are save entries the game
 * reads, as the ghost test shows by reading them back through Manager.manager.level. Time is
 * counted in frames of 0.02 seconds, so 50 frames make one second.
 */
using UnityEngine;
using Xunit;

/// <summary>The map scenes and the save, played through the example's map scenes with typed commands.</summary>
public class MapTests
{
	/// <summary>
	/// If no object of that name is found, .transform throws, and the test fails with a
	/// NullReferenceException rather than an assert.
	/// </summary>
	static Vector3 At (string name) { return Engine.Find (name).transform.position; }

	/// <summary>Runs one frame at a time until the output has the line anew, within the given frames.</summary>
	static Play Until (Play play, string line, int frames)
	{
		// Output written before this call is skipped, so a matching line printed by an earlier
		// load does not count; only a fresh one ends the wait.
		int from = play.Out.ToString ().Length;
		for (int i = 0; i < frames && !play.Out.ToString ().Substring (from).Contains (line); i++) play.Do ("run 1");
		Assert.Contains (line, play.Out.ToString ().Substring (from));
		return play;
	}

	/// <summary>What was written since the last load of that scene.</summary>
	static string Since (Play play, string scene)
	{
		string all = play.Out.ToString ();
		// If the scene never loaded, LastIndexOf gives -1 and Substring throws, which fails the
		// test.
		return all.Substring (all.LastIndexOf (scene));
	}

	[Fact]
	public void WalkingMovesTheHeroTurnsThePuppetAndTheCameraFollows ()
	{
		var play = new Play (2).Do ("axis Horizontal 1\nrun 20");
		Vector3 hero = At ("Hero");
		// The precision argument is three decimal places, so x must round to 1.600 after 20
		// frames, 0.4 seconds of walking.
		Assert.Equal (1.6f, hero.x, 3);
		Assert.InRange (hero.y, -0.9f, 0.5f);
		// A rotation quaternion's y is the sine of half the turn about y, so a value from 0.5 to 1
		// means a turn of between 60 and 180 degrees.
		Assert.InRange (Engine.Find ("Puppet").transform.rotation.y, 0.5f, 1f);
		Assert.InRange (hero.x - At ("Main Camera").x, 0f, 0.3f);
		Assert.InRange (Camera.main.orthographicSize, 5.8f, 6f);
		play.NoErrors ();
	}

	[Fact]
	public void ADoorLoadsItsLevelWhoseWarppointPlacesTheHeroAndStartsItsMusicWithOneManager ()
	{
		var play = new Play (2, "Oakswitch", 1);
		Manager manager = Manager.manager;
		Until (play.Do ("axis Horizontal 1"), "[scene] 3 Crypt", 80);
		Assert.Equal (1, manager.storedid);
		Assert.Equal (3, manager.loadedlevel);
		Until (play.Do ("axis Horizontal -1"), "[scene] 2 Village", 50).Do ("axis Horizontal 0\nrun 1");
		// Since cuts the output at the latest load of each scene, so each music line is checked
		// against the scene that played it.
		Assert.Contains ("[audio] crypt", Since (play, "[scene] 3"));
		Assert.Contains ("[audio] village", Since (play, "[scene] 2"));
		Assert.Equal (5f, At ("Hero").x, 3);
		// The same Manager instance survives both loads, and no second one is left among the
		// objects.
		Assert.Same (manager, Manager.manager);
		Assert.Single (Engine.Objects, o => o.GetComponent<Manager> () != null);
		play.NoErrors ();
	}

	[Fact]
	public void TheVillageIntroMakesTheItemLiveAndPickingItStartsTheBoarBattle ()
	{
		// 1125 frames are 22.5 seconds, enough for both intro lines to be printed.
		var play = new Play (2).Do ("run 1125");
		Assert.Contains ("[text] OakText: Okay so anyway, pick your item.", play.Out.ToString ());
		Assert.Contains ("[text] RadText: Alzheimer's old man. I'm going to put you in daycare.", play.Out.ToString ());
		Assert.Null (Engine.Find ("DoorCrypt"));
		play.Do ("axis Horizontal 1\nrun 30\naxis Horizontal 0");
		Assert.Null (Engine.Find ("Cap"));
		Assert.Contains ("[text] OakText: Oh you picked PINK CAP, the LIGHT type helmet.", play.Out.ToString ());
		play.Do ("run 640");
		Assert.Equal (7f, At ("Rad Boar(Clone)").y, 1);
		Assert.True (Engine.Find ("Hailsatan").GetComponent<SpriteRenderer> ().color.a > 0.5f);
		Until (play, "[scene] 1 Battle", 30);
		Assert.Contains ("[audio] earthbound", play.Out.ToString ());
		Assert.Equal (new[] { 0 }, Manager.manager.baddies);
		Assert.Equal (new[] { 0 }, Manager.manager.party);
		Assert.Equal ("boarfield", Manager.manager.mat.name);
		Assert.Equal (2, Manager.manager.loadedlevel);
		play.NoErrors ();
	}

	[Fact]
	public void AfterTheBoarOakSaysHisNextLinesAndTheItemAndTheOutsideBoarAreGone ()
	{
		var play = new Play (2, "Oakswitch", 1).Do ("run 760");
		foreach (string line in new[] { "Rad Boar joined the party. Bushido and all that.", "There's no level up indicator!", "Now go fix the cyberdemon infestation in the crypt." })
			Assert.Contains ("[text] OakText: " + line, play.Out.ToString ());
		foreach (string gone in new[] { "Cap", "Marilyn", "OutsideBoar" }) Assert.Null (Engine.Find (gone));
		play.NoErrors ();
	}

	[Fact]
	public void AfterTheCryptOakTellsOfTheBridgeWhichShowsAndLetsTheHeroWest ()
	{
		var play = new Play (2, "Oakswitch", 1, "Ghost3", 1).Do ("run 151");
		foreach (string line in new[] { "Thanks for clearing out the crypt.", "I've opened the bridge.", "You can take the bridge on the west side of town." })
			Assert.Contains ("[text] OakText: " + line, play.Out.ToString ());
		Assert.Null (Engine.Find ("Oak"));
		Assert.True (Engine.Find ("Bridge").GetComponent<SpriteRenderer> ().enabled);
		Until (play.Do ("axis Horizontal -1"), "[scene] 4 Islands", 120);
		play.NoErrors ();
	}

	[Fact]
	public void TheOutsideBoarShowsItsLineForTwoSecondsOnABump ()
	{
		var play = new Play (2).Do ("axis Vertical -1\nrun 45\naxis Vertical 0");
		Renderer line = Engine.Find ("BoarText").renderer;
		Assert.True (line.enabled);
		// 101 frames are 2.02 seconds, just past the two seconds for which the line stays shown.
		play.Do ("run 101");
		Assert.False (line.enabled);
		play.NoErrors ();
	}

	[Fact]
	public void AGhostBattleForcesItsLevelAndSavesItsFlagAndAWinPutsTheHeroBackWithoutTheGhost ()
	{
		var play = new Play (3, "lv0", 2, "lv1", 2, "lv2", 2, "lv3", 2);
		Assert.Equal (new[] { 2, 2, 2, 2 }, Manager.manager.level);
		Until (play.Do ("axis Horizontal 1"), "[scene] 1 Battle", 100).Do ("axis Horizontal 0");
		Assert.Contains ("[audio] ghost battle", play.Out.ToString ());
		Assert.Equal (new[] { 8, 9, 8 }, Manager.manager.baddies);
		Assert.Equal (new[] { 0, 1, 2 }, Manager.manager.party);
		Assert.Equal (new[] { 9, 9, 9, 9 }, Manager.manager.level);
		Assert.Equal ("crypt", Manager.manager.mat.name);
		Assert.Equal (1, play.Saved ("Ghost3"));
		// The Crypt load must show within one frame, since scene loads take effect at the end of a
		// frame. One more frame then lets the new scene's scripts run Start and Update.
		Manager.manager.EndBattle ();
		Until (play, "[scene] 3 Crypt", 1).Do ("run 1");
		Assert.InRange (At ("Hero").x, 6.9f, 7f);
		Assert.Null (Engine.Find ("Ghost3"));
		// lv3 goes from the saved 2 to 10, even though the battle had forced every level to 9.
		Assert.Equal (10, play.Saved ("lv3"));
		play.NoErrors ();
	}

	[Fact]
	public void RobedBirdSaysItsFourLinesThenStartsItsGhostsBattleAndIsGoneOnceMet ()
	{
		var play = new Play (3).Do ("axis Vertical -1\nrun 45\naxis Vertical 0\nrun 450");
		Assert.Contains ("[text] BirdText: I'm basically like Geno. Except not at all.", play.Out.ToString ());
		Assert.DoesNotContain ("[scene] 1", play.Out.ToString ());
		Until (play, "[scene] 1 Battle", 160);
		Assert.Equal (new[] { 4 }, Manager.manager.baddies);
		Assert.Equal (1, play.Saved ("boid"));
		Manager.manager.EndBattle ();
		play.Do ("run 2");
		Assert.Null (Engine.Find ("RobedBird"));
		play.NoErrors ();
	}

	[Fact]
	public void TheBossFairySaysFourLinesThreeSecondsApartThenStartsHerBattle ()
	{
		var play = new Play (8).Do ("run 451");
		Assert.Contains ("[text] BossText: Let's end this.", play.Out.ToString ());
		// 451 and 148 frames make 599 frames, 11.98 seconds, with no battle yet. The load must
		// then come within three frames, at about the 12 seconds that four lines three seconds
		// apart take.
		play.Do ("run 148");
		Assert.DoesNotContain ("[scene] 1", play.Out.ToString ());
		Until (play, "[scene] 1 Battle", 3);
		Assert.Contains ("[audio] fairy battle", play.Out.ToString ());
		Assert.Equal (new[] { 3 }, Manager.manager.baddies);
		Assert.Equal (1, play.Saved ("Ghost5"));
		play.NoErrors ();
	}

	[Fact]
	public void TheFloatingPlatformCarriesTheHeroUpWhileTheScreenFadesThenLoads13 ()
	{
		var play = new Play (4).Do ("axis Vertical 1\nrun 55\naxis Vertical 0\nrun 20");
		GameObject hero = Engine.Find ("Hero");
		Assert.Equal ("Platform", hero.transform.parent.name);
		Assert.False (hero.GetComponent<MapRB> ().enabled);
		float y = hero.transform.position.y, alpha = Engine.Find ("Fade").GetComponent<SpriteRenderer> ().color.a;
		play.Do ("run 10");
		// The platform lifts the hero exactly one unit over these 10 frames, 0.2 seconds, while
		// the hero's MapRB stays disabled.
		Assert.Equal (y + 1f, hero.transform.position.y, 3);
		Assert.True (Engine.Find ("Fade").GetComponent<SpriteRenderer> ().color.a > alpha);
		Until (play, "[scene] 13", 100);
		play.NoErrors ();
	}

	[Fact]
	public void TheFairyFliesWithTheCameraThenLoads5AndTheNotAFairyRisesThenLoads12 ()
	{
		var play = new Play (6).Do ("run 300");
		Vector3 fairy = At ("Fairy"), camera = At ("Main Camera");
		Assert.True (fairy.magnitude > 20f);
		Assert.InRange (camera.x - fairy.x, -1f, 1f);
		Assert.InRange (camera.y - fairy.y, -1f, 1f);
		Until (play, "[scene] 5", 300).NoErrors ();
		play = new Play (7).Do ("run 100");
		Assert.True (At ("Fairy").y > 0.5f);
		Until (play, "[scene] 12", 50).NoErrors ();
	}

	[Fact]
	public void TheIslandBobsAndRocks ()
	{
		new Play (4).Do ("run 56");
		Transform island = Engine.Find ("Island").transform;
		// After 56 frames the island sits 0.7 above -5, checked to two decimals.
		Assert.Equal (-5f + 0.7f, island.position.y, 2);
		// A turn about z has a quaternion z equal to the sine of half its angle, so this checks a
		// tilt of 7.1 degrees.
		Assert.Equal (Mathf.Sin (7.1f / 2f * Mathf.Deg2Rad), island.rotation.z, 2);
	}
}
