/*
 * Drives one battle combatant that carries a Monster component. FixedUpdate starts the
 * waitandaction coroutine while it is idle. After a fixed wait that coroutine calls DoAction,
 * which picks a target and an actiontype, and StartAction then records the timing and anchor
 * fields that the actiontype state machine in FixedUpdate reads. Each actiontype value is one
 * phase of a move: phases hand over by rewriting actiontype, starttime, timedifference and
 * anchorpointend, and a move ends by clearing action, which lets the next wait start. Every step
 * eases position 20% and rotation 40% toward the pose computed for the current phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FairyForm3 : MonoBehaviour {
	/// <summary>
	/// Incoming attack notices from YouAreTargeted. DoAction reads their time fields to decide
	/// whether to guard, and drops the oldest one per call once more than three are held.
	/// </summary>
	List<AttackNotification> attacks;
	
	public GameObject Bacteria;
	
	public GameObject temp;
	
	public GameObject cut;
	
	public GameObject boltcharge;
	
	int weapon;
	int accessory;
	int level;
	float speed;
	/// <summary>
	/// True while a move's phases run. FixedUpdate picks the pose by actiontype only while it is
	/// set, and starts no new wait while it is set.
	/// </summary>
	bool action;
	/// <summary>
	/// Phase clock: most phases measure elapsed time from it, and phase switches reset it.
	/// </summary>
	float starttime;
	/// <summary>
	/// Current phase: -1 spin guard, 0 then -10/-11 lunge and return, 10 repeated hits, 11-13 drop
	/// and return, 20/21 and 30/31 moves on a character, 40-42 spread hits, 50/51 slashes.
	/// </summary>
	int actiontype;
	Vector3 startpos;
	/// <summary>
	/// Reused by phase: a second clock for the return arcs and for phase 51, and a roll angle in
	/// phase 41.
	/// </summary>
	float timedifference;
	Vector3 anchorpointstart;
	Vector3 anchorpointend;
	
	GameObject target;
	
	/// <summary>
	/// Keeps each hit to one firing inside its timing window. StartAction clears it, and the
	/// windowed phases re-arm it between windows.
	/// </summary>
	bool damagedealt;
	
	public bool dead;
	
	bool doingaction;
	
	/// <summary>
	/// Index 0 is the MP the skill needs. DoAction and waitandaction compare Monster.mp against it.
	/// </summary>
	float[] abilitycosts;
	bool[] abilityconditions;
	
	/// <summary>
	/// Sets Manager.manager.fairytype to 3 and marks it dead, so FixedUpdate starts no new wait and
	/// eases the body toward its dead pose.
	/// </summary>
	void Kill() {
		Manager.manager.fairytype=3;
		dead=true;
	}
	
	void Revive() {
		dead=false;
	}
	
	/// <summary>
	/// Ignored mid-move. The saved weapon value becomes the phase, so weapon 0 runs the lunge that
	/// starts at state 0.
	/// </summary>
	void Attack(int Target) {
		if (!action) {
			target=BattleMenu.battleMenu.Monsters[Target].gameObject;
			actiontype=weapon;
			StartAction();
		}
	}
	
	/// <summary>
	/// Shared start of every move. timedifference takes the gap since the last start before
	/// starttime is reset, and the anchors freeze this object's position and the target's position
	/// at this moment, so target must be set first.
	/// </summary>
	void StartAction() {
		timedifference=Time.time-starttime;
		starttime=Time.time;
		damagedealt=false;
		anchorpointstart=transform.position;
		anchorpointend=target.transform.position;
		action=true;
		doingaction=false;
	}
	
	void Ability1(GameObject Target) {
		actiontype=10;
		target=Target;
		StartAction();
	}
	
	void Ability2(GameObject Target) {
		// Only Character targets start the move; any other object just logs and leaves the state
		// unchanged.
		if (Target.GetComponent<Character>()!=null) {
			actiontype=20;
			target=Target;
			StartAction();
		}
		else
		if (Target.GetComponent<Monster>()!=null) {
			Debug.Log ("Error! No picking monsters!");
		}
		else
		Debug.Log ("Major bug");
	}
	
	void Ability3(GameObject Target) {
		if (Target.GetComponent<Character>()!=null) {
			actiontype=30;
			target=Target;
			StartAction();
		}
		else
		if (Target.GetComponent<Monster>()!=null) {
			Debug.Log ("Error! No picking monsters!");
		}
		else
		Debug.Log ("Major bug");
	}
	
	/// <summary>
	/// Starts phase 40, then spawns a copy of the Bacteria prefab at the prefab's own position and
	/// rotation.
	/// </summary>
	void Ability4(GameObject Target) {
		actiontype=40;
		target=Target;
		StartAction();
		Instantiate (Bacteria,Bacteria.transform.position,Bacteria.transform.rotation);
	}
	
	/// <summary>
	/// Sets phase 50 for any target; the type checks below only log when the target has neither
	/// component.
	/// </summary>
	void Ability5(GameObject Target) {
		target=Target;
		StartAction();
		actiontype=50;
		if (Target.GetComponent<Monster>()!=null) {
		}
		else
		if (Target.GetComponent<Character>()!=null) {
			
		}
		else
		Debug.Log ("Major bug");
	}
	
	void AttentionHog() {
	}
	
	void Cut () {
		// Spawns the cut prefab 0.2 below this object and parents it here, so the slash moves with
		// the body.
		GameObject slash=(GameObject)Instantiate (cut,transform.position+new Vector3(0,-0.2f,0),cut.transform.rotation);
		slash.transform.parent=transform;
	}
	
	/// <summary>
	/// Calls this object's Character.Hurt with 0.05 once for each monster and once for each
	/// character, aimed at each in turn.
	/// </summary>
	void Hamdemic() {
		foreach (Monster i in BattleMenu.battleMenu.Monsters) {
			GetComponent<Character>().Hurt (0,0.05f,true,i.gameObject);
		}
		foreach (Character i in BattleMenu.battleMenu.Chars) {
			GetComponent<Character>().Hurt (0,0.05f,true,i.gameObject);
		}
	}
	
	/// <summary>
	/// Starts the -1 spin without touching target or doingaction; it does nothing mid-move.
	/// </summary>
	void Defend() {
		if (!action) {
			timedifference=Time.time-starttime;
			starttime=Time.time;
			action=true;
			actiontype=-1;
			anchorpointstart=transform.position;
		}
	}
	
	void Power (int id) {
	}
	
	void BulletTime() {
		BattleMenu.battleMenu.BulletTimeOn ();
	}
	
	void ATKDMG() {
		GetComponent<Monster>().Hurt(-1,0.08f,false,target);
	}
	
	void Seismic() {
		GetComponent<Monster>().Hurt(5,0.2f,true,target);
	}
	
	
	void Barrier () {
		target.GetComponent<Character>().Shield(true,false);
	}
	
	/// <summary>
	/// Shields every character except this object's own Character. Barrier passes false as the
	/// second flag and shields only target.
	/// </summary>
	void DoubleBuff() {
		foreach (Character i in BattleMenu.battleMenu.Chars) {
			if (i!=GetComponent<Character>())
			i.Shield(true,true);
		}
	}
	
	void Start () {
		attacks=new List<AttackNotification>();
		doingaction=false;
		damagedealt=false;
		// Rest point 1.5 right of the manager's start. The idle bob, the spins and the dead pose
		// all center on it.
		startpos=Manager.startpos+new Vector3(1.5f,0,0);
		// The random 0-0.3s offset shifts the idle bob phase.
		starttime=Time.time+Random.Range (0,0.3f);
		action=false;
		speed=5f;
		// Saved values default to 0, 0 and 1; weapon chooses the phase that Attack starts.
		weapon=PlayerPrefs.GetInt ("RBW",0);
		accessory=PlayerPrefs.GetInt ("RBA",0);
		level=PlayerPrefs.GetInt ("RBL",1);
		dead=false;
		abilitycosts=new float[]{1};
		abilityconditions=new bool[]{true};
		Manager.manager.battleended=false;
	}
	
	void YouAreTargeted(AttackNotification notification) {
		attacks.Add (notification);
	}
	
	Character lowesthp() {
		return BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.LowestHP ()];
	}
	
	/// <summary>
	/// Chooses the next move. It defaults to the -1 spin on itself, and any notice due 0.34 to
	/// 0.54s from now keeps that guard. Otherwise, with at least abilitycosts[0] MP it takes the
	/// skill, else phase 0. Example: with 1 MP and no notice due, skill becomes 0 while actiontype
	/// stays -1, so the blast lands on every living character and the body plays the spin.
	/// </summary>
	void DoAction() {
		StopAllCoroutines ();
		if (dead || Livinglist ().Count==0) { doingaction=false; return; }
		actiontype=-1;
		target=gameObject;
		bool guard=false;
		int skill=-1;
		foreach (AttackNotification i in attacks) {
			if (Mathf.Abs (Time.time+0.44f-i.time)<0.1f) {
				guard=true;
				actiontype=-1;
			}
		}
		if (attacks.Count>3)
		attacks.RemoveAt (0);
		if (!guard) {
			if (GetComponent<Monster>().mp>=abilitycosts[0]) {
				skill=0;
				target=lowesthp ().gameObject;
			}
			else {
				actiontype=0;
				target=lowesthp ().gameObject;
			}
		}
		
		List<Character> livinglist=Livinglist ();
		// Overrides any target chosen above: the middle living character when three live, else the
		// first; DoAction returns early when no hero stands, so the list is never empty here.
		target=livinglist.Count==3?livinglist[1].gameObject:livinglist[0].gameObject;
		// Each living character costs 1 MP and gets a blastmaster effect plus a 1000000 HP cut
		// through BattleMenu.ReduceHP by its id.
		if (skill==0)
		foreach (Character i in livinglist) {
			Instantiate (Manager.manager.blastmaster,i.transform.position,Manager.manager.blastmaster.transform.rotation);
			GetComponent<Monster>().ReduceMP (1);
			BattleMenu.battleMenu.ReduceHP (1000000,i.GetComponent<Character>().id);
		}
			
		StartAction ();
	}
	
	/// <summary>
	/// A slot counts as living when the array has that slot and its hp1, hp2 or hp3 value is above
	/// zero. The result keeps slot order, which DoAction's middle pick relies on.
	/// </summary>
	List<Character> Livinglist () {
		List<Character> list=new List<Character>();
		if (BattleMenu.battleMenu.Chars.Length>0 && BattleMenu.battleMenu.hp1>0)
		list.Add (BattleMenu.battleMenu.Chars[0]);
		if (BattleMenu.battleMenu.Chars.Length>1  && BattleMenu.battleMenu.hp2>0)
		list.Add (BattleMenu.battleMenu.Chars[1]);
		if (BattleMenu.battleMenu.Chars.Length>2 && BattleMenu.battleMenu.hp3 >0)
		list.Add (BattleMenu.battleMenu.Chars[2]);
		return list;
	}
	
	
	IEnumerator waitandaction() {
		doingaction=true;
		// 0 or 1, drawn once per wait.
		int guarddown=Random.Range(0,2);
		// Min equals max, so the wait is 58 ticks of 0.05s, about 2.9s.
		int waittime=Random.Range (58,58);
		for (int i=0;i<waittime;i++) {
			yield return new WaitForSeconds(0.05f);
			// Half the time (guarddown nonzero), when low on MP or below 0.25 HP, a hit due in
			// about 0.3s ends the wait at once.
			if (guarddown!=0) {
				if (GetComponent<Monster>().mp<abilitycosts[0] || GetComponent<Monster>().hp<0.25f) {
					foreach (AttackNotification j in attacks) {
						if (Mathf.Abs(Time.time+0.3f-j.time)<0.1f) {
							// Setting i to waittime ends the loop, so DoAction runs at once.
							i=waittime;
							break;
						}
					}
				}
			}
		}
		// Runs whether the wait ran out or was cut short.
		DoAction ();
	}
	
	
	void DamageAll() {
		foreach (Character i in BattleMenu.battleMenu.Chars) {
			GetComponent<Monster>().Hurt (5,0.02f,true,i.gameObject);
		}
	}
	
	void FixedUpdate () {
		// doingaction stays true from coroutine start until StartAction or DoAction's early return
		// clears it, so one waitandaction runs at a time; a dead fairy starts none.
		if (!doingaction && !action && !dead)
		StartCoroutine (waitandaction());
		// Default dead pose; the dead branch at the end replaces this position with one 10 below
		// startpos.
		Vector3 temppos=dead?startpos+new Vector3(1,-2,0):startpos;
		Quaternion q=dead?Quaternion.Euler (0,0,270):Quaternion.Euler (0,0,0);
		if (!dead) {
			if (!action) {
				// Idle bob: -sin(x+PI) equals sin x, so x swings ±0.2 while y dips up to 0.2. This
				// traces a U-shaped sway at 3.5 rad/s, about 1.8s per cycle.
				temppos=startpos+0.2f*
				new Vector3(-Mathf.Sin ((Time.time-starttime)*speed*0.7f+Mathf.PI),-Mathf.Pow(Mathf.Sin ((Time.time-starttime)*speed*0.7f),2));
			}
			else if (actiontype==-1) {
				// Spins 500 degrees per second and ends at 360 after 0.72s. defensefactor starts
				// at 0.75 and bottoms out at -0.25 at the half-turn (0.36s), when sin(90°) is 1.
				float angle=500*(Time.time-starttime);
				GetComponent<Monster>().defensefactor=0.75f-Mathf.Sin (angle/2*Mathf.Deg2Rad);
				if (angle>=360) {
					action=false;
				}
				else {
					q=Quaternion.Euler (0,angle,0);
					temppos=startpos+0.8f*new Vector3(Mathf.Sin ((Time.time-starttime)*speed),
					                                  -Mathf.Pow(Mathf.Sin ((Time.time-starttime)*speed),2));
				}
				
			}
			else if (actiontype==0) {
				// Rewritten to -10 before the test, so phase 0 lasts one step and only sets the
				// pose from anchorpointstart.
				actiontype=-10;
				float speed2=0.3f;
				float angle=(Time.time-starttime)*speed*speed2%(2*Mathf.PI);
				float angle2=Mathf.Sin (angle);
				if (angle2>0.9f) {
					starttime=Time.time;
					actiontype=-10;
				}
				temppos=anchorpointstart;
				q=Quaternion.Euler(0,0,-35*Mathf.Sin ((Time.time-starttime)*speed*speed2));
			}
			else if (actiontype==-10) {
				// x and z travel diff times t/0.5, reaching the target's x at 0.5s and continuing
				// past it. The switch to -11 needs the eased x to pass the target x recorded at
				// start.
				float speed2=0.03f;
				Vector3 diff=target.transform.position-anchorpointstart;
				float angle2=(Time.time-starttime)/0.5f;
				if (transform.position.x>anchorpointend.x) {
					ATKDMG ();
					actiontype=-11;
					timedifference=Time.time;
					starttime=Time.time;
					// The turnaround point becomes the new anchorpointend; -11 swings back from
					// there using the target's live position.
					anchorpointend=transform.position;
				}
				
				temppos=anchorpointstart+new Vector3(diff.x*angle2,diff.y*(Time.time-starttime)/1f+0.5f*Mathf.Sin ((Time.time-starttime)*8*speed*2*speed2),diff.z*angle2);
				q=transform.rotation;
			
			}
			else if (actiontype==-11) {
				float speed2=0.2f;
				Vector3 diff=target.transform.position-anchorpointstart;
				// Return arcs start at PI/2, where sin is 1, and end when sin turns negative. At 1
				// rad/s here that takes about 1.57s; phases 13 and 42 run at 3.5 rad/s, about
				// 0.45s.
				float angle=(Mathf.PI/2+ (Time.time-starttime)*speed*speed2)%(2*Mathf.PI);
				float angle2=Mathf.Sin (angle);
				if (angle2<0) {
					action=false;
				}
				temppos=anchorpointstart+new Vector3(diff.x*angle2,diff.y*(1-(Time.time-timedifference)/1f)+3f*Mathf.Sin ((Time.time-starttime)*speed*2*speed2),diff.z*angle2);
				q=transform.rotation;
			
			}
		
			else if (actiontype==10) {
				float speed2=0.1f;
				speed2+=0.1f;
				float timer=Time.time-starttime;
				// Only one wrap: past 1.2s timer restarts near 0, so the hits fire a second round; the
				// 1.8 test uses the wrapped value, which passes 1.8 at 3.0s of raw time and ends the
				// action.
				if (timer>1.2f) {
					timer-=1.2f;
				}
				
				// Hits at 0.2s steps from 0.2 to 1.0, each once inside its 0.1s window (the last two
				// checks share 1.0); the 0.1s window after each re-arms damagedealt for the next hit.
				if (timer>0.2f && timer<0.2f+0.1f && !damagedealt) {
					damagedealt=true;
					DamageAll ();
				}
				if (timer>0.2f+0.1f && timer<0.2f+0.2f) {
					damagedealt=false;
				}
				if (timer>0.2f+0.2f && timer<0.2f+0.3f && !damagedealt) {
					damagedealt=true;
					DamageAll ();
				}
				if (timer>0.2f+0.2f+0.1f && timer<0.2f+0.2f+0.2f) {
					damagedealt=false;
				}
				if (timer>0.2f+0.4f && timer<0.2f+0.5f && !damagedealt) {
					damagedealt=true;
					DamageAll ();
				}
				if (timer>0.2f+0.4f+0.1f && timer<0.2f+0.4f+0.2f) {
					damagedealt=false;
				}
				if (timer>0.2f+0.6f && timer<0.2f+0.7f && !damagedealt) {
					damagedealt=true;
					DamageAll ();
				}
				if (timer>0.2f+0.6f+0.1f && timer<0.2f+0.6f+0.2f) {
					damagedealt=false;
				}
				if (timer>0.2f+0.8f && timer<0.2f+0.9f && !damagedealt) {
					damagedealt=true;
					DamageAll ();
				}
				if (timer>0.2f+0.8f+0.1f && timer<0.2f+0.8f+0.2f) {
					damagedealt=false;
				}
				if (timer>1 && timer<1+0.1f && !damagedealt) {
					damagedealt=true;
					DamageAll ();
				}
				if (timer>1+0.1f && timer<1+0.2f) {
					damagedealt=false;
				}
				if (timer>1.8f)
				action=false;
				temppos=transform.position;
				q=Quaternion.Euler (0,0,15*Mathf.Sin ((Time.time-starttime)*speed*speed2*4));
			}
			else if (actiontype==11) {
				// The pose 3 below keeps it falling until it is more than 2 below the recorded
				// target y. Then Seismic hits once, and it holds for 0.3s in phase 12.
				if (transform.position.y<anchorpointend.y-2) {
					actiontype=12;
					anchorpointend=transform.position;
					starttime=Time.time;
					Seismic ();
				}
				temppos=transform.position+new Vector3(0,-3f,0);
				q=transform.rotation;
			}
			else if (actiontype==12) {
				if (Time.time-starttime>0.3f) {
					actiontype=13;
					anchorpointend=transform.position;
					starttime=Time.time;
					timedifference=Time.time;
				}
				temppos=transform.position;
				q=transform.rotation;
			}
			else if (actiontype==13) {
				float speed2=0.7f;
				Vector3 diff=anchorpointend-anchorpointstart;
				float angle=(Mathf.PI/2+ (Time.time-starttime)*speed*speed2)%(2*Mathf.PI);
				float angle2=Mathf.Sin (angle);
				if (angle2<0) {
					action=false;
				}
				temppos=anchorpointstart+new Vector3(diff.x*angle2,diff.y*(1-(Time.time-timedifference)/1f)+3f*Mathf.Sin ((Time.time-starttime)*speed*2*speed2),diff.z*angle2);
				q=transform.rotation;
			}
			else if (actiontype==20) {
				// Picking itself turns the move into the 21 spin.
				if (target==gameObject) {
					actiontype=21;
				}
				else {
				float speed2=0.3f;
				// Arcs toward a point 2.5 left and 1.5 below the target's start position at 1.5
				// rad/s. The kick fires once near the peak (sin above 0.98, from about 0.91s), and
				// the move ends when sin turns negative at about 2.09s.
				Vector3 diff=anchorpointend+new Vector3(-2.5f,-1.5f,0)-anchorpointstart;
				float angle=(Time.time-starttime)*speed*speed2%(2*Mathf.PI);
				float angle2=Mathf.Sin (angle);
				if (angle2>0.98f && !damagedealt) {
					damagedealt=true;
					BattleMenu.battleMenu.Kick (target.GetComponent<Character>().id);
				}
					if (angle2<0) {
						action=false;
						starttime=Time.time;
						damagedealt=false;
					}
				
				temppos=anchorpointstart+new Vector3(diff.x*angle2,diff.y+2*Mathf.Abs(Mathf.Sin ((Time.time-starttime)*speed*2*speed2)),diff.z*angle2);
				q=Quaternion.Euler(0,-180*Mathf.Sin ((Time.time-starttime)*speed*speed2),-10*Mathf.Sin ((Time.time-starttime)*speed*speed2));
				}
			}
			else if (actiontype==21) {
				// At 300 degrees per second the kick fires once past 90° (0.3s) and the spin ends
				// at 360° (1.2s). target is this object here, so its own Character id is kicked.
				float angle=300*(Time.time-starttime);
				if (!damagedealt && angle>90) {
					damagedealt=true;
					BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
				}
				if (angle>=360) {
					action=false;
				}
				q=Quaternion.Euler (0,angle,0);
				temppos=startpos+0.8f*new Vector3(Mathf.Sin ((Time.time-starttime)*speed),
					                                  -Mathf.Pow(Mathf.Sin ((Time.time-starttime)*speed),2));
			}
			else if (actiontype==30) {
				if (target==gameObject) {
					actiontype=31;
				}
				else {
					float speed2=0.3f;
					// Same arc as phase 20 but level with the target; Barrier takes the place of
					// the kick.
					Vector3 diff=anchorpointend+new Vector3(-2.5f,0,0)-anchorpointstart;
					float angle=(Time.time-starttime)*speed*speed2%(2*Mathf.PI);
					float angle2=Mathf.Sin (angle);
					if (angle2>0.98f && !damagedealt) {
					damagedealt=true;
						Barrier ();
					}
					if (angle2<0) {
						action=false;
						starttime=Time.time;
						damagedealt=false;
					}
					
					temppos=anchorpointstart+new Vector3(diff.x*angle2,diff.y+2*Mathf.Abs(Mathf.Sin ((Time.time-starttime)*speed*2*speed2)),diff.z*angle2);
					q=Quaternion.Euler(0,-180*Mathf.Sin ((Time.time-starttime)*speed*speed2),-10*Mathf.Sin ((Time.time-starttime)*speed*speed2));
				}
			}
			else if (actiontype==31) {
				float angle=300*(Time.time-starttime);
				if (!damagedealt && angle>90) {
					damagedealt=true;
					Barrier ();
				}
				if (angle>=360) {
					action=false;
				}
				q=Quaternion.Euler (0,angle,0);
				temppos=startpos+0.8f*new Vector3(Mathf.Sin ((Time.time-starttime)*speed),
					                                  -Mathf.Pow(Mathf.Sin ((Time.time-starttime)*speed),2));
			}
			else if (actiontype==40) {
				
				float speed2=0.3f;
				// Drifts up to 5 left by sin at 1.5 rad/s while diff.y grows with time. Near the
				// peak (sin over 0.95, about 0.84s) it hits with Hamdemic and hands over to 41.
				Vector3 diff=-new Vector3(5,-3*(Time.time-starttime)/2);
				float angle2=Mathf.Sin ((Time.time-starttime)*speed*speed2);
				if (angle2>0.95f && !damagedealt) {
					actiontype=41;
					Hamdemic ();
					anchorpointend=transform.position;
					// Taken before starttime is reset, so it keeps the tilt reached at the switch; in
					// state 41 it is used as the roll angle.
					timedifference=-10*Mathf.Sin ((Time.time-starttime)*speed*speed2);
					starttime=Time.time;
					damagedealt=false;
				}
				temppos=anchorpointstart+new Vector3(diff.x*angle2,diff.y+1.5f*Mathf.Abs(Mathf.Sin ((Time.time-starttime)*speed*2*speed2)));
				q=Quaternion.Euler (0,0,-10*Mathf.Sin ((Time.time-starttime)*speed*speed2));
			}
			else if (actiontype==41) {
				// At 300°/s the windows put Hamdemic hits at 90-115°, 180-210° and past 270°, with
				// re-arm gaps between. One more hit lands at 360° (1.2s) before 42, so with the
				// hit from 40 that makes five when each window is reached by a step.
				float angle=300*(Time.time-starttime);
				float speed2=0.6f;
				if (!damagedealt && angle>360/4 && angle<115) {
                    print("Ham1");
					damagedealt=true;
					Hamdemic ();
				}
				else
				if (angle>120 && angle<170) {
					damagedealt=false;
				}
				else
				if (!damagedealt && angle>360/2 && angle<210) {
                    print("Ham2");
					damagedealt=true;
					Hamdemic ();
				}
				else
				if (angle>220 && angle<260) {
					damagedealt=false;
				}
				else
				if (!damagedealt && angle>270) {
                    print("Ham3");
					damagedealt=true;
					Hamdemic ();
				}
				if (angle>360) {
					Hamdemic();
					actiontype=42;
					anchorpointend=transform.position;
					starttime=Time.time;
					timedifference=Time.time;
				}
				// Bobs up to 1 above the point where 41 began.
				temppos=anchorpointend+new Vector3(0,1*Mathf.Sin ((Time.time-starttime)*speed*0.5f*speed2));
				q=Quaternion.Euler(0,angle,timedifference);
			}
			else if (actiontype==42) {
				float speed2=0.7f;
				Vector3 diff=anchorpointend-anchorpointstart;
				float angle=(Mathf.PI/2+ (Time.time-starttime)*speed*speed2)%(2*Mathf.PI);
				float angle2=Mathf.Sin (angle);
				if (angle2<0) {
					action=false;
				}
				temppos=anchorpointstart+new Vector3(diff.x*angle2,diff.y*(1-(Time.time-timedifference)/1f)+3f*Mathf.Sin ((Time.time-starttime)*speed*2*speed2),diff.z*angle2);
				q=transform.rotation;
			}
		}
		// Runs whether or not dead, after the chain above, and sets temppos and q for phases 50
		// and 51.
		if (action) {
			if (actiontype==50) {
				float speed2=0.3f;
				// Arcs toward a point 8 left and 1.5 below the start. Past sin 0.98 (about 0.91s)
				// it switches to 51, and timedifference becomes that phase's clock; starttime is
				// not reset, so the rotation keeps turning on the old clock.
				Vector3 diff=new Vector3(-8,-1.5f,0);
				float angle=(Time.time-starttime)*speed*speed2%(2*Mathf.PI);
				float angle2=Mathf.Sin (angle);
				if (angle2>0.98f && !damagedealt) {
                    print("Now");
					actiontype=51;
					timedifference=Time.time;
					damagedealt=false;
				}
				temppos=anchorpointstart+new Vector3(diff.x*angle2,diff.y+2*Mathf.Abs(Mathf.Sin ((Time.time-starttime)*speed*2*speed2)),diff.z*angle2);
				q=Quaternion.Euler(0,-180*Mathf.Sin ((Time.time-starttime)*speed*speed2),-10*Mathf.Sin ((Time.time-starttime)*speed*speed2));
			}
			else if (actiontype==51) {
				// Cuts fire once in 0.6-0.78s, once in 1.2-1.45s and once after 1.8s, re-armed in
				// the gaps. At 2.3s a fourth Cut and DoubleBuff end the move and mark it dead.
				float elapsed=Time.time-timedifference;
				if (!damagedealt && elapsed>0.6f && elapsed<0.6f+0.18f) {
					damagedealt=true;
					Cut ();
				}
				if (elapsed<1 && elapsed>0.80f) {
					damagedealt=false;
				}
				if (!damagedealt && elapsed>1.2f && elapsed<1.2f+0.25f) {
					damagedealt=true;
					Cut ();
				}
				if (elapsed<1.7f && elapsed>1.5f) {
					damagedealt=false;
				}
				if (!damagedealt && elapsed>1.8f) {
					damagedealt=true;
					Cut ();
				}
				float speed2=0.3f;
				temppos=transform.position+new Vector3(0f,0,0);
				q=Quaternion.Euler(0,-180*Mathf.Sin ((Time.time-starttime)*speed*speed2),-10*Mathf.Sin ((Time.time-starttime)*speed*speed2));
				if (Time.time-timedifference>2.3f) {
					DoubleBuff ();
					Cut ();
					dead=true;
					action=false;
				}
			}
			
		}
		// Overrides every pose above, sending the body toward 1 left and 10 below startpos.
		if (dead) {
			temppos=startpos+new Vector3(-1,-10,0);
		}
		// Eases 20% of the remaining gap per step: 1 unit away leaves 0.8 after one step and about
		// 0.33 after five.
		transform.position+=(temppos-transform.position)*0.2f;
		transform.rotation=Quaternion.Slerp (transform.rotation,q,0.4f);
	}
}
