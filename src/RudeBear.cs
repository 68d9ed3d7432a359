/*
 * Drives one party member's battle behaviour. Command methods set an actiontype, target and anchor
 * points and raise action, and FixedUpdate then runs the matching branch as a time-based animation
 * measured from starttime. Each branch builds a goal position and tilt and fires its effect once
 * at a set phase, with damagedealt guarding it; most branches end by clearing action and calling
 * UngreyChar. The rain moves through actiontype 40 to 43 and the sacrifice through 50 and 51,
 * neither resetting the clock between phases. The last two lines of FixedUpdate ease the transform
 * toward the goal every step.
 */
using UnityEngine;

public class RudeBear : MonoBehaviour
{

	public const float whitelight = 0.5f;
	/// <summary>
	/// Passed to Hurt for every monster on each RainDamage call; one rain sequence makes four such
	/// calls.
	/// </summary>
	public const float raindam = 0.075f;
	public const float atk = 0.05f;
	/// <summary>
	/// Read from PlayerPrefs in Start and copied into actiontype by Attack; its default of 0
	/// selects the basic-attack branch.
	/// </summary>
	private int weapon;
	private int accessory;
	private int level;

	private float speed;
	/// <summary>
	/// While true, a branch of FixedUpdate controls movement; while false, the idle bob runs.
	/// </summary>
	private bool action;
	private float starttime;
	/// <summary>
	/// Values handled: -1 defend, 0 attack, 10, 20 and 30 abilities, 40 to 43 rain phases, 50 and
	/// 51 sacrifice.
	/// </summary>
	private int actiontype;

	//these are anchor points for movement, particularly used for attacking

	private Vector3 startpos;
	/// <summary>
	/// Set by StartAction and Defend; the sacrifice also uses it to carry the final lean from phase
	/// 50 into 51.
	/// </summary>
	private float timedifference;
	private Vector3 anchorpointstart;
	private Vector3 anchorpointend;

	//meme-tier asset-grabbing
	public Rain rain;
	public GameObject temp;
	public GameObject bolt;
	public GameObject boltcharge;

	//the target of RudeBear's attack
	private GameObject target;

	//boolean to ensure there is only one hit per turn during action
	private bool damagedealt;
	/// <summary>
	/// When set, FixedUpdate skips every branch except the sacrifice phases and poses the bear
	/// lying down.
	/// </summary>
	public bool dead;

	void Kill()
	{
		dead = true;
	}
	void Revive()
	{
		dead = false;
	}

	//standard attack, attacks the chosen monster
	void Attack(int Target)
	{
		if(!action)
		{
			target = BattleMenu.battleMenu.Monsters[Target].gameObject;
			// 0.46 matches branch 0: the phase 3t passes asin(0.98) ≈ 1.37 at t ≈ 0.457 s, where
			// ATKDMG fires.
			GetComponent<Character>().Notify(target, Time.time + 0.46f, -1, atk, false);
			// A weapon value with no matching actiontype branch leaves action true with no branch
			// to clear it.
			actiontype = weapon;
			StartAction();
		}
	}
	void StartAction()
	{
		// The new starttime restarts every phase-based branch.
		timedifference = Time.time - starttime;
		starttime = Time.time;
		// Without this reset, the first check of the new action would see the previous action's
		// hit as done.
		damagedealt = false;
		anchorpointstart = transform.position;
		// Captured once, so branch 20 aims at where the target stood when the action began.
		anchorpointend = target.transform.position;
		action = true;
	}

	//call this when you wanna meme
	void Ability1(GameObject Target)
	{
		actiontype = 10;
		target = Target;
		StartAction();
	}

	//smaka an entity, give it 4 clicks of charge
	void Ability2(GameObject Target)
	{
		// Only party members can be charged; monsters and other objects just log a message.
		if(Target.GetComponent<Character>()!= null)
		{
			actiontype = 20;
			target = Target;
			StartAction();
		}
		else if (Target.GetComponent<Monster>()!= null)
		{
			Debug.Log("Error! No picking monsters!");
		}
		else
		{
			Debug.Log("Major bug");
		}
	}

