/*
 * Runs an enemy combatant's turns and motion. A coroutine waits up to two seconds, then DoAction
 * picks defending, a plain strike or the single costed ability from incoming hit notifications and
 * MP, and StartAction captures anchors and raises action. FixedUpdate plays the chosen actiontype
 * as a state machine: each phase derives a goal position and rotation from time since starttime,
 * switches to its follow-up phase when a sine crosses a threshold, and fires damage, shields or
 * effects on the way. When a phase lowers action, FixedUpdate starts the next wait, and every step
 * eases the transform toward the goal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Badboar : MonoBehaviour
{
	/// <summary>
	/// Hit notifications received through YouAreTargeted; DoAction trims one oldest entry per
	/// decision once there are more than three.
	/// </summary>
	List<AttackNotification> attacks;
	int		weapon,
			accessory,
			level;
	
	/// <summary>
	/// Base angular rate for every phase sine; the idle bob at 5 repeats every 2π/5 ≈ 1.26 s.
	/// </summary>
	float	speed;
	/// <summary>
	/// True while a move plays; phases lower it when their motion ends, which lets FixedUpdate
	/// start the next wait.
	/// </summary>
	bool	action;
	/// <summary>
	/// Time origin of the current phase; most phase changes reset it so the next phase's sine
	/// starts at zero.
	/// </summary>
	float	starttime;
	/// <summary>
	/// Phase code: -1 defend, 0, -10 and -11 strike, 10–13 back smash, 20–21 discharge, 30–31
	/// shield, 40–42 hamdemic, 50–51 the last move.
	/// </summary>
	int 	actiontype;
	Vector3 startpos;
	/// <summary>
	/// Reused per phase: time since the previous start, a return arc's time origin, or in phase 41
	/// a frozen z tilt.
	/// </summary>
	float	timedifference;
	/// <summary>
	/// Position when the move began; outgoing and return arcs are measured from it.
	/// </summary>
	Vector3 anchorpointstart;
	/// <summary>
	/// Target position captured by StartAction, later replaced by landing or switch points.
	/// </summary>
	Vector3 anchorpointend;
	
	public GameObject Bacteria;
	public GameObject temp;

	public GameObject cut;
	public GameObject boltcharge;
	
	GameObject target;

	/// <summary>
	/// Guards one-shot effects so a hit fires once although its threshold holds for several steps.
	/// </summary>
	bool damagedealt;

	public bool dead;
	/// <summary>
	/// True while waitandaction runs; keeps FixedUpdate from stacking waits.
	/// </summary>
	bool doingaction;

	/// <summary>
	/// MP costs by ability index; only index 0 is read, in DoAction and waitandaction.
	/// </summary>
	float[] abilitycosts;
	bool[] abilityconditions;
	
	void Kill() {
		dead = true;
	}

	void Revive() {
		dead = false;
	}
	
	/// <summary>
	/// Ignored while a move plays; the weapon value becomes the phase code.
	/// </summary>
	void Attack(int Target) {
		if (action != true) {
			target = BattleMenu.battleMenu.Monsters[Target].gameObject;
			actiontype = weapon;
			StartAction ();
		}
	}

	/// <summary>
	/// Shared entry for moves: target must be set first because the end anchor is read from it.
	/// Clearing doingaction lets a new wait start once action drops.
	/// </summary>
	void StartAction() {
		timedifference = Time.time - starttime;
		starttime = Time.time;
		damagedealt = false;
		anchorpointstart = transform.position;
		anchorpointend = target.transform.position;
		action = true;
		doingaction = false;
	}
	
	void Ability1(GameObject Target) {	//Back smash
		actiontype = 10;
		target = Target;
		StartAction ();
	}
	
	/// <summary>
	/// Only Character targets start a move; anything else is logged and nothing happens.
	/// </summary>
	void Ability2(GameObject Target) {
		if (Target.GetComponent<Character>() != null) {
			actiontype = 20;
			target = Target;
			StartAction ();
		} else if (Target.GetComponent<Monster>() != null) {
			Debug.Log ("Error! No picking monsters!");
		} else { Debug.Log ("Major bug"); }
	}
	
	void Ability3(GameObject Target) {
		if (Target.GetComponent<Character>() != null) {
			actiontype = 30;
			target = Target;
			StartAction ();
		} else if (Target.GetComponent<Monster>() != null) {
			Debug.Log ("Error! No picking monsters!");
		} else { Debug.Log ("Major bug"); }
	}

	/// <summary>
	/// Spawns a copy of the Bacteria prefab at the prefab's own position and rotation.
	/// </summary>
	void Ability4(GameObject Target) {	//Hamdemic
		actiontype = 40;
		target = Target;
		StartAction ();
		Instantiate (Bacteria, Bacteria.transform.position, Bacteria.transform.rotation);
	}
	
	/// <summary>
	/// Setting the phase after StartAction is harmless since StartAction does not read actiontype;
	/// the target-type branches change nothing.
	/// </summary>
	void Ability5(GameObject Target) {
		target = Target;
		StartAction ();
		actiontype = 50;
		if (Target.GetComponent<Monster>()!=null) {
			
		} else if (Target.GetComponent<Character>()!=null) {
			
		} else { Debug.Log ("Major bug"); }
	}
	
	void AttentionHog() {
		
	}
	/// <summary>
	/// The effect spawns 0.2 below and is parented here so it follows the boar's motion.
	/// </summary>
	void Cut() {
		GameObject effectinstance;
		effectinstance = Instantiate (cut, transform.position+new Vector3(0f, -0.2f, 0f), cut.transform.rotation) as GameObject;
		effectinstance.transform.parent = transform;
	}
	
	/// <summary>
	/// Calls this object's Character.Hurt once for each monster and each character, passing each as
	/// the last argument.
	/// </summary>
	void Hamdemic() {
		foreach (Monster m in BattleMenu.battleMenu.Monsters) {
			GetComponent<Character>().Hurt (0, 0.05f, true, m.gameObject);
		}
		foreach (Character c in BattleMenu.battleMenu.Chars) {
			GetComponent<Character>().Hurt (0, 0.05f, true, c.gameObject);
		}
	}
	
	/// <summary>
	/// Unlike DoAction's defence, this keeps the current target and end anchor and leaves
	/// doingaction and damagedealt unchanged.
	/// </summary>
	void Defend() {
		if (action != true) {
			timedifference = Time.time - starttime;
			starttime = Time.time;
			action = true;
			actiontype = -1;
			anchorpointstart = transform.position;
		}
	}
	
	void Power(int id) {
		
	}

	void BulletTime() {
		BattleMenu.battleMenu.BulletTimeOn ();
	}
	
	/// <summary>
	/// The strike's hit, landed from phase -10.
	/// </summary>
	void ATKDMG() {
		GetComponent<Monster>().Hurt (-1, 0.08f, false, target);
	}
	
	/// <summary>
	/// The back smash's landing hit, from phase 11.
	/// </summary>
	void Seismic() {
		GetComponent<Monster>().Hurt (0, 0.3f, false, target);
	}

	void Barrier() {
		target.GetComponent<Character>().Shield(true, false);
	}
	
	/// <summary>
	/// Shields every character except the one on this object; called when phase 51 ends.
	/// </summary>
	void DoubleBuff() {
		
		foreach (Character c in BattleMenu.battleMenu.Chars) {
			if (c != GetComponent<Character>()) {
				c.Shield(true, true);
			}
		}
	}

	void Start () {
		attacks = new List<AttackNotification> ();
		doingaction = false;
		damagedealt = false;
		startpos = transform.position;
		// A random offset of up to 0.3 s desynchronises the idle bob from other combatants.
		starttime = Time.time + Random.Range (0f, 0.3f);
		action = false;
		speed = 5f;
		weapon = PlayerPrefs.GetInt("RBW");
		accessory = PlayerPrefs.GetInt("RBA");
		// Level defaults to 1 when no value is saved.
		level = PlayerPrefs.GetInt("RBL", 1);
		dead = false;
		abilitycosts = new float[] {1f};
		abilityconditions = new bool[] {true};
	}

	/// <summary>
	/// DoAction and waitandaction scan these for hits due about 0.44 s ahead.
	/// </summary>
	void YouAreTargeted(AttackNotification notification) {
		attacks.Add (notification);
	}

	Character lowesthp() {
		// Every offensive choice in DoAction aims at the character at this index.
		return BattleMenu.battleMenu.Chars [BattleMenu.battleMenu.LowestHP ()];
	}

	void DoAction() {
		// Cancels any running coroutine, including the wait that called this method.
		StopAllCoroutines ();
		// A dead boar picks nothing; FixedUpdate starts no further wait while dead.
		if (dead) { doingaction = false; return; }
		actiontype = -1;
		target = gameObject;
		bool incoming = false;
		int ability = -1;
		foreach (AttackNotification notification in attacks) {
			// E.g. at 10.00 a notification due at 10.50 gives |10.44 − 10.50| = 0.06 < 0.1, so the
			// boar defends in place.
			if (Mathf.Abs (Time.time + 0.44f - notification.time) < 0.1f) {
				incoming = true;
				actiontype = -1;
			}
		}
		// Drops just one oldest entry per call, so a burst of notifications shrinks over several
		// decisions.
		if (attacks.Count > 3) {
			attacks.RemoveAt (0);
		}
		if (!incoming) {
			// With enough MP the ability wins, otherwise the plain strike (phase 0); both aim at
			// the lowest-HP character.
			if (GetComponent<Monster>().mp >= abilitycosts[0]) {
				ability = 0;
				target = lowesthp ().gameObject;
			} else {
				actiontype = 0;
				target = lowesthp ().gameObject;
			}
		}
		if (ability != -1) {
			// Ability index 0 maps to phase 10, the back smash; e.g. with mp 1.5, ReduceMP is
			// passed 1.
			actiontype = 10 * (ability + 1);
			GetComponent<Monster>().ReduceMP (abilitycosts[0]);
		}
		print (actiontype + " chosen with target " + target.name);
		// When defending, target is this object, so the end anchor is its own position.
		StartAction ();
	}

	IEnumerator waitandaction() {
		doingaction = true;
		// Half the time the guard is down and the full two-second wait always runs.
		bool guarddown = Random.Range (0, 2) == 0;
		int i = 0;
		// 40 × 0.05 s gives a two-second wait at most.
		while (i < 40) {
			yield return new WaitForSeconds (0.05f);
			if (!guarddown) {
				// With guard up, low MP or HP under 0.25 lets an incoming hit cut the wait short
				// so DoAction can defend.
				if (GetComponent<Monster>().mp < abilitycosts[0] || GetComponent<Monster>().hp < 0.25f) {
					foreach (AttackNotification notification in attacks) {
						if (Mathf.Abs (Time.time + 0.44f - notification.time) < 0.1f) {
							// Setting i to 40 ends the while loop after the increment; break
							// leaves only the foreach.
							i = 40;
							break;
						}
					}
				}
			}
			i++;
		}
		DoAction ();
	}

	void FixedUpdate() {
		// A new wait starts only when alive, idle and no wait is already running.
		if (!doingaction && action != true && !dead) {
			StartCoroutine (waitandaction ());
		}
		// The 270° tilt is the dead pose; the final dead check replaces this position with one far
		// below.
		Vector3 finalposval = dead?(new Vector3(1f, -2f)+startpos) : startpos;
		Quaternion finalrotval = dead?Quaternion.Euler (0,0,270) : Quaternion.identity;
		if (dead != true) {
			if (action != true) {
				// Since −sin(x+π) = sin x, this swings ±0.8 sideways and dips up to 0.8 twice per
				// swing, a figure-eight around home.
				finalposval = startpos + 0.8f*new Vector3 (-Mathf.Sin ( (Time.time-starttime)*speed+Mathf.PI), -Mathf.Pow( (Mathf.Sin ((Time.time-starttime)*speed)), 2));
			} else if (actiontype == -1) { //Defense
				float speedfactor = 0.6f;
				// Heads toward 4 left and 2 below home, measured from where the move began.
				Vector3 deltapos = startpos + new Vector3 (-4f, -2f) - anchorpointstart;
				float thesine = Mathf.Sin ( (Time.time-starttime)*speed*speedfactor);
				// Damage factor falls to 0.25 at the peak; sin(3t) turns negative at π/3 ≈ 1.05 s,
				// when the factor returns to 1 and the move ends.
				GetComponent<Monster>().defensefactor = 1-0.75f*thesine;
				if (thesine > 0.95f) {
				}
				if (thesine < 0f) {
					GetComponent<Monster>().defensefactor = 1;
					action = false;
				} else {
					finalposval = anchorpointstart + new Vector3 (deltapos.x * thesine, deltapos.y + 2 * Mathf.Abs (Mathf.Sin ((Time.time - starttime) * speed*2*speedfactor)));
					finalrotval = Quaternion.Euler (0f, 0f, 30*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor));
				}
			} else if (actiontype == 0) { //Boar Strike
				float speedfactor = 0.5f;
				float thesine = Mathf.Sin ( (Time.time-starttime)*speed*speedfactor % (Mathf.PI*2));
				// sin(2.5t) passes 0.9 near 0.45 s, with the wind-up tilt near −31°; the clock
				// resets for the charge.
				if (thesine > .9f){
					starttime = Time.time;
					actiontype = -10;
				}
				finalposval = anchorpointstart;
				finalrotval = Quaternion.Euler (0f, 0f, -35*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor));
			} else if (actiontype == -10) { //GIVE ME MOMENTUM
				float speedfactor = 0.3f;
				Vector3 deltapos = target.transform.position - anchorpointstart;
				// Horizontal progress is t/0.5, so the goal reaches the target in 0.5 s while
				// easing lags behind; y adds a fast 0.5 hop.
				float timecut = (Time.time-starttime)/0.5f;
				// The hit lands once the actual x passes the target's x captured at StartAction;
				// that spot becomes the return's origin.
				if (transform.position.x > anchorpointend.x) {
					ATKDMG ();
					actiontype = -11;
					timedifference = Time.time;
					starttime = Time.time;
					anchorpointend = transform.position;
				}
				finalposval = anchorpointstart+ new Vector3 (deltapos.x*timecut, deltapos.y*((Time.time-starttime)/1)+ .5f*Mathf.Sin ( (Time.time - starttime) * speed*8*speedfactor*2), deltapos.z*timecut);
				finalrotval =  transform.rotation;
			} else if (actiontype == -11) { //HOLE IN BACK
				float speedfactor = 0.7f;
				Vector3 deltapos = target.transform.position - anchorpointstart;
				float phase = (Mathf.PI/2+ (Time.time-starttime)*speed*speedfactor ) % (Mathf.PI*2);
				float thesine = Mathf.Sin ( phase );
				// The phase starts at π/2, so the sine first goes negative after a quarter turn:
				// (π/2)/(5 × 0.7) ≈ 0.45 s.
				if (thesine < 0f) {
					action = false;
				}
				// Height starts at the target offset and shrinks by deltapos.y per second while a
				// 3-unit sine arc lifts it.
				finalposval = anchorpointstart + new Vector3 (deltapos.x*thesine, deltapos.y*(1-(Time.time-timedifference)/1) + 3f*Mathf.Sin ( (Time.time - starttime) * speed*2*speedfactor), deltapos.z*thesine);
				finalrotval =  transform.rotation;
			} else if (actiontype == 10) { //Back Smash
				float speedfactor = 0.3f;
				Vector3 deltapos;
				deltapos.z = anchorpointend.z;
				deltapos.y = anchorpointend.y;
				deltapos.x = target.transform.position.x;
				// Aims 1.2 left and 1 above the target, using its current x but the height and
				// depth captured at StartAction.
				deltapos = deltapos + new Vector3(-1.2f,1) - anchorpointstart;
				float phase = (Time.time-starttime)*speed*speedfactor % (Mathf.PI*2);
				float thesine = Mathf.Sin ( phase );
				// sin(1.5t) passes 0.95 near 0.84 s, the top of the leap, which starts the drop.
				if (thesine > 0.95f) {
					actiontype = 11;
				}
				finalposval = anchorpointstart + new Vector3 (deltapos.x * thesine, deltapos.y*(Time.time-starttime) + 4f* Mathf.Abs(Mathf.Sin ( (Time.time - starttime) * speed*2*speedfactor)), deltapos.z*thesine);
				finalrotval = Quaternion.Euler (0,0,+35*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor));
			} else if (actiontype == 11) {
				// Falls straight down about 0.6 per step (goal 3 below, eased 20%) until it is 2 below
				// the target's StartAction height, then shakes the screen and deals the Seismic hit once.
				if (transform.position.y < anchorpointend.y - 2f) {
					actiontype = 12;
					anchorpointend = transform.position;
					starttime = Time.time;
					Vlambeer.Screenshake(transform.position, 1f);
					Seismic ();
				}
				finalposval = transform.position + new Vector3(0,-3.0f);
				finalrotval = transform.rotation;
			} else if (actiontype == 12) {
				// Holds in place 0.3 s after landing, then the return starts from the landing
				// spot.
				if (Time.time - starttime > 0.3f) {
					actiontype = 13;
					anchorpointend = transform.position;
					starttime = Time.time;
					timedifference = Time.time;
				}
				finalposval = transform.position;
				finalrotval = transform.rotation;
			} else if (actiontype == 13) {
				float speedfactor = 0.7f;
				// Same return arc as phase -11, measured from the landing spot instead of the
				// target.
				Vector3 deltapos = anchorpointend  - anchorpointstart;
				float phase = (Mathf.PI/2+ (Time.time-starttime)*speed*speedfactor ) % (Mathf.PI*2);
				float thesine = Mathf.Sin ( phase );
				if (thesine < 0f) {
					action = false;
				}
				finalposval = anchorpointstart + new Vector3 (deltapos.x*thesine, deltapos.y*(1-(Time.time-timedifference)/1) + 3f*Mathf.Sin ( (Time.time - starttime) * speed*2*speedfactor), deltapos.z*thesine);
				finalrotval =  transform.rotation;
			} else if (actiontype == 20) { //Discharge

				// Targeting itself skips the flight and spins in place.
				if (target == gameObject) {
					actiontype = 21;
				} else {
					float speedfactor = 0.3f;
					Vector3 deltapos = anchorpointend + new Vector3(-2.5f, -1.5f, 0f) - anchorpointstart;
					float phase = (Time.time-starttime)*speed*speedfactor % (Mathf.PI*2);
					float thesine = Mathf.Sin ( phase );
					// sin(1.5t) passes 0.98 near 0.91 s, the far end of the flight; the move ends
					// when the sine turns negative near 2.09 s, back at the start.
					if (thesine>0.98f && !damagedealt ) {
						damagedealt = true;
						BattleMenu.battleMenu.Kick (target.GetComponent<Character>().id);
					}
					if (thesine < 0f) {
						action = false;
						starttime = Time.time;
						damagedealt = false;
					}
					finalposval = anchorpointstart + new Vector3 (deltapos.x * thesine, deltapos.y + 2f* Mathf.Abs(Mathf.Sin ( (Time.time - starttime) * speed*2*speedfactor)), deltapos.z*thesine);
					// Yaw swings up to 180°, turning the boar around while out.
					finalrotval = Quaternion.Euler (0,-180*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor),-10*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor));
				}
			} else if (actiontype == 21) {
				// At 300° per second the kick fires once past 90° (0.3 s) and the spin ends at
				// 360° (1.2 s).
				float degrees =  (Time.time-starttime)*300f;
				if (!damagedealt && degrees > 90) {
					damagedealt = true;
					BattleMenu.battleMenu.Kick (target.GetComponent<Character>().id);
				}
				if (degrees >= 360f) {
					action = false;
				}
				finalrotval = Quaternion.Euler (0f, degrees, 0f);
				finalposval = startpos + 0.8f*new Vector3 (Mathf.Sin ( (Time.time-starttime)*speed), -Mathf.Pow( (Mathf.Sin ((Time.time-starttime)*speed)), 2));
			} else	if (actiontype == 30) { //Shield
				if (target == gameObject) {
					actiontype = 31;
				} else {
					float speedfactor = 0.3f;
					// Same flight as Discharge, ending 2.5 left of the target at its height, with
					// the barrier in place of the kick.
					Vector3 deltapos = anchorpointend + new Vector3(-2.5f, 0f, 0f) - anchorpointstart;
					float phase = (Time.time-starttime)*speed*speedfactor % (Mathf.PI*2);
					float thesine = Mathf.Sin ( phase );
					if (thesine>0.98f && !damagedealt) {
						damagedealt = true;
						Barrier ();
					}
					if (thesine < 0f) {
						action = false;
						starttime = Time.time;
						damagedealt = false;
					}
					finalposval = anchorpointstart + new Vector3 (deltapos.x * thesine, deltapos.y + 2f* Mathf.Abs(Mathf.Sin ( (Time.time - starttime) * speed*2*speedfactor)), deltapos.z*thesine);
					finalrotval = Quaternion.Euler (0,-180*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor),-10*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor));
				}
			} else if (actiontype == 31) {
				// Same spin timing as phase 21, applying the barrier at 90°.
				float degrees =  (Time.time-starttime)*300f;
				if (!damagedealt && degrees > 90) {
					damagedealt = true;
					Barrier ();
				}
				if (degrees >= 360f) {
					action = false;
				}
				finalrotval = Quaternion.Euler (0f, degrees, 0f);
				finalposval = startpos + 0.8f*new Vector3 (Mathf.Sin ( (Time.time-starttime)*speed), -Mathf.Pow( (Mathf.Sin ((Time.time-starttime)*speed)), 2));
			} else if (actiontype == 40) { //Hamdemic
				float speedfactor = 0.3f;
				// Equals (−5, 1.5t): drifts 5 left while rising 1.5 per second.
				Vector3 deltapos = -new Vector3(5f, -3f*(Time.time-starttime)/2);
				float thesine = Mathf.Sin ( (Time.time - starttime) * speed*speedfactor);
				// sin(1.5t) passes 0.95 near 0.84 s; the first Hamdemic wave lands as the spin
				// begins.
				if (thesine > 0.95f && !damagedealt) {
					actiontype = 41;
					Hamdemic ();
					anchorpointend = transform.position;
					// Computed before starttime is reset, so it keeps the tilt reached at the
					// switch; it becomes phase 41's z tilt.
					timedifference = -10*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor);
					starttime = Time.time;
					damagedealt = false;
				}
				finalposval = anchorpointstart + new Vector3(deltapos.x*thesine, deltapos.y + 1.5f*Mathf.Abs(Mathf.Sin ((Time.time-starttime)*speed*2*speedfactor)));
				finalrotval = Quaternion.Euler (0, 0, -10f*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor));
			} else if (actiontype == 41) {
				float degrees =  (Time.time-starttime)*300f;
				float speedfactor = 0.6f;
				// Windows at 90–115°, 180–210° and past 270° each fire at most once, re-armed by
				// the gaps between; with the call past 360° and the entry call, one move calls
				// Hamdemic up to five times.
				if (!damagedealt && degrees > 90 && degrees < 115) {
					print ("Ham1");
					damagedealt = true;
					Hamdemic ();
				} else if (degrees > 120 && degrees < 170) {
					damagedealt = false;
				} else if (!damagedealt && degrees > 180 && degrees < 210) {
					print ("Ham2");
					damagedealt = true;
					Hamdemic ();
				}  else if (degrees > 220 && degrees < 260) {
					damagedealt = false;
				} else if (!damagedealt && degrees > 270) {
					print ("Ham3");
					damagedealt = true;
					Hamdemic ();
				}
				if (degrees > 360f) {
					Hamdemic ();
					actiontype = 42;
					anchorpointend = transform.position;
					starttime = Time.time;
					timedifference = Time.time;
				}
				// Floats around the point where the spin began while the z tilt stays at the value
				// frozen in phase 40.
				finalposval = anchorpointend + new Vector3 (0f, 1*Mathf.Sin ((Time.time - starttime)*speed*.5f*speedfactor));
				finalrotval = Quaternion.Euler (0f, degrees, timedifference);
			} else if (actiontype == 42) {
				float speedfactor = 0.7f;
				Vector3 deltapos = anchorpointend  - anchorpointstart;
				// Same return arc as phase 13.
				float phase = (Mathf.PI/2+ (Time.time-starttime)*speed*speedfactor ) % (Mathf.PI*2);
				float thesine = Mathf.Sin ( phase );
				if (thesine < 0f) {
					action = false;
				}
				finalposval = anchorpointstart + new Vector3 (deltapos.x*thesine, deltapos.y*(1-(Time.time-timedifference)/1) + 3f*Mathf.Sin ( (Time.time - starttime) * speed*2*speedfactor), deltapos.z*thesine);
				finalrotval =  transform.rotation;
			}
		}
		if (action == true) {
			if (actiontype == 50) {
				float speedfactor = 0.3f;
				// Flies 8 left and 1.5 down from where the move began.
				Vector3 deltapos = new Vector3(-8f, -1.5f, 0f);
				float phase = (Time.time-starttime)*speed*speedfactor % (Mathf.PI*2);
				float thesine = Mathf.Sin ( phase );
				// sin(1.5t) passes 0.98 near 0.91 s; timedifference then times the cut sequence.
				if (thesine>0.98f && !damagedealt ) {
					print ("Now");
					actiontype = 51;
					timedifference = Time.time;
					damagedealt = false;
				}
				finalposval = anchorpointstart + new Vector3 (deltapos.x * thesine, deltapos.y + 2f* Mathf.Abs(Mathf.Sin ( (Time.time - starttime) * speed*2*speedfactor)), deltapos.z*thesine);
				finalrotval = Quaternion.Euler (0,-180*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor),-10*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor));
			} else if (actiontype == 51) {
				// Cuts at 0.6–0.78 s, 1.2–1.45 s and after 1.8 s, re-armed by the 0.8–1 s and
				// 1.5–1.7 s gaps.
				float elapsed = Time.time - timedifference;
				if (!damagedealt && elapsed > 0.6f && elapsed < 0.78f) {
					damagedealt = true;
					Cut ();
				}
				if (elapsed < 1f && elapsed > 0.8f) {
					damagedealt = false;
				}
				if (!damagedealt && elapsed > 1.2f && elapsed < 1.45f) {
					damagedealt = true;
					Cut ();
				}
				if (elapsed < 1.7f && elapsed > 1.5f) {
					damagedealt = false;
				}
				if (!damagedealt && elapsed > 1.8f) {
					damagedealt = true;
					Cut ();
				}
				float speedfactor = 0.3f;
				// Aiming at its own position makes the easing hold the boar still.
				finalposval = transform.position + new Vector3(0f, 0f, 0f);
				finalrotval = Quaternion.Euler (0,-180*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor),-10*Mathf.Sin ( (Time.time - starttime) * speed*speedfactor));
				// After 2.3 s the other characters are shielded, a last cut spawns and the boar
				// marks itself dead, ending its turns.
				if (Time.time-timedifference > 2.3f) {
					DoubleBuff ();
					Cut ();
					dead = true;
					action = false;
				}
			}
		}
		if (dead) {
			// The dead position overrides every phase: the boar sinks to 1 left and 10 below home.
			finalposval = startpos+new Vector3(-1f, -10f, 0f);
		}
		// Closes 20% of the remaining gap per step, so a gap of 1 becomes 0.8, then 0.64; rotation
		// closes 40% per step.
		transform.position = transform.position + (finalposval-transform.position)*0.2f;
		transform.rotation = Quaternion.Slerp (transform.rotation, finalrotval, 0.4f);
	}
}
