/*
 * Animates this character's battle moves and fires their effects as a phase machine stepped in
 * FixedUpdate. Attack and Ability1–5 store the target, set actiontype and call StartAction, which
 * records the start time and both anchor points; Ability2 and Ability3 do this only for targets
 * carrying a Character, and Defend sets up its own phase directly. Each fixed step, FixedUpdate
 * picks a pose from sine waves of the time since starttime, moves actiontype on to the next phase
 * at thresholds and makes the damage, shield, kick or cut calls there. Most phases finish by
 * clearing action and calling UngreyChar with this character's id. damagedealt limits each effect
 * to one call per window, and phases reuse starttime, timedifference and anchorpointend as they
 * go.
 */
using UnityEngine;

public class RadBoar : MonoBehaviour {
  
  /// <summary>
  /// Passed to Hurt by Seismic when the slam lands in phase 11.
  /// </summary>
  public const float seismicdamage = 0.2f;
  /// <summary>
  /// Passed to Hurt for every monster on each Hamdemic call, which phases 40 and 41 make up to five
  /// times per use.
  /// </summary>
  public const float hamdamage = 0.05f;
  /// <summary>
  /// Passed to Notify when Attack starts and again to Hurt when the bite lands in ATKDMG.
  /// </summary>
  private const float atk = 0.08f;
  
  /// <summary>
  /// Read from PlayerPrefs key RBW (default 0) and copied into actiontype by Attack, so the default
  /// value runs the bite phases 0, -10 and -11.
  /// </summary>
  private int weapon;
  private int accessory;
  private int level; //Determined at start from playerpref RB model

  private float speed; //Of movement
  /// <summary>
  /// True while a sequence runs; FixedUpdate shows the idle bob when it is false, and Attack and
  /// Defend do nothing while it is true.
  /// </summary>
  private bool action;
  /// <summary>
  /// Reference time for the current phase's waves; it is reset at most phase changes, so each new
  /// wave starts from zero.
  /// </summary>
  private float starttime;
  private int actiontype; //0 - Melee attack 10 - Seismic slam 20 - shieldbash 30 - double buff 40 - hamdemic 50 - cutting claw thing 
  private Vector3 startpos;
  
  /// <summary>
  /// Holds a different value per phase: the entry time in -11, 13, 42 and 51, and in 41 the roll
  /// angle carried over from phase 40.
  /// </summary>
  private float timedifference;
  /// <summary>
  /// The boar's own position when the action starts; outbound and return paths are measured from
  /// it.
  /// </summary>
  private Vector3 anchorpointstart;
  /// <summary>
  /// Starts as the target's position; impact phases overwrite it with the boar's own position, so
  /// the return leg starts where the hit happened.
  /// </summary>
  private Vector3 anchorpointend;
  
  public GameObject Bacteria;
  public GameObject temp;
  public GameObject cut;
  public GameObject boltcharge;
  
  /// <summary>
  /// Set by every entry point except Defend; StartAction reads its position, so it must be assigned
  /// before StartAction runs.
  /// </summary>
  private GameObject target;
  /// <summary>
  /// One-shot guard for effects fired inside a wave window, cleared by StartAction and re-armed
  /// between repeated hits.
  /// </summary>
  private bool damagedealt;
  
  public bool dead;


    private void Kill()
    {
        dead = true;
    }

    private void Revive()
    {
        dead = false;
    }
	
  private void Attack(int Target) {
	if(!action) {
	  // Target indexes BattleMenu.battleMenu.Monsters, so it must be a valid index into that list.
	  target = BattleMenu.battleMenu.Monsters[Target].gameObject; 
      // The notification is timed 1.06 s ahead and carries the same atk value that ATKDMG later
      // passes to Hurt.
      GetComponent<Character>().Notify(target,Time.time+1.06f,-1,atk,false);
      actiontype = weapon;
      StartAction();
	}
  }
  
