/*
 * Runs an enemy boss's battle behaviour. The waitandaction coroutine waits a random time, DoAction
 * then picks a move and a target from the shared BattleMenu state, and StartAction arms that move.
 * FixedUpdate plays the move as a state machine keyed on actiontype. Each step it eases the boss
 * toward a computed position and rotation, and it fires effects at set points in each motion. The
 * action, doingaction and dead flags gate this cycle, so a new wait starts only while the boss is
 * idle and alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Snakeboss: MonoBehaviour {

	/// <summary>
	/// Incoming-attack notices added by YouAreTargeted. DoAction and waitandaction compare each
	/// notice's time with the current time to decide whether to guard.
	/// </summary>
	List<AttackNotification> attacks;

	int weapon;
	int accessory;
	int level;
	float speed;
	/// <summary>
	/// True while a move plays. FixedUpdate clears it when the motion ends, which lets the next
	/// wait begin.
	/// </summary>
	bool action;
	/// <summary>
	/// Clock for the current motion phase. Most states reset it on a phase change, and the timing
	/// curves in FixedUpdate measure from it.
	/// </summary>
	float starttime;
	/// <summary>
	/// Selects the FixedUpdate branch: -1 spin guard, 0, -10 and -11 basic attack, 10 revive, 11–13
	/// seismic drop, 20–21 kick, 30–31 barrier, 40–42 Hamdemic, 50–51 the closing sequence that
	/// ends with the boss dead.
	/// </summary>
	int actiontype;
	/// <summary>
	/// Home position captured in Start. The idle, guard-spin and dead poses are offsets from it.
	/// </summary>
	Vector3 startpos;
	/// <summary>
	/// Scratch value whose meaning depends on the state: a phase start time in -11, 13, 42 and 51,
	/// and a tilt angle carried from state 40 into 41.
	/// </summary>
	float timedifference;
	/// <summary>
	/// Where the move began. Return arcs scale their offsets back toward this point.
	/// </summary>
	Vector3 anchorpointstart;
	/// <summary>
	/// Target's position when the move began. Some phase changes overwrite it with the boss's own
	/// position.
	/// </summary>
	Vector3 anchorpointend;

	public GameObject Bacteria;
	public GameObject temp;
	public GameObject cut;
	public GameObject boltcharge;

	GameObject target;

	/// <summary>
	/// One-shot latch, so each hit, kick, shield, pulse or cut fires once per timing window even
	/// though FixedUpdate runs many times inside it.
	/// </summary>
	bool damagedealt;

	public bool dead;
	bool doingaction;

	/// <summary>
	/// Holds one entry, the revive cost at index 0, which DoAction and waitandaction compare with
	/// Monster.mp.
	/// </summary>
	float[] abilitycosts;
	bool[] abilityconditions;

	/// <summary>
	/// Once dead is set, FixedUpdate stops starting waits and sinks the boss below startpos.
	/// </summary>
	void Kill () {
		dead = true; // Boss does no death animation
	}

	void Revive () {
		dead = false;
	}

	/// <summary>
	/// Starts a basic move against the monster at index Target, using weapon as the actiontype. It
	/// does nothing while another move plays. With weapon 0, the PlayerPrefs default, this is the
	/// attack branch.
	/// </summary>
	void Attack (int Target) {
		if (!action) {
			target = BattleMenu.battleMenu.Monsters[Target].gameObject;
			actiontype = weapon;
			StartAction();
		}
	}


	/// <summary>
	/// Arms a move whose actiontype is already chosen. It resets the phase clock and hit latch,
	/// records the start and target positions, and clears doingaction. target must be set before
	/// the call because its position is read here.
	/// </summary>
	void StartAction () {
		// Initiate an action
		timedifference = Time.time - starttime;
		starttime = Time.time;
		damagedealt = false;
		anchorpointstart = transform.position;
		anchorpointend = target.transform.position;
		action = true;
		doingaction = false;
	}

	/// <summary>
	/// Starts the revive move on Target with no component check and no MP charge.
	/// </summary>
	void Ability1 (GameObject Target) {
		actiontype = 10;
		target = Target;

		StartAction();
	}

	/// <summary>
	/// Starts a kick only when Target is a hero. For a monster or any other object it logs a
	/// message and starts nothing.
	/// </summary>
	void Ability2 (GameObject Target) {
		if (Target.GetComponent<Character>() != null) {
			actiontype = 20;
			target = Target;
			StartAction();
		} else if (Target.GetComponent<Monster>() != null) {
			Debug.Log ("Error! No picking monsters!");
		} else {
			Debug.Log ("Major bug");
		}
	}

	/// <summary>
	/// Same check as Ability2, but starts the barrier move.
	/// </summary>
	void Ability3 (GameObject Target) {
		if (Target.GetComponent<Character>() != null) {
			actiontype = 30;
			target = Target;
			StartAction();
		} else if (Target.GetComponent<Monster>() != null) {
			Debug.Log ("Error! No picking monsters!");
		} else {
			Debug.Log ("Major bug");
		}
	}

	void Ability4 (GameObject Target) {
		actiontype = 40;
		target = Target;
		StartAction();
		// Spawns the Bacteria prefab at the prefab's own stored position and rotation, not at the
		// boss.
		Instantiate(Bacteria,Bacteria.transform.position,Bacteria.transform.rotation);

	}


	void Ability5 (GameObject Target) {
		target = Target;
		StartAction();
		// StartAction does not read actiontype, so setting it after the call still takes effect
		// before the next FixedUpdate.
		actiontype = 50;

		// Shapeshift Health

		if (Target.GetComponent<Monster>() != null) {
		} else if (Target.GetComponent<Character>() != null) {
		} else {
			Debug.Log ("Major bug");
		}
	}



	void AttentionHog () {
	}



	/// <summary>
	/// Spawns the cut effect 0.2 units below the boss and parents it, so the effect follows the
	/// boss's later movement.
	/// </summary>
	void Cut () {
		GameObject cutinstance = Instantiate(cut, transform.position + new Vector3(0f,-0.2f,0f), cut.transform.rotation) as GameObject;
		cutinstance.transform.parent = transform;
	}

	/// <summary>
	/// One pulse: calls this object's Character.Hurt once per monster and once per hero, passing
	/// each as the last argument.
	/// </summary>
	void Hamdemic () {
		foreach (Monster m in BattleMenu.battleMenu.Monsters) {
			GetComponent<Character>().Hurt (0,0.05f,true,m.gameObject);
		}

		foreach (Character c in BattleMenu.battleMenu.Chars) {
			GetComponent<Character>().Hurt (0,0.05f,true,c.gameObject);
		}
	}

	/// <summary>
	/// Starts the -1 spin without choosing a target. Unlike StartAction, it leaves target,
	/// anchorpointend, damagedealt and doingaction as they were.
	/// </summary>
	void Defend () {
		if (!action) {
			// Initiate an action
			timedifference = Time.time - starttime;
			starttime = Time.time;
			action = true;
			actiontype = -1;
			anchorpointstart = transform.position;
		}
	}

	void Power (int id) {
	}

	void BulletTime () {
		BattleMenu.battleMenu.BulletTimeOn ();
	}

	void ATKDMG () {
		// Mechanics for delivering damage
		GetComponent<Monster>().Hurt(-1,0.08f,false,target);
	}

	void Seismic () {
		// Mechanics for delivering damage
		GetComponent<Monster>().Hurt(5,0.2f,true,target);
	}

	void Barrier () {
		// Mechanics for delivering a shield
		target.GetComponent<Character>().Shield(true,false);
	}

	void DoubleBuff () {
		// Mechanics for delivering a double buff
		foreach (Character c in BattleMenu.battleMenu.Chars) {
			// Skips the hero that is this object's own Character component.
			if (c != GetComponent<Character>()) {
				c.Shield (true,true);
			}
		}
	}

	void Start () {
		attacks = new List<AttackNotification>();

		doingaction = false;

		damagedealt = false;
		
		startpos = transform.position;
		
		// A random offset of up to 0.3 s shifts the idle bob's phase.
		starttime = Time.time + Random.Range(0f,0.3f);
		
		action = false;
		speed = 5f;
		
		// PlayerPrefs returns 0, 0 and 1 when these keys are absent.
		weapon = PlayerPrefs.GetInt("RBW",0);
		accessory = PlayerPrefs.GetInt("RBA",0);
		level = PlayerPrefs.GetInt("RBL",1);

		dead = false;

		abilitycosts = new float[] {1f};
		abilityconditions = new bool[] {true};
	}

	void YouAreTargeted (AttackNotification notification) {
		attacks.Add (notification);
	}

	Character lowesthp () {
		return BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.LowestHP()];
	}

	/// <summary>
	/// Picks the next move when a wait ends. The steps run in this order: guard check, revive
	/// check, target choice, kicked override, then StartAction. Each later step can replace the
	/// target set by an earlier one.
	/// </summary>
	void DoAction () {

		// Ends every coroutine on this component, including the wait that called it.
		StopAllCoroutines();
		// With no hero standing, doingaction goes false, so FixedUpdate starts a fresh wait on the
		// next step and the boss keeps polling every 0.5–0.95 s.
		if (dead || Livinglist ().Count == 0) { doingaction = false; return; }

		actiontype = -1;
		target = gameObject;

		bool guard = false;

		int ability = -1;

		foreach (AttackNotification notification in attacks) {
			// Guards when a notice lands 0.34–0.54 s from now. A notice at now+0.5 gives |−0.06| <
			// 0.1, so the boss guards; one at now+0.7 gives 0.26, so it doesn't.
			if (Mathf.Abs(Time.time+0.44f-notification.time) < 0.1f) {
				guard = true;
				actiontype = -1;
			}
		}

		// Removes only the oldest notice per call, and only when more than three are queued.
		if (attacks.Count > 3) {
			attacks.RemoveAt (0);
		}

		if (!guard) {
			actiontype = 0;
			// Revive is chosen only when not guarding, MP covers abilitycosts[0], and slot 0 or
			// slot 2 is down. Both branches set ability to 0.
			if (GetComponent<Monster>().mp >= abilitycosts[0]) {
				// Player 1 and 3 can be revived
				if (BattleMenu.battleMenu.Monsters[0].hp <= 0) {
					ability = 0;
				} else if (BattleMenu.battleMenu.Monsters[2].hp <= 0) {
					ability = 0;
				}

				target = lowesthp().gameObject;

			} else {
				target = lowesthp().gameObject;
			}
		}

		// Execute a revive instead of an attack, no matter damage or not
		if (ability != -1) {
			// ability 0 gives 10*(0+1) = 10, the revive branch. MP is paid here, before the move
			// plays.
			actiontype = 10*(ability + 1);
			GetComponent<Monster>().ReduceMP(abilitycosts[0]);

		}



		// List of chars alive

		List<Character> livingchars = Livinglist ();
		
		// Overrides the lowest-hp target chosen above: the monster id picks a living hero by
		// index, falling back to a random one when the id is past the end. DoAction returns early
		// when no hero stands, so the list is never empty here.
		if (GetComponent<Monster>().id >= livingchars.Count) {
			target = livingchars[Random.Range(0,livingchars.Count)].gameObject;
		} else {
			target = livingchars[GetComponent<Monster>().id].gameObject;
		}
		
		print (actiontype + " chosen with target " + target.name);
		
		
		// A kicked hero who is still alive becomes the target, replacing both earlier choices.
		if (BattleMenu.battleMenu.kicked != -1) {
			if (!BattleMenu.battleMenu.dead[BattleMenu.battleMenu.kicked]) {
				target = BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.kicked].gameObject;
			}
		}

		StartAction ();

	}

	/// <summary>
	/// Pairs Chars slots 0, 1 and 2 with BattleMenu.hp1, hp2 and hp3. Each slot is checked against
	/// the array length first, so a shorter array just yields fewer heroes.
	/// </summary>
	List<Character> Livinglist () {
		List<Character> buffer = new List<Character>();
		if (BattleMenu.battleMenu.Chars.Length > 0) {
			if (BattleMenu.battleMenu.hp1 > 0) {
				buffer.Add (BattleMenu.battleMenu.Chars[0]);
			}
		}
		if (BattleMenu.battleMenu.Chars.Length > 1) {
			if (BattleMenu.battleMenu.hp2 > 0) {
				buffer.Add (BattleMenu.battleMenu.Chars[1]);
			}
		}
		if (BattleMenu.battleMenu.Chars.Length > 2) {
			if (BattleMenu.battleMenu.hp3 > 0) {
				buffer.Add (BattleMenu.battleMenu.Chars[2]);
			}
		}
		return buffer;
	}

	/// <summary>
	/// Sets the doingaction latch, waits 10–19 steps of 0.05 s (0.5–0.95 s), then calls DoAction.
	/// </summary>
	IEnumerator waitandaction () {
		doingaction = true;


		// For half of the waits, the early-guard check below is skipped for the whole wait.
		bool guarddown = Random.Range(0,2) == 0;

		int waittime = Random.Range (10,20);
		
		for (int i = 0; i < waittime; i++) {
			yield return new WaitForSeconds(0.05f);
			
			if (!guarddown) {
				// The early exit applies only when MP is below the revive cost or hp is under
				// 0.25. A notice landing 0.2–0.4 s ahead then cuts the wait short.
				if (GetComponent<Monster>().mp < abilitycosts[0] || GetComponent<Monster>().hp < 0.25f) {
					// If trying to use the guard ability
					foreach (AttackNotification notification in attacks) {
						if (Mathf.Abs(Time.time+0.3f-notification.time) < 0.1f) {
							// Stop waiting and block
							i = 40;
							break;
						}
					}
				}
			}
		}
		DoAction ();

	}
	
	void FixedUpdate () {
		
		// All three flags must be false. The coroutine sets doingaction on its first line, so only
		// one wait starts per idle period; StartAction clears it again, and a new wait begins once
		// the action also ends.
		if (!doingaction && !action && !dead) {
			StartCoroutine(waitandaction());
		}
		
		// Default pose before the branches: home when alive, tipped over and offset by (1,-2,0)
		// when dead. Branches below may replace it.
		Vector3 destination = dead ? startpos + new Vector3(1,-2,0) : startpos;
		Quaternion rotationintent = dead ? Quaternion.Euler(0,0,270) : Quaternion.identity;
		
		
		if (!dead) {
			
			if (!action) {
				// Idle bob: -sin(x+π) equals sin(x), so x swings ±0.2 around startpos while y dips
				// by up to 0.2. At speed 5 the x swing repeats about every 1.8 s.
				destination = startpos + 0.2f*new Vector3(-Mathf.Sin((Time.time-starttime)*speed*0.7f + Mathf.PI),-Mathf.Pow(Mathf.Sin((Time.time-starttime)*speed*0.7f),2));
			} else {
				// Perform the action
				
				if (actiontype == -1) {
					
					// Guard spin at 500°/s, ending at 360° after about 0.72 s.
					float degrees = (Time.time - starttime)*500;
					
					// defensefactor falls from 0.75 at 0° to -0.25 at 180° and rises back toward
					// 0.75. The last value written stays after the spin.
					GetComponent<Monster>().defensefactor = 0.75f - Mathf.Sin((degrees/2)*Mathf.Deg2Rad);
								
					if (degrees >= 360) {
						action = false;
					} else {
						rotationintent = Quaternion.Euler (0,degrees,0);
						destination = startpos + 0.8f*new Vector3(Mathf.Sin ((Time.time-starttime)*speed),-Mathf.Pow(Mathf.Sin ((Time.time-starttime)*speed),2));
					}
				} else if (actiontype == 0) {
					// Switches to -10 within its first step, so this branch runs for one step and
					// the lunge starts on the next.
					actiontype = -10;
					// Attack
					
					float frequency = 0.3f;
					
					
					float phase = ((Time.time-starttime)*speed*frequency)%(Mathf.PI*2);
					float thesine = Mathf.Sin (phase);
					
					
					if (thesine > 0.9f) {
						starttime = Time.time;
						actiontype = -10;
					}
					
					destination = anchorpointstart;
					rotationintent = Quaternion.Euler (0,0,-35*Mathf.Sin((Time.time-starttime)*speed*frequency));
				} else if (actiontype == -10) {
					float frequency = 0.03f;
					
					Vector3 archdistance = target.transform.position - anchorpointstart;
					
					// x and z reach the target offset at progress 1, which is 0.5 s in. y adds a
					// 0.5-unit wobble at 2.4 rad/s (5·8·0.03·2).
					float progress = ((Time.time-starttime)/0.5f);
					
					// Damage lands once the boss's real x passes the target's starting x. The
					// return phase then starts from the current position with a fresh clock.
					if (transform.position.x > anchorpointend.x) {
						ATKDMG ();
						actiontype = -11;
						timedifference = Time.time;
						
						starttime = Time.time;
						
						anchorpointend = transform.position;
					}
					
					destination = anchorpointstart + new Vector3(archdistance.x*(progress),(archdistance.y)*(Time.time-starttime)/(1f) + (0.5f*Mathf.Sin((Time.time-starttime)*speed*8f*frequency*2)),archdistance.z*(progress));
					rotationintent = transform.rotation;
				} else if (actiontype == -11) {
					
					float frequency = 0.2f;
					
					Vector3 archdistance = target.transform.position - anchorpointstart;
					
					// Phase starts at π/2 and grows at 1 rad/s (5·0.2), so thesine falls from 1
					// and the move ends after about 1.57 s.
					float phase = ((Mathf.PI/2)+(Time.time-starttime)*speed*frequency)%(Mathf.PI*2);
					float thesine = Mathf.Sin (phase);
					
					if (thesine < 0) {
						action = false;
					}
					
					destination = anchorpointstart + new Vector3(archdistance.x*thesine,archdistance.y * (1-(Time.time-timedifference)/1f)+3f*(Mathf.Sin ((Time.time-starttime)*speed*2*frequency)),archdistance.z*thesine);
					rotationintent = transform.rotation;
				} else if (actiontype == 10) {
					float frequency = 0.1f;
					frequency += 0.1f;
					
					
					float timedif = Time.time - starttime;
					
					// Revives after 0.8 seconds, first slot 0 then slot 2, one per action; hp is
					// set to 1 and dead cleared before Revive so the slot counts as alive.
					if (timedif > 0.8f) {
						// The revive fires on the first step after 0.8 s.
						if (BattleMenu.battleMenu.Monsters[0].hp <= 0) {
							BattleMenu.battleMenu.Monsters[0].hp = 1;
							BattleMenu.battleMenu.Monsters[0].dead = false;
							BattleMenu.battleMenu.Monsters[0].SendMessage("Revive");
						} else if (BattleMenu.battleMenu.Monsters[2].hp <= 0) {
							BattleMenu.battleMenu.Monsters[2].hp = 1;
							BattleMenu.battleMenu.Monsters[2].dead = false;
							BattleMenu.battleMenu.Monsters[2].SendMessage("Revive");
						}
						action = false;
					}
					
					destination = transform.position;
					// frequency ends at 0.2, which gives a 15° wobble at 4 rad/s while the boss
					// stays put.
					rotationintent = Quaternion.Euler (0,0,15*Mathf.Sin((Time.time-starttime)*speed*frequency*4));
				} else if (actiontype == 11) {
					// Move down for the big hit
					
					if (transform.position.y < anchorpointend.y-2) {
						actiontype = 12;
						anchorpointend = transform.position;
						
						starttime = Time.time;
						Seismic ();
					}
					
					// The destination is always 3 units below the current position, so the boss
					// keeps falling until it is 2 below anchorpointend.y, where Seismic fires.
					destination = transform.position + new Vector3(0,-3f,0);
					rotationintent = transform.rotation;
					
				} else if (actiontype == 12) {
					// Holds still for 0.3 s after the hit before climbing back.
					if (Time.time - starttime > 0.3f) {
						actiontype = 13;
						
						anchorpointend = transform.position;
						
						starttime = Time.time;
						timedifference = Time.time;
					}
					
					destination = transform.position;
					rotationintent = transform.rotation;
					
				} else if (actiontype == 13) {
					// Move down after the big hit
					
					float frequency = 0.7f;
					
					Vector3 archdistance = anchorpointend - anchorpointstart;
					
					// At 3.5 rad/s from π/2, thesine turns negative after about 0.45 s, which ends
					// the move.
					float phase = ((Mathf.PI/2)+(Time.time-starttime)*speed*frequency)%(Mathf.PI*2);
					float thesine = Mathf.Sin (phase);
					
					if (thesine < 0) {
						action = false;
					}
					
					destination = anchorpointstart + new Vector3(archdistance.x*thesine,
					                                             archdistance.y * (1-(Time.time-timedifference)/1f)+3f*(Mathf.Sin ((Time.time-starttime)*speed*2*frequency)),
					                                             archdistance.z*thesine);
					rotationintent = transform.rotation;
					
				} else if (actiontype == 20) {
					// Kick

					if (target == gameObject) {
						// Move into position
						actiontype = 21;
					} else {
						
						float frequency = 0.3f;
						
						// Arcs toward a point 2.5 left of and 1.5 below the target's start. At 1.5
						// rad/s thesine exceeds 0.98 between about 0.91 and 1.18 s, which kicks
						// once. It turns negative after about 2.09 s.
						Vector3 archdistance = anchorpointend + new Vector3(-2.5f,-1.5f,0) - anchorpointstart;
						
						float phase = ((Time.time-starttime)*speed*frequency)%(Mathf.PI*2);
						float thesine = Mathf.Sin (phase);
						
						if (thesine > 0.98f && !damagedealt) {
							damagedealt = true;
							BattleMenu.battleMenu.Kick (target.GetComponent<Character>().id);
						}
						
						if (thesine < 0) {
							action = false;
							starttime = Time.time;
							damagedealt = false;
						}
						
						destination = anchorpointstart + new Vector3(archdistance.x*thesine,
						                                             archdistance.y+2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*frequency)),
						                                             archdistance.z*thesine);
						
						rotationintent = Quaternion.Euler (0,-180*Mathf.Sin((Time.time-starttime)*speed*frequency),-10*Mathf.Sin((Time.time-starttime)*speed*frequency));
					}

				} else if (actiontype == 21) {
					// Move back into starting position
					
					float degrees = (Time.time - starttime)*300;
					
					// Self-targeted kick: spins at 300°/s, kicks once past 90° (0.3 s) and
					// finishes at 360° (1.2 s). target is this object here, so its own Character
					// id is passed.
					if (!damagedealt && degrees > 90) {
						damagedealt = true;
						BattleMenu.battleMenu.Kick (target.GetComponent<Character>().id);
					}
					
					if (degrees >= 360) {
						action = false;
					}
					
					rotationintent = Quaternion.Euler (0,degrees,0);
					
					destination = startpos + 0.8f*new Vector3(Mathf.Sin ((Time.time-starttime)*speed),-Mathf.Pow(Mathf.Sin ((Time.time-starttime)*speed),2));
					
				} else if (actiontype == 30) {
					// Barrier and Shield

					if (target == gameObject) {
						// Move into position
						actiontype = 31;
					} else {
						
						float frequency = 0.3f;
						
						// Same arc and timing as the kick, aimed 2.5 left of the target at its
						// height, with Barrier in place of Kick.
						Vector3 archdistance = anchorpointend + new Vector3(-2.5f,0,0) - anchorpointstart;
						
						float phase = ((Time.time-starttime)*speed*frequency)%(Mathf.PI*2);
						float thesine = Mathf.Sin (phase);
						
						if (thesine > 0.98f && !damagedealt) {
							damagedealt = true;
							
							Barrier ();
							
						}
						
						if (thesine < 0) {
							action = false;
							starttime = Time.time;
							damagedealt = false;
						}
						
						destination = anchorpointstart + new Vector3(archdistance.x*thesine,
						                                             archdistance.y+2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*frequency)),
						                                             archdistance.z*thesine);
						
						rotationintent = Quaternion.Euler (0,-180*Mathf.Sin((Time.time-starttime)*speed*frequency),-10*Mathf.Sin((Time.time-starttime)*speed*frequency));
					}

				} else if (actiontype == 31) {
					// Move back into starting position
					
					float degrees = (Time.time - starttime)*300;
					
					// Same spin as state 21, applying Barrier once past 90°.
					if (!damagedealt && degrees > 90) {
						damagedealt = true;

						Barrier ();
						
					}
					
					if (degrees >= 360) {
						action = false;
					}
					
					rotationintent = Quaternion.Euler (0,degrees,0);
					
					destination = startpos + 0.8f*new Vector3(Mathf.Sin ((Time.time-starttime)*speed),-Mathf.Pow(Mathf.Sin ((Time.time-starttime)*speed),2));
				} else if (actiontype == 40) {
					// Hamdemic

					
					float frequency = 0.3f;
					
					// x stays at -5 while y grows by 1.5 per second. Phase has no wrap, and
					// thesine passes 0.95 at about 0.84 s (1.25 rad at 1.5 rad/s).
					Vector3 archdistance = -new Vector3(5,-3*(Time.time - starttime)/2);
					
					float phase = ((Time.time-starttime)*speed*frequency);
					float thesine = Mathf.Sin (phase);
					
					if (thesine > 0.95f && !damagedealt) {
						actiontype = 41;
						Hamdemic ();
						anchorpointend = transform.position;
						// Carries the tilt at the handoff into 41's z rotation. At thesine ≈ 0.95
						// that is about -9.5°, matching this branch's last tilt.
						timedifference = -10*Mathf.Sin((Time.time-starttime)*speed*frequency);
						starttime = Time.time;
						damagedealt = false;
					}
					
					destination = anchorpointstart + new Vector3(archdistance.x*thesine,
					                                             archdistance.y+1.5f*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*frequency)));
					
					rotationintent = Quaternion.Euler (0,0,-10*Mathf.Sin((Time.time-starttime)*speed*frequency));
				} else if (actiontype == 41) {
					// Nonbreachableboost
					
					float degrees = (Time.time - starttime)*300;
					
					float frequency = 0.6f;
					
					
					// Pulses fire in the 90–115°, 180–210° and past-270° windows, and the latch
					// clears in 120–170° and 220–260°. At 300°/s the first window lasts about
					// 0.083 s, so a step must land inside it.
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
					} else if (degrees > 220 && degrees < 260) {
						damagedealt = false;
					} else if (!damagedealt && degrees > 270) {
						print ("Ham3");
						damagedealt = true;
						Hamdemic ();
					} 
					// Past 360° one more pulse fires without the latch, then state 42 takes over.
					// States 40 and 41 give five Hamdemic calls when every window is hit.
					if (degrees > 360) {
						Hamdemic ();
						actiontype = 42;
						anchorpointend = transform.position;
						starttime = Time.time;
						timedifference = Time.time;
					}
					
					// Hovers over the handoff position with a slow 1-unit bob.
					destination = anchorpointend + new Vector3(0,
					                                           1*Mathf.Sin((Time.time-starttime)*speed*0.5f*frequency));
					
					rotationintent = Quaternion.Euler (0,
					                                   degrees,
					                                   timedifference);
					
				} else if (actiontype == 42) {
					// Move down after the big hit
					
					float frequency = 0.7f;
					
					// Same return as state 13, from the hover point back to the start, ending
					// after about 0.45 s.
					Vector3 archdistance = anchorpointend - anchorpointstart;
					
					float phase = ((Mathf.PI/2)+(Time.time-starttime)*speed*frequency)%(Mathf.PI*2);
					float thesine = Mathf.Sin (phase);
					
					if (thesine < 0) {
						action = false;
					}
					
					destination = anchorpointstart + new Vector3(archdistance.x*thesine,
					                                             archdistance.y * (1-(Time.time-timedifference)/1f)+3f*(Mathf.Sin ((Time.time-starttime)*speed*2*frequency)),
					                                             archdistance.z*thesine);
					rotationintent = transform.rotation;
					
				}
			}
		}
		
		// States 50 and 51 are handled after the main chain. They overwrite the default pose,
		// because the chain has no branch for them.
		if (action) {
			if (actiontype == 50) {
				// ShapeshiftHealth activation
				// Time to kill
				
				float frequency = 0.3f;
				
				Vector3 archdistance = new Vector3(-8,-1.5f,0);
				
				// Arcs 8 left and 1.5 down on the kick's 1.5 rad/s curve. Passing 0.98 at about
				// 0.91 s switches to 51, with timedifference as the new clock.
				float phase = ((Time.time-starttime)*speed*frequency)%(Mathf.PI*2);
				float thesine = Mathf.Sin (phase);
				
				if (thesine > 0.98f && !damagedealt) {
					print ("Now");
					actiontype = 51;
					
					timedifference = Time.time;
					damagedealt = false;
				}
				
				destination = anchorpointstart + new Vector3(archdistance.x*thesine,
				                                             archdistance.y+2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*frequency)),
				                                             archdistance.z*thesine);
				
				rotationintent = Quaternion.Euler (0,-180*Mathf.Sin((Time.time-starttime)*speed*frequency),-10*Mathf.Sin((Time.time-starttime)*speed*frequency));
				
			} else if (actiontype == 51) {
				// Full death animation
				float timetaken = Time.time-timedifference;
				
				// Cuts fire in the 0.60–0.78 s, 1.20–1.45 s and past-1.80 s windows, and the latch
				// clears in 0.8–1.0 s and 1.5–1.7 s.
				if (!damagedealt && timetaken > 0.60f && timetaken < 0.78f) {
					damagedealt = true;
					Cut ();
				}
				
				if (timetaken < 1.0f && timetaken > 0.8f) {
					damagedealt = false;
				}
				
				if (!damagedealt && timetaken > 1.2f && timetaken < 1.45f) {
					damagedealt = true;
					Cut ();
				}
				
				if (timetaken < 1.7f && timetaken > 1.5f) {
					damagedealt = false;
				}
				
				if (!damagedealt && timetaken > 1.8f) {
					damagedealt = true;
					
					Cut ();
				}
				
				float frequency = 0.3f;
				destination = transform.position + new Vector3(0f,0f,0f);
				
				// starttime was not reset at the switch from 50 to 51, so the swing rotation
				// carries on.
				rotationintent = Quaternion.Euler (0,-180*Mathf.Sin((Time.time-starttime)*speed*frequency),-10*Mathf.Sin((Time.time-starttime)*speed*frequency));
				
				// At 2.3 s the boss buffs the other heroes, makes a final cut, then marks itself
				// dead and ends the move, so no further wait starts.
				if (Time.time - timedifference > 2.3f) {
					
					// Give buff
					DoubleBuff ();
					
					Cut ();
					
					dead = true;
					
					action = false;
				}
			}
		}
		
		// Being dead overrides every destination above with a point 1 left of and 10 below
		// startpos.
		if (dead) {
			destination = startpos + new Vector3(-1f, -10f, 0f);
		}
		
		// Moves 20% of the remaining distance each step, so 1 unit becomes 0.8, then 0.64. The
		// body lags its destination, which the -10 hit check depends on.
		transform.position += (destination-transform.position)*0.2f;
		// Rotation eases 40% of the way toward rotationintent each step.
		transform.rotation = Quaternion.Slerp (transform.rotation,rotationintent,0.4f);
	}
}