	//sends lightning down at a target, hurting them badddddd
	void Ability3(GameObject Target)
	{
		// Only monsters can be struck; any other target logs a message and starts nothing.
		if(Target.GetComponent<Monster>()!= null)
		{
			actiontype = 30;
			target = Target;
			StartAction();
		}
		else if (Target.GetComponent<Character>()!= null)
		{
			Debug.Log("Error! No picking party!");
		}
		else
		{
			Debug.Log("Major bug");
		}
	}
	//meme-rain: every monster takes damage several times while the rain falls
	void Ability4(GameObject Target)
	{
		actiontype = 40;
		target = Target;
		StartAction();
		// Alpha is still 0 from Start, so the rain turns visible but fades in through phase 40.
		rain.renderer.enabled=true;
		rain.active = true;
	}

	//kek
	void Ability5(GameObject Target)
	{
		target = Target;
		StartAction();
		// Assigned after StartAction, which does not read actiontype, so the order has no effect.
		actiontype = 50;
		if(Target.GetComponent<Monster>()!= null)
		{

		}
		else if (Target.GetComponent<Character>()!= null)
		{

		}
		else
		{
			Debug.Log("Major bug");
		}
	}
	void ATKDMG()
	{
		GetComponent<Character> ().Hurt (-1, atk, false, target);
	}
	void Lightning()
	{
		// Parented to the bear, so the charge effect moves with it.
		GameObject charge  = Instantiate(boltcharge, transform.position + new Vector3(0f, -0.2f, 0f), bolt.transform.rotation) as GameObject;
		charge.transform.parent = transform;
		Instantiate(bolt, target.transform.position + new Vector3(-1f, -0.1f, 0f), bolt.transform.rotation);
		GetComponent<Character> ().Hurt (4, 0.5f, true, target);	
		

	}
	//disclaimer: there's no other way to do this so the monster who killed me will be considered my last attacker. 
	void Martyr()
	{
		GameObject charge  = Instantiate(boltcharge, transform.position + new Vector3(0f, -0.2f, 0f), bolt.transform.rotation) as GameObject;
		charge.transform.parent = transform;
		Instantiate(bolt, transform.position + new Vector3(-1f, -0.1f, 0f), bolt.transform.rotation);
		// The hit is aimed at this bear's own object rather than a monster.
		GetComponent<Character> ().Hurt (4, 100f, true, this.gameObject);		
	}
	void RainDamage()
	{
		// One Hurt call per monster listed in BattleMenu at the moment of the call.
		foreach(Monster monster in BattleMenu.battleMenu.Monsters)
		{
			GetComponent<Character> ().Hurt (3, raindam, true, monster.gameObject);		
		}
	}
	//rude bear steps back slightly and takes="less" damage from everything
	void Defend()
	{
		if(!action)
		{
		// Same setup as StartAction but leaves target untouched, because branch -1 never reads it.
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
		BattleMenu.battleMenu.BulletTimeOn ();
	}
	void Start ()
	{
		rain = FindObjectOfType(typeof(Rain)) as Rain;
		// Starts fully transparent; phases 40 and 43 raise and lower the alpha.
		rain.renderer.material.color = new Color32(255,255,255,0);
		damagedealt= false;
		startpos = transform.position;
		// A random 0 to 0.3 s offset means the idle bob does not begin at phase zero.
		starttime = Time.time + Random.Range(0f, 0.3f);
		action = false;
		speed = 5;

		weapon = PlayerPrefs.GetInt("RBW", 0);
		accessory = PlayerPrefs.GetInt("RBA", 0);
		level = PlayerPrefs.GetInt("RBL", 1);
		dead = false;


	}
	
	//FixedUpdate is called once during each physical frame. Use it for all object movement and physics
	void FixedUpdate ()
	{

		Vector3 goalmove;
		Quaternion goaltilt;

		if(dead)
		{
			// Lying-down pose: offset (1,-2) from home and rotated 270°.
			goalmove = startpos + new Vector3(1f,-2f,0f);
			goaltilt = Quaternion.Euler (0f, 0f, 270f);
		}
		else
		{
		
		goalmove = startpos;
		goaltilt = Quaternion.identity;
		}

		if(!dead)
		{
		if(!action)
		{
		// Idle figure-eight: x = 0.8·sin(5t) and y = -0.8·sin²(5t), so the bear dips while swaying
		// sideways.
		goalmove = startpos + 0.8f * new Vector3(Mathf.Sin ((Time.time - starttime) * speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime) * speed), 2));
		}
		else if (actiontype == -1)
		{	//defend, total punching bag type thing
			float actionspeed = 0.6f;	
			Vector3 dist = startpos + new Vector3(4f, -2f) - anchorpointstart;
			float sinval = Mathf.Sin((Time.time - starttime) * speed * actionspeed);
			// Goes from 1 down to 0 at the peak of the swing (t = π/6 ≈ 0.52 s with phase 3t),
			// then is restored to 1 when the swing ends.
			GetComponent<Character>().defensefactor = 1 - 1* sinval;
			if(sinval < 0)
			{
				GetComponent<Character>().defensefactor = 1;
				action = false;
				// The swing ends once 3t passes π, about 1.05 s after Defend.
				BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
			}
			goalmove = anchorpointstart + new Vector3(dist.x * sinval, dist.y + 2* Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * actionspeed)));
			
