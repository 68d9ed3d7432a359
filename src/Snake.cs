/*
 * Drives one battle fighter that picks its own actions, plays each one as a timed movement and
 * applies its effects at set points in that motion. FixedUpdate starts the waitandaction coroutine
 * whenever the fighter is idle and alive. After a random pause, DoAction chooses a guard, a plain
 * attack or the first ability, picks a living target and calls StartAction, which records the
 * start time and anchor points and sets action. FixedUpdate then runs a state machine keyed by
 * actiontype: most states build a goal position and rotation from the time since starttime, call
 * the damage, kick, shield or spawn helpers, and move to the next state or clear action. The
 * states share starttime, timedifference, the anchor points, target and damagedealt, and a
 * handover usually resets starttime so the next state's timing starts from zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Snake : MonoBehaviour {
	/// <summary>
	/// Incoming attacks reported through YouAreTargeted; DoAction and waitandaction compare each
	/// notice's time with the current time plus a lead to decide whether to guard.
	/// </summary>
	List<AttackNotification> attacks;

	int weapon;
	int accessory;
	int level;
	float speed;
	bool action;
	float starttime;
	/// <summary>
	/// State code read by FixedUpdate: -1 is the guard spin, 0 then -10 and -11 the weapon lunge
	/// and return, 10 to 13 the slam, and 20 and 21, 30 and 31, 40 to 42, and 50 and 51 the ability
	/// sequences.
	/// </summary>
	int actiontype;
	Vector3 startpos;
	/// <summary>
	/// Reused per state: the gap between two starts, the start time of a return leg, a roll angle
	/// carried from 40 into 41, or the start of the 51 cut sequence.
	/// </summary>
	float timedifference;
	/// <summary>
	/// anchorpointstart is where the move began and return legs aim back at it; anchorpointend
	/// starts as the target's position, and some states overwrite it with the current position when
	/// they hand over.
	/// </summary>
	Vector3 anchorpointstart;
	Vector3 anchorpointend;
	public GameObject Bacteria;
	public GameObject temp;
	public GameObject cut;
	public GameObject boltcharge;

	GameObject target;
	/// <summary>
	/// Set when a state applies its effect so that the effect fires once per window; cleared
	/// between windows so the next one can fire.
	/// </summary>
	bool damagedealt;

	public bool dead;

	/// <summary>
	/// True from the start of waitandaction until StartAction, so FixedUpdate starts no second wait
	/// in the meantime.
	/// </summary>
	bool doingaction;
	/// <summary>
	/// Each holds one entry, and index 0 is the only one DoAction and waitandaction read.
	/// </summary>
	float[] abilitycosts;
	bool[] abilityconditions;

	void Kill(){
		dead = true;
	}

	void Revive(){
		dead = false;
	}

	/// <summary>
	/// actiontype takes the weapon number read in Start, so the saved weapon chooses which state
	/// FixedUpdate plays; the default 0 gives the lunge.
	/// </summary>
	void Attack(int Target){
		if (action == false){
			target = BattleMenu.battleMenu.Monsters[Target].gameObject;
			actiontype = weapon;
			StartAction();
		}
	}

	/// <summary>
	/// timedifference gets the time since the previous start before starttime is reset, and the
	/// target's current position becomes anchorpointend. Clearing doingaction lets a new wait start
	/// once action ends.
	/// </summary>
	void StartAction(){
		timedifference = Time.time - starttime;
		starttime = Time.time;
		damagedealt = false;
		anchorpointstart = transform.position;
		anchorpointend = target.transform.position;
		action = true;
		doingaction = false;
	}
	
	/// <summary>
	/// Unlike Attack, the ability calls do not check action, so one started mid-action restarts the
	/// motion from the current position.
	/// </summary>
	void Ability1(GameObject Target){ //FRAG
		actiontype = 10;
		target = Target;
		StartAction();
	}

	/// <summary>
	/// Only a target with a Character component starts the move; any other target just logs.
	/// </summary>
	void Ability2(GameObject Target){ //DOLL
		if (Target.GetComponent<Character>() != null){
			actiontype = 20;
			target = Target;
			StartAction();
		}else if (Target.GetComponent<Monster>() != null){
			Debug.Log("Error! No picking monsters!");
		}else{
			Debug.Log("Major bug");
		}
	}

	void Ability3(GameObject Target){ //NIX
		if (Target.GetComponent<Character>() != null){
			actiontype = 30;
			target = Target;
			StartAction();
		}else if (Target.GetComponent<Monster>() != null){
			Debug.Log("Error! No picking monsters!");
		}else{
			Debug.Log("Major bug");
		}
	}

	void Ability4(GameObject Target){ //BACTERIA
		actiontype = 40;
		target = Target;
		StartAction();
		// The Bacteria prefab is spawned at its own stored position and rotation, not at this
		// fighter.
		Instantiate(Bacteria, Bacteria.transform.position, Bacteria.transform.rotation);
	}

	/// <summary>
	/// Setting actiontype after StartAction gives the same result as setting it before, because
	/// StartAction does not read it.
	/// </summary>
	void Ability5(GameObject Target){ //HAM
		target = Target;
		StartAction();
		actiontype = 50;
		if (Target.GetComponent<Monster>() != null){
		}else if (Target.GetComponent<Character>() != null){
		}else{
			Debug.Log("Major bug");
		}
	}

	void AttentionHog(){

	}

	void Cut(){
		// Spawned 0.2 below this fighter and parented to it, so it follows the fighter's later
		// movement.
		GameObject newcut = Instantiate(cut, transform.position + new Vector3(0f, -0.2f, 0f), cut.transform.rotation) as GameObject;
		newcut.transform.parent = transform;
	}

	/// <summary>
	/// Calls Hurt on this object's Character once for each monster and once for each character,
	/// passing each in turn as the last argument.
	/// </summary>
	void Hamdemic(){
		foreach (Monster monster in BattleMenu.battleMenu.Monsters){
			GetComponent<Character>().Hurt(0, 0.05f, true, monster.gameObject);
		}
		foreach (Character character in BattleMenu.battleMenu.Chars){
			GetComponent<Character>().Hurt(0, 0.05f, true, character.gameObject);
		}
	}

	/// <summary>
	/// Starts the guard without StartAction, so anchorpointend and target keep their old values;
	/// state -1 reads neither.
	/// </summary>
	void Defend(){
		if (action == false){
			timedifference = Time.time - starttime;
			starttime = Time.time;
			action = true;
			actiontype = -1;
			anchorpointstart = transform.position;
		}
	}

	void Power(int id){
	}

	void BulletTime(){
		BattleMenu.battleMenu.BulletTimeOn();
	}

	void ATKDMG(){
		GetComponent<Monster>().Hurt(-1, 0.08f, false, target);
	}

	void Seismic(){
		GetComponent<Monster>().Hurt(5, 0.2f, true, target);
	}

	void Barrier(){
		target.GetComponent<Character>().Shield(true, false);
	}

	/// <summary>
	/// Shields every character except the one on this object.
	/// </summary>
	void DoubleBuff(){
		foreach (Character person in BattleMenu.battleMenu.Chars){
			if (person != GetComponent<Character>()){
				person.Shield(true, true);
			}
		}
	}

	void Start () {
		attacks = new List<AttackNotification>();

		doingaction = false;
		damagedealt = false;
		startpos = transform.position;
		// A random offset of 0 to 0.3 s puts each fighter's idle bob out of step with the others.
		starttime = Time.time + Random.Range(0f, 0.3f);
		action = false;
		speed = 5;
		// Weapon, accessory and level come from saved prefs and default to 0, 0 and 1.
		weapon = PlayerPrefs.GetInt("RBW", 0);
		accessory = PlayerPrefs.GetInt("RBA", 0);
		level = PlayerPrefs.GetInt("RBL", 1);

		dead = false;

		abilitycosts = new float[]{1f};
		abilityconditions = new bool[]{true};
	}

	void YouAreTargeted(AttackNotification notification){
		attacks.Add(notification);
	}

	Character lowesthp(){
		return BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.LowestHP()];
	}

	void DoAction(){
		StopAllCoroutines();
		// With an empty living list, the indexing below would throw.
		if (dead || Livinglist().Count == 0){ doingaction = false; return; }
		actiontype = -1;
		target = gameObject;
		bool defend = false;
		int abilityToUse = -1;
		foreach (AttackNotification att in attacks){
			if (Mathf.Abs((Time.time + 0.44f) - att.time) < 0.1f){
				defend = true;
				actiontype = -1;
			}
		}
		// Only the oldest notice is dropped per call, so the list shrinks one entry at a time once
		// it holds more than three.
		if (attacks.Count > 3) {
			attacks.RemoveAt(0);
		}
		if (defend == false){
			// Enough mp for abilitycosts[0] chooses the ability and spends that mp below; too
			// little chooses the plain attack 0. A guard, set by an attack due about 0.44 s from
			// now within 0.1 s, skips both.
			if (GetComponent<Monster>().mp >= abilitycosts[0]){
				abilityToUse = 0;
				target = lowesthp().gameObject;
			}else{
				actiontype = 0;
				target = lowesthp().gameObject;
			}
		}
		if (abilityToUse != -1){
			// abilityToUse 0 gives 10 * (0 + 1) = 10, the slam.
			actiontype = 10 * (abilityToUse + 1);
			GetComponent<Monster>().ReduceMP(abilitycosts[0]);
		}

		List<Character> living = Livinglist();

		// Replaces the earlier target: the Monster id indexes the living list, and an id past its
		// end picks a random entry. For example, id 1 with three alive gives entry 1, and id 3
		// with two alive gives a random one.
		if (GetComponent<Monster>().id >= living.Count){
			target = living[Random.Range(0, living.Count)].gameObject;
		}else{
			target = living[GetComponent<Monster>().id].gameObject;
		}
		print (actiontype + " chosen with target " + target.name);
		// A kicked character that is still alive overrides every other choice, even during a
		// guard.
		if (BattleMenu.battleMenu.kicked != -1){
			if (BattleMenu.battleMenu.dead[BattleMenu.battleMenu.kicked] == false){
				target = BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.kicked].gameObject;
			}
		}
		StartAction();
	}

	/// <summary>
	/// Adds Chars 0, 1 and 2 in order when the array is long enough and hp1, hp2 or hp3 is above
	/// zero, so the list holds at most three.
	/// </summary>
	List<Character> Livinglist(){
		List<Character> newlist = new List<Character>();
		if (BattleMenu.battleMenu.Chars.Length > 0){
			if (BattleMenu.battleMenu.hp1 > 0){
				newlist.Add(BattleMenu.battleMenu.Chars[0]);
			}
		}
		if (BattleMenu.battleMenu.Chars.Length > 1){
			if (BattleMenu.battleMenu.hp2 > 0){
				newlist.Add(BattleMenu.battleMenu.Chars[1]);
			}
		}
		if (BattleMenu.battleMenu.Chars.Length > 2){
			if (BattleMenu.battleMenu.hp3 > 0){
				newlist.Add(BattleMenu.battleMenu.Chars[2]);
			}
		}
		return newlist;
	}

	IEnumerator waitandaction(){
		doingaction = true;
		// Random.Range with ints excludes the top value, so there is a half chance of a lowered
		// guard and a wait of 10 to 19 ticks, or 0.5 to 0.95 s.
		bool guarddown = Random.Range(0, 2) == 0;
		int waittime = Random.Range(10, 20);
		for (int i = 0; i < waittime; i++){
			yield return new WaitForSeconds(0.05f);
			if (guarddown == false){
				// With the guard up and low mp or hp below 0.25, an attack due about 0.3 s ahead
				// ends the wait early.
				if (GetComponent<Monster>().mp < abilitycosts[0] || GetComponent<Monster>().hp < 0.25f){
					foreach (AttackNotification notification in attacks){
						if (Mathf.Abs((Time.time + 0.3f) - notification.time) < 0.1f){
							// Pushing i past any waittime ends the for loop after the break, so
							// DoAction runs at once.
							i = 40;
							break;
						}
					}
				}
			}
		}
		DoAction();
	}

    void FixedUpdate()
    {
		// StartCoroutine runs up to the first yield straight away, so doingaction is already true
		// by the next step and only one wait runs. StartAction clears it, which lets the next idle
		// step of a living fighter start another.
		if (doingaction == false && action == false && dead == false){
			StartCoroutine(waitandaction());
		}

		// The branches below set only goals; the last two lines ease the transform toward them.
		Vector3 newpos = startpos;
		Quaternion rot = Quaternion.identity;
		if (dead){
			// The final dead check replaces this position with a lower one, so only the 270 degree
			// roll is kept from here.
			newpos = startpos + new Vector3(1, -2, 0);
			rot = Quaternion.Euler(0, 0, 270);
		}

		if (!dead){

	        if (action == false)
	        {
				// The phase runs at speed * 0.7 = 3.5 rad/s, so the 0.2 unit side sway repeats
				// about every 1.8 s.
				newpos = (startpos + 0.2f * new Vector3(-Mathf.Sin((Time.time - starttime) * speed * 0.7f + Mathf.PI), -Mathf.Pow(Mathf.Sin((Time.time - starttime) * speed * 0.7f), 2)));
	        }else if (actiontype == -1){
				// At 500 degrees per second the spin ends after 0.72 s; defensefactor falls from
				// 0.75 to -0.25 at 180 degrees (0.36 s) and rises back.
				float degrees = 500f * (Time.time - starttime);
				GetComponent<Monster>().defensefactor = 0.75f - Mathf.Sin(degrees / 2 * Mathf.Deg2Rad);
				if (degrees >= 360){
					action = false;
				}else{
					rot = Quaternion.Euler(0, degrees, 0);
					newpos = (startpos + 0.8f * new Vector3(Mathf.Sin((Time.time - starttime) * speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime) * speed), 2)));
				}
			}else if (actiontype == 0){
				// The wind-up hands over to -10 on the step it starts, and starttime is reset only
				// if sin is already above 0.9.
				actiontype = -10;
				float speedfactor = 0.3f;
				float modtime = ((Time.time - starttime) * speed * speedfactor) % (2f * Mathf.PI);
				float pos = Mathf.Sin(modtime);
				if (pos > 0.9f){
					starttime = Time.time;
					actiontype = -10;
				}
				newpos = anchorpointstart;
				rot = Quaternion.Euler(0, 0, -35 * Mathf.Sin((Time.time - starttime) * speed * speedfactor));
			}else if (actiontype == -10){
				float speedfactor = 0.03f;
				Vector3 translation = target.transform.position - anchorpointstart;
				// progress reaches 1 at 0.5 s, which carries the x and z goal to the target.
				float progress = (Time.time - starttime) / 0.5f;
				// The hit lands on the first step where the eased x passes the target x saved at
				// start, and the return begins from there.
				if (transform.position.x > anchorpointend.x){
					ATKDMG();
					actiontype = -11;
					timedifference = Time.time;
					starttime = Time.time;
					anchorpointend = transform.position;
				}
				newpos = anchorpointstart + new Vector3(translation.x * progress, translation.y * (Time.time - starttime) / 1 + 0.5f * Mathf.Sin((Time.time - starttime) * 8f * speed * 2f * speedfactor), translation.z * progress);
				rot = transform.rotation;
			}else if (actiontype == -11){
				float speedfactor = 0.2f;
				Vector3 translation = target.transform.position - anchorpointstart;
				// Starting the phase at pi/2 makes pos a cosine from 1; at 1 rad/s it drops below
				// 0 after about 1.57 s.
				float modtime = ((Mathf.PI / 2 + (Time.time - starttime) * speed * speedfactor)) % (2f * Mathf.PI);
				float pos = Mathf.Sin(modtime);
				if (pos < 0){
					action = false;
				}
				newpos = anchorpointstart + new Vector3(translation.x * pos, translation.y * (1 - (Time.time - timedifference) / 1) + 3 * Mathf.Sin((Time.time - starttime) * speed * 2f * speedfactor), translation.z * pos);
				rot = transform.rotation;
			}else if (actiontype == 10){
				float speedfactor = 0.1f;
				speedfactor += 0.1f;
				// The goal is one unit right of the target's current x, at the height and depth
				// saved at start; speedfactor ends at 0.2.
				Vector3 translation = new Vector3(target.transform.position.x, anchorpointend.y, anchorpointend.z) + new Vector3(1, 0, 0) - anchorpointstart;
				float degrees = 360f * (Time.time - starttime);
				float modtime = ((Time.time - starttime) * speed * speedfactor) % (2f * Mathf.PI);
				float pos = Mathf.Sin(modtime);
				// With speedfactor 0.2 and speed 5 the phase moves 1 rad/s, so pos passes 0.95 at about
				// 1.25 s. The slam then hits and the pause starts.
				if (pos > 0.95f){
					Seismic();
					actiontype = 12;
					starttime = Time.time;
				}
				newpos = anchorpointstart + new Vector3(translation.x * pos, translation.y * (Time.time - starttime) / 1 + 4 * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * speedfactor)), translation.z * pos);
				rot = Quaternion.Euler(0, degrees, 35 * Mathf.Sin((Time.time - starttime) * speed * speedfactor));
			}else if (actiontype == 11){
				// Lowers the goal 3 units below the current position each step until the fighter
				// is more than 2 below anchorpointend, then slams.
				if (transform.position.y < anchorpointend.y - 2){
					actiontype = 12;
					anchorpointend = transform.position;
					starttime = Time.time;
					Seismic();
				}
				newpos = transform.position + new Vector3(0, -3, 0);
				rot = transform.rotation;
			}else if (actiontype == 12){
				// Holds still for 0.3 s after the slam.
				if ((Time.time - starttime) > 0.3f){
					actiontype = 13;
					anchorpointend = transform.position;
					starttime = Time.time;
					timedifference = Time.time;
				}
				newpos = transform.position;
				rot = transform.rotation;
			}else if (actiontype == 13){
				float speedfactor = 0.7f;
				Vector3 translation = anchorpointend - anchorpointstart;
				// At 3.5 rad/s the cosine return drops below zero after about 0.45 s.
				float modtime = ((Mathf.PI / 2 + (Time.time - starttime) * speed * speedfactor)) % (2f * Mathf.PI);
				float pos = Mathf.Sin(modtime);
				if (pos < 0){
					action = false;
				}
				newpos = anchorpointstart + new Vector3(translation.x * pos, translation.y * (1 - (Time.time - timedifference) / 1) + 3 * Mathf.Sin((Time.time - starttime) * speed * 2f * speedfactor), translation.z * pos);
				rot = transform.rotation;
			}else if (actiontype == 20){ //DOLL Tail
				// A fighter that picked itself does the spin of 21 in place.
				if (target == gameObject){
					actiontype = 21;
				}else{
					float speedfactor = 0.3f;
					// The swing goal is 2.5 left of and 1.5 below the target's saved position,
					// with a phase rate of 1.5 rad/s.
					Vector3 translation = anchorpointend + new Vector3(-2.5f, -1.5f, 0) - anchorpointstart;
					float modtime = ((Time.time - starttime) * speed * speedfactor) % (2f * Mathf.PI);
					float pos = Mathf.Sin(modtime);
					// damagedealt limits the kick to one per swing just before the peak, about 0.91 s in.
					// pos going below 0 at about 2.1 s ends the swing and re-arms it.
					if (pos > 0.98f && damagedealt == false){
						damagedealt = true;
						BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
					}
					if (pos < 0){
						action = false;
						starttime = Time.time;
						damagedealt = false;
					}
					newpos = anchorpointstart + new Vector3(translation.x * pos, translation.y + 2f * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * speedfactor)), translation.z * pos);
					rot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * speedfactor), -10 * Mathf.Sin((Time.time - starttime) * speed * speedfactor));
				}
			}else if (actiontype == 21){
				// At 300 degrees per second the kick fires once past 90 degrees (0.3 s), and the
				// spin ends at 360 (1.2 s).
				float degrees = 300f * (Time.time - starttime);
				if (damagedealt == false && degrees > 90){
					damagedealt = true;
					BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
				}
				if (degrees >= 360){
					action = false;
				}
				rot = Quaternion.Euler(0, degrees, 0);
				newpos = (startpos + 0.8f * new Vector3(Mathf.Sin((Time.time - starttime) * speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime) * speed), 2)));
			}else if (actiontype == 30){ //NIX Swingcannon
				if (target == gameObject){
					actiontype = 31;
				}else{
					float speedfactor = 0.3f;
					Vector3 translation = anchorpointend + new Vector3(-2.5f, 0, 0) - anchorpointstart;
					float modtime = ((Time.time - starttime) * speed * speedfactor) % (2f * Mathf.PI);
					float pos = Mathf.Sin(modtime);
					// Same swing as 20, but the offset is only in x and Barrier replaces the kick.
					if (pos > 0.98f && damagedealt == false){
						damagedealt = true;
						Barrier();
					}
					if (pos < 0){
						action = false;
						starttime = Time.time;
						damagedealt = false;
					}
					newpos = anchorpointstart + new Vector3(translation.x * pos, translation.y + 2f * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * speedfactor)), translation.z * pos);
					rot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * speedfactor), -10 * Mathf.Sin((Time.time - starttime) * speed * speedfactor));
				}
			}else if (actiontype == 31){
				float degrees = 300f * (Time.time - starttime);
				if (damagedealt == false && degrees > 90){
					damagedealt = true;
					Barrier();
				}
				if (degrees >= 360){
					action = false;
				}
				rot = Quaternion.Euler(0, degrees, 0);
				newpos = (startpos + 0.8f * new Vector3(Mathf.Sin((Time.time - starttime) * speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime) * speed), 2)));
			}else if (actiontype == 40){
				float speedfactor = 0.3f;
				// The goal moves 5 left and rises 1.5 units per second, and pos is not wrapped
				// here.
				Vector3 translation = -new Vector3(5, -3 * (Time.time - starttime) / 2);
				float pos = Mathf.Sin((Time.time - starttime) * speed * speedfactor);
				// One hit to all fighters at the peak, about 0.83 s in, and then the spin
				// starts.
				if (pos > 0.95f && damagedealt == false){
					actiontype = 41;
					Hamdemic();
					anchorpointend = transform.position;
					// Carries the roll at the peak, about -9.5 degrees, into 41 as its fixed z
					// roll.
					timedifference = -10 * Mathf.Sin((Time.time - starttime) * speed * speedfactor);
					starttime = Time.time;
					damagedealt = false;


				}
				newpos = anchorpointstart + new Vector3(translation.x * pos, translation.y + 1.5f * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * speedfactor)));
				rot = Quaternion.Euler(0, 0, -10 * Mathf.Sin((Time.time - starttime) * speed * speedfactor));
			}else if (actiontype == 41){
				float degrees = 300f * (Time.time - starttime);
				float speedfactor = 0.6f;
				// One Hamdemic per window, at 90 to 115, 180 to 210 and past 270 degrees, with
				// damagedealt cleared in the gaps. Past 360 degrees (1.2 s) one more hit fires and
				// the return starts.
				if (damagedealt == false && (degrees > 90 && degrees < 115)){
					print ("Ham1");
					damagedealt = true;
					Hamdemic();
				}else if (degrees > 120 && degrees < 170){
					damagedealt = false;
				}else if (damagedealt == false && (degrees > 180 && degrees < 210)){
					print ("Ham2");
					damagedealt = true;
					Hamdemic();
				}else if (degrees > 220 && degrees < 260){
					damagedealt = false;
				}else if (damagedealt == false && degrees > 270){
					print ("Ham3");
					damagedealt = true;
					Hamdemic();
				}
				if (degrees > 360){
					Hamdemic();
					actiontype = 42;
					anchorpointend = transform.position;
					starttime = Time.time;
					timedifference = Time.time;
				}
				// The goal bobs up to 1 unit above the spot where the spin began, at 1.5 rad/s.
				newpos = anchorpointend + new Vector3(0, 1f * Mathf.Sin((Time.time - starttime) * speed * 0.5f * speedfactor));
				rot = Quaternion.Euler(0, degrees, timedifference);
			}else if (actiontype == 42){
				float speedfactor = 0.7f;
				Vector3 translation = anchorpointend - anchorpointstart;
				float modtime = ((Mathf.PI / 2 + (Time.time - starttime) * speed * speedfactor)) % (2f * Mathf.PI);
				float pos = Mathf.Sin(modtime);
				if (pos < 0){
					action = false;
				}
				newpos = anchorpointstart + new Vector3(translation.x * pos, translation.y * (1 - (Time.time - timedifference) / 1) + 3 * Mathf.Sin((Time.time - starttime) * speed * 2f * speedfactor), translation.z * pos);
				rot = transform.rotation;
			}
		}
		// Types 50 and 51 are checked outside the dead test, so they keep running if Kill sets dead.
		if (action){
			if (actiontype == 50){
				float speedfactor = 0.3f;
				// Swings 8 left and 1.5 down; pos passes 0.98 at about 0.91 s, when the cut
				// sequence starts.
				Vector3 translation = new Vector3(-8, -1.5f, 0);
				float modtime = ((Time.time - starttime) * speed * speedfactor) % (2f * Mathf.PI);
				float pos = Mathf.Sin(modtime);
				if (pos > 0.98f && damagedealt == false){
					print ("Now");
					actiontype = 51;
					timedifference = Time.time;
					damagedealt = false;
				}
				newpos = anchorpointstart + new Vector3(translation.x * pos, translation.y + 2f * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * speedfactor)), translation.z * pos);
				rot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * speedfactor), -10 * Mathf.Sin((Time.time - starttime) * speed * speedfactor));
			}else if (actiontype == 51){
				float elapsed = Time.time - timedifference;
				// Three cuts fire, in 0.6 to 0.78 s, in 1.2 to 1.45 s and after 1.8 s, with
				// damagedealt re-armed in between.
				if (damagedealt == false && (elapsed > 0.6f) && (elapsed < 0.78f)){	
					damagedealt = true;
					Cut();
				}
				if ((elapsed < 1f) && (elapsed > 0.8f)){
					damagedealt = false;
				}
				if (damagedealt == false && (elapsed > 1.2f) && (elapsed < 1.45f)){
					damagedealt = true;
					Cut();
				}
				if ((elapsed < 1.7f) && (elapsed > 1.5f)){
					damagedealt = false;
				}
				if (damagedealt == false && (elapsed > 1.8f)){
					damagedealt = true;
					Cut();
				}
				float speedfactor = 0.3f;
				newpos = transform.position + new Vector3(0, 0, 0);
				rot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * speedfactor), -10 * Mathf.Sin((Time.time - starttime) * speed * speedfactor));
				// After 2.3 s it shields the others, cuts once more and sets dead, which lowers it
				// in the same step.
				if ((Time.time - timedifference) > 2.3f){
					DoubleBuff();
					Cut();
					dead = true;
					action = false;
				}
			}
		}

		if (dead){
			// Dead fighters, including one that ended state 51, settle 1 left of and 10 below
			// their start.
			newpos = startpos + new Vector3(-1f, -10f, 0);
		}

		// Each step closes 20% of the gap, so a 1 unit gap leaves 0.8 after one step and about
		// 0.11 after ten; rotation closes 40% per step.
		transform.position += (newpos - transform.position) * 0.2f;
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, 0.4f);
    }
}
