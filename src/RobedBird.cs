/*
 * Animates one battle character and fires its hits, heals and revives at set moments. Attack,
 * Defend and Ability1 to Ability5 store a target and an actiontype, then stamp starttime and the
 * anchor points and set action. Each FixedUpdate picks a branch by actiontype and builds a rest
 * position and rotation from the time since starttime. Some branches hand off to the next type (30
 * to 31, 40 to 41 to 42, 50 to 51). The shared damagedealt flag keeps each effect to one firing
 * per window, and most actions end by clearing action and calling UngreyChar.
 */
using UnityEngine;

public class RobedBird : MonoBehaviour {
	
	/// <summary>
	/// healvalue goes to HealAll, windvalue to each WindDamage hit, and cutdam to ATKDMG and
	/// CutDamage as the second Hurt argument.
	/// </summary>
	public const float healvalue = 0.25f;
	public const float windvalue = 0.03f;
	public const float cutdam = 0.05f;
	
	/// <summary>
	/// Read from PlayerPrefs "RBW" in Start, and Attack copies it into actiontype, so this value
	/// picks the FixedUpdate branch an attack plays; the default 0 is the lunge.
	/// </summary>
	int weapon;
	int accessory;
	int level;
	
	public GameObject temp;
	public GameObject cuts;
	public GameObject Wind;
	
	public GameObject blackness;
	/// <summary>
	/// Instance of blackness made in Start. Types 40 and 41 fade its colour toward opaque black,
	/// type 42 fades it back to clear, and it fades slowly while dead.
	/// </summary>
	GameObject darkness;
	
	float speed;
	bool action;
	GameObject target;
	/// <summary>
	/// Zero point for every timed curve. It is reset when an action starts, when a lunge ends, and
	/// at the 30, 41 and 50 hand-offs.
	/// </summary>
	float starttime;
	int actiontype;
	Vector3 startpos;
	/// <summary>
	/// Reused for different things: the gap since the previous start, a phase timestamp in types 40
	/// to 42, and a frozen tilt angle in type 51.
	/// </summary>
	float timedifference;
	Vector3 anchorpointstart;
	Vector3 anchorpointend;
	/// <summary>
	/// Shared one-shot guard. Each branch sets it when its effect fires and clears it either to
	/// re-arm the next window or when a new action starts.
	/// </summary>
	bool damagedealt;
	
	public bool dead;
	
	void Kill(){
		dead = true;
	}
	void Revive(){
		dead = false;
	}
	
	void Attack(int Target){
		if(!action){
			// Target is an index into BattleMenu's Monsters array, and nothing here checks its
			// range.
			target = BattleMenu.battleMenu.Monsters[Target].gameObject;
			actiontype = weapon;
			StartAction();
		}
	}
	
	void StartAction(){
		// The gap has to be computed before starttime is overwritten on the next line.
		timedifference = Time.time - starttime;
		starttime = Time.time;
		damagedealt = false;
		anchorpointstart = transform.position;
		// Reads target's transform, so each caller sets target before calling this.
		anchorpointend = target.transform.position;
		action = true;
	}
	
	void Ability1(GameObject Target){
		actiontype = 10;
		target = Target;
		StartAction ();
	}
	void Ability2(GameObject Target){
		actiontype = 20;
		target = Target;
		StartAction ();
		// The Wind prefab is spawned at its own stored pose, not near this character.
		Instantiate(Wind,Wind.transform.position,Wind.transform.rotation);
	}
	void Ability3(GameObject Target){
		// Only a Character target starts the revive; a Monster or any other object just logs, and
		// action stays as it was.
		if(Target.GetComponent<Character>()!=null){
			actiontype = 30;
			target = Target;
			StartAction ();
		}else if(Target.GetComponent<Monster>()!=null){
			Debug.Log ("Error! No picking monsters!");
		}else{
			Debug.Log ("Major bug");
		}
	}
	void Ability4(GameObject Target){
		actiontype = 40;
		target = Target;
		StartAction ();
	}
	void Ability5(GameObject Target){
		target = Target;
		StartAction ();
		actiontype = 50;
		if(Target.GetComponent<Monster>()!=null){
			 
		}else if(Target.GetComponent<Character>()!=null){
			
		}else{
			Debug.Log ("Major bug");
		}
	}
	void ATKDMG(){
		// The first Hurt argument here is -1, while the cut and power hits pass 5 and wind passes
		// 1.
		GetComponent<Character>().Hurt(-1,cutdam,false,target);
	}
	void Cuts(){
		// Places the cuts effect 1 unit left of and 0.1 below the target.
		Instantiate(cuts,target.transform.position+new Vector3(-1,-0.1f,0),cuts.transform.rotation);
	}
	void CutDamage(){
		GetComponent<Character>().Hurt(5,cutdam,false,target);
	}
	void Martyr(){
		
	}
	void WindDamage(){
		// Makes one Hurt call for each entry in Monsters, passing true as the third argument.
		foreach(Monster monster in BattleMenu.battleMenu.Monsters){
			GetComponent<Character>().Hurt(1,windvalue,true,monster.gameObject);
		}
	}
	void Defend(){
		if(!action){
			// Defend sets neither target nor anchorpointend, because type -1 only spins in place.
			timedifference = Time.time - starttime;
			starttime = Time.time;
			action = true;
			actiontype = -1;
			anchorpointstart = transform.position;
		}
	}
	