  private void StartAction() {
    timedifference = Time.time - starttime;
    starttime = Time.time;
    damagedealt = false;
    anchorpointstart = transform.position;
    anchorpointend = target.transform.position;
    action = true; 
  }
  
  private void Ability1(GameObject Target) {
    actiontype = 10;
    target = Target;
    StartAction();     
  }
  
  private void Ability2(GameObject Target) {
    // Only targets carrying a Character start phase 20; any other target just logs and leaves
    // action unchanged.
    if (Target.GetComponent<Character>()!=null) {
      actiontype = 20;
      target = Target;
      StartAction();
    } else if (Target.GetComponent<Monster>()!=null) {
      Debug.Log("Error! No picking monsters!");
    } else {
      Debug.Log("Major bug");
    }       

  }
  
  private void Ability3(GameObject Target) {
    // As in Ability2, only Character targets start the shield run in phase 30.
    if (Target.GetComponent<Character>()!=null) {
      actiontype = 30;
      target = Target;
      StartAction();
    } else if (Target.GetComponent<Monster>()!=null) {
      Debug.Log("Error! No picking monsters!");
    } else {
      Debug.Log("Major bug");
    }       

  }
  
  private void Ability4(GameObject Target) {
    actiontype = 40;
    target = Target;
    StartAction();
    // Spawns the Bacteria prefab at the prefab's own stored position and rotation, independent of
    // the target.
    Instantiate(Bacteria,Bacteria.transform.position, Bacteria.transform.rotation);    
  }
  
  private void Ability5(GameObject Target) {
    target = Target;
    // StartAction runs before actiontype is set to 50, but both happen in this call, so the first
    // FixedUpdate already sees 50.
    StartAction();
    actiontype = 50;
    if (Target.GetComponent<Monster>()!=null) {
      //Special, no damage yet!
    } else if (Target.GetComponent<Character>()!=null) {
      
    } else {
      Debug.Log("Major bug");
    }
  }
  
  private void AttentionHog() {
  }
  
  private void Cut() {
    // The slash spawns 0.2 units below the boar and is parented to it, so it follows the boar's
    // later movement.
    GameObject slash = Instantiate(cut,transform.position+new Vector3(0,-0.2f,0),cut.transform.rotation) as GameObject;
    slash.transform.parent = transform;
  }
  
  private void Hamdemic() {
    // One Hurt call per monster in the battle's list, each with hamdamage.
    foreach (Monster M in BattleMenu.battleMenu.Monsters) {
        GetComponent<Character>().Hurt(0,hamdamage,true,M.gameObject);
    }
  }
    
  private void Defend() {
    // Ignored while another action runs; unlike StartAction this leaves target and anchorpointend
    // alone, because phase -1 heads for a fixed offset from startpos.
    if (!action) {
      timedifference = Time.time - starttime;
      starttime = Time.time;
      action = true;
      actiontype = -1;
      anchorpointstart = transform.position;
    }
  }
  
  private void Power(int id) {
  } 
  
  private void BulletTime() {
    BattleMenu.battleMenu.BulletTimeOn();
  }
  
  // Use this for initialization
  void Start () {
    damagedealt = false;
    startpos = transform.position;
    // starttime is placed up to 0.3 s in the future, which offsets this instance's idle bob phase.
    starttime = Time.time + Random.Range(0f,0.3f);
    action = false;
    speed = 5f;
    // Missing keys default to weapon 0, accessory 0 and level 1.
    weapon =  PlayerPrefs.GetInt("RBW",0);
    accessory = PlayerPrefs.GetInt("RBA",0);
    level = PlayerPrefs.GetInt("RBL",1);  
	dead = false;
  }
  
  /// <summary>
  /// ATKDMG and Seismic both call Hurt on the boar's own Character and pass the struck object as
  /// the last argument.
  /// </summary>
  private void ATKDMG() {
    GetComponent<Character>().Hurt(-1,atk,false,target);
  }
  