			goaltilt = Quaternion.Euler (0f, 0f, 30 * Mathf.Sin((Time.time - starttime) * speed * actionspeed));
		}
		else if (actiontype == 0)
		{	//basic attack
			float actionspeed = 0.6f;	
			// Read every step, so the lunge follows the target if it moves.
			Vector3 dist = target.transform.position - anchorpointstart;
			float timemod = ((Time.time - starttime) * speed * actionspeed)%(2 * Mathf.PI);
			
			float sinval = Mathf.Sin(timemod);

			//damage is dealt just before the max of the sin function as it approaches that max
			
			if(!damagedealt && sinval > 0.98f)
			{
				print("ATTACK TOOK: " + (Time.time - starttime));
				damagedealt = true;
			ATKDMG();

			}
			if(sinval < 0)
			{
				action = false;
				// Resetting the clock makes the idle bob resume at phase zero, directly at
				// startpos.
				starttime = Time.time;
				BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
			}
			// dist scaled by sin makes a lunge out and back, and the abs term adds a hop to the
			// path.
			goalmove = anchorpointstart + new Vector3(dist.x * sinval, dist.y + 2* Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * actionspeed)), dist.z * sinval);
			
			goaltilt = Quaternion.Euler (0f, 0f, 35 * Mathf.Sin((Time.time - starttime) * speed * actionspeed));
		}
		
		else if (actiontype == 10)
		{
			//swag
			float actionspeed = 0.3f;
			
			float yval = Mathf.Cos((Time.time - starttime) * speed * actionspeed);
			// Always 2.2 s; goalmove is still computed on this step, and BulletTime fires once
			// because action clears.
			if(Time.time - starttime > 2.2f)
			{
				BulletTime();
				
				action = false;
				BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
			}
			// Offsets are relative to the current position, so the bear drifts on a loop rather
			// than returning to an anchor.
			goalmove = transform.position + new Vector3(-0.3f * Mathf.Cos((Time.time - starttime) * 2f * speed * actionspeed), yval/2.0f, 0f);
			goaltilt = Quaternion.Euler (0f, 0f, - 30 * Mathf.Sin((Time.time - starttime) * 1.9f * speed * actionspeed));
		}
		else if (actiontype == 20)
		{	//smak
			float actionspeed = 0.3f;	
			// Stops 2 units short in x of the ally's captured position.
			Vector3 dist = anchorpointend + new Vector3(-2f, 0f, 0f) - anchorpointstart;
			
			float timemod = ((Time.time - starttime) * speed * actionspeed)%(2 * Mathf.PI);
			
			float sinval = Mathf.Sin(timemod);
			
			if(sinval > 0.98f && !damagedealt)
			{
				damagedealt = true;
				// With phase 1.5t, sin passes 0.98 at t ≈ 0.91 s; the action ends near t ≈ 2.09 s.
				BattleMenu.battleMenu.Swagup(target.GetComponent<Character>().id, 4f);
			}
			if(sinval < 0)
			{
				action = false;
				starttime = Time.time;
				BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
				damagedealt = false;
			}
			goalmove = anchorpointstart + new Vector3(dist.x * sinval, dist.y + 2* Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2.0f * actionspeed)), dist.z * sinval);
			
			goaltilt =  Quaternion.Euler (0f, -180 * Mathf.Sin((Time.time - starttime) * speed * actionspeed), -10.0f * Mathf.Sin((Time.time - starttime) * speed * actionspeed));
		}
		else if (actiontype == 30)
		{
			//lightning
			float actionspeed = 0.6f;
		
			//swag
			if(transform.position.y > anchorpointstart.y + 3f)
			{
				Lightning();
				
				action = false;
				BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
			}
			// The smoothing moves the bear 20% of this offset per step, (0.01, 0.04), so it needs
			// about 75 steps to climb 3 units.
			goalmove = transform.position + new Vector3(0.05f, 0.2f);
			goaltilt = Quaternion.Euler (0f, 0f, 5f * Mathf.Sin((Time.time - starttime) * 50 * speed * actionspeed));
		}
		else if (actiontype == 40)
		{	//RAIN
			
			// Raises alpha by 3/255 each step of this phase only.
			rain.renderer.material.color += new Color32(0,0,0,3);
			// The y-rotation grows 340° per second of the whole sequence.
			float spinangle = 340*(Time.time - starttime);
			float actionspeed = 0.6f;
			
			Vector3 dist =  -new Vector3(1f, 0f);
			float sinval = Mathf.Sin((Time.time - starttime) * speed * actionspeed);
			// Phase 3t: this hit lands near t ≈ 0.52 s, and the switch to 41 comes at t > π/3.
			if(sinval > 0.95f && !damagedealt)
			{
				damagedealt = true;
				RainDamage();

			}
			if(sinval < 0)
			{
				damagedealt = false;
				// starttime is not reset, so each phase takes the next half-cycle: 41 runs to
				// 2π/3, 42 to π, and 43 to 4π/3 ≈ 4.19 s.
				actiontype = 41;
			}
			goalmove = anchorpointstart + new Vector3(dist.x * sinval *5, dist.y + 3* Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * actionspeed)));
			goaltilt = Quaternion.Euler (0f, spinangle, 35 * Mathf.Sin((Time.time - starttime) * speed * actionspeed));
			
			
		}
		else if (actiontype == 41)
		{	//RAIN
			
			float spinangle = 340*(Time.time - starttime);
			float actionspeed = 0.6f;
			
			Vector3 dist =  -new Vector3(1f, 0f);
			float sinval = Mathf.Sin((Time.time - starttime) * speed * actionspeed);
			// On odd half-cycles sin is negative, so the hit is taken at the trough.
			if(sinval < -0.95f && !damagedealt)
			{
				damagedealt = true;
				RainDamage();
				
			}
			if(sinval > 0)
			{
				damagedealt = false;
				actiontype = 42;
			}
			goalmove = anchorpointstart + new Vector3(dist.x * sinval *5, dist.y + 3* Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * actionspeed)));
			goaltilt = Quaternion.Euler (0f, spinangle, 35 * Mathf.Sin((Time.time - starttime) * speed * actionspeed));
			
		}
		else if (actiontype == 42)
		{	//RAIN
			
			float spinangle = 340*(Time.time - starttime);
			float actionspeed = 0.6f;
			
			Vector3 dist =  -new Vector3(1f, 0f);
			float sinval = Mathf.Sin((Time.time - starttime) * speed * actionspeed);
			if(sinval > 0.95f && !damagedealt)
			{
				damagedealt = true;
				RainDamage();
				
			}
			if(sinval < 0)
			{
				damagedealt = false;
				actiontype = 43;
			}
			goalmove = anchorpointstart + new Vector3(dist.x * sinval *5, dist.y + 3* Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * actionspeed)));
			goaltilt = Quaternion.Euler (0f, spinangle, 35 * Mathf.Sin((Time.time - starttime) * speed * actionspeed));
			
		}
		else if (actiontype == 43)
		{	//RAIN
			// Mirrors phase 40, fading the rain out by 3/255 per step.
			rain.renderer.material.color -= new Color32(0,0,0,3);
			float spinangle = 340*(Time.time - starttime);
			float actionspeed = 0.6f;
			
			Vector3 dist =  -new Vector3(1f, 0f);
			float sinval = Mathf.Sin((Time.time - starttime) * speed * actionspeed);
			if(sinval < -0.95f && !damagedealt)
			{
				damagedealt = true;
				RainDamage();
				
			}
			if(sinval > 0)
			{
				// Restores the rain to its state from Start so the ability can run again.
				rain.renderer.enabled=false;
				rain.renderer.material.color = new Color32(255,255,255,0);
				rain.active = false;
				damagedealt = false;
				action = false;
				
				BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
			}
			goalmove = anchorpointstart + new Vector3(dist.x * sinval *5, dist.y + 3* Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2f * actionspeed)));
			goaltilt = Quaternion.Euler (0f, spinangle, 40 * Mathf.Sin((Time.time - starttime) * speed * actionspeed));
			
		}
		
		
		
		}
				// The sacrifice phases sit outside the !dead block. The martyr's self-hit sets dead at the
				// switch to 51, so 51 runs its whole course while dead; the smoothing below still applies.
				if(action)
				{
				if (actiontype == 50)
				{
						//swag
				float actionspeed = 0.6f;
				// Leans back 30° per second of the rise; the lean is saved when the phase
				// switches.
				float tilt = -30f * (Time.time - starttime);
				if(transform.position.y > anchorpointstart.y + 2.5f)
				{
					// Keeps the lean, so phase 51 starts at the same angle after starttime resets.
					timedifference = tilt;
					actiontype = 51;
					starttime = Time.time;
					Martyr();
				}
				// Eased to 0.016 up per step, so rising 2.5 units takes about 157 steps.
				goalmove = transform.position + new Vector3(0.04f, 0.08f, 0f);
				goaltilt = Quaternion.Euler (0f, 0f, tilt + 10 * Mathf.Sin((Time.time - starttime) * 50 * speed * actionspeed));
				}
				else if (actiontype == 51)
				{
						//swag
				float actionspeed = 0.6f;
				float tilt = timedifference;
				// After 0.7 s, every character index except this one gets a Swagup of 10.
				if(Time.time - starttime > 0.7f)
				{
					//request swagups on every other character
					for(int i = 0; i < BattleMenu.battleMenu.Chars.Length; i++)
					{
						if(GetComponent<Character> ().id != i)
						{
						BattleMenu.battleMenu.Swagup(i, 10);
						}
					}
					dead = true;
					action = false;
				}
				// Vertical step -0.4·cos(3t) after smoothing: first a drop, then a slowing that
				// turns upward near 0.52 s.
				goalmove = transform.position + new Vector3(0, -2* Mathf.Cos((Time.time - starttime) * 3), 0f);
				goaltilt = Quaternion.Euler (0f, 0f, tilt + 10 * Mathf.Sin((Time.time - starttime) * 50 * speed * actionspeed));
				}
				
				}



		// Moves 20% of the remaining gap each step, so goals set relative to the transform become
		// steady motion.
		transform.position += (goalmove - transform.position) * 0.2f;
		// Turns 40% of the way toward the goal tilt each step.
		transform.rotation = Quaternion.Slerp (transform.rotation, goaltilt, 0.4f);

	}
}
