/*
 * Drives the title screen through scripted input and checks the results: new-game naming and save
 * wiping, Continue with and without a save, and cursor wrapping.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// Menu is put at the start of every script, so each test begins from the same point.
	/// </summary>
	const string Menu = "run 106";

	[Fact]
	public void NewGameFromKeyboardSpellsTheNameWipesTheSaveAndLoadsTheVillage ()
	{
		var play = new Play (0, "lv0", 5, "Oakswitch", 1).Do (Menu + "\naxis Vertical -1\nrun 1\naxis Vertical 0\naxis Fire1 1\nrun 1\naxis Fire1 0\nrun 24");
		// Nine keystrokes: four letters, a space, then four more letters. The name shown is
		// expected to be Rude Bear even though every letter typed is r.
		for (int i = 0; i < 9; i++) play.Do (i == 4 ? "key Space\nrun 1" : "type r\nrun 1");
		Assert.Contains ("[text] Name: Rude Bear", play.Out.ToString ());
		play.Do ("key Return\nrun 13");
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal (0, play.Saved ("lv0"));
		Assert.Equal (0, play.Saved ("Oakswitch"));
		play.NoErrors ();
	}

	[Fact]
	public void ContinueWithoutASaveStartsANewGameAndANonLetterAddsNothing ()
	{
		var play = new Play (0).Do (Menu + "\nclick 0\nrun 24\ntype !\nrun 1\ntype 7\nrun 1");
		// After "!" and "7", only the first letter R is shown, so neither character added to the
		// name.
		Assert.DoesNotContain ("[text] Name: Ru", play.Out.ToString ());
		Assert.Contains ("[text] Name: R", play.Out.ToString ());
		play.NoErrors ();
	}

	[Fact]
	public void ContinueWithASaveLoadsTheSavedLevel ()
	{
		var play = new Play (0, "HasSave", 1, "SavedLevel", "Crypt").Do (Menu + "\nclick 0");
		Assert.Contains ("[scene] 3 Crypt", play.Out.ToString ());
		play.NoErrors ();
	}

	[Fact]
	public void TheVerticalAxisWrapsTheCursorAtBothEnds ()
	{
		var play = new Play (0).Do (Menu);
		// The cursor sits 0.25 above the item it points at.
		float continueY = Engine.Find ("0").transform.position.y + 0.25f, newGameY = Engine.Find ("1").transform.position.y + 0.25f;
		play.Do ("axis Vertical -1\nrun 1");
		Assert.Equal (continueY, Engine.Find ("cursor").transform.position.y, 3);
		// The axis goes back to 0 between moves so each press is read on its own.
		play.Do ("axis Vertical 0\nrun 1\naxis Vertical 1\nrun 1");
		Assert.Equal (newGameY, Engine.Find ("cursor").transform.position.y, 3);
		play.Do ("axis Vertical 0\nrun 1\naxis Vertical 1\nrun 1");
		Assert.Equal (continueY, Engine.Find ("cursor").transform.position.y, 3);
	}
}
