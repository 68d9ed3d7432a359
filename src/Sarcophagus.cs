/*
 * Drives an enemy unit in a turn-free battle. A wait coroutine picks an action and a target, and
 * FixedUpdate then plays that action step by step as a state machine keyed on actiontype.
 * waitandaction waits 58 steps of 0.05 s, which it may cut short when an attack notification is
 * close, then calls DoAction. DoAction chooses the action, picks a living hero and calls
 * StartAction, which records the start time and anchor points and sets action. Each FixedUpdate
 * branch moves the unit along a sine-driven path, fires effects at set phases, moves on to
 * follow-up codes and clears action when it ends. The computed pose is eased into the transform
 * each step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class Sarcophagus : MonoBehaviour {
	
	/// <summary>
	/// Notifications pushed in by YouAreTargeted. DoAction drops only the oldest entry when there
	/// are more than three, so the list can still grow if more arrive between choices.
	/// </summary>
	private List<AttackNotification> attacks;
	private int weapon;
	private int accessory;
	private int level;
	private float speed;
	private bool action;
	/// <summary>
	/// Time base for the current animation phase. StartAction resets it, and so do the branches
	/// that move to a follow-up code.
	/// </summary>
	private float starttime;
	private int actiontype;
	private Vector3 startpos;
	/// <summary>
	/// Its meaning depends on the phase. StartAction stores the seconds since the last start,
	/// several branches store a time stamp for the return arc's y term, and branch 40 stores a tilt
	/// angle that branch 41 uses as its z rotation.
	/// </summary>
	private float timedifference;
	/// <summary>
	/// Captured in StartAction as this unit's position and the target's position. Later phases
	/// overwrite anchorpointend with the unit's own position at each switch.
	/// </summary>
	private Vector3 anchorpointstart;
	private Vector3 anchorpointend;
	public GameObject Bacteria;

	public GameObject temp;
	public GameObject cut;
	public GameObject boltcharge;
	
	private GameObject target;

	/// <summary>
	/// Lets each hit window fire once. Branches set it when they deal an effect and clear it in the
	/// gap windows to re-arm the next hit.
	/// </summary>
	private bool damagedealt;

	public bool dead;

	/// <summary>
	/// True from the start of a wait until StartAction or DoAction's early return clears it.
	/// FixedUpdate starts a new wait only while it is false.
	/// </summary>
	private bool doingaction;
	
	private float[] abilitycosts;
	private bool[] abilityconditions;
	
	private void Kill () {
		dead = true;
	}
	
	private void Revive () {
		dead = false;
	}
	
	/// <summary>
	/// Does nothing while an action is running. The stored weapon value becomes the actiontype, so
	/// a weapon of 0 plays the projectile branch.
	/// </summary>
	private void Attack (int Target) {
		if (!action) {
			target = BattleMenu.battleMenu.Monsters[Target].gameObject;
			actiontype = weapon;
			StartAction();
		}
	}
	
	/// <summary>
	/// target must already be set, because anchorpointend is read from its transform. Clearing
	/// doingaction lets FixedUpdate start the next wait once action goes false again.
	/// </summary>
	private void StartAction () {
		timedifference = Time.time - starttime;
		starttime = Time.time;
		damagedealt = false;
		anchorpointstart = transform.position;
		anchorpointend = target.transform.position;
		action = true;
		doingaction = false;
	}
	
	private void Ability1 (GameObject Target) {
		actiontype = 10;
		target = Target;
		StartAction();
	}
	
	/// <summary>
	/// Accepts only objects that carry a Character and runs branch 20, or branch 21 when the target
	/// is this object.
	/// </summary>
	private void Ability2 (GameObject Target) {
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
	
	private void Ability3 (GameObject Target) {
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
	
	private void Ability4 (GameObject Target) {
		actiontype = 40;
		target = Target;
		StartAction();
		// Spawns the Bacteria prefab at the prefab's own stored position and rotation, not at this
		// unit.
		Instantiate (Bacteria, Bacteria.transform.position, Bacteria.transform.rotation);
	}
	
	/// <summary>
	/// StartAction runs before actiontype is set to 50. Branch 50 lives in FixedUpdate's second
	/// block, which is gated on action alone.
	/// </summary>
	private void Ability5 (GameObject Target) {
		target = Target;
		StartAction();
		actiontype = 50;
		if (Target.GetComponent<Monster>() != null) {
			
		} else if (Target.GetComponent<Character>() != null) {
			
		} else {
			Debug.Log ("Major bug");
		}
	}
	
	private void AttentionHog () {
	}
	
	private void Cut () {
		// Spawns 0.2 below the unit and is parented to it, so the effect follows the unit's later
		// movement.
		GameObject newcut = Instantiate (cut, transform.position + new Vector3(0f, -0.2f, 0f), cut.transform.rotation) as GameObject;
		newcut.transform.parent = transform;
	}
	
	/// <summary>
	/// Calls Hurt on this object's Character component once for each monster and once for each
	/// character, passing that unit's object each time.
	/// </summary>
	private void Hamdemic () {
		foreach (Monster monster in BattleMenu.battleMenu.Monsters) {
			GetComponent<Character>().Hurt(0, 0.05f, true, monster.gameObject);
		}
		
		foreach (Character char2 in BattleMenu.battleMenu.Chars) {
			GetComponent<Character>().Hurt(0, 0.05f, true, char2.gameObject);
		}
	}
	
	/// <summary>
	/// Starts the spin-defend branch (-1). Unlike StartAction it leaves target, anchorpointend,
	/// damagedealt and doingaction as they are.
	/// </summary>
	private void Defend () {
		if (!action) {
			timedifference = Time.time - starttime;
			starttime = Time.time;
			action = true;
			actiontype = -1;
			anchorpointstart = transform.position;
		}
	}
	
	private void Power (int id) {
	}
	
	private void BulletTime () {
		BattleMenu.battleMenu.BulletTimeOn();
	}
	
	
	private void ATKDMG () {
		GetComponent<Monster>().Hurt(-1, 0.08f, false, target);
	}
	
	private void Seismic () {
		GetComponent<Monster>().Hurt(5, 0.2f, true, target);
	}
	
	private void Barrier () {
		target.GetComponent<Character>().Shield(true, false);
	}
	
	/// <summary>
	/// Shields every entry in Chars except the one equal to this object's Character component.
	/// </summary>
	private void DoubleBuff () {
		foreach (Character attacker in BattleMenu.battleMenu.Chars) {
			if (attacker != GetComponent<Character>()) {
				attacker.Shield(true, true);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		attacks = new List<AttackNotification>();
		doingaction = false;
		damagedealt = false;
		startpos = transform.position;
		// A random offset of up to 0.3 s desynchronizes the idle bobbing of several units.
		starttime = Time.time + Random.Range(0f, 0.3f);
		action = false;
		speed = 5f;
		// Missing keys give 0 for weapon and accessory and 1 for level.
		weapon = PlayerPrefs.GetInt("RBW");
		accessory = PlayerPrefs.GetInt("RBA");
		level = PlayerPrefs.GetInt("RBL", 1);
		dead = false;
		
		// One entry, used as the MP threshold and cost of ability 0.
		abilitycosts = new float[] {1f};
		abilityconditions = new bool[] {true};
	}
	
	private void YouAreTargeted (AttackNotification notification) {
		attacks.Add(notification);
	}
	
	/// <summary>
	/// Looks up Chars at the index that BattleMenu.LowestHP returns.
	/// </summary>
	private Character lowesthp () {
		return BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.LowestHP()];
	}
	
	/// <summary>
	/// Stops any wait coroutines still running on this behaviour before choosing.
	/// </summary>
	private void DoAction () {
		StopAllCoroutines();
		// This return clears doingaction without calling StartAction, so FixedUpdate starts a new
		// wait on the next step.
		if (dead || Livinglist().Count == 0) { doingaction = false; return; }
		actiontype = -1;
		target = this.gameObject;
		
		bool dodging = false;
		int abilitychosen = -1;
		foreach (AttackNotification item in attacks) {
			// Dodges when a notification's time falls 0.34 to 0.54 s ahead. For example, at time
			// 10.0 a hit stamped 10.5 gives |10.44 − 10.5| = 0.06, so actiontype stays -1 and the
			// unit plays the spin-defend.
			if (Mathf.Abs (Time.time + 0.44f /* Reaction time */ - item.time) < 0.1f) {
				dodging = true;
				actiontype = -1;
			}
		}
		if (attacks.Count > 3) {
			attacks.RemoveAt (0);
		}
		if (!dodging) {
			// With MP at or above the cost of 1, ability 0 is chosen; otherwise actiontype 0
			// starts the projectile attack.
			if (GetComponent<Monster>().mp >= abilitycosts[0]) {
				abilitychosen = 0;
				target = lowesthp().gameObject;
			} else {
				actiontype = 0;
				target = lowesthp().gameObject;
			}
		}
		
		if (abilitychosen != -1) {
			print ("hfweoihfweuihfweihfew");
			Instantiate (Bacteria, Bacteria.transform.position, Bacteria.transform.rotation);
			// Ability 0 maps to actiontype 10 (0+1 = 1, times 10), the multi-hit DamageAll branch,
			// and its cost is then taken from MP.
			actiontype = 10*(abilitychosen+1); 
			GetComponent<Monster>().ReduceMP(abilitycosts[abilitychosen]);
		}
		
		// Whatever the choice above, the target is picked again here. An id inside the living
		// count picks that hero, otherwise a random living one. DoAction returns early when no
		// hero stands, so the living list is never empty here.
		List<Character> livinglist = Livinglist();
		if (GetComponent<Monster>().id >= livinglist.Count) {
			target = livinglist[Random.Range (0,livinglist.Count)].gameObject;
		} else {
			target = livinglist[GetComponent<Monster>().id].gameObject;
		}
		
		print(actiontype+" chosen with target "+target.name);
		
		StartAction();
	}
	
	/// <summary>
	/// Reads the first three Chars slots against hp1, hp2 and hp3 in order. The result keeps slot
	/// order and holds at most three heroes.
	/// </summary>
	private List<Character> Livinglist () {
		List<Character> result = new List<Character>();
		if (BattleMenu.battleMenu.Chars.Length > 0) {
			if (BattleMenu.battleMenu.hp1 > 0f) {
				result.Add (BattleMenu.battleMenu.Chars[0]);
			}
		}
		if (BattleMenu.battleMenu.Chars.Length > 1) {
			if (BattleMenu.battleMenu.hp2 > 0f) {
				result.Add (BattleMenu.battleMenu.Chars[1]);
			}
		}
		if (BattleMenu.battleMenu.Chars.Length > 2) {
			if (BattleMenu.battleMenu.hp3 > 0f) {
				result.Add (BattleMenu.battleMenu.Chars[2]);
			}
		}
		return result;
	}
	
	private IEnumerator waitandaction () {
		doingaction = true;
		// A coin flip. When it comes up true, this wait ignores notifications and always runs its
		// full length.
		bool guarddown = Random.Range(0,2) == 0;
		// Both bounds are 58, so the integer overload always returns 58, and a full wait lasts
		// about 2.9 s.
		int waittime = Random.Range(58,58);
		for (int i = 0; i < waittime; i++) {
			yield return new WaitForSeconds(0.05f);
			if (!guarddown) {
				
				// The early reaction is considered only when MP is below the ability cost or HP is
				// under 0.25.
				if (GetComponent<Monster>().mp < abilitycosts[0] || GetComponent<Monster>().hp < 0.25f) {
					foreach (AttackNotification notification in attacks) {
						// Matches notifications 0.2 to 0.4 s ahead of now.
						if (Mathf.Abs (Time.time + 0.3f /* Reaction time */ - notification.time) < 0.1f) {
							// Setting i to waittime ends the wait at once, so DoAction runs
							// straight away.
							i = waittime;
							break;
						}
					}
				}
			}
		}
		DoAction();
	}
	
	private void DamageAll () {
		foreach (Character character in BattleMenu.battleMenu.Chars) {
			GetComponent<Monster>().Hurt(5, 0.02f, true, character.gameObject);
		}
	}
	
	private void FixedUpdate () {
		// A new wait coroutine starts only when none is running, no action is active and the unit
		// is alive. DoAction calls StopAllCoroutines before choosing.
		if (!doingaction) {
			if (!action && !dead) {
				StartCoroutine(waitandaction());
			}
		}
		// Default pose for this step. The branches below override it, and a dead unit is moved
		// again just before easing.
		Vector3 pos = dead ? startpos + new Vector3(1f, -2f, 0f) : startpos;
		Quaternion rot = dead ? Quaternion.Euler(0f, 0f, 270f) : Quaternion.Euler(0f, 0f, 0f);
		
		if (!dead) {
			if (action == false) {
				// Idle bob with amplitude 0.2 around the start position.
				pos = startpos + 0.2f*(new Vector3(-Mathf.Sin((Time.time - starttime)*speed*0.7f+Mathf.PI), -Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed*0.7f),2f)));	
			} else { //Attacking
				if (actiontype == -1) { //Defending
					// Turns at 500 degrees per second and completes 360 after 0.72 s.
					// defensefactor is 0.75 at the start, reaches −0.25 at half a turn and is back
					// near 0.75 at the end, where it is left.
					float rotfactor = 500f*(Time.time - starttime);
					GetComponent<Monster>().defensefactor = 0.75f - Mathf.Sin((rotfactor/2f)*Mathf.Deg2Rad);
					if (rotfactor >= 360f) {
						action = false;
					} else {
						rot = Quaternion.Euler(0f, rotfactor, 0f);
						pos = startpos + 0.8f * (new Vector3(Mathf.Sin((Time.time - starttime)*speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed),2f)*1f/1f));
					}
				} else if (actiontype == 0) { //Projectile
					// Code 0 is a one-frame entry. It always switches to -10 and holds the unit at
					// its anchor with a tilt for that frame.
					actiontype = -10;
					float inverse = 0.3f;
					float timemod = ((Time.time - starttime)*speed*inverse) % (Mathf.PI*2);
					float sinemod = Mathf.Sin(timemod);
					if (sinemod > 0.9f) {
						starttime = Time.time;
						actiontype = -10;
					}
					pos = anchorpointstart;
					rot = Quaternion.Euler(0f, 0f, (-35) * Mathf.Sin((Time.time - starttime)*speed*inverse));
				} else if (actiontype == -10) {
					float inverse = 0.03f;
					Vector3 diff = target.transform.position - anchorpointstart;
					// Reaches 1 after 0.5 s, so the unit crosses the full x and z gap to the
					// target in half a second while y rises and wobbles.
					float otherfactor = (Time.time - starttime)/0.5f;
					// Damage lands once the unit passes the x of the target's position captured in
					// StartAction. It then switches to the return arc (-11).
					if (transform.position.x > anchorpointend.x) {
						ATKDMG();
						actiontype = -11;
						timedifference = Time.time;
						starttime = Time.time;
						anchorpointend = transform.position;
					}
					pos = anchorpointstart + new Vector3(diff.x*otherfactor, diff.y*(Time.time - starttime)/1f + 0.5f*Mathf.Sin((Time.time - starttime)*8f*speed*2f*inverse), diff.z*otherfactor);
					rot = transform.rotation;
				} else if (actiontype == -11) {
					float inverse = 0.2f;
					Vector3 diff = target.transform.position - anchorpointstart;
					// The phase starts at π/2, so sinemod falls from 1 and the unit glides from
					// its hit point back toward the anchor. With speed 5 and inverse 0.2 the sine
					// turns negative after π/2 ÷ 1 ≈ 1.57 s, which ends the action.
					float timemod = ((Mathf.PI/2f)+(Time.time - starttime)*speed*inverse) % (Mathf.PI*2);
					float sinemod = Mathf.Sin(timemod);
					if (sinemod < 0f) {
						action = false;
					}
					pos = anchorpointstart + new Vector3(diff.x*sinemod, diff.y*(1f - (Time.time - timedifference)/1f) + 3f*Mathf.Sin((Time.time - starttime)*speed*2f*inverse), diff.z*sinemod);
					rot = transform.rotation;
				}
				
				else if (actiontype == 10) {
					float inverse = 0.1f;
					inverse += 0.1f;
					
					float timer = (Time.time - starttime);
					// The timer wraps once past 1.2 seconds, so 1.3 reads as 0.1. The wrap happens only
					// once, so the 1.8 second end check passes at 3.0 seconds, after two rounds of hits.
					if (timer > 1.2f) {
						timer -= 1.2f;
					}
					
					
					// Five hit windows, each 0.1 s wide, fall between 0.2 and 1.1. The 0.1 s gaps
					// between them clear damagedealt so each window hits once.
					if (timer > 0.2f && timer < 0.3f && !damagedealt) {
						damagedealt = true;
						DamageAll ();
					} if (timer > 0.3f && timer < 0.4f) {
						damagedealt = false;
					}
					if (timer > 0.4f && timer < 0.5f && !damagedealt) {
						damagedealt = true;
						DamageAll ();
					} if (timer > 0.5f && timer < 0.6f) {
						damagedealt = false;
					}
					if (timer > 0.6f && timer < 0.7f && !damagedealt) {
						damagedealt = true;
						DamageAll ();
					} if (timer > 0.7f && timer < 0.8f) {
						damagedealt = false;
					}
					if (timer > 0.8f && timer < 0.9f && !damagedealt) {
						damagedealt = true;
						DamageAll ();
					} if (timer > 0.9f && timer < 1f) {
						damagedealt = false;
					}
					if (timer > 1f && timer < 1.1f && !damagedealt) {
						damagedealt = true;
						DamageAll ();
					} if (timer > 1.1f && timer < 1.2f) {
						damagedealt = false;
					}
					
					if (timer > 1.8f) {
						action = false;
					}
					
					
					// Stays in place and rocks ±15°. After the increment inverse is 0.2, giving an
					// angular rate of 5 × 0.2 × 4 = 4 rad/s.
					pos = transform.position;
					rot = Quaternion.Euler(0f, 0f, 15f * Mathf.Sin((Time.time - starttime)*speed*inverse*4f));
				} else if (actiontype == 11) {
					// Aims 3 below the current position each step, so the easing sinks the unit
					// 0.6 per step until it is 2 below anchorpointend. It then applies Seismic and
					// pauses in 12.
					if (transform.position.y < anchorpointend.y - 2f) {
						actiontype = 12;
						anchorpointend = transform.position;
						starttime = Time.time;
						Seismic();
					}
					pos = transform.position + new Vector3(0f, -3f, 0f);
					rot = transform.rotation;
				}  else if (actiontype == 12) {
					// Holds still for 0.3 s, then captures the low point for the 13 return arc.
					if ((Time.time - starttime) > 0.3f) {
						actiontype = 13;
						anchorpointend = transform.position;
						starttime = Time.time;
						timedifference = Time.time;
					}
					pos = transform.position;
					rot = transform.rotation;
				} else if (actiontype == 13) {
					float inverse = 0.7f;
					Vector3 diff = anchorpointend- anchorpointstart;
					// Same return arc as -11 but with inverse 0.7, so it ends after π/2 ÷ 3.5 ≈
					// 0.45 s.
					float timemod = ((Mathf.PI/2f)+(Time.time - starttime)*speed*inverse) % (Mathf.PI*2);
					float sinemod = Mathf.Sin(timemod);
					if (sinemod < 0f) {
						action = false;
					}
					pos = anchorpointstart + new Vector3(diff.x*sinemod, diff.y*(1f - (Time.time - timedifference)/1f) + 3f*Mathf.Sin((Time.time - starttime)*speed*2f*inverse), diff.z*sinemod);
					rot = transform.rotation;
				} else if (actiontype == 20) {
					if (target == gameObject) {
						actiontype = 21;
					} else {
						float inverse = 0.3f;
						// Aims 2.5 left of and 1.5 below the target's captured position. With a
						// rate of 1.5 rad/s the sine peaks near 1.05 s, where Kick fires once
						// above 0.98, and it turns negative at about 2.09 s, which ends the
						// action.
						Vector3 diff = anchorpointend + new Vector3(-2.5f, -1.5f, 0f) - anchorpointstart;
						float timemod = ((Time.time - starttime)*speed*inverse) % (Mathf.PI*2);
						float sinemod = Mathf.Sin(timemod);
						
						if (sinemod > 0.98f && !damagedealt) {
							damagedealt = true;
							BattleMenu.battleMenu.Kick (target.GetComponent<Character>().id);
						}
						
						if (sinemod < 0f) {
							action = false;
							starttime = Time.time;
							damagedealt = false;
						}
						pos = anchorpointstart + new Vector3(diff.x*sinemod, diff.y + 2f*Mathf.Abs(Mathf.Sin((Time.time -starttime)*speed*2f*inverse)), diff.z*sinemod);
						
						rot = Quaternion.Euler(0f, -180f*Mathf.Sin((Time.time - starttime)*speed*inverse), -10f * Mathf.Sin((Time.time - starttime)*speed*inverse));
					}
				} else if (actiontype == 21) {
					// Turns at 300 degrees per second. The single Kick lands once past 90 degrees
					// (0.3 s) and the spin ends at 360 degrees (1.2 s).
					float factor = 300f * (Time.time - starttime);
					if (!damagedealt && factor > 90f) {
						damagedealt = true;
						BattleMenu.battleMenu.Kick (target.GetComponent<Character>().id);
					}
					
					if (factor >= 360f) {
						action = false;
					}
					
					rot = Quaternion.Euler(0f, factor, 0f);
					pos = startpos + 0.8f * (new Vector3(Mathf.Sin((Time.time - starttime)*speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed),2f)*1f/1f));
				} else if (actiontype == 30) {
					if (target == gameObject) {
						actiontype = 31;
					} else {
						float inverse = 0.3f;
						// Same arc as branch 20 but aimed only 2.5 left of the target, and it
						// applies Barrier at the peak instead of Kick.
						Vector3 diff = anchorpointend + new Vector3(-2.5f, 0f, 0f) - anchorpointstart;
						float timemod = ((Time.time - starttime)*speed*inverse) % (Mathf.PI*2);
						float sinemod = Mathf.Sin(timemod);
						
						if (sinemod > 0.98f && !damagedealt) {
							damagedealt = true;
							Barrier();
						}
						
						if (sinemod < 0f) {
							action = false;
							starttime = Time.time;
							damagedealt = false;
						}
						pos = anchorpointstart + new Vector3(diff.x*sinemod, diff.y + 2f*Mathf.Abs(Mathf.Sin((Time.time -starttime)*speed*2f*inverse)), diff.z*sinemod);
						
						rot = Quaternion.Euler(0f, -180f*Mathf.Sin((Time.time - starttime)*speed*inverse), -10f * Mathf.Sin((Time.time - starttime)*speed*inverse));
					}
				} else if (actiontype == 31) {
					float factor = 300f * (Time.time - starttime);
					if (!damagedealt && factor > 90f) {
						damagedealt = true;
						Barrier();
					}
					
					if (factor >= 360f) {
						action = false;
					}
					rot = Quaternion.Euler(0f, factor, 0f);
					pos = startpos + 0.8f * (new Vector3(Mathf.Sin((Time.time - starttime)*speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed),2f)*1f/1f));
				} else if (actiontype == 40) {
					float inverse = 0.3f;
					// Works out to (−5, 1.5 × elapsed, 0). The leap reaches sine 0.95 after about
					// 0.84 s, fires Hamdemic and moves on to 41.
					Vector3 diff = -new Vector3(5f, -3f * (Time.time - starttime)/2f);
					float sinemod = Mathf.Sin((Time.time - starttime)*speed*inverse);
					
					if (sinemod > 0.95f && !damagedealt) {
						actiontype = 41;
						Hamdemic();
						
						anchorpointend = transform.position;
						timedifference = -10f * Mathf.Sin((Time.time - starttime)*speed*inverse);
						starttime = Time.time;
						damagedealt = false;
					}
					
					pos = anchorpointstart + new Vector3(diff.x*sinemod, diff.y + 1.5f*(Mathf.Abs (Mathf.Sin ((Time.time -starttime)*speed*2f*inverse))));
						
					rot = Quaternion.Euler(0f, 0f, -10f * Mathf.Sin((Time.time - starttime)*speed*inverse));
				} else if (actiontype == 41) {
					// Spins at 300 degrees per second. Hamdemic fires in the 90–115, 180–210 and
					// over-270 windows, with re-arm gaps between them, and once more
					// unconditionally past 360 (1.2 s) before switching to 42.
					float factor = 300f * (Time.time - starttime);
					float inverse = 0.6f;
					
					if (!damagedealt && factor > 90f && factor< 115f) {
						print ("Ham1");
						damagedealt = true;
						Hamdemic();
					} else if (factor > 120f && factor < 170f) {
						damagedealt = false;
					} else if (!damagedealt && factor > 180f && factor < 210f) {
						print ("Ham2");
						damagedealt = true;
						Hamdemic();
					} else if (factor > 220f && factor < 260f) {
						damagedealt = false;
					} else if (!damagedealt && factor > 270f) {
						print ("Ham3");
						damagedealt = true;
						Hamdemic();
					}
					
					if (factor > 360f) {
						Hamdemic ();
						actiontype = 42;
						anchorpointend = transform.position;
						starttime = Time.time;
						timedifference = Time.time;
					}
					// Bobs vertically around the point where the leap ended.
					pos = anchorpointend + new Vector3(0f, 1f * Mathf.Sin((Time.time - starttime)*speed*0.5f*inverse));
					rot = Quaternion.Euler(0f, factor, timedifference);
				}  else if (actiontype == 42) {
					float inverse = 0.7f;
					Vector3 diff = anchorpointend - anchorpointstart;
					float timemod = ((Mathf.PI/2f)+(Time.time - starttime)*speed*inverse) % (Mathf.PI*2);
					float sinemod = Mathf.Sin(timemod);
					if (sinemod < 0f) {
						action = false;
					}
					pos = anchorpointstart + new Vector3(diff.x*sinemod, diff.y*(1f - (Time.time - timedifference)/1f) + 3f*Mathf.Sin((Time.time - starttime)*speed*2f*inverse), diff.z*sinemod);
					rot = transform.rotation;
				}
			}
		}
		// Sits outside the alive check, so branches 50 and 51 keep running on action alone.
		if (action) {
			if (actiontype == 50) {
				float inverse = 0.3f;
				Vector3 diff = new Vector3(-8f, -1.5f, 0f);
				float timemod = ((Time.time - starttime)*speed*inverse) % (Mathf.PI*2);
				float sinemod = Mathf.Sin(timemod);
				
				// With a rate of 1.5 rad/s the sine passes 0.98 at about 0.91 s, and the unit then
				// holds for the cutting phase in 51.
				if (sinemod > 0.98f && !damagedealt) {
					print ("Now");
					actiontype = 51;
					timedifference = Time.time;
					damagedealt = false;
				}
				
				pos = anchorpointstart + new Vector3(diff.x*sinemod, diff.y + 2f*Mathf.Abs(Mathf.Sin((Time.time -starttime)*speed*2f*inverse)), diff.z*sinemod);
				
				rot = Quaternion.Euler(0f, -180f*Mathf.Sin((Time.time - starttime)*speed*inverse), -10f * Mathf.Sin((Time.time - starttime)*speed*inverse));
			} else if (actiontype == 51) {
				float timemod = Time.time - timedifference;
				
				// Counts seconds since entering 51. Cuts land in 0.6–0.78, 1.2–1.45 and after 1.8,
				// with clears at 0.8–1.0 and 1.5–1.7 re-arming the next cut.
				if (!damagedealt && timemod > 0.6f && timemod < 0.78f) {
					damagedealt = true;
					Cut();
				}
				if (timemod < 1f && timemod > 0.8f) {
					damagedealt = false;
				}
				if (!damagedealt && timemod > 1.2f && timemod < 1.45f) {
					damagedealt = true;
					Cut();
				}
				if (timemod < 1.7f && timemod > 1.5f) {
					damagedealt = false;
				}
				if (!damagedealt && timemod > 1.8f) {
					damagedealt = true;
					Cut();
				}
				
				float inverse = 0.3f;
				pos = transform.position + new Vector3(0f, 0f, 0f);
				
				rot = Quaternion.Euler(0f, -180f*Mathf.Sin((Time.time - starttime)*speed*inverse), -10f * Mathf.Sin((Time.time - starttime)*speed*inverse));
				
				// After 2.3 s it shields the other heroes, makes a last cut and marks this unit
				// dead, which ends the action.
				if (Time.time - timedifference > 2.3f) {
					DoubleBuff();
					Cut();
					dead = true;
					action = false;
				}
			}
		}
		
		// Applied last, so a dead unit always aims 1 left of and 10 below its start, whatever the
		// branches chose.
		if (dead) {
			pos = startpos + new Vector3(-1f, -10f, 0f);
		}
		// Closes 20% of the remaining gap each step. A 10-unit gap shrinks to 8, then 6.4.
		transform.position += (pos - transform.position)*0.2f;
		// Moves 40% of the way toward the target rotation each step.
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, 0.4f);
	}
}
