/*
 * Drives a battle monster in Unity that waits a random time, picks a move and target, then plays
 * that move out step by step as a state machine keyed by actiontype. FixedUpdate starts the
 * waitandaction coroutine whenever the monster is idle and alive. That coroutine calls DoAction,
 * which chooses a move and hands off to StartAction, and each FixedUpdate branch then computes a
 * goal position and rotation from the time since starttime. Damage and effects go out through
 * Monster, Character and BattleMenu at set points, then the branch moves to the next actiontype or
 * clears action. The fields starttime, timedifference, damagedealt and the two anchor points carry
 * state from one phase to the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CyberdemonChan : MonoBehaviour {	
	/// <summary>
	/// Incoming attack notifications added by YouAreTargeted. DoAction drops only the oldest entry
	/// per call, and only while more than three are held.
	/// </summary>
	List<AttackNotification> attacks;
	int weapon;
	int accessory;
	int level;
	float speed;
	/// <summary>
	/// True while an action phase runs in FixedUpdate. doingaction is true while a wait coroutine
	/// is pending.
	/// </summary>
	bool action;
	float starttime;
	/// <summary>
	/// Selects the FixedUpdate branch: -1 shield spin, 0/-10/-11 attack phases, 10 tornado, 11-13
	/// stun, 20/21 kick, 30/31 barrier, 40-42 bombs, 50/51 cross.
	/// </summary>
	int actiontype;
	Vector3 startpos;
	/// <summary>
	/// A second clock some phases use. In phase 41 it instead holds a z tilt angle carried over
	/// from phase 40.
	/// </summary>
	float timedifference;
	Vector3 anchorpointstart;
	Vector3 anchorpointend;
	public GameObject Bacteria;
	public GameObject temp;
	public GameObject cut;
	public GameObject boltcharge;
	GameObject target;
	/// <summary>
	/// One-shot latch so that a hit fires once across the many FixedUpdate steps inside its time
	/// window. It is cleared in the gaps between pulses.
	/// </summary>
	bool damagedealt;
	public bool dead;
	bool doingaction;
	/// <summary>
	/// Index 0 is the MP cost that DoAction and waitandaction check.
	/// </summary>
	float[] abilitycosts;
	bool[] abilityconditions;
	
	void Kill()
	{
		dead = true;
	}
	
	void Revive()
	{
		dead = false;
	}
	
	/// <summary>
	/// Ignored while an action runs. The weapon value read in Start becomes the actiontype, so
	/// weapon 0 gives the approach attack.
	/// </summary>
	void Attack(int Target)
	{
		if (!action)
		{
			target = BattleMenu.battleMenu.Monsters[Target].gameObject;
			actiontype = weapon;
			StartAction();
		}
	}
	void StartAction()
	{
		// timedifference and starttime are reused by the action branches as phase clocks. Only
		// starttime is reset here, so each action's curve starts at 0; timedifference gets the time
		// since the last start.
		timedifference = Time.time - starttime;
		starttime = Time.time;
		damagedealt = false;
		anchorpointstart = transform.position;
		// target must be set before this call, because the end anchor is read from it.
		anchorpointend = target.transform.position;
		action = true;
		// Clearing doingaction lets FixedUpdate start the next wait as soon as action goes false
		// again.
		doingaction = false;
	}
	
	void Ability1(GameObject Target)
	{
		actiontype = 10;
		target = Target;
		StartAction();
	}
	void Ability2(GameObject Target)
	{
		if (Target.GetComponent<Character>() != null)
		{
			actiontype = 20;
			target = Target;
			StartAction();
		}
		else if (Target.GetComponent<Monster>() != null)
		{
			Debug.Log ("Error! No picking monsters!");
		}
		else
		{
			Debug.Log ("Major bug");
		}
	}	
	void Ability3(GameObject Target)
	{
		if (Target.GetComponent<Character>() != null)
		{
			actiontype = 30;
			target = Target;
			StartAction();
		}
		else if (Target.GetComponent<Monster>() != null)
		{
			Debug.Log ("Error! No picking monsters!");
		}
		else
		{
			Debug.Log ("Major bug");
		}
	}	
	void Ability4(GameObject Target)
	{
		actiontype = 40;
		target = Target;
		StartAction();
		// Spawns a copy of the Bacteria object at its own position and rotation.
		Instantiate(Bacteria, Bacteria.transform.position, Bacteria.transform.rotation);
	}	
	void Ability5(GameObject Target)
	{
		target = Target;
		StartAction();
		// Setting actiontype after StartAction is harmless because StartAction does not read it.
		actiontype = 50;
		if (Target.GetComponent<Monster>() != null)
		{}
		else if (Target.GetComponent<Character>() != null)
		{
			
		}
		else
		{
			Debug.Log("Major bug");
		}
	}
	
	void AttentionHog()
	{}
	
	void Cut()
	{	
		// The cut is placed 0.2 below the monster and parented to it, so it follows the monster's
		// movement.
		GameObject newcut = Instantiate(cut, transform.position + new Vector3(0,-0.2f,0), cut.transform.rotation) as GameObject;
		newcut.transform.parent = transform;
	}
	
	void Hamdemic()
	{
		// Calls Hurt on this object's Character component once per monster and once per party
		// member, each with 0.05.
		foreach (Monster M in BattleMenu.battleMenu.Monsters) {
			GetComponent<Character>().Hurt(0,0.05f,true,M.gameObject);
		}
		foreach (Character M in BattleMenu.battleMenu.Chars) {
			GetComponent<Character>().Hurt(0,0.05f,true,M.gameObject);
		}
	}	
	
	void Defend()
	{
		// Works like StartAction but keeps target, anchorpointend and damagedealt, and leaves
		// doingaction as it is.
		if (!action)
		{
			timedifference = Time.time - starttime;
			starttime = Time.time;
			action = true;
			actiontype = -1;
			anchorpointstart = transform.position;
		}
	}
	
	void Power(int id)
	{}
	
	void BulletTime()
	{
		BattleMenu.battleMenu.BulletTimeOn();
	}
	
	void ATKDMG()
	{
			GetComponent<Monster>().Hurt(-1,0.08f,false,target);
	}
	
	void Seismic()
	{
		GetComponent<Monster>().Hurt(5,0.2f,true,target);
	}
	
	void Barrier()
	{
		target.GetComponent<Character>().Shield (true, false);
	}
	
	void DoubleBuff()
	{
		foreach (Character C in BattleMenu.battleMenu.Chars)
		{
			// Skips the party member whose component is this object's own Character.
			if (C != GetComponent<Character>())
			{
				C.Shield(true,true);
			}
		}
	}

	// Use this for initialization
	void Start () {
		attacks = new List<AttackNotification>();
		doingaction = false;
		damagedealt = false;
		startpos = transform.position;
		// The random offset of up to 0.3 s shifts the idle bob, so monsters that start in the same
		// frame move out of phase.
		starttime = Time.time + Random.Range(0f,0.3f);
		action = false;
		speed = 5.0f;
		// Saved weapon, accessory and level default to 0, 0 and 1 when the keys are absent.
		weapon = PlayerPrefs.GetInt("RBW",0);
		accessory = PlayerPrefs.GetInt("RBA",0);
		level = PlayerPrefs.GetInt("RBL",1);
		dead = false;
		abilitycosts = new float[1] {1};
		abilityconditions = new bool[1] {true};
	}
	
	void YouAreTargeted(AttackNotification notification)
	{
		attacks.Add(notification);
	}
	
	Character lowesthp()
	{
		// Picks the party member at the index BattleMenu.LowestHP returns.
		return BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.LowestHP()];
	}
	
	void DoAction()
	{
		// Ends any wait coroutine still running, including the one that called this method, which
		// finishes right after anyway.
		StopAllCoroutines();
		// Clearing doingaction here lets FixedUpdate retry on a later step, though only while the
		// monster is alive.
		if (dead || Livinglist().Count == 0) { doingaction = false; return; }
		actiontype = -1;
		target = gameObject;
		bool TargetedComing = false;
		int chosenability = -1;
		foreach (AttackNotification notification in attacks)
		{
			// An attack due about 0.44 s from now, within 0.1 s, skips move selection and leaves
			// actiontype at -1, the shield spin. For example, notification.time = now + 0.5 gives
			// |0.44 - 0.5| = 0.06 < 0.1.
			if (Mathf.Abs(Time.time+0.44f - notification.time) < 0.1f)
			{
				TargetedComing = true;
				actiontype = -1;
			}
		}
		if (attacks.Count > 3)
			attacks.RemoveAt(0);
		if (!TargetedComing)
		{
			// With enough MP the tornado, ability 0, is picked. Otherwise the plain attack,
			// actiontype 0, is used.
			if (GetComponent<Monster>().mp >= abilitycosts[0]) // air tornado
			{
				chosenability = 0;
				target = lowesthp().gameObject;
			}
			else
			{
				actiontype = 0;
				target = lowesthp().gameObject;
			}
		}
		
		if (chosenability != -1) {
			Bacteria.GetComponent<ParticleSystem>().enableEmission = true;
			// Ability 0 maps to actiontype 10. Emission turned on here is turned off when that
			// branch ends.
			actiontype = 10*(chosenability+1);
			GetComponent<Monster>().ReduceMP(abilitycosts[0]);
		}
		
		List<Character> living = Livinglist();
		
		// The target picked above is always replaced here. A monster takes the living party member
		// whose index matches its id, or a random living one when the id is past the end.
		// DoAction returns early when no hero stands, so the list is never empty here.
		if (GetComponent<Monster>().id >= living.Count)
		{
			target = living[Random.Range(0,living.Count)].gameObject;
		}
		else
		{
			target = living[GetComponent<Monster>().id].gameObject;
		}
		print (actiontype + " chosen with target " + target.name);
		StartAction();
	}
	
	List<Character> Livinglist()
	{
		// Only the first three Chars are checked, against hp1 to hp3, in their original order. If
		// hp1 is 0, Chars[1] becomes living[0], so the id-based pick in DoAction shifts.
		List<Character> livinglist = new List<Character>();
		if (BattleMenu.battleMenu.Chars.Length > 0 && BattleMenu.battleMenu.hp1 > 0)
		{
			livinglist.Add (BattleMenu.battleMenu.Chars[0]);
		}
		if (BattleMenu.battleMenu.Chars.Length > 1 && BattleMenu.battleMenu.hp2 > 0)
		{
			livinglist.Add (BattleMenu.battleMenu.Chars[1]);
		}
		if (BattleMenu.battleMenu.Chars.Length > 2 && BattleMenu.battleMenu.hp3 > 0)
		{
			livinglist.Add (BattleMenu.battleMenu.Chars[2]);
		}
		return livinglist;
	}
	
	/// <summary>
	/// The wait is 60 to 79 ticks of 0.05 s, which is 3.0 to 3.95 s. In half the runs (guarddown
	/// false), if MP is short or HP is below 0.25, an attack landing about 0.3 s from now ends the
	/// wait at once, so the monster reacts sooner.
	/// </summary>
	IEnumerator waitandaction()
	{
		doingaction = true;
		bool guarddown = Random.Range(0,2) == 0;
		int waittime = Random.Range(60,80);
		for (int i=0;i<waittime;i++)
		{
			yield return new WaitForSeconds(0.05f);
			if (!guarddown)
			{
				if (GetComponent<Monster>().mp < abilitycosts[0] || GetComponent<Monster>().hp < 0.25f)
				{
					foreach (AttackNotification notification in attacks)
					{
						if (Mathf.Abs(Time.time+0.3f - notification.time) < 0.1f)
						{
							// Setting i to waittime and breaking ends the inner loop, and the
							// outer loop's condition then fails, so DoAction runs at once.
							i = waittime;
							break;
						}
					}
				}
			}
			
		}
		DoAction();
	}
	
	void DamageAll()
	{
		foreach (Character C in BattleMenu.battleMenu.Chars)
		{
			GetComponent<Monster>().Hurt(5,0.02f,true,C.gameObject);
		}
	}
	
	
	void FixedUpdate () {
		// waitandaction sets doingaction to true before its first yield, so only one wait
		// coroutine starts. A new one starts only after StartAction clears doingaction and the
		// action has finished, and only while the monster is alive.
		if (!doingaction && !action && !dead)
		{
			StartCoroutine(waitandaction());
		}
		
		// Default goals: rest at startpos, or, when dead, lowered and rolled 270 degrees.
		Vector3 endpos = dead? startpos + new Vector3 (1,-2,0) : startpos;
		
		Quaternion endrotation = dead? Quaternion.Euler(0,0,270) : Quaternion.Euler(0,0,0);
		if (!dead)
		{
			if (!action)
			{
				// sin(x + pi) equals -sin(x), so x sways as 0.2*sin(3.5t) and y dips by
				// 0.2*sin²(3.5t), at speed 5 times 0.7.
				endpos = startpos + new Vector3(-Mathf.Sin((Time.time - starttime)*speed*0.7f + Mathf.PI)*0.2f, -Mathf.Pow(Mathf.Sin((Time.time -starttime)*speed*0.7f),2)*0.2f);
			}
			else if (actiontype == -1) // casting power shield
			{
				// The spin turns at 500 degrees per second and ends after 0.72 s. defensefactor
				// runs from 0.75 at 0 degrees to -0.25 at 180 degrees. The last value computed,
				// about 0.79 at 365 degrees, stays set after the spin ends.
				float angle = 500*(Time.time - starttime);
				GetComponent<Monster>().defensefactor = 0.75f - Mathf.Sin(angle/2*Mathf.Deg2Rad);
				if (angle >= 360)
				{
					action = false;
				}
				else
				{
					endrotation = Quaternion.Euler(0,angle,0);
					endpos = startpos + new Vector3(Mathf.Sin((Time.time-starttime)*speed)*0.8f,-Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed),2)*0.8f);
				}
			}
			else if (actiontype == 0) // approach attack
			{
				// This branch runs for a single step. Elapsed time is still near zero here, so the
				// sine stays far below 0.9, the reset is skipped, and phase -10 uses StartAction's
				// clock.
				actiontype = -10;
				float multiplier = 0.3f;
				float pos = ((Time.time - starttime)*speed*multiplier)%(Mathf.PI*2);
				float curvepos = Mathf.Sin(pos);
				if (curvepos > 0.9f)
					{
						starttime = Time.time;
						actiontype = -10;
					}
				endpos = anchorpointstart;
				endrotation = Quaternion.Euler(0,0,-35*Mathf.Sin((Time.time - starttime)*speed*multiplier));
			}
			else if (actiontype == -10) // attack charge up
			{
				float multiplier = 0.03f;
				Vector3 towards = target.transform.position - anchorpointstart;
				// x and z reach the target after 0.5 s and keep going until the x test fires. y
				// moves towards.y per second, plus a wobble of 0.5 at 8*5*2*0.03 = 2.4 rad/s.
				float curvepos = (Time.time - starttime)/0.5f;
				// The hit lands only once the monster has passed the target's x. It then switches
				// to the return leg.
				if (transform.position.x > anchorpointend.x)
				{
					ATKDMG();
					actiontype = -11;
					timedifference = Time.time;
					starttime = Time.time;
					anchorpointend = transform.position;
				}
				endpos = anchorpointstart + new Vector3(towards.x * curvepos,towards.y* (Time.time-starttime)/1f + ((0.5f)*Mathf.Sin((Time.time - starttime)*8*speed*2*multiplier)),towards.z * curvepos);
				endrotation = transform.rotation;
			}
			else if (actiontype == -11) // reverse back
			{
				float multiplier = 0.2f;
				Vector3 towards = target.transform.position - anchorpointstart;
				// The sine starts at pi/2, so curvepos starts at 1, the target's offset. At 1
				// rad/s it falls to 0 after about 1.57 s, and the action then ends. timedifference
				// equals starttime here, so the y term uses the same clock.
				float pos = ((Mathf.PI/2 + (Time.time - starttime)*speed*multiplier))%(Mathf.PI*2);
				float curvepos = Mathf.Sin(pos);
				if (curvepos < 0)
				{
					action = false;
				}
				endpos = anchorpointstart + new Vector3(towards.x * curvepos,towards.y* (1-(Time.time - timedifference)/1f) + ((3f)*Mathf.Sin((Time.time - starttime)*speed*2*multiplier)),towards.z * curvepos);
				endrotation = transform.rotation;
			}
			else if (actiontype == 10) // air tornado 
			{
				float multiplier = 0.1f;
				// The total of 0.2 only drives the wobble: 15 degrees at 5*0.2*4 = 4 rad/s.
				multiplier += 0.1f;
				float timer = (Time.time - starttime);
				// 1.2 is subtracted only once. Elapsed time from 1.2 to 2.4 s replays the five
				// pulses, 2.4 to 3.0 s is quiet, and timer passes 1.8 only after 3.0 s, so a
				// tornado can deal ten DamageAll pulses.
				if (timer > 1.2f)
				{
					timer -= 1.2f;
				}
				// DamageAll pulses at 0.2, 0.4, 0.6, 0.8 and 1.0 s, each hitting once in the 0.1 s
				// after it. The next 0.1 s window clears damagedealt to re-arm the next pulse.
				if (timer > 0.2f && timer < 0.3f && !damagedealt)
				{
					damagedealt = true;
					DamageAll();
				}
				if (timer > 0.3f && timer < 0.4f)
				{
					damagedealt = false;
				}
				
				if (timer > 0.4f && timer < 0.5f && !damagedealt)
				{
					damagedealt = true;
					DamageAll();
				}
				if (timer > 0.5f && timer < 0.6f)
				{
					damagedealt = false;
				}
				
				if (timer > 0.6f && timer < 0.7f && !damagedealt)
				{
					damagedealt = true;
					DamageAll();
				}
				if (timer > 0.7f && timer < 0.8f)
				{
					damagedealt = false;
				}
				
				if (timer > 0.8f && timer < 0.9f && !damagedealt)
				{
					damagedealt = true;
					DamageAll();
				}
				if (timer > 0.9f && timer < 1.0f)
				{
					damagedealt = false;
				}
				
				if (timer > 1.0f && timer < 1.1f && !damagedealt)
				{
					damagedealt = true;
					DamageAll();
				}
				if (timer > 1.1f && timer < 1.2f)
				{
					damagedealt = false;
				}
				
				if (timer > 1.8f)
				{
					Bacteria.GetComponent<ParticleSystem>().enableEmission = false;
					action = false;
				}
				endpos = transform.position;
				endrotation = Quaternion.Euler (0,0,15*Mathf.Sin((Time.time - starttime)*speed*multiplier*4));
			}
			else if (actiontype == 11) // stun1
			{
				// Each step aims 3 units below the current position and eases 0.2 of the way
				// there, falling 0.6 per step. Impact comes once the monster is 2 units below the
				// target's starting position.
				if (transform.position.y < anchorpointend.y - 2) // impact for stun1
				{
					actiontype = 12;
					anchorpointend = transform.position;
					starttime = Time.time;
					Seismic ();
				}
				endpos = transform.position + new Vector3(0,-3f,0); // fall down
				endrotation = transform.rotation;
			}
			else if (actiontype == 12) // stun1
			{
				// Holds still for 0.3 s of elapsed time before the return.
				if (Time.time - starttime > 0.3f)
				{
					actiontype = 13;
					anchorpointend = transform.position;
					starttime = Time.time;
					timedifference = Time.time;
				}
				endpos = transform.position; // stunned for a second
				endrotation = transform.rotation;
			}
			else if (actiontype == 13) // stun1 return
			{
				float multiplier = 0.7f;
				Vector3 towards = anchorpointend - anchorpointstart;
				// At 3.5 rad/s from pi/2, curvepos drops below 0 after about 0.45 s.
				float pos = ((Mathf.PI/2 + (Time.time - starttime)*speed*multiplier))%(Mathf.PI*2);
				float curvepos = Mathf.Sin(pos);
				if (curvepos < 0)
				{
					action = false;
				}
				endpos = anchorpointstart + new Vector3(towards.x * curvepos,towards.y* (1-(Time.time - timedifference)/1f) + ((3f)*Mathf.Sin((Time.time - starttime)*speed*2*multiplier)),towards.z * curvepos);
				endrotation = transform.rotation;
			}
			else if (actiontype == 20) // lil' kick
			{
				if (target == gameObject) // if you accidently target yourself, then whatever, just spin and forget about it.
				{
					actiontype = 21;
				}
				else
				{
					float multiplier = 0.3f;
					// The arc aims 2.5 left of and 1.5 below the target. At 1.5 rad/s the sine
					// passes 0.98 near 1.05 s, where the single Kick lands, and goes negative
					// after about 2.09 s.
					Vector3 towards = anchorpointend + new Vector3(-2.5f,-1.5f,0) - anchorpointstart;
					float pos = ((Time.time - starttime)*speed*multiplier)%(Mathf.PI*2);
					float curvepos = Mathf.Sin(pos);
					if (curvepos > 0.98f && !damagedealt)
					{
						damagedealt = true;
						BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
					}
					if (curvepos < 0)
					{
						action = false;
						// Resetting starttime gives the idle bob a fresh phase.
						starttime = Time.time;
						damagedealt = false;
					}
					endpos = anchorpointstart + new Vector3(towards.x * curvepos,towards.y + (2f)*Mathf.Abs(Mathf.Sin((Time.time - starttime)*speed*2*multiplier)),towards.z * curvepos);
					endrotation = Quaternion.Euler(0,-180*Mathf.Sin((Time.time - starttime)*speed*multiplier),-10*Mathf.Sin((Time.time-starttime)*speed*multiplier));
				}
			}
			else if (actiontype == 21)
			{
				// Spins at 300 degrees per second, kicks once past 90 degrees (0.3 s) and ends at
				// 360 degrees (1.2 s).
				float angle = 300*(Time.time - starttime);
				if (!damagedealt && angle > 90)
				{
					damagedealt = true;
					BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
				}
				if (angle >= 360)
				{
					action = false;
				}
				endrotation = Quaternion.Euler(0,angle,0);
				endpos = startpos + new Vector3(Mathf.Sin((Time.time-starttime)*speed)*0.8f,-Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed),2)*0.8f);
			}
			else if (actiontype == 30) // lil' barrier
			{
				if (target == gameObject) // if you accidently target yourself, then whatever, just spin and forget about it.
				{
					actiontype = 31;
				}
				else
				{
					float multiplier = 0.3f;
					// Same arc as the kick, offset only 2.5 in x, with Barrier applied at the
					// peak.
					Vector3 towards = anchorpointend + new Vector3(-2.5f,0,0) - anchorpointstart;
					float pos = ((Time.time - starttime)*speed*multiplier)%(Mathf.PI*2);
					float curvepos = Mathf.Sin(pos);
					if (curvepos > 0.98f && !damagedealt)
					{
						damagedealt = true;
						Barrier();
					}
					if (curvepos < 0)
					{
						action = false;
						starttime = Time.time;
						damagedealt = false;
					}
					endpos = anchorpointstart + new Vector3(towards.x * curvepos,towards.y + (2f)*Mathf.Abs(Mathf.Sin((Time.time - starttime)*speed*2*multiplier)),towards.z * curvepos);
					endrotation = Quaternion.Euler(0,-180*Mathf.Sin((Time.time - starttime)*speed*multiplier),-10*Mathf.Sin((Time.time-starttime)*speed*multiplier));
				}
			}
			else if (actiontype == 31)
			{
				float angle = 300*(Time.time - starttime);
				if (!damagedealt && angle > 90)
				{
					damagedealt = true;
					Barrier ();
				}
				if (angle >= 360)
				{
					action = false;
				}
				endrotation = Quaternion.Euler(0,angle,0);
				endpos = startpos + new Vector3(Mathf.Sin((Time.time-starttime)*speed)*0.8f,-Mathf.Pow(Mathf.Sin((Time.time - starttime)*speed),2)*0.8f);
			}
			else if (actiontype == 40) // Hamdemic Bombs
			{
				float multiplier = 0.3f;
				// Negating gives (-5, 1.5t, 0): a fixed leftward reach while y rises with elapsed
				// time.
				Vector3 towards = -new Vector3(5,-3*(Time.time - starttime)/2);
				float pos = Mathf.Sin ((Time.time - starttime)*speed*multiplier);
				// sin(1.5t) passes 0.95 at about 0.84 s, which drops the first bomb and switches
				// to phase 41.
				if (pos > 0.95f && !damagedealt)
				{
					actiontype = 41;
					Hamdemic();
					anchorpointend = transform.position;
					// Stores the current z tilt, so phase 41 keeps it as its z rotation.
					timedifference = -10*Mathf.Sin((Time.time - starttime)*speed*multiplier);
					starttime = Time.time;
					damagedealt = false;
				}
				endpos = anchorpointstart + new Vector3(towards.x * pos,towards.y + (1.5f)*Mathf.Abs(Mathf.Sin((Time.time - starttime)*speed*2*multiplier)));
				endrotation = Quaternion.Euler(0,0,-10*Mathf.Sin((Time.time-starttime)*speed*multiplier));
			}
			else if (actiontype == 41)
			{
				// At 300 degrees per second, bombs fire in the 90-115, 180-210 and above-270
				// windows, with the latch re-armed in between. Past 360 one more Hamdemic runs,
				// making five in all when every window is hit by a step.
				float angle = 300*(Time.time - starttime);
				float multiplier = 0.6f;
				if (!damagedealt && angle > 90 && angle <115) // bomb 1
				{
					print("Ham1");
					damagedealt = true;
					Hamdemic();
				}
				else if (angle > 120 && angle < 170) {
					damagedealt = false;
				}
				else if (!damagedealt && angle > 180 && angle < 210) // bomb 2
				{
					print("Ham2");
					damagedealt = true;
					Hamdemic();
				}
				else if (angle > 220 && angle < 260) {
					damagedealt = false;
				}
				else if (!damagedealt && angle > 270) // bomb 3
				{
					print("Ham3");
					damagedealt = true;
					Hamdemic();
				}
				if (angle > 360)
				{	//true ending
					Hamdemic();
					actiontype = 42;
					anchorpointend = transform.position;
					starttime = Time.time;
					timedifference = Time.time;
				}
				// Bobs 1 unit about the position where the bombing began, at 5*0.5*0.6 = 1.5
				// rad/s.
				endpos = anchorpointend + new Vector3(0,1f*Mathf.Sin((Time.time - starttime)*speed*0.5f*multiplier));
				endrotation = Quaternion.Euler(0,angle,timedifference);
			}
			else if (actiontype == 42) // stun after out-of-bomb
			{
				float multiplier = 0.7f;
				Vector3 towards = anchorpointend - anchorpointstart;
				// Same return curve as stun phase 13: 3.5 rad/s, ending after about 0.45 s.
				float pos = ((Mathf.PI/2 + (Time.time - starttime)*speed*multiplier))%(Mathf.PI*2);
				float curvepos = Mathf.Sin(pos);
				if (curvepos < 0)
				{
					action = false;
				}
				endpos = anchorpointstart + new Vector3(towards.x * curvepos,towards.y* (1-(Time.time - timedifference)/1f) + ((3f)*Mathf.Sin((Time.time - starttime)*speed*2*multiplier)),towards.z * curvepos);
				endrotation = transform.rotation;
			}
		}
		
		if (action)
		{
			// These branches sit outside the !dead block, so they run whenever action is set.
			if (actiontype == 50) // northern cross
			{
				float multiplier = 0.3f;
				Vector3 towards = new Vector3(-8,-1.5f,0);
				float pos = ((Time.time - starttime)*speed*multiplier)%(Mathf.PI*2);
				float curvepos = Mathf.Sin(pos);
				// The arc reaches 8 left and 1.5 down. At the peak the dash becomes the slash
				// phase, with timedifference as its clock and starttime kept so the rotation does
				// not jump.
				if (curvepos > 0.98f && !damagedealt)
				{
					print("Now");
					actiontype = 51;
					timedifference = Time.time;
					damagedealt = false;
				}
				endpos = anchorpointstart + new Vector3(towards.x * curvepos,towards.y + (2f)*Mathf.Abs(Mathf.Sin((Time.time - starttime)*speed*2*multiplier)),towards.z * curvepos);
				endrotation = Quaternion.Euler(0,-180*Mathf.Sin((Time.time - starttime)*speed*multiplier),-10*Mathf.Sin((Time.time-starttime)*speed*multiplier));
			}
			else if (actiontype == 51)
			{
				float elapsed = (Time.time - timedifference);
				// Three cuts land in the 0.6-0.78, 1.2-1.45 and after-1.8 s windows. Each needs a
				// step inside its window and a cleared latch.
				if (!damagedealt && elapsed > 0.6f && elapsed < 0.78f)
				{
					damagedealt = true;
					Cut();
				}
				if (elapsed < 1f && elapsed > 0.8f)
				{
					damagedealt = false;
				}
				if (!damagedealt && elapsed > 1.2f && elapsed < 1.45f)
				{
					damagedealt = true;
					Cut();
				}
				if (elapsed < 1.7f && elapsed > 1.5f)
				{
					damagedealt = false;
				}
				if (!damagedealt && elapsed > 1.8f)
				{
					damagedealt = true;
					Cut ();
				}
				
				float multiplier = 0.3f;
				// Holds the current position while the rotation keeps turning on the original
				// clock.
				endpos = transform.position + new Vector3(0,0,0);
				endrotation = Quaternion.Euler(0,-180*Mathf.Sin((Time.time - starttime)*speed*multiplier),-10*Mathf.Sin((Time.time-starttime)*speed*multiplier));		
				// After 2.3 s the monster shields the party, makes a fourth cut and marks itself
				// dead. That sinks it and stops any new wait from starting.
				if (Time.time - timedifference > 2.3f)
				{
					DoubleBuff();
					Cut ();
					dead = true;
					action = false;
				}
			}
		}
		
		if (dead)
		{
			// Overrides every other goal while dead, sinking the monster 10 units.
			endpos = startpos + new Vector3(-1,-10,0);
		}
		
		// Closes 20% of the remaining gap each step: a 1 unit gap becomes 0.8 after one step and
		// about 0.33 after five. Rotation likewise closes 40% of the remaining angle per step.
		transform.position += (endpos - transform.position) *0.2f;
		transform.rotation = Quaternion.Slerp(transform.rotation,endrotation,0.4f);
	}
}