	void Power(int id){
		GetComponent<Character>().Hurt(5,2f,false,target);
	}
	void BulletTime(){
		BattleMenu.battleMenu.BulletTimeOn();
	}
	
	void Start () {
		darkness = Instantiate(blackness,blackness.transform.position,blackness.transform.rotation) as GameObject;
		damagedealt = false;
		startpos = transform.position;
		// The random offset of up to 0.3 s shifts the phase of the idle bob.
		starttime = Time.time + Random.Range(0f,0.3f);
		action = false;
		speed = 5;
		weapon = PlayerPrefs.GetInt("RBW", 0);
		accessory = PlayerPrefs.GetInt("RBA", 0);
		level = PlayerPrefs.GetInt("RBL", 1);
		dead = false;
	}
	
	void FixedUpdate () {
		
		// Dead characters rest lowered and rotated 270 degrees; the darkness fade below, the types
		// 50 and 51 block and the final easing still run.
		Vector3 restpos = dead?startpos+new Vector3(1,-2,0):startpos;
		Quaternion restrot = dead?Quaternion.Euler(0,0,270):Quaternion.identity;
		
		if(!dead){
			if(!action){
				// Idle path: x = 0.8 sin(5t), y = -0.8 sin²(5t). At t = 0.314 s, x peaks at 0.8
				// and y dips to -0.8, and both return to 0 at 0.628 s.
				restpos = startpos + (0.8f*new Vector3(Mathf.Sin((Time.time-starttime)*speed),-Mathf.Pow (Mathf.Sin((Time.time-starttime)*speed/1),2)));
			}else if(actiontype == -1){
				// The spin runs at 500 degrees per second, so it reaches 360 at 0.72 s.
				// defensefactor = 1 - sin(xrot/2) falls from 1 to 0 at 0.36 s and climbs back,
				// then is forced to exactly 1 at the end.
				float xrot = 1000f*(Time.time-starttime)/2;
				GetComponent<Character>().defensefactor = 1f - Mathf.Sin (xrot/2 * Mathf.Deg2Rad);
				if(xrot >= 360){
					GetComponent<Character>().defensefactor = 1f;
					action = false;
					BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
				}
				
				restrot = Quaternion.Euler(0,xrot,0);
				restpos = startpos + (0.8f*new Vector3(Mathf.Sin((Time.time-starttime)*speed),-Mathf.Pow (Mathf.Sin((Time.time-starttime)*speed/1),2)));
				
			}else if(actiontype == 0){
				float xrot = -800f*(Time.time-starttime);
				
				float crunchiness = 0.4f;
				
				Vector3 travelvector = anchorpointend - anchorpointstart;
				// Wrapping at 2*pi keeps one lunge cycle; at speed 5 and 0.4 sin passes 0.98 near
				// 0.69 s, when damage lands once (the peak is at 0.79 s), and the action ends when sin
				// turns negative near 1.57 s.
				float progress = ((Time.time-starttime)*speed*crunchiness)%(Mathf.PI*2f);
				float position = Mathf.Sin (progress);
				
				if(!damagedealt && position > 0.98f){
					
					damagedealt = true;
					ATKDMG();
				}
				if(position < 0){
					action = false;
					// Resetting starttime restarts the idle bob from phase zero, so the character
					// returns to startpos without a jump.
					starttime = Time.time;
					BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
				}
				
				
				// 2|sin(4t)| adds a hop above the straight path toward the target.
				restpos = anchorpointstart + new Vector3(travelvector.x*position,travelvector.y + 2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*crunchiness)),travelvector.z*position);
				
				restrot = Quaternion.Euler(0,xrot,35f*Mathf.Sin((Time.time-starttime)*speed*crunchiness));
				
			}else if(actiontype == 10){
				float xrot = -800f*(Time.time-starttime);
				
				float crunchiness = 0.6f;
				
				Vector3 travelvector = -new Vector3(1,0);
				// The sine runs at 3 rad/s. It turns negative at about 1.05 s, when HealAll fires,
				// and positive again at about 2.09 s, when the action ends and damagedealt is
				// cleared for the next use.
				float position = Mathf.Sin ((Time.time-starttime)*speed*crunchiness);
				
				if(position < 0 && !damagedealt){
					BattleMenu.battleMenu.HealAll(healvalue);
					damagedealt = true;
				}if(position > 0 && damagedealt){
					damagedealt = false;
					action = false;
					BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
				}
				
				
				restpos = anchorpointstart + new Vector3(travelvector.x*position*3,travelvector.y + 0.1f*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2f*crunchiness)));
				
				restrot = Quaternion.Euler(0,xrot,35f*Mathf.Sin((Time.time-starttime)*speed*crunchiness));
				
			}else if(actiontype == 20){
				
				float crunchiness = 0.3f;
				
				float xrot = -800f*(Time.time-starttime);
				
				float generaltime = Time.time-starttime;
				// Five wind hits come at 1, 2, 3, 4 and 5 s. Each fire window is only 0.1 s wide
				// and is re-armed 0.2 s later, so a hit lands only if a physics step falls inside
				// its window.
				if(!damagedealt && generaltime > 1f && generaltime < 1.1f){
					WindDamage();
					damagedealt = true;
				}
				
				if(generaltime > 1.2f && generaltime < 1.3f){
					damagedealt = false;
				}
				
				if(!damagedealt && generaltime > 2f && generaltime < 2.1f){
					WindDamage();
					damagedealt = true;
				}
				
				if(generaltime > 2.2f && generaltime < 2.3f){
					damagedealt = false;
				}
				
				if(!damagedealt && generaltime > 3f && generaltime < 3.1f){
					WindDamage();
					damagedealt = true;
				}
				
				if(generaltime > 3.2f && generaltime < 3.3f){
					damagedealt = false;
				}
				
				
				if(!damagedealt && generaltime > 4f && generaltime < 4.1f){
					WindDamage();
					damagedealt = true;
				}
				
				if(generaltime > 4.2f && generaltime < 4.3f){
					damagedealt = false;
				}
				
				
				if(!damagedealt && generaltime > 5f && generaltime < 5.1f){
					WindDamage();
					damagedealt = true;
				}
				
				if(generaltime > 5.2f && generaltime < 5.3f){
					damagedealt = false;
				}
				
				
				// After 6 s the action ends and bullet time is switched on.
				if(generaltime > 6f){
					BulletTime();
					action = false;
					BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
				}
				
				// Sways up to 10 units left of the anchor at 0.525 rad/s.
				restpos = anchorpointstart + new Vector3(-10*Mathf.Sin((Time.time-starttime)*1.75f*crunchiness),0,0);
				
				restrot = Quaternion.Euler(0,xrot,-30*Mathf.Sin((Time.time-starttime)*8f*speed*crunchiness));
				
			}else if(actiontype == 30){
				// Targeting itself switches to the spin-in-place revive of type 31.
				if(target == gameObject){
					actiontype = 31;
				}else{
					float crunchiness = 0.3f;
					
					// Aims 2.5 left of and 1.5 below the ally. sin(1.5t) passes 0.98 near 0.91 s,
					// when MaxRevive fires, and goes negative at 2.09 s.
					Vector3 travelvector = anchorpointend + new Vector3(-2.5f,-1.5f,0f) - anchorpointstart;
					float progress = ((Time.time-starttime)*speed*crunchiness)%(Mathf.PI*2f);
					float position = Mathf.Sin (progress);
					
					if(position > 0.98f && !damagedealt){
						print ("Max revive");
						damagedealt = true;
						BattleMenu.battleMenu.MaxRevive(target.GetComponent<Character>().id);
					}
					if(position < 0){
						action = false;
						starttime = Time.time;
						BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
						damagedealt = false;
					}
					
					restpos = anchorpointstart + new Vector3(travelvector.x*position,travelvector.y + 2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*crunchiness)),travelvector.z*position);
					
					restrot = Quaternion.Euler(0,-180f*Mathf.Sin((Time.time-starttime)*speed*crunchiness),-10*Mathf.Sin((Time.time-starttime)*speed*crunchiness));
				}
			}else if(actiontype == 31){
				float xrot = 300f*(Time.time-starttime);
				// At 300 degrees per second, the revive lands at 0.3 s and the spin ends at 1.2 s.
				if(!damagedealt && xrot > 90){
					damagedealt = true;
					
					BattleMenu.battleMenu.MaxRevive(target.GetComponent<Character>().id);
				}
				if(xrot >= 360){
					action = false;
					BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
				}
				
				restrot = Quaternion.Euler(0,xrot,0);
				restpos = startpos + (0.8f*new Vector3(Mathf.Sin((Time.time-starttime)*speed),-Mathf.Pow (Mathf.Sin((Time.time-starttime)*speed/1),2)));
			}else if(actiontype == 40){
				// Each step closes 5% of the gap between the darkness colour and opaque black; the
				// sprite closes 1% of its gap.
				darkness.GetComponent<SpriteRenderer>().color += (new Color32(0,0,0,255)-darkness.GetComponent<SpriteRenderer>().color)*0.05f;
				GetComponent<SpriteRenderer>().color += (new Color32(0,0,0,255)-GetComponent<SpriteRenderer>().color)*0.01f;
				
				
				float crunchiness = 0.1f + (Time.time-starttime)*0.05f;
				
				Vector3 travelvector = anchorpointend - anchorpointstart + new Vector3(0,0.5f,0);
				// Progress speeds up over time: position = 0.2t + 0.1t², so it reaches 0.3 at t =
				// 1 and 1.2 at t = 3.
				float position = (Time.time-starttime)*crunchiness*2;
				
				
				// The switch tests the eased transform, not restpos. anchorpointend then becomes a
				// hold point 0.8 left of the character, and timedifference stamps the start of the
				// flurry.
				if(transform.position.x < anchorpointend.x){
					Cuts();
					CutDamage();
					
					actiontype = 41;
					anchorpointend = transform.position - new Vector3(0.8f,0,0);
					timedifference = Time.time;
					damagedealt = false;
				}
				
				
				restpos = anchorpointstart + 
					new Vector3(travelvector.x*position,travelvector.y*(Time.time-starttime)/5);
				
				restrot = Quaternion.Euler(0,0,35f*Mathf.Sin((Time.time-starttime)*speed*crunchiness));
				
			}else if(actiontype == 41){
				darkness.GetComponent<SpriteRenderer>().color += (new Color32(0,0,0,255)-darkness.GetComponent<SpriteRenderer>().color)*0.05f;
				GetComponent<SpriteRenderer>().color += (new Color32(0,0,0,255)-GetComponent<SpriteRenderer>().color)*0.01f;
				
				float timedif = Time.time - timedifference;
				
				// Six more cuts follow, about 0.2857 s apart, each re-armed by clearing
				// damagedealt just after its window. With the opening cut and the closing cut,
				// that makes up to eight CutDamage calls.
				if(!damagedealt && timedif > 0.2857 && timedif < 0.34){
					CutDamage();
					damagedealt = true;
				}
				if(timedif > 0.34f && timedif < 0.4f){
					damagedealt = false;
				}
				
				if(!damagedealt && timedif > 0.5714 && timedif < 0.6){
					CutDamage();
					damagedealt = true;
				}
				if(timedif > 0.6f && timedif < 0.66f){
					damagedealt = false;
				}
				
				if(!damagedealt && timedif > 0.8561 && timedif < 0.9){
					CutDamage();
					damagedealt = true;
				}
				if(timedif > 0.9f && timedif < 0.96f){
					damagedealt = false;
				}
				
				if(!damagedealt && timedif > 1.143 && timedif < 1.2){
					CutDamage();
					damagedealt = true;
				}
				if(timedif > 1.2f && timedif < 1.26f){
					damagedealt = false;
				}
				
				
				if(!damagedealt && timedif > 1.429 && timedif < 1.5){
					CutDamage();
					damagedealt = true;
				}
				if(timedif > 1.5f && timedif < 1.56f){
					damagedealt = false;
				}
				
				if(!damagedealt && timedif > 1.714 && timedif < 1.8){
					CutDamage();
					damagedealt = true;
				}
				
				
				
				float xrot = -800f*(Time.time-starttime);
				
				
				// After 2 seconds a final CutDamage lands and starttime and timedifference reset so
				// type 42 measures its return from zero.
				if(Time.time - timedifference > 2){
					CutDamage();
					actiontype = 42;
					starttime = Time.time;
					timedifference = Time.time;
				}
				// The character holds at the spot recorded on entering type 41 while it spins.
				restpos = anchorpointend;
				
				restrot = Quaternion.Euler(0,xrot,0);
			}else if(actiontype == 42){
				// Easing 25% per step quickly clears the darkness and returns the sprite to white.
				darkness.GetComponent<SpriteRenderer>().color += (new Color32(0,0,0,0)-darkness.GetComponent<SpriteRenderer>().color)*0.25f;
				GetComponent<SpriteRenderer>().color += (new Color32(255,255,255,255)-GetComponent<SpriteRenderer>().color)*0.25f;
				
				float crunchiness = 1.2f;
				
				Vector3 travelvector = anchorpointend - anchorpointstart;
				
				// Progress starts at π/2, so position starts at 1, at the hold point. It reaches
				// 0, the start anchor, after about 0.26 s at 6 rad/s, and going negative ends the
				// action.
				float progress = ((1*Mathf.PI/2f+(Time.time-starttime)*speed*crunchiness))%(Mathf.PI*2f);
				float position = Mathf.Sin (progress);
				
				if(position < 0){
					action = false;
					BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
				}
				
				// timedifference equals starttime here, so the y offset shrinks linearly over 1 s
				// while a 3 sin(12t) bounce is added on top.
				restpos = anchorpointstart + new Vector3(travelvector.x*position,								travelvector.y*(1-(Time.time-timedifference)/1) +
				3*Mathf.Sin((Time.time-starttime)*speed*2f*crunchiness),travelvector.z*position);
				
				
				restrot = Quaternion.identity;
			}
		}else{
			if(darkness.GetComponent<SpriteRenderer>().color.a > 0.02f){
				// While dead, the darkness fades 1% per step until its alpha falls to 0.02.
				darkness.GetComponent<SpriteRenderer>().color += (new Color32(0,0,0,0)-darkness.GetComponent<SpriteRenderer>().color)*0.01f;
			}
		}
		if(action){
			if(actiontype == 50){
				
				float xrot = -30f*(Time.time-starttime);
				
				if(transform.position.y > anchorpointstart.y + 2.5f){
					
					// The tilt reached during the climb is frozen in timedifference for type 51.
					timedifference = xrot;
					actiontype = 51;
					starttime = Time.time;
					Martyr();
				}
				float crunchiness = 0.6f;
				
				// Each step pushes the rest point up 0.08 and right 0.04 from the current
				// position, so the character climbs until it is 2.5 above the anchor.
				restpos = transform.position + new Vector3(0.04f,0.08f,0);
				
				restrot = Quaternion.Euler(0,0,xrot + 10*Mathf.Sin((Time.time-starttime)*50*speed*crunchiness));
				
			}else if(actiontype == 51){
				float crunchiness = 0.6f;
				
				float xrot = timedifference;
				
				if(Time.time - starttime > 0.7f){
					// After 0.7 s, every Chars index except this character's own id gets
					// MaxRevive, and then this character is marked dead.
					for(int i = 0;i < BattleMenu.battleMenu.Chars.Length;i++){
						if(GetComponent<Character>().id != i){
							BattleMenu.battleMenu.MaxRevive(i);
						}
					}
					
					dead = true;
					action = false;
				}
				// Offsets the current position by -2cos(3t) each step, so the character first
				// drops hard, then the pull weakens and reverses after about 0.52 s.
				restpos = transform.position + new Vector3(0,-2*Mathf.Cos((Time.time-starttime)*3f),0);
				
				restrot = Quaternion.Euler(0,0,xrot + 10*Mathf.Sin((Time.time-starttime)*50*speed*crunchiness));
			}
		}
		
		// Closes 20% of the gap each step, so after 10 steps about 11% (0.8^10) of the distance
		// remains.
		transform.position += (restpos-transform.position)*0.2f;
		transform.rotation = Quaternion.Slerp(transform.rotation, restrot,0.4f);
	}
}
