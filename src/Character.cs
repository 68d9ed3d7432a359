/*
 * Holds a battle character's stats and elements, derives them from the manager's level for that
 * character, and routes damage between characters and monsters. ProduceStats must run before
 * attacking or taking damage, since atk, def, matk and mdef start at zero; it also appends
 * level-gated abilities to the battle menu. Outgoing damage scales by the attacker's stat, and
 * incoming damage divides by the defender's.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	
	/// <summary>
	/// vgood*vbad and good*bad both equal 1, since good is the square root of 1.2, so each
	/// character's four multipliers multiply to 1.
	/// </summary>
	const float vgood = 1.2f;
	const float good = 1.0954452f;
	const float bad = .91287094f;
	const float vbad = 0.8333333f;
	
	public int id;
	int character;
	bool flashing;
	float flashtime;
	int flashcolour;
	public int element1;
	public int element2;
	float atk, def, matk, mdef;
	int level;
	public bool barrier;
	public GameObject kickme;
	public GameObject shield;
	public float defensefactor;
	SpriteRenderer rend;

	// Use this for initialization
	void Start () {
		defensefactor = 1;
		rend = GetComponent<SpriteRenderer>();
		flashtime = Time.time;
		flashing = false;
		flashcolour = 0;
	}
	
	public void Shield(bool on, bool mega) {
		if (on) shield.GetComponent<Shield>().On(mega);
		else shield.GetComponent<Shield>().Off();
	}
	
	public void ProduceStats(int charid) {
		character = charid;
		
		level = Manager.manager.level[charid];
		// The base stat grows 30% per level, e.g. level 2 gives 1.69 for all four stats before the
		// role multipliers.
		atk = Mathf.Pow(1.3f, level);
		def = atk;
		matk = atk;
		mdef = atk;
		
		if (charid== 0) {
			atk *= vgood;
			def *= good;
			matk *= bad;
			mdef *= vbad;
			element1 = 3;
			element2 = 4;
		} else if (charid == 1) {
			atk *= good;
			def *= vgood;
			matk *= vbad;
			mdef *= bad;
			element1 = 0;
			element2 = -1;
		} else if (charid == 2) {
			atk *= bad;
			def *= vbad;
			matk *= good;
			mdef *= vgood;
			element1 = 1;
			element2 = 5;
		} else if (charid == 3) {
			atk *= vbad;
			def *= bad;
			matk *= vgood;
			mdef *= good;
			element1 = 2;
			element2 = -1;
		}
		
		// Thresholds are strict: level 1 unlocks the first ability, and levels 3, 5 and 7 unlock
		// the later ones.
		if (level > 0) {
			if (charid == 1) BattleMenu.battleMenu.Abilities.Add(new Ability(HypotheticalAttack(.2f, false), 0, false, false, 2));//defup
			else if (charid == 2) BattleMenu.battleMenu.Abilities.Add(new Ability(.25f, 0, true, true, 2)); //develop
		}
		
		if (level > 2) {
				if (charid == 2) BattleMenu.battleMenu.Abilities.Add(new Ability(HypotheticalAttack(.15f, true), 5, true, false, 4));//sugar rush
		}
		
		if (level > 4) {
			if (charid == 0) BattleMenu.battleMenu.Abilities.Add(new Ability(HypotheticalAttack(.5f, true), 4, false, false, 6)); //blinding speed
			else if (charid == 2) BattleMenu.battleMenu.Abilities.Add(new Ability(1f, 5, false, true, 6)); //charge
		}
		
		if (level > 6) {
			if (charid == 0) BattleMenu.battleMenu.Abilities.Add(new Ability(HypotheticalAttack(.3f, true), 3, true, false, 8)); //Wooton
			else if (charid == 1) BattleMenu.battleMenu.Abilities.Add(new Ability(HypotheticalAttack(.25f, true), 0, true, false, 8)); //tornado recruit
			if (charid == 2) BattleMenu.battleMenu.Abilities.Add(new Ability(HypotheticalAttack(.4f, true), 5, false, false, 8));//angerish
		} if (level > 8) {
			
		}
		
	}
	
	float HypotheticalAttack(float value, bool magic) {
		return (magic?matk:atk) * value;
	}
	
	public void Damage(int element, float value, bool magic) {
		// A physical hit of 10 against def 1.2 gives 8.33 before element, defensefactor and
		// barrier scaling.
		value /= magic? mdef : def;
		value *= Manager.manager.ElementFactor(element, element1, element2);
		value *= defensefactor;
		// A barrier halves a positive value and doubles a negative one; zero passes unchanged.
		if (barrier) {
			if (value > 0) value /= 2;
			else value *= 2;
		}
		BattleMenu.battleMenu.ReduceHP(value, id);
	}
	
	public void Notify(GameObject target, float time, int element, float value, bool magic) {
		// Only announces the scaled value to the target through the YouAreTargeted message.
		value = HypotheticalAttack(value, magic);
		AttackNotification notify = AttackNotification.CreateInstance<AttackNotification>();	
		notify.Notify(time, element, value, magic);
		print (notify.magic);
		target.SendMessage("YouAreTargeted", notify);
	}
	
	public void Hurt(int element, float value, bool magic, GameObject target) {
		value *= magic?matk:atk;
		// Monster is checked first; a target with neither component only logs and takes no damage.
		if (target.GetComponent<Monster>() != null) target.GetComponent<Monster>().Damage(element, value, magic);
		else if (target.GetComponent<Character>() != null) target.GetComponent<Character>().Damage(element, value, magic);
		else Debug.Log("Major prob");
	}
	
	public void Flash(int colour) {
		// A repeated call with the same colour keeps the pulse running; a new colour restarts its
		// timing.
		if (!flashing || colour != flashcolour) {
			flashcolour = colour;
			flashing = true;
			flashtime = Time.time;
		}
	}
	
	public void Unflash() {
		flashing = false;
		rend.color = Color.white;
	}
	
	void FixedUpdate () {
		if (flashing) {
			// Pulses between 127 and 254; |cos(3t)| repeats about every 1.05 seconds.
			byte b = (byte)(127 + 127 * Mathf.Abs(Mathf.Cos((Time.time - flashtime) * 3)));
			// Colour 0 pulses blue, 1 pulses red and blue, 2 pulses green and blue; other values
			// leave the colour unchanged.
			if (flashcolour == 0) rend.color = new Color32(255, 255, b, 255);
			else if (flashcolour == 1) rend.color = new Color32(b, 255, b, 255);
			else if (flashcolour == 2) rend.color = new Color32(255, b, b, 255);
		}
	}
}
