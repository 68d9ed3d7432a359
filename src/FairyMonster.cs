/*
 * Runs an enemy's battle turns on its own. While it is alive, idle and not already waiting,
 * FixedUpdate starts waitandaction, which waits 0.5 to 0.95 s and then calls DoAction to pick an
 * actiontype and target; StartAction then resets the timers and anchors. FixedUpdate works as a
 * state machine on actiontype: it turns the time since starttime into a destination and rotation,
 * fires effects at set points, and either moves to a follow-up phase or clears action so idling
 * resumes. The phases share starttime, both anchors, timedifference and damagedealt, so each phase
 * switch resets what the next phase reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FairyMonster : MonoBehaviour 
{
	/// <summary>
	/// Incoming attack notes added by YouAreTargeted. DoAction and waitandaction compare each
	/// note's time with a moment just ahead to decide whether to react, and DoAction drops the
	/// oldest note once more than three are held.
	/// </summary>
	private List<AttackNotification> attacks;
	
	private int weapon;
	private int accessory;
	private int level;
	
	private float speed;
	
	private bool action;
	/// <summary>
	/// Time the current phase began, which every timed branch of FixedUpdate measures from. Start
	/// sets it up to 0.3 s in the future so the first idle bob begins at a random point.
	/// </summary>
	private float starttime;
	
	private int actiontype;//-1; defend, 0; weaponattack, 10 and up; abilities
	private Vector3 startpos;
	/// <summary>
	/// Holds different things in different phases. It can be the gap since the previous
	/// StartAction, a phase start time for the sinking y term in -11, 13 and 42, the cut timer in
	/// 51, or the z tilt carried from 40 into 41.
	/// </summary>
	private float timedifference;
	private Vector3 anchorpointstart;
	private Vector3 anchorpointend;
	
	public GameObject Bacteria;
	
	public GameObject temp;
	public GameObject cut;
	public GameObject boltcharge;
	
	private GameObject target;
	/// <summary>
	/// One-shot guard, so a phase's effect fires on a single step even though its trigger condition
	/// stays true for several steps.
	/// </summary>
	private bool damagedealt;
	
	public bool dead;
	
	/// <summary>
	/// True while waitandaction is pending, so FixedUpdate starts only one wait at a time.
	/// StartAction and the early exit of DoAction clear it.
	/// </summary>
	private bool doingaction;
	
	private void Kill()
	{
		Manager.manager.fairytype = 1;
		dead = true;
	}
	
	private void Revive()
	{
		dead = false;
	}
	
	/// <summary>
	/// Only starts when no action is running. The weapon id read in Start becomes the actiontype,
	/// so it chooses which FixedUpdate branch plays.
	/// </summary>
	private void Attack(int Target)
	{
		if(!action)
		{
			target = BattleMenu.battleMenu.Monsters[Target].gameObject;
			actiontype = weapon;
			StartAction();
		}
	}
	
	/// <summary>
	/// Begins a phase. The start anchor is fixed at the current position and the end anchor at the
	/// target's position, so target must be set before this call. Clearing doingaction lets the
	/// next idle spell schedule a new wait.
	/// </summary>
	private void StartAction()
	{
		timedifference = Time.time - starttime;
		starttime = Time.time;
		damagedealt = false;
		anchorpointstart = transform.position;
		anchorpointend = target.transform.position;
		action = true;
		doingaction = false;
	}
	
	/// <summary>
	/// Single-entry arrays. Only index 0 is read, as the MP cost that DoAction checks and deducts.
	/// </summary>
	private float[] abilitycosts;
	private bool[] abilityconditions;
	
	private void Ability1(GameObject Target)
	{
		actiontype = 10;
		target = Target;
		StartAction();
	}
	
	private void Ability2(GameObject Target)
	{
		if(Target.GetComponent<Character>() != null)
		{
			actiontype = 20;
			target = Target;
			StartAction();
		}
		else if(Target.GetComponent<Monster>() != null)
		{
			Debug.Log("Error! No picking monsters!");
		}
		
		else
		{
			Debug.Log("Major bug");
		}
	}
	
	private void Ability3(GameObject Target)
	{
		if(Target.GetComponent<Character>() != null)
		{
			actiontype = 30;
			target = Target;
			StartAction();
		}
		else if(Target.GetComponent<Monster>() != null)
		{
			Debug.Log("Error! No picking monsters!");
		}
		
		else
		{
			Debug.Log("Major bug");
		}
	}
	
	private void Ability4(GameObject Target)
	{
		actiontype = 40;
		target = Target;
		StartAction();
		
		// Spawns the Bacteria prefab at the prefab's own stored position and rotation, not at this
		// object.
		Instantiate(Bacteria, Bacteria.transform.position, Bacteria.transform.rotation);
	}
	
	private void Ability5(GameObject Target)
	{
		target = Target;
		StartAction();
		// Set after StartAction, which works because StartAction never writes actiontype.
		actiontype = 50;
		
		if(Target.GetComponent<Monster>() != null)
		{
		}
		else if(Target.GetComponent<Character>() != null)
		{
		}
		
		else
		{
			Debug.Log("Major bug");
		}
	}
	
	private void AttentionHog()
	{
	}
	
	private void Cut()
	{
		// Spawns the cut effect 0.2 below this object and parents it here, so it follows the later
		// motion.
		GameObject cutter = Instantiate(cut, transform.position + new Vector3(0f, -0.2f, 0f), cut.transform.rotation) as GameObject;
		cutter.transform.parent = transform;
	}

	
	private void Hamdemic()
	{
		// Calls this object's Character.Hurt once for every monster and once for every hero in
		// battle, with the same arguments each time.
		foreach(Monster M in BattleMenu.battleMenu.Monsters)
		{
			GetComponent<Character>().Hurt(0, 0.05f, true, M.gameObject);
		}
		
		foreach(Character C in BattleMenu.battleMenu.Chars)
		{
			GetComponent<Character>().Hurt(0, 0.05f, true, C.gameObject);
		}
	}
	
	private void Defend()
	{
		// Works like StartAction but keeps target and anchorpointend, since the -1 branch only
		// uses startpos and elapsed time.
		if(!action)
		{
			timedifference = Time.time - starttime;
			starttime = Time.time;
			action = true;
			actiontype = -1;
			anchorpointstart = transform.position;
		}
	}
	
	private void Power(int id)
	{
		
	}
	
	private void BulletTime()
	{
		BattleMenu.battleMenu.BulletTimeOn();
	}
	
	private void ATKDMG()
	{
		GetComponent<Monster>().Hurt(-1, 0.08f, false, target);
	}
	
	private void Seismic()
	{	
		GetComponent<Monster>().Hurt(5, 0.2f, true, target);
	}
	
	private void Barrier()
	{
		target.GetComponent<Character>().Shield(true, false);
	}
	
	private void DoubleBuff()
	{
		foreach(Character C in BattleMenu.battleMenu.Chars)
		{
			// Shields every hero except the one that is this object's own Character.
			if(C != GetComponent<Character>())
			{
				C.Shield(true, true);
			}
		}
		
	}
	
	private void Start()
	{
		attacks = new List<AttackNotification>();
		
		doingaction = false;
		damagedealt = false;
		startpos = transform.position;
		Manager.startpos = startpos;
		
		// The first wait is still scheduled on the next FixedUpdate; only the idle bob's timing is
		// shifted.
		starttime = Time.time + Random.Range(0f, 0.3f);
		action = false;
		
		speed = 5f;
		
		weapon = PlayerPrefs.GetInt("RBW", 0);
		accessory = PlayerPrefs.GetInt("RBA", 0);
		level = PlayerPrefs.GetInt("RBL", 1);
		
		dead = false;
		
		abilitycosts = new float[]{1f};
		abilityconditions = new bool[]{true};
	}
	
	void YouAreTargeted(AttackNotification notification)
	{
		attacks.Add(notification);
	}
	
	Character lowesthp()
	{
		return BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.LowestHP()];
	}
	
	void DoAction()
	{
		// Stops any running waitandaction, so it cannot call DoAction a second time.
		StopAllCoroutines();
		// With no target available it only clears doingaction, and while alive FixedUpdate starts
		// a fresh wait on the next step.
		if(dead || Livinglist().Count == 0) { doingaction = false; return; }
		actiontype = -1;
		target = gameObject;
		
		bool defend = false;
		
		int ability = -1;
		
		foreach(AttackNotification A in attacks)
		{
			// Defends when a note lands within 0.1 s of 0.44 s from now. With Time.time 10.0 and
			// A.time 10.5, |10.44 − 10.5| = 0.06, so it defends; A.time 10.6 gives 0.16, so it
			// does not.
			if(Mathf.Abs((Time.time + 0.44f) - A.time) < 0.1f)
			{
				defend = true;
				actiontype = -1;
			}
		}
		
		// Drops only the single oldest note per call, so the list can still grow if notes arrive
		// faster than actions.
		if(attacks.Count > 3)
		{
			attacks.RemoveAt(0);
		}
		
		if(!defend)
		{
			// With MP at or above the cost it picks ability 0, which becomes actiontype 10 (the
			// Seismic leap) and spends that MP. Otherwise it makes a plain weapon attack, 0.
			if(GetComponent<Monster>().mp >= abilitycosts[0])
			{
				ability = 0;
				target = lowesthp().gameObject;
			}
			else
			{
				actiontype = 0;
				target = lowesthp().gameObject;
			}
		}
		
		if(ability != -1)
		{
			actiontype = 10*(ability + 1);
			GetComponent<Monster>().ReduceMP(abilitycosts[0]);
		}
		
		// Overrides the lowest-HP target chosen above with a random living hero. Random.Range with
		// ints excludes the top, so indices stay in range; DoAction returns early when no hero
		// stands, so the list is never empty here.
		List<Character> livinglist = Livinglist();
		target = livinglist[Random.Range(0, livinglist.Count)].gameObject;
		
		print(actiontype + " chosen with target " + target.name);
		
		// A kicked hero who is still alive overrides the random choice; kicked of -1 means no hero
		// is kicked.
		if(BattleMenu.battleMenu.kicked != -1 && !BattleMenu.battleMenu.dead[BattleMenu.battleMenu.kicked])
		{
			target = BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.kicked].gameObject;
		}
		
		StartAction();
	}
	
	/// <summary>
	/// Checks only the first three heroes, each against its own hp field on BattleMenu. The order
	/// follows Chars, and heroes past index 2 are never listed.
	/// </summary>
	List<Character> Livinglist()
	{
		List<Character> livinglist = new List<Character>();
		
		if(BattleMenu.battleMenu.Chars.Length > 0)
		{
			if(BattleMenu.battleMenu.hp1 > 0)
			{
				livinglist.Add(BattleMenu.battleMenu.Chars[0]);
			}
		}
		
		if(BattleMenu.battleMenu.Chars.Length > 1)
		{
			if(BattleMenu.battleMenu.hp2 > 0)
			{
				livinglist.Add(BattleMenu.battleMenu.Chars[1]);
			}
		}
		
		if(BattleMenu.battleMenu.Chars.Length > 2)
		{
			if(BattleMenu.battleMenu.hp3 > 0)
			{
				livinglist.Add(BattleMenu.battleMenu.Chars[2]);
			}
		}
		
		return livinglist;
	}
	
	IEnumerator waitandaction()
	{
		doingaction = true;
		// Half the time guarddown is true, and then the full wait always runs.
		bool guarddown = Random.Range(0, 2) == 0;
		// Random.Range with ints excludes 20, so 10 to 19 ticks of 0.05 s give a wait of 0.5 to
		// 0.95 s.
		int waittime = Random.Range(10, 20);
		for(int i = 0; i < waittime; i++)
		{
			yield return new WaitForSeconds(0.05f);
			if(!guarddown)
			{
				// When short of MP for the ability or below 0.25 hp, a note landing within 0.1 s
				// of 0.3 s from now ends the wait early. Setting i to 40 exceeds the largest
				// waittime, 19, so the loop ends at its next check.
				if(GetComponent<Monster>().mp < abilitycosts[0] || GetComponent<Monster>().hp < 0.25f)
				{
					foreach(AttackNotification A in attacks)
					{
						if(Mathf.Abs((Time.time + 0.3f) - A.time) < 0.1f)
						{
							i = 40;//Exit loop, do action!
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
		if(!doingaction && !action && !dead)
		{
			StartCoroutine(waitandaction());
		}
		
		Vector3 destination;
		
		if(dead)
		{
			// Dead pose offset. The block after the phases replaces it with the lower dead offset
			// while dead.
			destination = startpos + new Vector3(1f, -2f, 0f);
		}
		else
		{
			destination = startpos;
		}
		Quaternion destinationrotation = (dead) ? Quaternion.Euler(0f, 0f, 270f) : Quaternion.identity;
		
		if(!dead)
		{
			if(!action)
			{
				// Idle bob at 3.5 rad/s. x swings ±0.2 and y dips by up to 0.2 twice per swing,
				// staying at or below startpos.
				destination = startpos + 0.2f * new Vector3(-Mathf.Sin((Time.time - starttime)*speed*0.7f + Mathf.PI),  -Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed*0.7f), 2));
			}
			else if(actiontype == -1)//Defend
			{
				// The spin at 500 deg/s ends after 0.72 s. defensefactor runs from 0.75 down to
				// −0.25 at 180 degrees and back to 0.75 at 360.
				float degree = 500f * (Time.time - starttime);
				GetComponent<Monster>().defensefactor = 0.75f - Mathf.Sin((degree / 2)*Mathf.Deg2Rad);
				if(degree >= 360f)
				{
					action = false;
				}
				else
				{
					destinationrotation = Quaternion.Euler(0f, degree, 0f);
					destination = startpos + 0.8f*new Vector3(Mathf.Sin((Time.time - starttime)*speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed), 2));
				}
			}
			else if(actiontype == 0)//ATK
			{
				float speeds = 1f;
				
				Vector3 pos = target.transform.position - anchorpointstart;
				
				// At 5 rad/s, sine peaks near t = 0.31 s, where the hit lands once it passes 0.98.
				// It goes negative after about 0.63 s, which ends the attack and restarts the idle
				// timer.
				float angle = (Time.time - starttime)*speed*speeds % (2*Mathf.PI);
				float sine = Mathf.Sin(angle);
				
				
				if(!damagedealt && sine > 0.98f)
				{
					print("ATTACK TOOK: " + (Time.time - starttime));
					damagedealt = true;
					ATKDMG();
				}
				
				if(sine < 0)
				{
					action = false;
					starttime = Time.time;
				}
				
				// x and z follow sine toward the target's current position, so the lunge tracks a
				// moving target. The full y offset, plus a hop of up to 2, applies at once.
				destination = anchorpointstart + 
					new Vector3(pos.x*sine, 
					pos.y + 2f*Mathf.Abs(Mathf.Sin((Time.time - starttime)*speed*2*speeds)), 
					pos.z*sine);
				
				destinationrotation = Quaternion.Euler(0f, 0f, 35f*Mathf.Sin((Time.time - starttime)*speed*speeds));
			}
			else if(actiontype == -10)//Charge
			{
				float speeds = 0.03f;
				
				Vector3 pos = target.transform.position - anchorpointstart;
				
				
				// Reaches the full offset after 0.5 s, but the phase switches when x passes the
				// target's start x, not on a timer.
				float linearness = (Time.time - starttime)/0.5f;
				
				// Crossing that x deals the hit and starts -11 from the current spot, with both
				// timers reset to now.
				if(transform.position.x > anchorpointend.x)
				{
					ATKDMG();
					actiontype = -11;
					timedifference = Time.time;
					starttime = Time.time;
					anchorpointend = transform.position;
				}
				
				destination = anchorpointstart + 
					new Vector3(pos.x*(linearness), 
					pos.y*(Time.time - starttime)/1f + 0.5f * Mathf.Sin((Time.time - starttime)*8*speed*2*speeds), 
					pos.z*(linearness));
				
				destinationrotation = transform.rotation;
			}
			else if(actiontype == -11)//Charge
			{
				float speeds = 0.2f;
				
				Vector3 pos = target.transform.position - anchorpointstart;
				
				// Starting at π/2 makes sine fall from 1. At 1 rad/s it goes negative after about
				// 1.57 s, which ends the action.
				float angle = (0.5f*Mathf.PI+ (Time.time - starttime)*speed*speeds) % (2*Mathf.PI);
				float sine = Mathf.Sin(angle);
				
				if(sine < 0)
				{
					action = false;
				}
				
				destination = anchorpointstart + 
					new Vector3(pos.x*sine, 
					pos.y*((1 - (Time.time - timedifference)/1f)) + 3f * Mathf.Sin((Time.time - starttime)*speed*2*speeds), 
					pos.z*sine);
				
				destinationrotation = transform.rotation;
			}
			else if(actiontype == 10)//Seismic
			{
				float speeds = 0.1f;
				
				speeds +=0.1f;
				
				// Aims 1 unit right of the target's current x, at the height and depth the target
				// had when the action started.
				Vector3 pos = new Vector3(target.transform.position.x, anchorpointend.y, anchorpointend.z) + new Vector3(1f, 0f, 0f) - anchorpointstart;
				
				float degree = 360*(Time.time - starttime);
				
				// At 1 rad/s, sine passes 0.95 near t = 1.25 s. That step lands Seismic and moves
				// straight to 12.
				float angle = (Time.time - starttime)*speed*speeds % (2*Mathf.PI);
				float sine = Mathf.Sin(angle);
				
				if(sine > 0.95f)
				{
					Seismic();
					actiontype = 12;
					starttime = Time.time;
				}
				
				destination = anchorpointstart + 
					new Vector3(pos.x*sine, 
					pos.y*(Time.time - starttime) + 4f * Mathf.Abs(Mathf.Sin((Time.time - starttime)*speed*2*speeds)), 
					pos.z*sine);
				
				destinationrotation = Quaternion.Euler(0f, degree, 35f*Mathf.Sin((Time.time - starttime)*speed*speeds));
			}
			else if(actiontype == 11)//Seismic
			{
				// Drops toward a point 3 below its current spot each step until it is 2 below
				// anchorpointend, then strikes and holds in 12.
				if(transform.position.y < anchorpointend.y - 2f)
				{
					actiontype = 12;
					anchorpointend = transform.position;
					starttime = Time.time;
					Seismic();
				}
				
				destination = transform.position + new Vector3(0f, -3f, 0f);
				destinationrotation = transform.rotation;
			}
			else if(actiontype == 12)//Seismic
			{
				// Holds for 0.3 s, then records the current spot and time for the return in 13.
				if(Time.time - starttime > 0.3f)
				{
					actiontype = 13;
					anchorpointend = transform.position;
					starttime = Time.time;
					timedifference = Time.time;
				}
				
				destination = transform.position;
				destinationrotation = transform.rotation;
			}
			else if(actiontype == 13)//Seismic
			{
				
				float speeds = 0.7f;
				
				Vector3 pos = anchorpointend - anchorpointstart;
				
				// At 3.5 rad/s, sine falls from 1 to below 0 after about 0.45 s. x and z shrink
				// back toward the start anchor while the y offset scales down with the time since
				// timedifference.
				float angle = (0.5f*Mathf.PI+ (Time.time - starttime)*speed*speeds) % (2*Mathf.PI);
				float sine = Mathf.Sin(angle);
				
				if(sine < 0)
				{
					action = false;
				}
				
				destination = anchorpointstart + 
					new Vector3(pos.x*sine, 
					pos.y*((1 - (Time.time - timedifference)/1f)) + 3f * Mathf.Sin((Time.time - starttime)*speed*2*speeds), 
					pos.z*sine);
				
				destinationrotation = transform.rotation;
			}
			
			else if(actiontype == 20)
			{
				if(target == gameObject)//Defend, no need to kick
				{
					actiontype = 21;
				}
				else
				{
					float speeds = 0.3f;
					
					// Swings to 2.5 left and 1.5 below where the target stood at the start. At 1.5
					// rad/s the kick fires near t = 0.91 s and the action ends after about 2.09 s.
					Vector3 pos = anchorpointend + new Vector3(-2.5f, -1.5f, 0f) - anchorpointstart;
					
					float angle = (Time.time - starttime)*speed*speeds % (2*Mathf.PI);
					float sine = Mathf.Sin(angle);
					
					if(sine > 0.98f && !damagedealt)
					{
						damagedealt = true;
						BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
					}
					
					if(sine < 0)
					{
						action = false;
						starttime = Time.time;
						damagedealt = false;
					}
					
					destination = anchorpointstart + 
						new Vector3(pos.x*sine, 
						pos.y + 2f*Mathf.Abs(Mathf.Sin((Time.time - starttime)*speed*2*speeds)), 
						pos.z*sine);
					
					destinationrotation = Quaternion.Euler(0f, -180f*Mathf.Sin((Time.time - starttime)*speed*speeds), -10f*Mathf.Sin((Time.time - starttime)*speed*speeds));
				}
			}
			
			else if(actiontype == 21)//Kick
			{
				// Spins at 300 deg/s. The kick fires once past 90 degrees (0.3 s) and the spin
				// ends at 360 (1.2 s).
				float angle = 300f*(Time.time - starttime);
				
				if(!damagedealt && angle > 90f)
				{
					damagedealt = true;
					BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
				}
				
				if(angle >= 360)
				{
					action = false;
				}
				
				
				destinationrotation = Quaternion.Euler(0f, angle, 0);
				destination = startpos + 0.8f*new Vector3(Mathf.Sin((Time.time - starttime)*speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed), 2));
			}
			
			else if(actiontype == 30)
			{
				if(target == gameObject)//Defend, no need to move
				{
					actiontype = 31;
				}
				else
				{
					float speeds = 0.3f;
					
					// Same swing and timing as 20, but level with the target, and it applies
					// Barrier at the peak instead of a kick.
					Vector3 pos = anchorpointend + new Vector3(-2.5f, 0, 0f) - anchorpointstart;
					
					float angle = (Time.time - starttime)*speed*speeds % (2*Mathf.PI);
					float sine = Mathf.Sin(angle);
					
					if(sine > 0.98f && !damagedealt)
					{
						damagedealt = true;
						Barrier();
					}
					
					if(sine < 0)
					{
						action = false;
						starttime = Time.time;
						damagedealt = false;
					}
					
					destination = anchorpointstart + 
						new Vector3(pos.x*sine, 
						pos.y + 2f*Mathf.Abs(Mathf.Sin((Time.time - starttime)*speed*2*speeds)), 
						pos.z*sine);
					
					destinationrotation = Quaternion.Euler(0f, -180f*Mathf.Sin((Time.time - starttime)*speed*speeds), -10f*Mathf.Sin((Time.time - starttime)*speed*speeds));
				}
			}
			
			else if(actiontype == 31)//Barrier
			{
				// Same spin timing as 21, applying Barrier once.
				float angle = 300f*(Time.time - starttime);
				
				if(!damagedealt && angle > 90f)
				{
					damagedealt = true;
					Barrier();
				}
				
				if(angle >= 360)
				{
					action = false;
				}
				
				
				destinationrotation = Quaternion.Euler(0f, angle, 0);
				destination = startpos + 0.8f*new Vector3(Mathf.Sin((Time.time - starttime)*speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed), 2));
			}
			
			else if(actiontype == 40)//HamAttack1
			{
				float speeds = 0.3f;
				// Offset of 5 to the left, rising 1.5 per second in y.
				Vector3 pos = -new Vector3(5f, -3f*(Time.time - starttime)/2);
				
				// At 1.5 rad/s, sine passes 0.95 near t = 0.84 s. That step lands the first
				// Hamdemic and starts 41.
				float sine = Mathf.Sin((Time.time - starttime)*speed*speeds);
				
				if(sine > 0.95f && !damagedealt)
				{
					actiontype = 41;
					Hamdemic();
					anchorpointend = transform.position;
					// Taken before starttime is reset, so timedifference keeps the tilt reached at
					// the switch, which is used as the z tilt in phase 41.
					timedifference = -10f*Mathf.Sin((Time.time - starttime)*speed*speeds);
					starttime = Time.time;
					damagedealt = false;
				}
				
				destination = anchorpointstart + 
					new Vector3(pos.x*sine, 
					pos.y + 1.5f*Mathf.Abs(Mathf.Sin((Time.time - starttime)*speed*2*speeds)));
				
				destinationrotation = Quaternion.Euler(0f, 0f, -10f*Mathf.Sin((Time.time - starttime)*speed*speeds));
			}
			else if(actiontype == 41)//Hamdemic
			{
				// Spins at 300 deg/s with hit windows at 90–115, 180–210 and above 270 degrees,
				// and the gaps 120–170 and 220–260 re-arm damagedealt. Past 360 (1.2 s) one more
				// Hamdemic fires and 42 begins, so a full run can hit up to five times counting
				// the one on entry.
				float angle = 300f*(Time.time - starttime);
				float speeds = 0.6f;
				
				if(!damagedealt && angle > 90 && angle < 115)
				{
					Debug.Log("Ham1");
					damagedealt = true;
					Hamdemic();
				}
				else if(angle > 120 && angle < 170)
				{
					damagedealt = false;
				}
				if(!damagedealt && angle > 180 && angle < 210)
				{
					Debug.Log("Ham2");
					damagedealt = true;
					Hamdemic();
				}
				else if(angle > 220 && angle < 260)
				{
					damagedealt = false;
				}
				if(!damagedealt && angle > 270)
				{
					Debug.Log("Ham3");
					damagedealt = true;
					Hamdemic();
				}
				
				if(angle > 360)
				{
					Hamdemic();
					actiontype = 42;
					anchorpointend = transform.position;
					starttime = Time.time;
					timedifference = Time.time;
				}
				
				// Hovers around the spot where 41 began, tilted by the z angle saved in
				// timedifference.
				destination = anchorpointend + 
					new Vector3(0f, 
					1f*Mathf.Sin((Time.time - starttime)*speed*0.5f*speeds));
				destinationrotation = Quaternion.Euler(0f, angle, timedifference);
			}
			else if(actiontype == 42)//HamAttack1
			{
				float speeds = 0.7f;
				
				Vector3 pos = anchorpointend - anchorpointstart;
				
				// Same return as 13: sine falls from 1 to below 0 after about 0.45 s, which ends
				// the action.
				float angle = (0.5f*Mathf.PI+ (Time.time - starttime)*speed*speeds) % (2*Mathf.PI);
				float sine = Mathf.Sin(angle);
				
				if(sine < 0)
				{
					action = false;
				}
				
				destination = anchorpointstart + 
					new Vector3(pos.x*sine, 
					pos.y*((1 - (Time.time - timedifference)/1f)) + 3f * Mathf.Sin((Time.time - starttime)*speed*2*speeds), 
					pos.z*sine);
				
				destinationrotation = transform.rotation;
			}
		}
			
		// Actiontypes 50 and 51 run whether or not dead is set, so these phases keep running
		// even while dead.
		if(action)//Universal action
		{
			if(actiontype == 50)
			{
				float speeds = 0.3f;
				
				Vector3 pos = new Vector3(-8f, -1.5f, 0f);
				
				// Swings 8 left and 1.5 below the start anchor at 1.5 rad/s. Near t = 0.91 s it
				// switches to 51 and starts the cut timer.
				float angle = (Time.time - starttime)*speed*speeds % (2*Mathf.PI);
				float sine = Mathf.Sin(angle);
				
				if(sine > 0.98f && !damagedealt)
				{
					Debug.Log("Now");
					actiontype = 51;
					timedifference = Time.time;
					damagedealt = false;
				}
				
				destination = anchorpointstart + 
					new Vector3(pos.x*sine, 
					pos.y + 2f*Mathf.Abs(Mathf.Sin((Time.time - starttime)*speed*2*speeds)), 
					pos.z*sine);
				
				destinationrotation = Quaternion.Euler(0f, -180f*Mathf.Sin((Time.time - starttime)*speed*speeds), -10f*Mathf.Sin((Time.time - starttime)*speed*speeds));
			}
			else if(actiontype == 51)
			{
				// Three cuts fire after the switch, at 0.6–0.78 s, at 1.2–1.45 s and past 1.8 s,
				// and the gaps between them re-arm damagedealt.
				float elapsed = Time.time - timedifference;
				if(!damagedealt && elapsed > 0.6f && elapsed < 0.78f)
				{
					damagedealt = true;
					Cut();
				}
				if(elapsed < 1f && elapsed > 0.8f)
				{
					damagedealt = false;
				}
				if(!damagedealt && elapsed > 1.2f && elapsed < 1.45f)
				{
					damagedealt = true;
					Cut();
				}
				if(elapsed < 1.7f && elapsed > 1.5f)	
				{
					damagedealt = false;
				}
				if(!damagedealt && elapsed > 1.8f)
				{
					damagedealt = true;
					Cut();
				}
				
				float speeds = 0.3f;
				
				destination = transform.position + new Vector3(0f, 0f, 0f);
				
				destinationrotation = Quaternion.Euler(0f, -180f*Mathf.Sin((Time.time - starttime)*speed*speeds), -10f*Mathf.Sin((Time.time - starttime)*speed*speeds));
				
				// After 2.3 s it shields the other heroes, cuts once more and sets dead. That
				// sends it to the dead pose below and stops further waits.
				if(Time.time - timedifference > 2.3f)
				{
					DoubleBuff();
					Cut();
					dead = true;
					action = false;
				}
			}
		}
		
		// Replaces every phase's destination while dead, including the step on which 51 sets dead.
		if(dead)
		{
			destination = startpos + new Vector3(-1f, -10f, 0f);
		}
		
		// Moves 20% of the remaining gap each step, so a gap of 1 becomes 0.8, then 0.64. Rotation
		// closes 40% of its gap per step.
		transform.position += (destination - transform.position) * 0.2f;
		transform.rotation = Quaternion.Slerp(transform.rotation, destinationrotation, 0.4f);
		
	}
}
