/*
 * Runs one battle combatant that acts as enemy AI and also plays scripted ability moves.
 * FixedUpdate starts the waitandaction coroutine whenever the combatant is idle; after a short
 * random wait it calls DoAction, which picks an actiontype and target and calls StartAction. On
 * each physics step FixedUpdate then runs the branch for the current actiontype. That branch
 * computes a target pose from time since starttime and fires effects at set phase points: hurt,
 * kick, shield, spawned cuts. When a move ends, the branch clears action so the cycle repeats. The
 * methods share state through action, actiontype, starttime, the anchor points, damagedealt and
 * timedifference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CyberdemonKun : MonoBehaviour {

    /// <summary>
    /// Incoming attack notices queued by YouAreTargeted; DoAction removes only the oldest, and only
    /// when more than three are held.
    /// </summary>
    List<AttackNotification> attacks;

    /// <summary>
    /// Copied into actiontype by Attack, so its stored value picks the motion branch FixedUpdate
    /// plays.
    /// </summary>
    int weapon;
    int accessory;
    int level;
    float speed;
    bool action;
    /// <summary>
    /// Zero point for every phase computation below; most state changes reset it so the next stage
    /// starts at phase zero.
    /// </summary>
    float starttime;
    /// <summary>
    /// State code read by FixedUpdate: -1 spin guard, 0 lunge, -10/-11 rush and return, 10–13 leap,
    /// 20/21 kick, 30/31 barrier, 40–42 Hamdemic, 50/51 final cuts.
    /// </summary>
    int actiontype;
    Vector3 startpos;

    /// <summary>
    /// Reused per state: the gap between action starts, a time stamp for a later stage, or, from
    /// state 40 to 41, a z tilt angle in degrees.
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
    /// One-shot latch so an effect fires once, although its trigger condition stays true for
    /// several physics steps.
    /// </summary>
    bool damagedealt;

    public bool dead;

    void Kill()
    {
        dead = true;
    }

    void Revive()
    {
        dead = false;
    }

    /// <summary>
    /// Ignored while a move is playing; Target indexes the battle menu's Monsters array.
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

    /// <summary>
    /// Needs target set, because it reads the target's position into anchorpointend. Clearing
    /// doingaction while action is true leaves the coroutine off until the move ends; then both
    /// flags are false and FixedUpdate starts the next wait.
    /// </summary>
    void StartAction()
    {
        timedifference = Time.time - starttime;
        starttime = Time.time;
        damagedealt = false;
        anchorpointstart = transform.position;
        anchorpointend = target.transform.position;
        action = true;
        doingaction = false;
    }

    void Ability1(GameObject Target)
    {
        // Unlike Attack and Defend, this does not check action, so it restarts any move in
        // progress.
        actiontype = 10;
        target = Target;
        StartAction();
    }

    void Ability2(GameObject Target)
    {       
        // Only a hero target starts the kick; picking a monster or anything else only logs a
        // message.
        if (Target.GetComponent<Character>() != null )
        {
            actiontype = 20;
            target = Target;
            StartAction(); 
        }

        else if (Target.GetComponent<Monster>() != null )
        {
            Debug.Log("Error! No picking monsters!");
        }

        else
        {
            Debug.Log("Major bug");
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
        // The prefab is spawned at its own stored position and rotation, not at this combatant.
        Instantiate(Bacteria, Bacteria.transform.position, Bacteria.transform.rotation);
    }

    void Ability5 (GameObject Target)
    {
        target = Target;
        StartAction();

        // StartAction does not read actiontype, so setting it afterwards still leaves state 50 for
        // the next FixedUpdate.
        actiontype = 50;

        if (Target.GetComponent<Monster>() != null)
        {

        }

        else if (Target.GetComponent<Character>() != null)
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
        // The slash is spawned 0.2 below this object and parented to it, so it follows later
        // movement.
        GameObject attack = Instantiate(cut, transform.position + new Vector3(0, -0.2f, 0), cut.transform.rotation) as GameObject;
        attack.transform.parent = transform;
    }

    /// <summary>
    /// Calls this object's own Character.Hurt once for every monster and every hero, passing each
    /// as the last argument; this object needs a Character component.
    /// </summary>
    void Hamdemic()
    {
        foreach (Monster monster in BattleMenu.battleMenu.Monsters)
        {
            GetComponent<Character>().Hurt(0, 0.05f, true, monster.gameObject);
        }

        foreach (Character character in BattleMenu.battleMenu.Chars)
        {
            GetComponent<Character>().Hurt(0, 0.05f, true, character.gameObject);
        }
    }

    void Defend()
    {
        
        // Only starts when idle. It does not set target, so the spin runs whatever target the last
        // move left.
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
    {
          
    }
    
    void BulletTime()
    {
        BattleMenu.battleMenu.BulletTimeOn();
    }

    void ATKDMG()
    {
        // Uses this object's Monster component with the current target; Seismic below differs only
        // in its first argument and the true flag.
        GetComponent<Monster>().Hurt(-1, 0.2f, false, target);
    }

    void Seismic()
    {
        GetComponent<Monster>().Hurt(5, 0.2f, true, target);
    }

    void Barrier()
    {
        // Applies to the target's Character, so the target must carry one.
        target.GetComponent<Character>().Shield(true, false);
    }

    void DoubleBuff()
    {
        foreach (Character chr in BattleMenu.battleMenu.Chars)
        {
            // Every hero except this object's own Character gets the shield.
            if (chr != GetComponent<Character>())
            {
                chr.Shield(true, true);
            }
        }
    }

	
	void Start () {

        attacks = new List<AttackNotification>();

        doingaction = false;
        damagedealt = false;

        startpos = transform.position;
        // Offsets the idle bob phase by a random 0 to 0.3 seconds.
        starttime = Time.time + Random.Range(0f, 0.3f);
        action = false;
        speed = 5;
        // Defaults apply when the keys are missing: weapon 0, accessory 0, level 1.
        weapon = PlayerPrefs.GetInt("RBW", 0);
        accessory = PlayerPrefs.GetInt("RBA", 0);
        level = PlayerPrefs.GetInt("RBL", 1);

        dead = false;
        


        // One ability costing 1 MP. DoAction and waitandaction index abilitycosts[0], so Start
        // must run before either.
        abilitycosts = new float[1] { 1 };
        abilityconditions = new bool[1] { true };
        
    }

    void YouAreTargeted(AttackNotification notification)
    {
        // The stored notification.time is later compared against Time.time to predict when a hit
        // will land.
        attacks.Add(notification);
    }

    Character lowesthp()
    {

        // LowestHP returns an index into Chars.
        return BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.LowestHP()];
    }

    void DoAction()
    {
        // Stops the wait coroutine so it cannot call DoAction a second time.
        StopAllCoroutines();
        // With doingaction cleared, FixedUpdate starts a new wait on the next step unless dead is
        // set.
        if (dead || Livinglist().Count == 0) { doingaction = false; return; }
        actiontype = -1;
        target = gameObject;

        bool deflect = false;
        
        int abilitychosen = -1;


        foreach (AttackNotification notification in attacks)
        {
            // A guard is raised when any queued attack is due within 0.1 seconds of 0.44 seconds
            // from now, that is, between 0.34 and 0.54 seconds ahead.
            if (Mathf.Abs(Time.time + 0.44f - notification.time) < 0.1f)
            {
                deflect = true;
                actiontype = -1;
            }
        }

        if (attacks.Count > 3)
        {
            attacks.RemoveAt(0);
        }
   
        if (!deflect)
        {
            // With MP at or above the cost, ability 0 (the leap) is picked; otherwise the basic
            // lunge, state 0.
            if (GetComponent<Monster>().mp >= abilitycosts[0] )
            {
                abilitychosen = 0;
                target = lowesthp().gameObject;
            }

            else
            {
                actiontype = 0;
                target = lowesthp().gameObject;
            }
            
        }

        if (abilitychosen != -1)
        {
            // For example, ability 0 gives (0+1)*10 = 10, the leap state, and the cost is taken
            // from MP.
            actiontype = (abilitychosen + 1) * 10;
            GetComponent<Monster>().ReduceMP(abilitycosts[0]);
        }

        List<Character> livinglist = Livinglist();

        // Monster id maps to a hero slot among the living: when the id is out of range a random
        // living hero is chosen, otherwise the hero at that index.
        if (GetComponent<Monster>().id >= livinglist.Count)
        {
            // Random.Range with ints excludes the upper bound; DoAction returns early when no
            // hero stands, so the list is never empty here.
            target = livinglist[Random.Range(0, livinglist.Count)].gameObject;
        }

        else
        {
            target = livinglist[GetComponent<Monster>().id].gameObject;
        }



        print(actiontype + " chosen with target " + target.name);

        // A kicked hero who is still alive overrides every choice above as the target.
        if (BattleMenu.battleMenu.kicked != -1 && !BattleMenu.battleMenu.dead[BattleMenu.battleMenu.kicked])
        {
            target = BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.kicked].gameObject;
        }

        StartAction();
        
    }


    List<Character> Livinglist()
    {
        // Heroes are added in slot order, up to three, each only if that slot exists and its
        // matching hp field is above zero.
        List<Character> livinglist = new List<Character>();

        if (BattleMenu.battleMenu.Chars.Length > 0 && BattleMenu.battleMenu.hp1 > 0)
        {
            livinglist.Add(BattleMenu.battleMenu.Chars[0]);
        }
        if (BattleMenu.battleMenu.Chars.Length > 1 && BattleMenu.battleMenu.hp2 > 0)
        {
            livinglist.Add(BattleMenu.battleMenu.Chars[1]);
        }

        if (BattleMenu.battleMenu.Chars.Length > 2 && BattleMenu.battleMenu.hp3 > 0)
        {
            livinglist.Add(BattleMenu.battleMenu.Chars[2]);
        }

        return livinglist;
    }

    /// <summary>
    /// True while a wait coroutine is pending; it stops FixedUpdate from starting a second one.
    /// </summary>
    bool doingaction;
    float[] abilitycosts;
    bool[] abilityconditions;
    /// <summary>
    /// Waits 10 to 19 steps of 0.05 seconds, 0.5 to 0.95 seconds, before DoAction. Int Random.Range
    /// excludes its upper bound. There is a 50% chance of a lowered guard.
    /// </summary>
    IEnumerator waitandaction()
    {
        doingaction = true;
        bool guarddown = (Random.Range(0, 2) == 0);
        int waittime = Random.Range(10, 20);
        

        for (int count = 0; count < waittime; count++)
        {
            yield return new WaitForSeconds(0.05f);

            if (!guarddown)
            {
                // With the guard up and either MP below the ability cost or hp below 0.25, an
                // attack due about 0.3 seconds ahead cuts the wait short.
                if (GetComponent<Monster>().mp < abilitycosts[0] || GetComponent<Monster>().hp < 0.25f)
                {
                    foreach (AttackNotification notification in attacks)
                    {

                        if (((Mathf.Abs(Time.time + 0.3f - notification.time) < 0.1f)))
                        {
                            // 40 is beyond any waittime, so after the break the loop exits and
                            // DoAction runs at once.
                            count = 40;
                            break;
                        }
                    }
                }
            }
        }

        DoAction();
    }

	/// <summary>
	/// Each step has three parts: start the wait if idle, pick targetpos and targetrot for the
	/// current state, then ease the transform toward them.
	/// </summary>
	void FixedUpdate () {
        if (!doingaction && !action && !dead)
        {
            StartCoroutine(waitandaction());
        }

        // Dead defaults, later replaced by the sink-away position at the end of this method.
        Vector3 targetpos = dead ? startpos + new Vector3(1, -2, 0) : startpos;
        Quaternion targetrot = dead ? Quaternion.Euler(0, 0, 270) : Quaternion.identity;

        if (!dead)
        {
            if (!action)
            {
                // Idle bob: sine sway on x and squared sine dip on y with amplitude 0.2, so y
                // never rises above the start position.
                targetpos = startpos + 0.2f * (new Vector3(-Mathf.Sin((Time.time - starttime) * speed * 0.7f + Mathf.PI), -Mathf.Pow(Mathf.Sin((Time.time - starttime) * speed * 0.7f), 2)));
            }

            else if (actiontype == -1)
            {
                // Spins at 500 degrees per second, so the guard ends after 0.72 seconds.
                float angle = 500 * (Time.time - starttime);

                // Defense follows 0.75 minus sin(angle/2): 0.75 at 0 degrees, -0.25 at 180
                // degrees, back near 0.75 at 360 degrees; the last value stays after the spin.
                GetComponent<Monster>().defensefactor = 0.75f - Mathf.Sin(angle / 2 * Mathf.Deg2Rad);

                if (angle >= 360f)
                {
                    action = false;

                }

                else
                {
                    targetrot = Quaternion.Euler(0, angle, 0);
                    // Same sway and dip as the idle bob, but with amplitude 0.8 and full speed.
                    targetpos = startpos + 0.8f * (new Vector3(Mathf.Sin((Time.time - starttime) * speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime) * speed), 2)));
                }
            }
            else if (actiontype == 0)
            {
                
                float modspeed = 0.5f;
                // Recomputed each step from the target's current position, so the lunge tracks a
                // moving target.
                Vector3 homing = target.transform.position - anchorpointstart;
                
                // sine = sin of elapsed phase: it rises to 1 at the target, and the lunge ends
                // when it turns negative after half a cycle; at speed 5 and modspeed 0.5 that is
                // about 1.26 seconds.
                float attackcurve = ((Time.time - starttime) * speed * modspeed) % (2 * Mathf.PI);

                float sine = Mathf.Sin(attackcurve);

                // Tilts between -45 degrees and 0 as the squared cosine swings.
                float attackangle = -45f * Mathf.Pow(Mathf.Cos((Time.time - starttime) * speed / 4 * modspeed), 2);


                // damagedealt makes the hit land once near the peak even though sine stays above
                // 0.98 for several steps.
                if (!damagedealt && sine > 0.98f)
                {
                    print("ATTACK TOOK: " + (Time.time - starttime));
                    damagedealt = true;
                    ATKDMG();
                }

                
                

                if (sine < 0)
                {
                    action = false;
                    // Resetting starttime restarts the idle bob from phase zero.
                    starttime = Time.time;
                }

                // Only x and z scale with sine. The full y offset to the target is applied at
                // once, plus a hop of up to 2 units.
                targetpos = anchorpointstart + new Vector3(homing.x * sine, homing.y + 2.0f * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2 * modspeed)), homing.z * sine);
                targetrot = Quaternion.Euler(0, 0, attackangle);
            }
            else if (actiontype == -10)
            {
                float modspeed = 0.03f;
                Vector3 homing = target.transform.position - anchorpointstart;

                // Reaches 1 after 0.5 seconds, so the rush covers the full offset in half a
                // second.
                float linearness = ((Time.time - starttime) / 0.5f);

                // Once the x position passes where the target stood at the start, the hit lands
                // and the return state -11 begins from here.
                if (transform.position.x > anchorpointend.x)
                {
                    ATKDMG();
                    actiontype = -11;
                    timedifference = Time.time;
                    starttime = Time.time;
                    anchorpointend = transform.position;
                }
                

                targetpos = anchorpointstart + new Vector3(homing.x * linearness, (homing.y) * (Time.time - starttime) / 1f + 0.5f * Mathf.Sin((Time.time - starttime) * 8 * speed * 2 * modspeed), homing.z * linearness);
                targetrot = transform.rotation;


            }
            else if (actiontype == -11)
            {
                float modspeed = 0.2f;
                Vector3 homing = target.transform.position - anchorpointstart;
                // Starting the phase at pi/2 makes sine start at 1. At 5*0.2 = 1 radian per second
                // it turns negative after about 1.57 seconds, ending the move.
                float attackcurve = (Mathf.PI / 2 + (Time.time - starttime) * speed * modspeed) % (2 * Mathf.PI);

                float sine = Mathf.Sin(attackcurve);
                
                if (sine < 0)
                {
                    action = false;
                }

                targetpos = anchorpointstart + new Vector3(homing.x * sine, homing.y * (1 - (Time.time - timedifference) / 1f) + 3 * Mathf.Sin((Time.time - starttime) * speed * 2 * modspeed), homing.z * sine);
                targetrot = transform.rotation;
            }
            else if (actiontype == 10)
            {
                float modspeed = 0.1f;
                // Net modspeed is 0.2, so phase grows by 1 radian per second.
                modspeed += 0.1f;
                // Aims one unit right of the target's current x, but at the y and z the target had
                // when the move began.
                Vector3 homing = new Vector3(target.transform.position.x, anchorpointend.y, anchorpointend.z) + new Vector3(1, 0, 0) - anchorpointstart;

                float angle = 360f * (Time.time - starttime);
                
                float attackcurve = ((Time.time - starttime) * speed * modspeed) % (2 * Mathf.PI);

                float sine = Mathf.Sin(attackcurve);

                // sine first exceeds 0.95 at about 1.25 radians, so about 1.25 seconds in, Seismic
                // fires and the move goes straight to the landing pause, state 12.
                if (sine > 0.95f)
                {
                    
                    Seismic();
                    actiontype = 12;
                    starttime = Time.time;

                }

                targetpos = anchorpointstart + new Vector3(homing.x * sine, homing.y * (Time.time - starttime) + 4 * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2 * modspeed)), homing.z * sine);
                // Spins 360 degrees per second about y while rocking up to 35 degrees about z.
                targetrot = Quaternion.Euler(0, angle, 35 * Mathf.Sin((Time.time - starttime) * speed * modspeed));

            }
            else if (actiontype == 11)
            {
                // Drops 3 units below the current position each step; landing counts once the
                // object is more than 2 units below anchorpointend.
                if (transform.position.y < anchorpointend.y - 2)
                {
                    actiontype = 12;
                    anchorpointend = transform.position;
                    starttime = Time.time;
                    Seismic();
                }
                targetpos = transform.position + new Vector3(0, -3, 0);
                targetrot = transform.rotation;

            }
            else if (actiontype == 12)
            {
                // Holds still for 0.3 seconds, then records the landing point and a time stamp for
                // the return.
                if (Time.time - starttime > 0.3f)
                {
                    actiontype = 13;
                    anchorpointend = transform.position;
                    starttime = Time.time;
                    timedifference = Time.time;
                }
                targetpos = transform.position;
                targetrot = transform.rotation;
               
            }
            else if (actiontype == 13)
            {
                float modspeed = 0.7f;
                // At 5*0.7 = 3.5 radians per second, sine falls from 1 to 0 in about 0.45 seconds.
                Vector3 homing = anchorpointend - anchorpointstart;
                // Starting the phase at pi/2 makes sine begin at 1, at the landing point, and fall
                // to 0 back at the start.
                float attackcurve = (Mathf.PI / 2 + (Time.time - starttime) * speed * modspeed) % (2 * Mathf.PI);

                float sine = Mathf.Sin(attackcurve);

                if (sine < 0)
                {
                    action = false;
                }

                targetpos = anchorpointstart + new Vector3(homing.x * sine, homing.y * (1 - (Time.time - timedifference) / 1f) + 3 * Mathf.Sin((Time.time - starttime) * speed * 2 * modspeed), homing.z * sine);
                targetrot = transform.rotation;
            }
            else if (actiontype == 20)
            {

                // Kicking itself switches to the spin-in-place variant, state 21.
                if (target == gameObject)
                {
                    actiontype = 21;
                }

                else
                {
                    float modspeed = 0.3f;
                    // Stops 2.5 units left and 1.5 below where the target stood at the start.
                    Vector3 homing = anchorpointend + new Vector3(-2.5f, -1.5f, 0) - anchorpointstart;

                    float attackcurve = ((Time.time - starttime) * speed * modspeed) % (2 * Mathf.PI);

                    float sine = Mathf.Sin(attackcurve);


                    // At 1.5 radians per second, sine passes 0.98 about 0.91 seconds in; the move
                    // ends when the phase passes pi, about 2.09 seconds in.
                    if (sine > 0.98f && !damagedealt)
                    {
                        damagedealt = true;

                        BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
                    }



                    if (sine < 0)
                    {
                        action = false;
                        starttime = Time.time;
                        damagedealt = false;
                    }

                    targetpos = anchorpointstart + new Vector3(homing.x * sine, homing.y + 2.0f * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2 * modspeed)), homing.z * sine);
                    targetrot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * modspeed), -10 * Mathf.Sin((Time.time - starttime) * speed * modspeed));
                }
               
            }

            else if (actiontype == 21)
            {
                float angle = 300 * (Time.time - starttime);

                // At 300 degrees per second the kick lands at 90 degrees, 0.3 seconds, and the
                // spin ends at 360 degrees, 1.2 seconds. Here target is this object, so its own
                // Character id is kicked.
                if (!damagedealt && angle > 90f)
                {
                    damagedealt = true;
                    BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
                }

                if (angle >= 360f)
                {
                    action = false;

                }

                

                targetrot = Quaternion.Euler(0, angle, 0);
                targetpos = startpos + 0.8f * (new Vector3(Mathf.Sin((Time.time - starttime) * speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime) * speed), 2)));
            }

            else if (actiontype == 30)
            {

                // Same two shapes as the kick states, but the approach has no vertical offset and
                // the effect is Barrier.
                if (target == gameObject)
                {
                    actiontype = 31;
                }

                else
                {
                    float modspeed = 0.3f;
                    Vector3 homing = anchorpointend + new Vector3(-2.5f, 0, 0) - anchorpointstart;

                    float attackcurve = ((Time.time - starttime) * speed * modspeed) % (2 * Mathf.PI);

                    float sine = Mathf.Sin(attackcurve);

                    if (sine > 0.98f && !damagedealt)
                    {
                        damagedealt = true;

                        Barrier();
                    }

                    if (sine < 0)
                    {
                        action = false;
                        starttime = Time.time;
                        damagedealt = false;
                    }

                    targetpos = anchorpointstart + new Vector3(homing.x * sine, homing.y + 2.0f * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2 * modspeed)), homing.z * sine);
                    targetrot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * modspeed), -10 * Mathf.Sin((Time.time - starttime) * speed * modspeed));
                }
               
            }
            else if (actiontype == 31)
            {
                float angle = 300 * (Time.time - starttime);

                if (!damagedealt && angle > 90f)
                {
                    damagedealt = true;
                    Barrier();
                }

                if (angle >= 360f)
                {
                    action = false;

                }



                targetrot = Quaternion.Euler(0, angle, 0);
                targetpos = startpos + 0.8f * (new Vector3(Mathf.Sin((Time.time - starttime) * speed), -Mathf.Pow(Mathf.Sin((Time.time - starttime) * speed), 2)));
            }
            else if (actiontype == 40)
            {
                float modspeed = 0.3f;
                
                // Moves 5 units left while y rises 1.5 units per second of elapsed time.
                Vector3 homing = -new Vector3(5f, -3 * (Time.time - starttime) / 2);

                float sine = Mathf.Sin((Time.time - starttime) * speed * modspeed);



                // StartAction cleared damagedealt, so this fires once sine passes 0.95, about 0.84
                // seconds in at 1.5 radians per second.
                if (sine > 0.95f && !damagedealt)
                {
                    actiontype = 41;
                    Hamdemic();
                    anchorpointend = transform.position;
                    // Stores the current z tilt in degrees so state 41 holds that tilt while
                    // spinning.
                    timedifference = (-10 * Mathf.Sin((Time.time - starttime) * speed * modspeed));
                    starttime = Time.time;
                    damagedealt = false;
                }

                targetpos = anchorpointstart + new Vector3(homing.x * sine, homing.y + 1.5f * Mathf.Abs(Mathf.Sin((
                    Time.time - starttime) * speed * 2 * modspeed)));
                targetrot = Quaternion.Euler(0, 0, -10 * Mathf.Sin((Time.time - starttime) * speed * modspeed));
            }

            else if (actiontype == 41)
            {
                float angle = 300 * (Time.time - starttime);
                float modspeed = 0.6f;


                // Spin of 300 degrees per second for 1.2 seconds. Hits can land in the 90–115,
                // 180–210 and above-270 windows, and the 120–170 and 220–260 windows re-arm the
                // latch.
                if (!damagedealt && angle > 90f && angle < 115f)
                {
                    print("Ham1");
                    damagedealt = true;
                    Hamdemic();
                }

                else if (angle > 120f && angle < 170f)
                {
                    damagedealt = false;
                }

                else if (!damagedealt && angle > 180f && angle < 210f)
                {
                    print("Ham2");
                    damagedealt = true;
                    Hamdemic();
                }

                else if (angle > 220f && angle < 260f)
                {
                    damagedealt = false;
                }

                else if (!damagedealt && angle > 270f)
                {
                    print("Ham3");
                    damagedealt = true;
                    Hamdemic();
                }

                // One more Hamdemic fires past 360 degrees, outside the latch, then the return
                // state 42 begins from the current position.
                if (angle > 360f)
                {
                    Hamdemic();
                    actiontype = 42;
                    anchorpointend = transform.position;
                    starttime = Time.time;
                    timedifference = Time.time;
                }

                targetpos = anchorpointend + new Vector3(0, 1f * Mathf.Sin((Time.time - starttime) * speed * 0.5f * modspeed));
                targetrot = Quaternion.Euler(0, angle, timedifference);
            }
            else if (actiontype == 42)
            {
                
                float modspeed = 0.7f;
                // Same return path as state 13: about 0.45 seconds back to anchorpointstart.
                Vector3 homing = anchorpointend - anchorpointstart;
                float attackcurve = (Mathf.PI / 2 + (Time.time - starttime) * speed * modspeed) % (2 * Mathf.PI);

                float sine = Mathf.Sin(attackcurve);

                if (sine < 0)
                {
                    action = false;
                }

                targetpos = anchorpointstart + new Vector3(homing.x * sine, homing.y * (1 - (Time.time - timedifference) / 1f) + 3 * Mathf.Sin((Time.time - starttime) * speed * 2 * modspeed), homing.z * sine);
                targetrot = transform.rotation;
            }
        }

        if (action)
        {
            // States 50 and 51 are checked here, outside the not-dead block, so they are tested
            // even when dead is set.
            if (actiontype == 50)
            {
                float modspeed = 0.3f;
                // A fixed offset 8 left and 1.5 down, not tied to the target.
                Vector3 homing = new Vector3(-8f, -1.5f, 0);

                float attackcurve = ((Time.time - starttime) * speed * modspeed) % (2 * Mathf.PI);

                float sine = Mathf.Sin(attackcurve);

                // Peak at sine 0.98 about 0.91 seconds in; the time is stamped so state 51 can
                // measure from it.
                if (sine > 0.98f && !damagedealt)
                {
                    print("Now");
                    actiontype = 51;
                    timedifference = Time.time;
                    damagedealt = false;

                }
                

                targetpos = anchorpointstart + new Vector3(homing.x * sine, homing.y + 2.0f * Mathf.Abs(Mathf.Sin((
                    Time.time - starttime) * speed * 2 * modspeed)), homing.z * sine);
                targetrot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * modspeed), -10 * Mathf.Sin((Time.time - starttime) * speed * modspeed));
            }
            else if (actiontype == 51)
            {
                float time = Time.time - timedifference;

                // Counting from the peak, cuts fire at 0.6–0.78 seconds, 1.2–1.45 seconds and
                // after 1.8 seconds; the latch re-arms at 0.8–1 and 1.5–1.7 seconds.
                if (!damagedealt && time > 0.6f && time < 0.78f)
                {
                    damagedealt = true;
                    Cut();
                }
                

                if (time < 1f && time > 0.8f)
                {
                    damagedealt = false;
                }

                
                if (!damagedealt && time > 1.2f && time < 1.45f)
                {
                    damagedealt = true;
                    Cut();
                }
                

                if (time < 1.7f && time > 1.5f)
                {
                    damagedealt = false;
                }

                

                if (!damagedealt && time > 1.8f)
                {
                    damagedealt = true;
                    Cut();
                }

                float modspeed = 0.3f;

                targetpos = transform.position + new Vector3(0, 0, 0);
                targetrot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * modspeed), -10 * Mathf.Sin((Time.time - starttime) * speed * modspeed));

                // After 2.3 seconds the other heroes are shielded, a last cut spawns, and this
                // combatant marks itself dead and ends the move.
                if (Time.time - timedifference > 2.3f)
                {
                    DoubleBuff();

                    Cut();
                    dead = true;
                    action = false;
                }
            }

            
        }


        if (dead)
        {
            // Replaces every pose chosen above, sending the body 10 units below its start.
            targetpos = startpos + new Vector3(-1, -10);
        }

        // Closes 20% of the remaining gap each physics step: a gap of 10 becomes 8, then 6.4.
        transform.position += (targetpos - transform.position) * 0.2f;
        transform.rotation = Quaternion.Slerp(transform.rotation, targetrot, 0.4f);
	}
}