  private void Seismic() {
    GetComponent<Character>().Hurt(0,seismicdamage,false,target);
  }
  
  /// <summary>
  /// Shields the chosen ally's Character with (true, false); DoubleBuff uses (true, true) instead.
  /// </summary>
  private void Barrier() {
    target.GetComponent<Character>().Shield(true,false);
  }
  private void DoubleBuff() {
      foreach (Character C in BattleMenu.battleMenu.Chars) {
        // Skips the boar's own Character, so only the other entries in Chars get the shield.
        if (C!=GetComponent<Character>()) {
          C.Shield(true,true);
        }
      }
  }
  
  /// <summary>
  /// Each fixed step builds a target pose (stepthing, rotthing) for the current phase, may advance
  /// the phase, and then eases toward that pose at the end.
  /// </summary>
  void FixedUpdate () {
    
    // A knocked-out boar lies rotated 270 degrees at one unit right and two units below its start
    // position. While it is dead the idle and action branches below are skipped, except phases 50
    // and 51, and the smoothing at the end still runs.
    Vector3 stepthing = dead?startpos+new Vector3(1,-2,0):startpos;
    Quaternion rotthing = dead?Quaternion.Euler(0,0,270):Quaternion.identity;
    if (!dead) {
    
    if (!action) {
     // Idle bob: with s = sin(5·t) the offset is 0.8·(s, −s²), so s = 1 gives (+0.8, −0.8), s = −1
     // gives (−0.8, −0.8) and s = 0 returns to startpos, tracing a shallow U.
     stepthing = startpos+ 0.8f*(new Vector3(Mathf.Sin((Time.time-starttime)*speed),-Mathf.Pow(Mathf.Sin((Time.time-starttime)*speed),2)));
    } else if (actiontype == -1) {
       float speedfactordefend = 0.6f;
       // The destination is a fixed offset (4, −2) from startpos, measured from where the defend
       // began.
       Vector3 diffvectordefend = startpos+ new Vector3(4,-2) - anchorpointstart;
       float wavedefend = Mathf.Sin((Time.time-starttime)*speed*speedfactordefend);
       // wave = sin(3·t), so defensefactor goes from 1 at the start to 0 at the peak around 0.52
       // s.
       GetComponent<Character>().defensefactor = 1-(1*wavedefend);
       // wave first goes negative after π/3 ≈ 1.05 s, which ends the defend and restores
       // defensefactor to 1.
       if (wavedefend<0) {
          GetComponent<Character>().defensefactor = 1;
          action = false;
          BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
       } else {
          // Only x is scaled by wave; y goes straight to the destination height plus a hop of up
          // to 2 units at twice the frequency.
          stepthing = anchorpointstart + new Vector3(diffvectordefend.x *wavedefend, diffvectordefend.y + 2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*2*speedfactordefend)));
          rotthing = Quaternion.Euler(0,0,-30*Mathf.Sin((Time.time-starttime)*speed*speedfactordefend));
        }
       //Local hack, bite - default
    } else if (actiontype == 0) {
        float speedfactorbitecharge = 0.5f;
        // The wind-up tilt rises once, until sin passes 0.9 about 0.45 s in (asin 0.9 ≈ 1.12 rad
        // at 5 × 0.5 rad/s), long before the phase would wrap at 2π.
        float time = ((Time.time-starttime)*speed*speedfactorbitecharge)%(Mathf.PI*2);
        float wave = Mathf.Sin(time);
        if (wave > 0.9f) {
          starttime = Time.time;
          actiontype = -10;
        }
        stepthing = anchorpointstart;
        rotthing = Quaternion.Euler(0,0,35*Mathf.Sin((Time.time-starttime)*speed*(speedfactorbitecharge)));        
    } else if (actiontype == -10) {
        float speedfactorbitecharge = 0.3f;
        Vector3 diffvectorbite = anchorpointend - anchorpointstart;
        // Linear progress: wave reaches 1 at 0.5 s and keeps growing, so the commanded point runs
        // on past the target along the same line.
        float wave = (Time.time-starttime)/0.5f;
        // The bite lands when the boar's actual x drops below the target's x, which happens as the
        // smoothed position passes a target at lower x; ATKDMG runs only once because the phase
        // changes in the same step.
        if (transform.position.x < anchorpointend.x) {
          ATKDMG();
          actiontype = -11;
          // Marks the start of the y ramp that phase -11 fades out over one second.
          timedifference = Time.time;
          starttime = Time.time;
          
          anchorpointend = transform.position;
          
        }
        stepthing = anchorpointstart + new Vector3(diffvectorbite.x*wave, diffvectorbite.y*(Time.time-starttime)/1 + 0.5f*Mathf.Sin((Time.time-starttime)*8*speed*2*speedfactorbitecharge), diffvectorbite.z*wave);        
        rotthing = transform.rotation;
    } else if (actiontype == -11) {
        float speedfactorbitecharge = 0.7f;
        Vector3 diffvectorbite = anchorpointend - anchorpointstart;
        // Starting at π/2 makes wave begin at 1, the impact point, and reach 0, anchorpointstart,
        // after (π/2)/3.5 ≈ 0.45 s, when the action ends.
        float time = ((Mathf.PI/2)+(Time.time-starttime)*speed*(speedfactorbitecharge))% (2*Mathf.PI);
        float wave = Mathf.Sin(time);
        if (wave < 0) {
          action = false;
          BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
        }
        // On top of the fading height difference rides a 3-unit arc, 3·sin(7·t), which completes
        // its half arc in the same ≈0.45 s.
        stepthing = anchorpointstart + new Vector3(diffvectorbite.x*wave, diffvectorbite.y*(1-(Time.time-timedifference)/1)+ 3*Mathf.Sin((Time.time-starttime)*(speed*2*speedfactorbitecharge)), diffvectorbite.z*wave);        
        rotthing = transform.rotation; 
        
    } else if (actiontype == 10) {
        float speedfactorslam = 0.3f;
        // The leap aims 1.2 units left of and 1 unit above the target.
        Vector3 diffvectorslam = anchorpointend + new Vector3(-1.2f,1,0f) - anchorpointstart;
        float time = ((Time.time-starttime)*speed*speedfactorslam)%(Mathf.PI*2);
        //slam animation
        float wave = Mathf.Sin(time);
        // sin(1.5·t) passes 0.95 after about 0.84 s (asin 0.95 ≈ 1.25 rad), and the drop phase 11
        // begins.
        if (wave > 0.95f) {
          actiontype = 11;
        }
        // y climbs linearly by diffvectorslam.y per second, with hops of up to 4 units at twice
        // the wave frequency.
        stepthing = anchorpointstart + new Vector3(diffvectorslam.x*wave, diffvectorslam.y*(Time.time-starttime)+ 4*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*(2)*speedfactorslam)), diffvectorslam.z*wave);
        rotthing = Quaternion.Euler(0,0,35*Mathf.Sin((Time.time-starttime)*speed*(speedfactorslam)));      
    } else if (actiontype == 11) {
      // Phase 11 commands a point 3 units below the current position, which the smoothing turns
      // into 0.6 units of fall per step, until the boar is more than 2 units below the target's
      // height; the shake and Seismic then fire once as the phase changes.
      if (transform.position.y < anchorpointend.y-2) {
	actiontype = 12;
	anchorpointend = transform.position;
	starttime = Time.time;
	//SHAKE
	Vlambeer.Screenshake(transform.position,1f);
        Seismic();
      }
      stepthing = transform.position + new Vector3(0,-3,0);
      rotthing = transform.rotation;
    } else if (actiontype == 12) {
      // A 0.3 s pause on the ground before the return leg.
      if (Time.time-starttime > 0.3f) {
        actiontype = 13;
        anchorpointend = transform.position;
        starttime = Time.time;
        // timedifference anchors the y ramp in phase 13, which returns the same way as -11.
        timedifference = Time.time;
      }
      stepthing = transform.position;
      rotthing = transform.rotation;
    } else if (actiontype == 13) {
       float speedfactorslam = 0.7f;
       Vector3 diffvectorslam = anchorpointend - anchorpointstart;
       float time = ((Mathf.PI/2)+(Time.time-starttime)*speed*(speedfactorslam))% (2*Mathf.PI);
        //slam animation   
        float wave = Mathf.Sin(time);
        if (wave < 0) {
          action = false;
          BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
        }
        stepthing = anchorpointstart + new Vector3(diffvectorslam.x*wave, diffvectorslam.y*(1-(Time.time-timedifference)/1)+ 3*Mathf.Sin((Time.time-starttime)*speed*(2)*speedfactorslam), diffvectorslam.z*wave);
        rotthing = transform.rotation;        
    } else if (actiontype==20) {
        // Choosing itself skips the run and goes to the spin phase 21 on the next step, with
        // starttime left as StartAction set it.
        if (target == gameObject) {
          actiontype = 21;
        } else {
        float speedfactorslam = 0.3f;
        
        // The run ends 2.5 units left of and 1.5 units below the ally.
        Vector3 diffvectorslam = anchorpointend + new Vector3(-2.5f,-1.5f,0f) - anchorpointstart;
        float time = ((Time.time-starttime)*speed*speedfactorslam)%(Mathf.PI*2);
        float wave = Mathf.Sin(time);
        // sin(1.5·t) stays above 0.98 for several steps, from about 0.91 s to 1.18 s, and
        // damagedealt keeps Kick to one call; wave < 0 after about 2.09 s (π/1.5) ends the action.
        if (wave > 0.98f && !damagedealt) {
          damagedealt = true;
          BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
        }
        if (wave < 0) {
          action = false;
          starttime = Time.time;
          BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
          damagedealt = false;
        }
        stepthing = anchorpointstart + new Vector3(diffvectorslam.x*wave, diffvectorslam.y+ 2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*(2)*speedfactorslam)), diffvectorslam.z*wave);
        // Yaw reaches −180° at the far point of the run, with a slight roll alongside.
        rotthing = Quaternion.Euler(0,-180*Mathf.Sin((Time.time-starttime)*speed*(speedfactorslam)),-10*Mathf.Sin((Time.time-starttime)*speed*(speedfactorslam)));    
        }  
    } else if (actiontype == 21) {
        // spin turns at 300° per second: the effect fires once past 90° (0.3 s) and the action
        // ends at 360° (1.2 s), while the position follows the idle bob.
        float spin = 300*(Time.time-starttime);
        if (!damagedealt && spin > 90f) {
            damagedealt = true;
            // target is this boar here, so the kick goes to its own id.
            BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
        }
        if (spin >= 360) {
          action = false;
          BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
        }
        rotthing = Quaternion.Euler(0,spin,0);
        
        stepthing = startpos+ 0.8f*(new Vector3(Mathf.Sin((Time.time-starttime)*speed),-Mathf.Pow(Mathf.Sin((Time.time-starttime)*speed),2)));    
    } else if (actiontype==30) {
        print (Time.time + " blah");
        if (target == gameObject) {
          actiontype = 31;
        } else {
        float speedfactorslam = 0.3f;
        
        // Same run as phase 20, but it stops 2.5 units left at the ally's height and calls Barrier
        // on the ally instead of Kick.
        Vector3 diffvectorslam = anchorpointend + new Vector3(-2.5f,0,0f) - anchorpointstart;
        float time = ((Time.time-starttime)*speed*speedfactorslam)%(Mathf.PI*2);
        float wave = Mathf.Sin(time);
        if (wave > 0.98f && !damagedealt) {
          print ("THIS WAS CAAAAALLED");
          damagedealt = true;
          Barrier();
        }
        if (wave < 0) {
          print ("Yo yo yo yo yo pop pop");
          action = false;
          starttime = Time.time;
          BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
          damagedealt = false;
        }
        stepthing = anchorpointstart + new Vector3(diffvectorslam.x*wave, diffvectorslam.y+ 2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*(2)*speedfactorslam)), diffvectorslam.z*wave);
        rotthing = Quaternion.Euler(0,-180*Mathf.Sin((Time.time-starttime)*speed*(speedfactorslam)),-10*Mathf.Sin((Time.time-starttime)*speed*(speedfactorslam)));    
        }  
    } else if (actiontype == 31) {
        float spin = 300*(Time.time-starttime);
        if (!damagedealt && spin > 90f) {
            damagedealt = true;
            // Self-target version: Barrier shields this boar's own Character once past 90°.
            Barrier();
        }
        if (spin >= 360) {
          action = false;
          BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
        }
        rotthing = Quaternion.Euler(0,spin,0);
        
        stepthing = startpos+ 0.8f*(new Vector3(Mathf.Sin((Time.time-starttime)*speed),-Mathf.Pow(Mathf.Sin((Time.time-starttime)*speed),2)));    
    } else if (actiontype ==40) {
        float speedfactorslam = 0.3f;
        // Evaluates to (−5, 1.5·t): the x swing is 5 units left, scaled by wave2, while y climbs
        // 1.5 units per second.
        Vector3 diffvectorslam = -new Vector3(5,-3*(Time.time-starttime)/2);
        float time = ((Time.time-starttime)*speed*speedfactorslam)%(Mathf.PI*2);
        float wave2 = Mathf.Sin(time);
        // Reached after about 0.84 s; Hamdemic fires once here, and phase 41 then adds up to four
        // more calls.
        if (wave2 > 0.95f && !damagedealt) {
          actiontype = 41;
          Hamdemic();
          anchorpointend = transform.position;
          // Stores the current roll angle, so phase 41 keeps the tilt the boar had at this moment
          // instead of snapping upright.
          timedifference = -10*Mathf.Sin((Time.time-starttime)*speed*(speedfactorslam));
          starttime = Time.time;
          damagedealt = false;
        }
        stepthing = anchorpointstart + new Vector3(diffvectorslam.x*wave2, diffvectorslam.y + 1.5f*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*(2)*speedfactorslam)));
        rotthing = Quaternion.Euler(0,0,-10*Mathf.Sin((Time.time-starttime)*speed*(speedfactorslam)));
    } else if (actiontype == 41) {
        
        float spin = 300*(Time.time-starttime);
        float dasfactor = 0.6f;
        // Windows in degrees of spin: hits at 90–115, 180–210 and past 270, with damagedealt
        // cleared again in the 120–170 and 220–260 gaps, so each window fires at most once.
        if (!damagedealt && spin > 90f && spin < 115f) {
            print("Ham1");
            damagedealt = true;
            Hamdemic();
        }
        else if (spin > 120f && spin < 170f) {
            damagedealt = false;
        }
        else if (!damagedealt && spin > 180f && spin < 210f) {
            print("Ham2");
            damagedealt = true;
            Hamdemic();
        }
        else if (spin > 220f && spin < 260f) {
            damagedealt = false;
        }
        else if (!damagedealt && spin > 270) {
            print("Ham3");
            damagedealt = true;
            Hamdemic();
        }
        // Past 360° a final Hamdemic runs, and the return phase 42 begins from the current
        // position.
        if (spin > 360) {
            Hamdemic();
          actiontype = 42;
          anchorpointend = transform.position;
          starttime = Time.time;
          timedifference = Time.time;
        }
        // Hovers where phase 40 ended, bobbing up to 1 unit with sin(1.5·t).
        stepthing = anchorpointend + new Vector3(0,1*(Mathf.Sin((Time.time-starttime)*speed*0.5f*(dasfactor))));
        rotthing = Quaternion.Euler(0,spin,timedifference);
    } else if (actiontype == 42) {
       float speedfactorslam = 0.7f;
       Vector3 diffvectorslam = anchorpointend - anchorpointstart;
       // Same return as in -11 and 13.
       float time = ((Mathf.PI/2)+(Time.time-starttime)*speed*(speedfactorslam))% (2*Mathf.PI);
        float wave = Mathf.Sin(time);
        if (wave < 0) {
          action = false;
          BattleMenu.battleMenu.UngreyChar(GetComponent<Character>().id);
        }
        stepthing = anchorpointstart + new Vector3(diffvectorslam.x*wave, diffvectorslam.y*(1-(Time.time-timedifference)/1)+ 3*Mathf.Sin((Time.time-starttime)*speed*(2)*speedfactorslam), diffvectorslam.z*wave);
        rotthing = transform.rotation;        
    }
    } 
    if (action) {
      if (actiontype ==50) {
        float speedfactorbitecharge = 0.3f;
        // The slash run goes 8 units left and 1.5 units down from anchorpointstart, whatever the
        // target.
        Vector3 diffvectorbite = new Vector3(-8,-1.5f);
        float time = ((Time.time-starttime)*speed*speedfactorbitecharge)%(Mathf.PI*2);
        float wave = Mathf.Sin(time);
        // Turns at sin(1.5·t) > 0.98, about 0.91 s in; starttime is left unchanged, so the
        // rotation in 51 continues the same curve.
        if (wave > 0.98f && !damagedealt) {
          print ("Now");
          actiontype = 51;
          timedifference = Time.time;
          damagedealt = false;
        }
        stepthing = anchorpointstart + new Vector3(diffvectorbite.x*wave, diffvectorbite.y+ 2*Mathf.Abs(Mathf.Sin((Time.time-starttime)*speed*(2)*speedfactorbitecharge)), diffvectorbite.z*wave);
        rotthing = Quaternion.Euler(0,-180*Mathf.Sin((Time.time-starttime)*speed*(speedfactorbitecharge)),-10*Mathf.Sin((Time.time-starttime)*speed*(speedfactorbitecharge)));     
      } else if (actiontype == 51) {
        // Measured from entering 51: cuts at 0.6–0.78 s, 1.2–1.45 s and after 1.8 s, re-armed in
        // 0.8–1.0 s and 1.5–1.7 s, so at most three cuts here.
        float elapsed = Time.time - timedifference;
        if (!damagedealt && elapsed>0.6f && elapsed < 0.78f) {
            damagedealt = true;
            Cut();
        }
        
        if (elapsed <1f && elapsed > 0.8f) {
          damagedealt = false;
        }
        if (!damagedealt && elapsed > 1.2f && elapsed < 1.45f) {
          damagedealt = true;
          Cut();
        }
        if (elapsed < 1.7f && elapsed> 1.5f) {
          damagedealt = false;
        }
        if (!damagedealt && elapsed> 1.8f) {
          damagedealt = true;
          Cut();
        }
        float speedfactorbitecharge = 0.3f;
        // Holds in place; adding zero keeps the commanded point at the current position.
        stepthing = transform.position + new Vector3(0,0,0);
        rotthing = Quaternion.Euler(0,-180*Mathf.Sin((Time.time-starttime)*speed*(speedfactorbitecharge)),-10*Mathf.Sin((Time.time-starttime)*speed*(speedfactorbitecharge)));     
        // After 2.3 s come DoubleBuff and one more Cut, and dead is set, which switches the pose
        // to the knocked-out one.
        if (Time.time - timedifference > 2.3f) 
        {
          DoubleBuff();
          Cut();
          dead = true;
          action = false;
        }
      }
    }
    // Every fixed step closes 20% of the gap to the pose chosen above.
    transform.position += (stepthing-transform.position)*0.2f;
    // Rotation eases 40% of the way toward rotthing each step.
    transform.rotation = Quaternion.Slerp(transform.rotation,rotthing,0.4f);
  }
}
