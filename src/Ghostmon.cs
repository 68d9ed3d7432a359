/*
 * A turn-based battle creature that picks its own moves on a timer and animates each move as a
 * state machine. FixedUpdate starts waitandaction whenever the creature is idle and alive. That
 * coroutine waits a few seconds, then DoAction picks an actiontype and a target and calls
 * StartAction, which stamps starttime and the anchor points and sets action. Each FixedUpdate step
 * then computes a goal position and rotation from the time since starttime for the current
 * actiontype, switches to a later phase by resetting starttime, and clears action at the end so
 * the next wait can begin. Incoming-attack notices queued by YouAreTargeted let it dodge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ghostmon : MonoBehaviour {

	/// <summary>
	/// Incoming-attack notices. DoAction reads their time fields and drops only the oldest one per
	/// call, and only when more than three are held.
	/// </summary>
	List<AttackNotification> attacks;
	int weapon;
	int accessory;
	int level;

	float speed;
	bool action;
	/// <summary>
	/// Time origin for every animation curve. Each phase change resets it, so each phase's sine
	/// starts again from zero.
	/// </summary>
	float starttime;
	int actiontype;
	Vector3 startpos;
	/// <summary>
	/// Reused for unrelated values: the gap between actions in StartAction, a phase start timestamp
	/// in states -11, 13, 42 and 51, and a z tilt in degrees carried from state 40 into 41.
	/// </summary>
	float timedifference;
	
	/// <summary>
	/// Start of the current move and, below, the target position or the place where the last phase
	/// ended; return phases blend between the two.
	/// </summary>
	Vector3 anchorpointstart;
	Vector3 anchorpointend;

	public GameObject Bacteria;
	public GameObject temp;
	public GameObject cut;
	public GameObject boltcharge;

	GameObject target;
	/// <summary>
	/// One-shot latch so a hit, kick, barrier or cut fires once as a curve crosses its threshold;
	/// some states clear it again between windows.
	/// </summary>
	bool damagedealt;

	public bool dead;

	/// <summary>
	/// True while a waitandaction coroutine is pending, so FixedUpdate does not start another one
	/// on each step.
	/// </summary>
	bool doingaction;

	//abilities
	float[] abilitycosts;
	/// <summary>
	/// Single-entry arrays; abilitycosts[0] is the MP that DoAction requires and then spends before
	/// choosing state 10.
	/// </summary>
	bool[] abilityconditions;

	void Kill(){
		dead = true;
	}

	void Revive(){
		dead = false;
	}

	/// <summary>
	/// Ignored while a move is running; the weapon value from PlayerPrefs becomes the actiontype.
	/// </summary>
	void Attack(int Target){
		if (!action){
			target = BattleMenu.battleMenu.Monsters [Target].gameObject;
			actiontype = weapon;
			StartAction ();
		}
	}

	/// <summary>
	/// Shared entry for every move. It records where the move starts and where the target stands,
	/// and it clears the one-shot latch. FixedUpdate does not queue another wait until action goes
	/// false again.
	/// </summary>
	void StartAction(){
		timedifference = Time.time-starttime;
		starttime = Time.time;
		damagedealt = false;

		//Anchorpointstart = current pos
		anchorpointstart = transform.position;
		anchorpointend = target.transform.position;

		action = true;

		doingaction = false;
	}

	void Ability1(GameObject Target){
		actiontype =  10;
		target = Target;
		StartAction ();
	}

	/// <summary>
	/// Only a target with a Character component starts the move; any other target just logs and
	/// leaves the state untouched.
	/// </summary>
	void Ability2(GameObject Target){
		if (Target.GetComponent<Character>() != null) {
			actiontype =  20;
			target = Target;
			StartAction ();
			
		} else if (Target.GetComponent<Monster>() != null) {
			Debug.Log ("Error! No picking monsters!");
		} else {
			Debug.Log ("Major bug");
		}
	}

	void Ability3(GameObject Target){
		if (Target.GetComponent<Character>() != null) {
			actiontype = 30;
			target = Target;
			StartAction ();
		} else if (Target.GetComponent<Monster>() != null) {
			Debug.Log ("Error! No picking monsters!");
		} else {
			Debug.Log ("Major bug");
		}
	}

	void Ability4(GameObject Target){
		actiontype = 40;
		target = Target;
		StartAction ();

		// Spawns the prefab at its own stored position and rotation, not at this creature.
		Instantiate (Bacteria, Bacteria.transform.position, Bacteria.transform.rotation);
	}
	
	void Ability5(GameObject Target){
		target = Target;
		StartAction ();
		// Set after StartAction, which does not read actiontype. The Monster and Character
		// branches below are empty, so only a target with neither component has any effect: a log
		// line.
		actiontype =  50;
		if (Target.GetComponent<Monster>() != null) {
		} else if (Target.GetComponent<Character>() != null) {
		} else {
			Debug.Log ("Major bug");
		}
	}

	void AttentionHog(){
	}

	void Cut(){
		GameObject instance = Instantiate ( cut, transform.position + new Vector3(0f,-0.2f,0f) , cut.transform.rotation) as GameObject;
		// Parented so each slash effect follows the creature during state 51.
		instance.transform.parent = transform;
	}

	/// <summary>
	/// Applies the same Hurt call, through this object's own Character component, to every monster
	/// and every character in the battle.
	/// </summary>
	void Hamdemic(){
		foreach(Monster Target in BattleMenu.battleMenu.Monsters){
			GetComponent<Character>().Hurt (0,  0.05f, true, Target.gameObject);				
		}
		foreach(Character Target in BattleMenu.battleMenu.Chars){
			GetComponent<Character>().Hurt (0,  0.05f, true, Target.gameObject);
		}
	}

	/// <summary>
	/// Starts the dodge directly. Unlike StartAction, it leaves target, anchorpointend and the
	/// latch as they are.
	/// </summary>
	void Defend(){
			if (!action) {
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
		BattleMenu.battleMenu.BulletTimeOn ();
	}

	void ATKDMG(){
		GetComponent<Monster> ().Hurt (-1, 0.08f, false, target);
	}

	void Seismic(){
		GetComponent<Monster>().Hurt(5, 0.2f, true, target);
	}

	void Barrier(){
		target.GetComponent<Character> ().Shield (true, false);
	}

	/// <summary>
	/// Shields every character except the one on this object.
	/// </summary>
	void DoubleBuff(){
		foreach (Character C in BattleMenu.battleMenu.Chars) {
			if (C != GetComponent<Character> ()) {
				C.Shield (true, true);
			}
		}
	}

	// Use this for initialization
	void Start () {
		attacks = new List<AttackNotification> ();

		doingaction = false;

		damagedealt = false;

		startpos = transform.position;

		// A random offset of up to 0.3 s desynchronises the idle bob and the first wait between
		// several instances.
		starttime = Time.time + Random.Range(0f,0.3f);
		action = false;

		speed = 5f;

		// Defaults apply when a key is absent: weapon 0, accessory 0, level 1.
		weapon = PlayerPrefs.GetInt ("RBW", 0);
		accessory = PlayerPrefs.GetInt ("RBA", 0);
		level = PlayerPrefs.GetInt ("RBL", 1);

		dead = false;

		abilitycosts = new float[1]{ 1f };
		abilityconditions  = new bool[1]{ true };
	}

	void YouAreTargeted(AttackNotification notification){
		attacks.Add (notification);
	}

	/// <summary>
	/// The list index comes from BattleMenu.LowestHP().
	/// </summary>
	Character lowesthp(){
		return BattleMenu.battleMenu.Chars [BattleMenu.battleMenu.LowestHP ()];
	}

	/// <summary>
	/// Decides the next move: a dodge when an attack lands at the right moment, state 10 when MP
	/// covers the ability, otherwise state 0. The target is then reassigned by this creature's id.
	/// </summary>
	void DoAction(){
		// Stops any coroutine still running on this object, including a waitandaction wait.
		StopAllCoroutines ();
		// With nothing to act on, doingaction is cleared so FixedUpdate starts a fresh wait on its
		// next step.
		if (dead || Livinglist ().Count == 0) { doingaction = false; return; }

		actiontype = -1;
		target = gameObject;

		bool GoodTiming = false;
		int tempchoice = -1;

		foreach (AttackNotification attack in attacks) {
			// Dodge window: an attack due 0.44 s from now, within 0.1 s. For example, at Time.time
			// 10.0 an attack at 10.5 gives |10.44 − 10.5| = 0.06, so the creature evades (-1).
			if ( (Mathf.Abs( (Time.time+0.44f) - attack.time) < 0.1f ) ) {
				GoodTiming = true;
				actiontype = -1;
			}
		}

		if (attacks.Count > 3) {
			attacks.RemoveAt (0);
		}

		if (!GoodTiming) {
			if (GetComponent<Monster>().mp >= abilitycosts [0]) {
				tempchoice = 0;
				target = lowesthp ().gameObject;
			} else {
				actiontype = 0;
				target = lowesthp ().gameObject;
			}
		}

		// tempchoice 0 maps to actiontype 10, and the MP is paid only here.
		if (tempchoice != -1) {
			actiontype = 10 * (tempchoice+1);
			GetComponent<Monster> ().ReduceMP (abilitycosts [0]);
		}
		List<Character> livinglist = Livinglist ();
		// Overrides the lowest-HP pick above. An id of 1 with three living characters hits the
		// second one. An id of 3 with two living picks index 0 or 1 at random, because the integer
		// Random.Range excludes its maximum.
		if (livinglist.Count > GetComponent<Monster> ().id) {
			target = livinglist [GetComponent<Monster> ().id].gameObject;
		} else {
			target = livinglist [Random.Range(0,livinglist.Count)].gameObject;
		}
		print (actiontype + " chosen with target " + target.name);
		StartAction ();
	}

	/// <summary>
	/// Checks only the first three characters, through BattleMenu's hp1 to hp3, and keeps their
	/// order.
	/// </summary>
	List<Character> Livinglist(){
		List<Character> livinglist = new List<Character> ();
		if (BattleMenu.battleMenu.Chars.Length > 0) {
			if (BattleMenu.battleMenu.hp1 > 0f)
				livinglist.Add (BattleMenu.battleMenu.Chars[0]);
		}
		if (BattleMenu.battleMenu.Chars.Length > 1) {
			if (BattleMenu.battleMenu.hp2 > 0f)
				livinglist.Add (BattleMenu.battleMenu.Chars[1]);
		}
		if (BattleMenu.battleMenu.Chars.Length > 2) {
			if (BattleMenu.battleMenu.hp3 > 0f)
				livinglist.Add (BattleMenu.battleMenu.Chars[2]);
		}
		return livinglist;
	}

	IEnumerator waitandaction(){
		doingaction = true;
		bool guarddown = Random.Range (0, 2) == 0;
		// 60 to 79 ticks of 0.05 s, so the wait lasts about 3.0 to 3.95 s.
		int waittime = Random.Range (60, 80);
		for (int i = 0; i < waittime; i++) {
			yield return new WaitForSeconds (0.05f);
			// With the guard up, and when low on MP or below 0.25 HP, an attack landing about 0.3
			// s ahead ends the wait at once, so the creature reacts sooner.
			if (!guarddown) {
				if (GetComponent<Monster> ().mp < abilitycosts [0] || GetComponent<Monster>().hp < 0.25f) {
					foreach (AttackNotification notification in attacks) {
						if ((Mathf.Abs ((Time.time + 0.3f) - notification.time) < 0.1f)) {
							// Setting i to the limit ends the loop after this tick, so DoAction
							// runs at once.
							i = waittime;
							break;
						}
					}
				}
			}
		}
		DoAction ();
	}

	void FixedUpdate () {

		// doingaction keeps this to one pending wait; action and dead block new waits while a move
		// runs or after death.
		if (!doingaction && !action && !dead) {
			StartCoroutine( waitandaction() );
		}

		Vector3 ToGo = startpos;
		Quaternion toturn = Quaternion.identity;

		// This rotation stays, but the position is replaced by the larger offset at the end of the
		// method.
		if (dead) {
			ToGo = startpos + new Vector3 (1f,-2f,0f);
			toturn = Quaternion.Euler (0.0f, 0.0f, 270f);
		}


		if (!dead) {

		//default behaviour
		if (!action) {
			// Idle bob: x sways 0.4 units wide and repeats about every 1.8 s, y every 0.9 s
			// (speed 5 * 0.7 = 3.5 rad/s).
			ToGo = startpos + 0.2f * new Vector3 (-Mathf.Sin ((Time.time - starttime) * speed * 0.7f + Mathf.PI), -Mathf.Pow (Mathf.Sin ((Time.time - starttime) * speed * 0.7f), 2f));
		}

		//Evade
		else if (actiontype == -1) {
			// 500° per second: the spin completes at 360° after 0.72 s.
			float deg = 500f*(Time.time-starttime);
			// defensefactor falls from 0.75 to −0.25 halfway through the spin (sin 90° = 1) and
			// returns to 0.75 at 360°.
			float n = Mathf.Sin (deg/2f * Mathf.Deg2Rad);
			GetComponent<Monster> ().defensefactor = 0.75f - n;
			if(deg >= 360f){
				action = false;
			} else {
				toturn = Quaternion.Euler (0.0f,deg,0.0f);
				ToGo = startpos + 0.8f * new Vector3 (Mathf.Sin ((Time.time - starttime) * speed), -Mathf.Pow (Mathf.Sin ((Time.time - starttime) * speed), 2f));
			}
		}

		//Begin
		else if (actiontype == 0) {
			// Overwritten at once, so this state lasts a single step, holding anchorpointstart,
			// before the slash.
			actiontype = -10;
			float S = 0.3f;
			float teta = ((Time.time - starttime) * speed * S) % (Mathf.PI * 2f);
			float z = Mathf.Sin(teta);
			if (z > 0.9f) {
				starttime = Time.time;
				actiontype = -10;
			}
			ToGo = anchorpointstart;
			toturn = Quaternion.Euler (0.0f, 0.0f, -35f * Mathf.Sin ((Time.time - starttime) * speed * S));
		}
		//slash
		else if (actiontype == -10){
			float S = 0.03f;
			Vector3 V = target.transform.position - anchorpointstart;
			// x and z reach the target's current offset after 0.5 s; dT keeps growing past 1 until
			// the x test below fires.
			float dT = (Time.time - starttime)/0.5f;
			// Damage lands on the first step with x beyond where the target stood at StartAction;
			// the return phase starts from that spot.
			if (transform.position.x > anchorpointend.x) {
				ATKDMG ();
				actiontype = -11;
				timedifference = Time.time;
				starttime = Time.time;
				anchorpointend = transform.position;
			}
			ToGo = anchorpointstart + new Vector3 (V.x * dT, V.y * (Time.time - starttime)/1f + 0.5f*Mathf.Sin ((Time.time - starttime) * speed*8*2f * S), V.z * dT);
			toturn = transform.rotation;
		}
			//comes back	
		else if (actiontype == -11){
			float S = 0.2f;
			Vector3 V = target.transform.position - anchorpointstart;
			// The phase starts at π/2, so dT begins at 1 (at the target) and falls at speed·S = 1
			// rad/s; it turns negative after about 1.57 s, ending the move back near
			// anchorpointstart.
			float teta = ((Mathf.PI/2f + (Time.time - starttime) * speed * S)) % (Mathf.PI * 2f);
			float dT = Mathf.Sin (teta);
			if (dT < 0f) {
				action = false;
			}
			// Here timedifference is the phase start, so the y share of V falls linearly to zero
			// over 1 s while a 3-unit arc rises and falls.
			ToGo = anchorpointstart + new Vector3 (V.x * dT, V.y * (1f-(Time.time - timedifference)/1f) + 3f*Mathf.Sin ((Time.time - starttime) * speed*2*S), V.z * dT);
			toturn = transform.rotation;
		}
		else if (actiontype == 10) {
			float S = 0.1f;
			S += 0.1f;
			// Aims 1 unit past the target's current x, at the y and z of anchorpointend.
			Vector3 V = new Vector3(target.transform.position.x,anchorpointend.y,anchorpointend.z) + new Vector3(1f,0f,0f) - anchorpointstart;
			float deg = 360f*(Time.time-starttime); 
			float teta = ((Time.time - starttime) * speed * S)%(Mathf.PI*2f);
			float dT = Mathf.Sin(teta);
			// sin reaches 0.95 after asin(0.95) ≈ 1.25 s at 1 rad/s (S is 0.2); the slam then
			// skips straight to the pause state 12.
			if(dT > 0.95f){
				Seismic ();
				actiontype = 12;
				starttime = Time.time;
			}
			ToGo = anchorpointstart + new Vector3 (V.x * dT, V.y*(Time.time-starttime) + 4f*Mathf.Abs(Mathf.Sin ((Time.time - starttime) * speed*2*S)), V.z * dT);
			toturn = Quaternion.Euler(0f,deg,35f*Mathf.Sin((Time.time-starttime)*speed*S));
		} else if (actiontype == 11) {
			// Target drops 3 units below the current position each step until the creature is 2
			// below anchorpointend, then it slams.
			if (transform.position.y < anchorpointend.y - 2f) {
				actiontype = 12;
				anchorpointend = transform.position;
				starttime = Time.time;
				Seismic ();
			}
			ToGo = transform.position + new Vector3 (0f, -3f, 0f);
			toturn = transform.rotation;
		}else if (actiontype == 12) {
			// Holds in place for 0.3 s after the slam.
			if (Time.time - starttime > 0.3f) {
				actiontype = 13;
				anchorpointend = transform.position;
				starttime = Time.time;
				timedifference = Time.time;
			}
			ToGo = transform.position ;
			toturn = transform.rotation;
		}
		else if (actiontype == 13) {
			float S = 0.7f;
			Vector3 V = anchorpointend - anchorpointstart;
			// Same return curve as -11, but at 3.5 rad/s it ends after about 0.45 s.
			float teta = ((Mathf.PI/2f + (Time.time - starttime) * speed * S)) % (Mathf.PI * 2f);
			float dT = Mathf.Sin (teta);
			if (dT < 0f) {
				action = false;
			}
			ToGo = anchorpointstart + new Vector3 (V.x * dT, V.y * (1f-(Time.time - timedifference)/1f) + 3f*Mathf.Sin ((Time.time - starttime) * speed*2*S), V.z * dT);
			toturn = transform.rotation;
		}
		else if (actiontype == 20) {

			// A self-target turns this into the kick-in-place state 21.
			if (target == gameObject) {
				actiontype = 21;
			} else {

				float S = 0.3f;
				Vector3 V = anchorpointend + new Vector3 (-2.5f, -1.5f, 0f) - anchorpointstart;
				// 1.5 rad/s: the kick fires once sin passes 0.98 (about 0.91 s), and sin turns
				// negative after about 2.09 s, ending the move.
				float teta = ((Time.time - starttime) * speed * S) % (Mathf.PI * 2f);
				float z = Mathf.Sin (teta);
				if (z > 0.98f && !damagedealt) {
					damagedealt = true;
					BattleMenu.battleMenu.Kick (target.GetComponent<Character> ().id);
				}	
				if (z < 0f) {
					action = false;
					starttime = Time.time;
					damagedealt = false;
				}
				ToGo = anchorpointstart + new Vector3 (V.x * z, V.y + 2f * Mathf.Abs (Mathf.Sin ((Time.time - starttime) * speed * 2f * S)), V.z * z);
				toturn = Quaternion.Euler (0.0f, -180f * Mathf.Sin ((Time.time - starttime) * speed * S), -10f * Mathf.Sin ((Time.time - starttime) * speed * S));

			}
		} 
		//kicking
		else if (actiontype == 21){
			float deg = 300f*(Time.time-starttime);
			// 300° per second: the kick fires past 90° (0.3 s), and the spin ends at 360° (1.2 s).
			if (!damagedealt && deg > 90f) {
				damagedealt = true;
				BattleMenu.battleMenu.Kick (target.GetComponent<Character> ().id);
			}
			if(deg >= 360f){
				action = false;
			}

			toturn = Quaternion.Euler (0.0f,deg,0.0f);
			ToGo = startpos + 0.8f * new Vector3 (Mathf.Sin ((Time.time - starttime) * speed), -Mathf.Pow (Mathf.Sin ((Time.time - starttime) * speed), 2f));
		}

		//Barrier
		else if (actiontype == 30) {

			// Same shape as states 20 and 21, but it shields the target instead of kicking, and
			// the approach stops level with it rather than 1.5 below.
			if (target == gameObject) {
				actiontype = 31;
			} else {

				float S = 0.3f;
				Vector3 V = anchorpointend + new Vector3 (-2.5f, 0f, 0f) - anchorpointstart;
				float teta = ((Time.time - starttime) * speed * S) % (Mathf.PI * 2f);
				float z = Mathf.Sin (teta);
				if (z > 0.98f && !damagedealt) {
					damagedealt = true;
					Barrier ();
				}	
				if (z < 0f) {
					action = false;
					starttime = Time.time;
					damagedealt = false;
				}
				ToGo = anchorpointstart + new Vector3 (V.x * z, V.y + 2f * Mathf.Abs (Mathf.Sin ((Time.time - starttime) * speed * 2f * S)), V.z * z);
				toturn = Quaternion.Euler (0.0f, -180f * Mathf.Sin ((Time.time - starttime) * speed * S), -10f * Mathf.Sin ((Time.time - starttime) * speed * S));

			}
		}
		else if (actiontype == 31) {
			float deg = 300f * (Time.time - starttime);
			if (!damagedealt && deg > 90f) {
				damagedealt = true;
				Barrier ();
			}
			if (deg >= 360f) {
				action = false;
			}
			toturn = Quaternion.Euler (0.0f, deg, 0.0f);
			ToGo = startpos + 0.8f * new Vector3 (Mathf.Sin ((Time.time - starttime) * speed), -Mathf.Pow (Mathf.Sin ((Time.time - starttime) * speed), 2f));
		}
		//HAMDEMIC
		else if (actiontype == 40) {
				float S = 0.3f;
				// Equals (−5, 1.5·t, 0): x swings up to 5 units back while y climbs 1.5 units per
				// second.
				Vector3 V = -new Vector3 (5f, -1f*(Time.time-starttime)*3f/2f);
				float z = Mathf.Sin ((Time.time - starttime) * speed * S);
				// sin reaches 0.95 after about 0.84 s at 1.5 rad/s. The first Hamdemic fires, and
				// the current z tilt (about −9.5°) is saved in timedifference for state 41.
				if (z > 0.95f && !damagedealt) {
					actiontype = 41;
					Hamdemic ();
					anchorpointend = transform.position;
					timedifference = -10f * Mathf.Sin ((Time.time - starttime) * speed * S);
					starttime = Time.time;
					damagedealt = false;
				}
				ToGo = anchorpointstart + new Vector3 (V.x * z, V.y + 1.5f * Mathf.Abs (Mathf.Sin ((Time.time - starttime) * speed * 2f * S)));
				toturn = Quaternion.Euler (0.0f, 0.0f, -10f * Mathf.Sin ((Time.time - starttime) * speed * S));

			

		} else if (actiontype == 41) {
			float deg = 300f * (Time.time - starttime);
			float S = 0.6f;
			// The three windows each fire Hamdemic at most once, and the clears between them rearm
			// the latch. Passing 360° (1.2 s) fires it once more before the return.
			if (!damagedealt && deg > 90f && deg < 115f) {
				print ("Ham1");
				damagedealt = true;
				Hamdemic ();
			} else if (deg > 120f && deg < 170f) {
				damagedealt = false;
			} else if (!damagedealt && deg > 180f && deg < 210f) {
				print ("Ham2");
				damagedealt = true;
				Hamdemic ();
			}else if (deg > 220f && deg < 260f) {
				damagedealt = false;
			} else if (!damagedealt && deg > 270f) {
				print ("Ham3");
				damagedealt = true;
				Hamdemic ();
			}
			if(deg > 360f){
				Hamdemic();
				actiontype = 42;
				anchorpointend = transform.position;
				starttime = Time.time;
				timedifference = Time.time;
			}
			ToGo = anchorpointend + new Vector3 (0f,1f*Mathf.Sin ((Time.time - starttime) * speed*0.5f*S));
			// Spins about y and keeps the z tilt carried over from state 40.
			toturn = Quaternion.Euler (0.0f, deg, timedifference);
		}
		else if (actiontype == 42) {
			float S = 0.7f;
			Vector3 V = anchorpointend - anchorpointstart;
			// Same return as state 13, from the spot where the spin ended.
			float teta = ((Mathf.PI/2f + (Time.time - starttime) * speed * S)) % (Mathf.PI * 2f);
			float dT = Mathf.Sin (teta);
			if (dT < 0f) {
				action = false;
			}
			ToGo = anchorpointstart + new Vector3 (V.x * dT, V.y * (1f-(Time.time - timedifference)/1f) + 3f*Mathf.Sin ((Time.time - starttime) * speed*2*S), V.z * dT);
			toturn = transform.rotation;
		}
		}

		// The states of the fifth ability are handled here rather than in the chain above.
		if (action) {
			if (actiontype == 50) {
				float S = 0.3f;
				Vector3 V = new Vector3 (-8f, -1.5f, 0f);
				float teta = ((Time.time - starttime) * speed * S) % (Mathf.PI * 2f);
				float z = Mathf.Sin (teta);
				// The approach swings toward a fixed offset of (−8, −1.5) from the start; after
				// about 0.91 s it switches to the hovering cut state.
				if (z > 0.98f && !damagedealt) {
					print ("Now");
					actiontype = 51;
					timedifference = Time.time;
					damagedealt = false;
				}	
				ToGo = anchorpointstart + new Vector3 (V.x * z, V.y + 2f * Mathf.Abs (Mathf.Sin ((Time.time - starttime) * speed * 2f * S)), V.z * z);
				toturn = Quaternion.Euler (0.0f, -180f * Mathf.Sin ((Time.time - starttime) * speed * S), -10f * Mathf.Sin ((Time.time - starttime) * speed * S));
			}else if (actiontype == 51){
				float airrun = Time.time - timedifference;

				// The times are counted from entering state 51. The windows give cuts near 0.6 s,
				// 1.2 s and 1.8 s, and the latch is cleared between them.
				if (!damagedealt && airrun > 0.6f && airrun < 0.78f) {
					damagedealt = true;
					Cut ();
				}
				if(airrun<1f && airrun > 0.8f){
					damagedealt = false;
				}
				if (!damagedealt && airrun > 1.2f && airrun < 1.45f) {
					damagedealt = true;
					Cut ();
				}
				if(airrun<1.7f && airrun > 1.5f){
					damagedealt = false;
				}
				if (!damagedealt && airrun > 1.8f) {
					damagedealt = true;
					Cut ();
				}

				float S = 0.3f;
				toturn = Quaternion.Euler (0.0f, -180f * Mathf.Sin ((Time.time - starttime) * speed * S), -10f * Mathf.Sin ((Time.time - starttime) * speed * S));
				ToGo = transform.position + new Vector3 (0f,0f);

				// After 2.3 s, it buffs the other characters, cuts once more, and marks itself
				// dead, which ends all further actions.
				if (Time.time - timedifference > 2.3f) {
					DoubleBuff();
					Cut ();
					dead = true;
					action = false;
				}
			}
		}

		// The death placement overrides every goal position computed above.
		if (dead) {
			ToGo = startpos + new Vector3 (-1f,-10f,0f);
		}
		// ToGo and toturn are targets, not positions. Each fixed step covers 20% of the remaining
		// distance and slerps 40% of the rotation, so every path above is smoothed and lags behind
		// the computed curve.
		transform.position += (ToGo-transform.position) * 0.2f;
		transform.rotation = Quaternion.Slerp (transform.rotation, toturn, 0.4f);
	}
}
