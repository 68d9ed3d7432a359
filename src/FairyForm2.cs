/*
 * Runs one battle actor as a timed state machine. FixedUpdate starts the waitandaction coroutine
 * whenever the actor is idle and alive, the coroutine waits and then calls DoAction, and DoAction
 * picks a guard, attack or ability, chooses a living character as target and calls StartAction.
 * StartAction records the start time and anchor points and sets action. After that, each
 * FixedUpdate step computes a goal position and rotation from actiontype and the time since
 * starttime, switching actiontype between phases and firing each hit once per window through the
 * damagedealt latch. Attack, Defend and the Ability methods enter the same machine directly, and
 * each step the actor eases toward the goal by a fixed fraction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FairyForm2 : MonoBehaviour 
{
	/// <summary>
	/// Incoming attack notices from YouAreTargeted; DoAction and waitandaction compare each entry's
	/// time with Time.time plus a lead to decide whether an attack is about to land.
	/// </summary>
	List<AttackNotification> attacks;
	/// <summary>
	/// Read from PlayerPrefs in Start; Attack uses it directly as actiontype, so the default 0
	/// plays the lunge sequence 0, -10, -11.
	/// </summary>
	int weapon;
	int accessory;
	int level;
	float speed;
	bool action;
	/// <summary>
	/// Phase clock: each FixedUpdate branch measures progress as Time.time minus starttime, and
	/// phase changes reset it.
	/// </summary>
	float starttime;
	/// <summary>
	/// Selects the FixedUpdate branch: -1 spin, 0 then -10 and -11 lunge and return, 10 repeated
	/// DamageAll, 11 to 13 drop, pause and return, 20/21 kick, 30/31 barrier, 40 to 42 Hamdemic,
	/// 50/51 cuts.
	/// </summary>
	int actiontype;
	
	Vector3 startpos;
	/// <summary>
	/// StartAction stores the gap since the previous start here; later phases reuse the field as
	/// the moment a return or cut sequence began.
	/// </summary>
	float timedifference;
	/// <summary>
	/// Position when the action began, and the point each return leg heads back to; anchorpointend
	/// starts as the target's position and is later overwritten with the actor's own position at
	/// phase changes.
	/// </summary>
	Vector3 anchorpointstart;
	Vector3 anchorpointend;
	
	public GameObject Bacteria;
	public GameObject temp;
	public GameObject cut;
	public GameObject boltcharge;
	
	GameObject target;
	/// <summary>
	/// One-shot latch so a hit fires in only one step of its window; later windows clear it to
	/// rearm the next hit.
	/// </summary>
	bool damagedealt;
	public bool dead;
	
	/// <summary>
	/// True while a waitandaction is pending, which keeps FixedUpdate from starting a second one.
	/// </summary>
	bool doingaction;
	/// <summary>
	/// Entry 0 is the MP threshold that DoAction and waitandaction compare against Monster.mp.
	/// </summary>
	float[] abilitycosts;
	bool[] abilityconditions;
	
	/// <summary>
	/// Setting dead stops new coroutines in FixedUpdate and moves the goal to the dead pose; the
	/// manager's fairytype is also set to 2.
	/// </summary>
	void Kill()
	{
		Manager.manager.fairytype = 2;
		dead = true;
	}
	void Revive()
	{
		dead = false;
	}
	/// <summary>
	/// Ignored while an action runs; otherwise the monster at index Target in BattleMenu.Monsters
	/// becomes the target and the stored weapon value becomes the move.
	/// </summary>
	void Attack(int Target)
	{
		if(!action)
		{
			target = BattleMenu.battleMenu.Monsters[Target].gameObject;
			actiontype = weapon;
			StartAction();
		}
	}
	

	
	void StartAction()
	{
		// Taken before starttime is overwritten, so it holds the gap since the previous action's
		// start.
		timedifference = Time.time - starttime;
		starttime = Time.time;
		damagedealt = false;
		anchorpointstart = transform.position;
		anchorpointend = target.transform.position;
		action = true;
		// Clearing doingaction here lets FixedUpdate start a new waitandaction once action returns
		// to false.
		doingaction = false;
	}
	
	/// <summary>
	/// Starts move 10 with no check on the target; the target only supplies anchorpointend.
	/// </summary>
	void Ability1(GameObject Target)
	{
		actiontype = 10;
		target = Target;
		StartAction();
	}
	/// <summary>
	/// Only a Character target starts the kick move 20; a Monster or any other object only logs and
	/// leaves the state unchanged.
	/// </summary>
	void Ability2(GameObject Target)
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
	
	/// <summary>
	/// Same gate as Ability2, for the barrier move 30.
	/// </summary>
	void Ability3(GameObject Target)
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
	
	void Ability4(GameObject Target)
	{
		actiontype = 40;
		target = Target;
		StartAction();
		// The Bacteria prefab is spawned at its own stored position and rotation, not at the
		// actor.
		Instantiate(Bacteria,Bacteria.transform.position,Bacteria.transform.rotation);
	}
	
	void Ability5(GameObject Target)
	{
		target = Target;
		StartAction();
		// StartAction does not read actiontype, so setting it afterwards still takes effect; the
		// Monster and Character branches do nothing, and only other objects trigger the log.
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
	
	
	void AttentionHog()
	{
	}
	
	void Cut()
	{
		// Spawns the cut prefab 0.2 units below the actor and parents it, so it follows the
		// actor's later movement.
		GameObject cutter = Instantiate(cut,transform.position + new Vector3(0,-0.2f,0),cut.transform.rotation) as GameObject;
		cutter.transform.parent = transform;
	}
	void Hamdemic()
	{
		
		foreach(Monster m in BattleMenu.battleMenu.Monsters)
		{
			// Calls Hurt on this object's own Character component once per monster and once per
			// character, passing each one as the last argument.
			GetComponent<Character>().Hurt(0,0.05f,true,m.gameObject);
		}
		foreach(Character c in BattleMenu.battleMenu.Chars)
		{
			GetComponent<Character>().Hurt(0,0.05f,true,c.gameObject);
		}
	}

	
	/// <summary>
	/// Enters the spin move -1 as StartAction would, but leaves target, anchorpointend, damagedealt
	/// and doingaction as they were.
	/// </summary>
	void Defend()
	{
		if(!action)
		{
			timedifference = Time.time - starttime;
			starttime = Time.time;
			action = true;
			actiontype = -1;
			anchorpointstart = transform.position;
		}
	}
	
	void Power(int id)
	{
	}

	void BulletTime()
	{
		BattleMenu.battleMenu.BulletTimeOn();
	}
	
	/// <summary>
	/// Light hit used by the lunge, sent through this object's Monster.Hurt against the current
	/// target.
	/// </summary>
	void ATKDMG()
	{
		GetComponent<Monster>().Hurt(-1,0.08f,false,target);
	}
	
	void Seismic()
	{
		GetComponent<Monster>().Hurt (5, 0.2f, true, target);
	}
	
	void Barrier()
	{
		target.GetComponent<Character>().Shield(true,false);
	}
	
	/// <summary>
	/// Shields every character except one equal to this object's own Character component.
	/// </summary>
	void DoubleBuff()
	{
		foreach(Character c in BattleMenu.battleMenu.Chars)
		{
			if(c != GetComponent<Character>())
			{
				c.Shield(true,true);
			}
		}
	}
	
	void Start () 
	{
		attacks = new List<AttackNotification>();
		doingaction = false;
		damagedealt = false;
		startpos = Manager.startpos;
		// Starting up to 0.3 s in the future makes elapsed time briefly negative, so the first
		// idle bob phase varies from actor to actor.
		starttime = Time.time + Random.Range(0.0f,0.3f);
		action = false;
		speed = 5;
		// Unset keys fall back to weapon 0, accessory 0 and level 1.
		weapon = PlayerPrefs.GetInt("RBW",0);
		accessory = PlayerPrefs.GetInt("RBA",0);
		level = PlayerPrefs.GetInt("RBL",1);
		dead = false;
		
		abilitycosts = new float[1]{1};
		abilityconditions = new bool[1]{true};
		
		Manager.manager.battleended = false;
	}
	
	void YouAreTargeted(AttackNotification notification)
	{
		attacks.Add(notification);
	}
	
		Character lowesthp()
	{
		// The index into Chars comes from BattleMenu.LowestHP.
		return  BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.LowestHP()];
	}
	
	void DoAction()
	{
		// Stops any coroutine on this component, including a pending waitandaction, before a new
		// move is chosen.
		StopAllCoroutines();
		// With no living character the actor only clears doingaction and stays idle, so
		// FixedUpdate starts another wait on the next step.
		if(dead || Livinglist().Count == 0) { doingaction = false; return; }
		actiontype = -1;
		target = gameObject;
		bool guard = false; 
		int doing = -1;
		foreach(AttackNotification n in attacks)
		{
			// Guards when a notice lands 0.34 to 0.54 s ahead: at Time.time 10.0, a notice timed
			// 10.5 gives |10.44 − 10.5| = 0.06 < 0.1, so guard becomes true.
			if(Mathf.Abs(Time.time+0.44f-n.time)<0.1f)
			{
				guard = true;
				actiontype = -1;
			}
		}
		// Drops only the oldest entry per call, so the list can exceed four if notices arrive faster.
		if(attacks.Count > 3)
		{
			attacks.RemoveAt(0);
		}
		if(!guard)
		{		
			// With enough MP, doing marks the ability and actiontype stays -1, so the body plays
			// the spin while the blast lands; with too little MP, actiontype 0 starts the lunge.
			if(GetComponent<Monster>().mp >= abilitycosts[0])
			{
				doing = 0;
				target = lowesthp().gameObject;
			}
			else	
			{
				actiontype = 0;
				target = lowesthp().gameObject;
			}	
		}
		
		// The living-list choice replaces whatever target was picked above; DoAction returns early
		// when no character stands, so the list is never empty here.
		List<Character> livinglist = Livinglist();
		
		// With three living characters the middle one is chosen, otherwise the first living one;
		// for example, with only characters 0 and 2 alive, character 0.
		if(livinglist.Count == 3)
		{
			target = livinglist[1].gameObject;
		}
		else
		{
			target = livinglist[0].gameObject;
		}
		if(doing == 0)
		{
			Instantiate(Manager.manager.blastmaster, target.transform.position, Manager.manager.blastmaster.transform.rotation);
			GetComponent<Monster>().ReduceMP(1);
			
			// Ability path: a blast prefab at the target, 1 MP spent, and BattleMenu.ReduceHP
			// called with a large amount for the target's id.
			BattleMenu.battleMenu.ReduceHP(1000000,target.GetComponent<Character>().id);
		}

		StartAction();
	}
	
	
	/// <summary>
	/// Looks only at the first three entries of Chars, keeping each whose matching hp1, hp2 or hp3
	/// is above zero, in index order.
	/// </summary>
	List<Character> Livinglist()
	{
		List<Character> Livings = new List<Character>();
		if(BattleMenu.battleMenu.Chars.Length > 0)
		{
			if(BattleMenu.battleMenu.hp1 > 0)
			{
				Livings.Add(BattleMenu.battleMenu.Chars[0]);
			}
		}
		
		if(BattleMenu.battleMenu.Chars.Length > 1)
		{
			if(BattleMenu.battleMenu.hp2 > 0)
			{
				Livings.Add(BattleMenu.battleMenu.Chars[1]);
			}
		}
		if(BattleMenu.battleMenu.Chars.Length > 2)
		{
			if(BattleMenu.battleMenu.hp3 > 0)
			{
				Livings.Add(BattleMenu.battleMenu.Chars[2]);
			}
		}
		
		return Livings;
	}
	
	IEnumerator waitandaction()
	{
		doingaction = true;
		// Coin flip: when guarddown is true, the early-exit check below is skipped for this whole
		// wait.
		bool guarddown = Random.Range(0,2)==0;
		// Random.Range with equal int bounds returns that bound, so the wait is always 58 ticks of
		// 0.05 s, about 2.9 s.
		int waittime = Random.Range(58,58);
		for(int i = 0; i < waittime; i++)
		{
			yield return new WaitForSeconds(0.05f);
			if(guarddown == false)
			{
				// With low MP or HP under 0.25, an attack landing about 0.3 seconds ahead ends
				// the wait at once.
				if(GetComponent<Monster>().mp < abilitycosts[0] || GetComponent<Monster>().hp<0.25f)
				{
					foreach(AttackNotification n in attacks)
					{
						if(Mathf.Abs(Time.time+0.3f-n.time)<0.1f)
						{
							// Setting i to waittime lets the loop's i++ push it past the limit, so
							// DoAction runs right after this tick.
							i = waittime;
							break;
						}
					}	
				}
			}
		}
		
		
		// DoAction either returns early or reaches StartAction, and both paths clear doingaction.
		DoAction(); 
	}
	
	void DamageAll()
	{
		foreach(Character c in BattleMenu.battleMenu.Chars)
		{
			// Hurts each character through this object's Monster; move 10 calls this five times
			// per pass.
			GetComponent<Monster>().Hurt (5, 0.02f, true, c.gameObject);
		}
	}
	void FixedUpdate () 
	{
		// doingaction stays true from coroutine start until StartAction (or DoAction's early
		// return) clears it, so only one waitandaction runs at a time.
		if(!doingaction && !action && !dead)
		{
			StartCoroutine(waitandaction());
		}
		
		// Dead pose is offset and turned 270 degrees on z, but the dead check at the end of the
		// step overrides the position.
		Vector3 newpos = dead? startpos + new Vector3(1,-2,0) : startpos;
		Quaternion newrot = dead? Quaternion.Euler(0,0,270): Quaternion.Euler(0,0,0);
		if(!dead)
		{
			if(action == false)
			{
				// Idle bob: with θ = 3.5 rad/s × elapsed, -sin(θ+π) equals sin θ, so the actor
				// sways 0.2 sin θ sideways and dips 0.2 sin²θ, returning to startpos each half
				// turn.
				newpos = startpos + 0.2f*new Vector3(-Mathf.Sin((Time.time-starttime)*(speed)*0.7f+Mathf.PI), -Mathf.Pow(Mathf.Sin((Time.time-starttime)*(speed)*0.7f),2));
			}
			
			else if(actiontype == -1)
			{
				// angle2 is in degrees at 500 per second, so the spin lasts 0.72 s; defensefactor
				// falls from 0.75 to -0.25 at 180° (0.36 s) and climbs back toward 0.75.
				float angle2 = 500*(Time.time-starttime);		
				GetComponent<Monster>().defensefactor = 0.75f-Mathf.Sin(angle2/2*Mathf.PI/180);
				if(angle2 >= 360)
				{
					action = false;
				}
				else
				{
					newrot = Quaternion.Euler(0,angle2,0);
					newpos = startpos + 0.8f*new Vector3(Mathf.Sin((Time.time-starttime)*(speed)),-Mathf.Pow(Mathf.Sin((Time.time-starttime)*(speed)),2));
				}
			}
			
			else if(actiontype == 0)
			{
				// Move 0 lasts a single step: actiontype becomes -10 at once, and the sin > 0.9
				// reset fires only if elapsed time already puts the sine there.
				actiontype = -10;
				float speedIncreaseFactor = 0.3f;
				
				float mod = ((Time.time-starttime)*speed*speedIncreaseFactor)%(2*Mathf.PI);
				float sin = Mathf.Sin(mod);
				if(sin > 0.9f)
				{
					starttime = Time.time;
					actiontype = -10;
				}
				newpos = anchorpointstart;
				newrot = Quaternion.Euler(0,0,-35f*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor));
			}
			else if(actiontype == -10)
			{
				float speedIncreaseFactor = 0.03f;
				Vector3 anchpos = target.transform.position - anchorpointstart;
				
				
				// x and z close the gap to the target in 0.5 s (linearness is not clamped), y in 1
				// s, with a vertical wobble added.
				float linearness = (Time.time-starttime)/(0.5f);
				// The hit lands when the actor's x passes the target's starting x; the return
				// phase then begins from the current position.
				if(transform.position.x > anchorpointend.x)
				{
					ATKDMG();
					
					actiontype = -11;
					timedifference = Time.time;
					starttime = Time.time;
					anchorpointend = transform.position;
				}
				newpos = anchorpointstart + new Vector3(anchpos.x*(linearness),anchpos.y*((Time.time-starttime)/1)+0.5f*Mathf.Sin((Time.time-starttime)*8*speed*2*speedIncreaseFactor),anchpos.z*linearness);
				
				newrot = transform.rotation;
			}
			else if(actiontype == -11)
			{
				float speedIncreaseFactor = 0.2f;
				Vector3 anchpos = target.transform.position - anchorpointstart;
				
				// mod starts at π/2, so sin falls from 1 as the actor moves from the target's
				// position back toward anchorpointstart; at 5 × 0.2 = 1 rad/s, sin turns negative
				// after about 1.57 s, ending the action.
				float mod = ((90*Mathf.PI/180+(Time.time-starttime)*speed*speedIncreaseFactor))%(2*Mathf.PI);
				float sin = Mathf.Sin(mod);

				if(sin < 0)
				{
					action = false;
				}
				newpos = anchorpointstart + new Vector3(anchpos.x*sin,anchpos.y*(1-(Time.time-timedifference)/1)+3*Mathf.Sin((Time.time-starttime)*speed*2*speedIncreaseFactor),anchpos.z*sin);
				newrot = transform.rotation;
			}
			else if(actiontype == 10)
			{
				float speedIncreaseFactor = 0.1f;
				speedIncreaseFactor += 0.1f;
				float time = Time.time-starttime;
				
				// time wraps once after 1.2 seconds, so the five hits at 0.2, 0.4, 0.6, 0.8 and
				// 1.0 can repeat; the 1.8 end check is then first met at 3 seconds elapsed.
				if(time > 1.2f)
				{
					time -= 1.2f;
				}

				// Each hit fires once inside its 0.1 s window, and the 0.1 s window after it clears
				// the flag, rearming the next hit.
				if(time > 0.2f && time < 0.3f && damagedealt == false)
				{
					damagedealt = true;
					DamageAll();
				}
				if(time > 0.3f && time < 0.4f)
				{
					damagedealt = false;
				}
				
				if(time > 0.4f && time < 0.5f && damagedealt == false)
				{
					damagedealt = true;
					DamageAll();
				}
				if(time > 0.5f && time < 0.6f)
				{
					damagedealt = false;
				}
				
				if(time > 0.6f && time < 0.7f && damagedealt == false)
				{
					damagedealt = true;
					DamageAll();
				}
				if(time > 0.7f && time < 0.8f)
				{
					damagedealt = false;
				}
				
				if(time > 0.8f && time < 0.9f && damagedealt == false)
				{
					damagedealt = true;
					DamageAll();
				}
				if(time > 0.9f && time < 1f)
				{
					damagedealt = false;
				}
				
				if(time > 1f && time < 1.1f && damagedealt == false)
				{
					damagedealt = true;
					DamageAll();
				}
				if(time > 1.1f && time < 1.2f)
				{
					damagedealt = false;
				}
				
				if(time > 1.8f)
				{
					action = false;
				}
				newpos = transform.position;
				newrot = Quaternion.Euler(0,0,+15*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor*4));
			}
			
			else if(actiontype == 11)
			{
				// The goal sits 3 units below the actor each step until the actor is 2 units below
				// anchorpointend, and then Seismic hits.
				if(transform.position.y < anchorpointend.y-2)
				{
					actiontype = 12;
					anchorpointend = transform.position;
					starttime = Time.time;
					
					Seismic();
				}
				newpos = transform.position+new Vector3(0,-3f);
				newrot = transform.rotation;
			}
			else if(actiontype == 12)
			{
				// Holds still for 0.3 s before the return.
				if(Time.time - starttime > 0.3f)
				{
					actiontype = 13;
					anchorpointend = transform.position;
					starttime = Time.time;
					timedifference = Time.time;
				}
				
				newpos = transform.position;
				newrot = transform.rotation;
			}
			else if(actiontype == 13)
			{
				float speedIncreaseFactor = 0.7f;
				Vector3 anchpos = anchorpointend-anchorpointstart;
				// Same return shape as -11, but measured from anchorpointend and run at 5 × 0.7 =
				// 3.5 rad/s, so sin turns negative after about 0.45 s.
				float mod = ((90*Mathf.PI/180+(Time.time-starttime)*speed*speedIncreaseFactor)%(2*Mathf.PI));
				float sin = Mathf.Sin(mod);

				if(sin < 0)
				{
					action = false;
				}
				newpos = anchorpointstart + new Vector3(anchpos.x*sin,anchpos.y*(1-(Time.time-timedifference)/1)+3*Mathf.Sin((Time.time-starttime)*speed*2*speedIncreaseFactor),anchpos.z*sin);
				newrot = transform.rotation;
			}
			
			else if(actiontype == 20)
			{
				// Choosing itself as the target turns the kick into the spin move 21.
				if(target == gameObject)
				{
					actiontype = 21;
				}
				else
				{
					float speedIncreaseFactor = 0.3f;
					Vector3 anchpos = anchorpointend+new Vector3(-2.5f,-1.5f,0)-anchorpointstart;
					
					// At 5 × 0.3 = 1.5 rad/s the actor swings out to the offset beside the target;
					// sin passes 0.98 at about 0.91 s, where the kick fires once, and turns
					// negative at about 2.09 s, ending the action.
					float mod = (((Time.time-starttime)*speed*speedIncreaseFactor))%(2*Mathf.PI);
					
						float sin = Mathf.Sin(mod);
						if(sin > 0.98f && damagedealt == false)
						{
							damagedealt = true;
							BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
						}
						if(sin<0)
						{
							action = false;
							starttime = Time.time;
							damagedealt = false;
						}
						newpos = anchorpointstart + new Vector3(anchpos.x*sin,anchpos.y+2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*speedIncreaseFactor)),anchpos.z*sin);
						newrot = Quaternion.Euler(0,-180*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor),-10*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor));
				}
			}
			else if(actiontype == 21)
			{
				// At 300 degrees per second the kick fires once past 90° (0.3 s), and the spin
				// ends at 360° (1.2 s).
				float angle = 300*(Time.time-starttime);
				if(damagedealt == false && angle > 90)
				{
					damagedealt = true;
					BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
				}
				if(angle >= 360)
				{
					action = false;
				}
			
					newrot = Quaternion.Euler(0,angle,0);
					newpos = startpos + 0.8f*new Vector3(Mathf.Sin((Time.time-starttime)*(speed)),-Mathf.Pow(Mathf.Sin((Time.time-starttime)*(speed)),2));
				
			}
			
			else if(actiontype == 30)
			{
				// Same as move 20, with a level side offset and Barrier as the hit.
				if(target == gameObject)
				{
					actiontype = 31;
				}
				else
				{
					float speedIncreaseFactor = 0.3f;
					Vector3 anchpos = anchorpointend+new Vector3(-2.5f,0,0)-anchorpointstart;
					
					float mod = (((Time.time-starttime)*speed*speedIncreaseFactor))%(2*Mathf.PI);
					
						float sin = Mathf.Sin(mod);
						if(sin > 0.98f && damagedealt == false)
						{
							damagedealt = true;
							Barrier();
						}
						if(sin<0)
						{
							action = false;
							starttime = Time.time;
							damagedealt = false;
						}
						newpos = anchorpointstart + new Vector3(anchpos.x*sin,anchpos.y+2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*speedIncreaseFactor)),anchpos.z*sin);
						newrot = Quaternion.Euler(0,-180*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor),-10*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor));
				}
			}
			else if(actiontype == 31)
			{
				float angle = 300*(Time.time-starttime);
				if(damagedealt == false && angle > 90)
				{
					damagedealt = true;
					Barrier();
				}
				if(angle >= 360)
				{
					action = false;
				}
			
					newrot = Quaternion.Euler(0,angle,0);
					newpos = startpos + 0.8f*new Vector3(Mathf.Sin((Time.time-starttime)*(speed)),-Mathf.Pow(Mathf.Sin((Time.time-starttime)*(speed)),2));

			}
			
			else if(actiontype == 40)
			{
				float speedIncreaseFactor = 0.3f;
				// dif works out to (-5, 1.5 × elapsed), so the actor swings left and rises as time
				// goes on.
				Vector3 dif = -new Vector3(5,-3f*(Time.time-starttime)/2);
				float sin = Mathf.Sin((Time.time-starttime)*speed*speedIncreaseFactor);
				if(sin > 0.95f && damagedealt == false)
				{
					actiontype = 41;
					Hamdemic();
					anchorpointend = transform.position;
					// The current z tilt is saved in timedifference and reused as the fixed z
					// rotation throughout move 41.
					timedifference = -10*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor);
					starttime = Time.time;
					damagedealt = false;
				}
				
				newpos = anchorpointstart + new Vector3(dif.x*sin,dif.y+1.5f*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*speedIncreaseFactor)));
				newrot = Quaternion.Euler(0,0,-10*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor));	
			}
			
			else if(actiontype == 41)
			{
				float angle = 300*(Time.time-starttime);
				
				float speedIncreaseFactor = 0.6f;	
				// The else-if chain fires Hamdemic past 90°, 180° and 270°, rearming in between,
				// then once more past 360° (1.2 s) before the return; with the entry hit from move
				// 40, that makes up to five calls.
				if(damagedealt == false && angle > 90 && angle < 90+25)
				{
					print("Ham1");
					damagedealt = true;
					Hamdemic();
				}
				else if(angle > 90+30 && angle < 90+80)
				{
					damagedealt = false;
				}
				else if(damagedealt == false && angle > 180 && angle < 180+30)
				{
					print("Ham2");
					damagedealt = true;
					Hamdemic();
				}
				else if(angle > 180+40 && angle < 180+80)
				{
					damagedealt = false;
				}
				else if(damagedealt == false && angle > 180+90)
				{
					print("Ham3");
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
				newpos = anchorpointend + new Vector3(0,1*Mathf.Sin((Time.time-starttime)*(speed)*0.5f*speedIncreaseFactor));
				newrot = Quaternion.Euler(0,angle,timedifference);
			}
			else if(actiontype == 42)
			{
				float speedIncreaseFactor = 0.7f;
				Vector3 anchpos = anchorpointend-anchorpointstart;
				// Same return shape and timing as move 13.
				float mod = ((90*Mathf.PI/180+(Time.time-starttime)*speed*speedIncreaseFactor)%(2*Mathf.PI));
				float sin = Mathf.Sin(mod);

				if(sin < 0)
				{
					action = false;
				}
				newpos = anchorpointstart + new Vector3(anchpos.x*sin,anchpos.y*(1-(Time.time-timedifference)/1)+3*Mathf.Sin((Time.time-starttime)*speed*2*speedIncreaseFactor),anchpos.z*sin);
				newrot = transform.rotation;	
			}
			
	
		}
		// Moves 50 and 51 are handled here, outside the !dead check, whenever action is true.
		if(action)
		{
			
			if(actiontype == 50)
			{
				float speedIncreaseFactor = 0.3f;
				Vector3 pos = new Vector3(-8,-1.5f);
				
				float mod = (((Time.time-starttime)*speed*speedIncreaseFactor))%(2*Mathf.PI);
				
					float sin = Mathf.Sin(mod);
					// Reaching the peak at the far point switches to move 51 and starts its clock
					// in timedifference.
					if(sin > 0.98f && damagedealt == false)
					{
						print("Now");
						actiontype = 51;
						timedifference = Time.time;
						damagedealt = false;
					}
					newpos = anchorpointstart + new Vector3(pos.x*sin,pos.y+2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*speedIncreaseFactor)),pos.z*sin);
					newrot = Quaternion.Euler(0,-180*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor),-10*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor));
					
			}
			else if(actiontype == 51)
			{
				
				float elapsed = Time.time-timedifference;
				
				// Cut fires about 0.6, 1.2 and 1.8 s after the switch, each once through the
				// latch, which is rearmed in the 0.8–1.0 s and 1.5–1.7 s windows.
				if(damagedealt == false && elapsed > 0.6f && elapsed < 0.6f+0.18f)
				{
					damagedealt = true;
					Cut();
				}
				
				if(elapsed < 1f && elapsed > 1f-0.2f)
				{
					damagedealt = false;
				}
				
				if(damagedealt == false && elapsed > 1.2f && elapsed < 1.2f+0.25f)
				{
					damagedealt = true;
					Cut();
				}
				
				if(elapsed < 1.7f && elapsed > 1.7f-0.2f)
				{
					damagedealt = false;
				}
				
				if(damagedealt == false && elapsed > 1.8f)
				{
					damagedealt = true;
					Cut();
				}
				
				float speedIncreaseFactor = 0.3f;
				
				
				
				
				newpos = transform.position+new Vector3(0, 0);
				newrot = Quaternion.Euler(0,-180*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor),-10*Mathf.Sin((Time.time-starttime)*(speed)*speedIncreaseFactor));
				
				// After 2.3 seconds the move ends by shielding the other characters, cutting once
				// more and setting dead, which parks this object far below its start.
				if(Time.time - timedifference > 2.3f)
				{
					DoubleBuff();
					Cut();
					dead = true;
					action = false;
				}
				
			}
		}
		
		if(dead)
		{
			newpos = startpos + new Vector3(-1,-10);
		}
		// Eases 20% of the remaining gap per step: a goal 10 units away leaves 8 after one step
		// and about 1.07 after ten.
		transform.position += (newpos - transform.position)*0.2f;
		transform.rotation = Quaternion.Slerp(transform.rotation,newrot,0.4f);
	}
}
