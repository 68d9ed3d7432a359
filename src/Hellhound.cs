/*
 * Runs one battle unit as a timed state machine. An idle coroutine waits about 2.9 s, then
 * DoAction picks a move and a target, and StartAction or Defend stamps the clock and anchor points
 * and raises the action flag. Each FixedUpdate reads actiontype and builds a wanted position and
 * rotation from the time since starttime. At set points in each move it calls damage, shield or
 * spawn helpers, and each move's last phase clears the action flag so a new wait can begin. Every
 * branch shares the same state fields, and StartAction reads the target's position, so target must
 * be set before it is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hellhound : MonoBehaviour
{
    /// <summary>
    /// Filled through YouAreTargeted. DoAction and the wait coroutine compare each entry's time
    /// with the clock to time a guard or to cut the wait short, and DoAction drops the oldest
    /// entry, one per call, while more than three are held.
    /// </summary>
    List<AttackNotification> attacks;
    int weapon;
    int accessory;
    int level;
    float speed;
    /// <summary>
    /// True while a move animation plays. FixedUpdate clears it when a move's last phase ends, and
    /// Attack and Defend do nothing while it is set.
    /// </summary>
    bool action;
    /// <summary>
    /// Clock origin of the current phase. Phase changes in FixedUpdate reset it, so the sines below
    /// restart from zero at each phase start.
    /// </summary>
    float starttime;
    /// <summary>
    /// State code read by FixedUpdate: -1 is the guard, 0 then -10 and -11 are the basic attack,
    /// and 10, 11 to 13, 20/21, 30/31, 40 to 42 and 50/51 are the other moves.
    /// </summary>
    int actiontype;
    Vector3 startpos;
    /// <summary>
    /// Reused in different ways. StartAction and Defend store the time since the previous start in
    /// it, states -11, 13, 42 and 51 use it as a phase start time, and state 41 uses it as a saved
    /// z tilt in degrees.
    /// </summary>
    float timedifference;
    /// <summary>
    /// Where the current move began; the return phases scale their offsets from this point.
    /// </summary>
    Vector3 anchorpointstart;
    /// <summary>
    /// Set to the target's position by StartAction, and later overwritten with the body's own
    /// position whenever a phase latches it.
    /// </summary>
    Vector3 anchorpointend;
    public GameObject Bacteria;
    public GameObject temp;
    public GameObject cut;
    public GameObject boltcharge;
    GameObject target;
    /// <summary>
    /// One-shot latch: it is set when a hit fires, so that hit runs only once in its window. A
    /// later window or the start of a move clears it again.
    /// </summary>
    bool damagedealt;
    public bool dead;
    /// <summary>
    /// True while waitandaction owns the turn. StartAction and DoAction's early return clear it,
    /// and FixedUpdate starts a new wait only when this flag and action are both false.
    /// </summary>
    bool doingaction;
    /// <summary>
    /// One entry each. Only abilitycosts[0] is read, as the MP that DoAction's ability needs.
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
    /// Starts a move on the monster at index Target, with the stored weapon value as the state
    /// code, so a weapon of 0 runs the basic-attack branch.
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
    /// Clearing doingaction while setting action hands control from the wait coroutine to
    /// FixedUpdate's state branches. The target must already be assigned, since its position is
    /// copied into anchorpointend.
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
        actiontype = 10;
        target = Target;
        StartAction();
    }
    /// <summary>
    /// Starts the state 20 kick only for a party member; a monster or any other object is logged,
    /// and no action begins.
    /// </summary>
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
            Debug.Log("Error! No picking monsters!");
        }
        else
        {
            Debug.Log("Major bug");
        }
    }
    /// <summary>
    /// Same check as Ability2, but it starts state 30, which shields the party member instead of
    /// kicking.
    /// </summary>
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
    /// <summary>
    /// Also spawns a Bacteria copy at the prefab's own stored position and rotation, not at this
    /// unit.
    /// </summary>
    void Ability4(GameObject Target)
    {
        actiontype = 40;
        target = Target;
        StartAction();
        Instantiate(Bacteria, Bacteria.transform.position, Bacteria.transform.rotation);
    }
    void Ability5(GameObject Target)
    {
        target = Target;
        StartAction();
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
    /// <summary>
    /// Spawns the cut effect 0.2 units below this unit and parents it here, so the effect follows
    /// the unit's later movement.
    /// </summary>
    void Cut()
    {
        GameObject newcut = Instantiate(cut, transform.position + new Vector3(0, -0.2f, 0), cut.transform.rotation) as GameObject;
        newcut.transform.parent = transform;
    }
    /// <summary>
    /// Calls this object's Character.Hurt with the same arguments for every monster and then every
    /// party member. States 40 and 41 call it up to five times per move.
    /// </summary>
    void Hamdemic()
    {
        foreach (Monster s in BattleMenu.battleMenu.Monsters)
        {
            GetComponent<Character>().Hurt(0, 0.05f, true, s.gameObject);
        }
        foreach (Character t in BattleMenu.battleMenu.Chars)
        {
            GetComponent<Character>().Hurt(0, 0.05f, true, t.gameObject);
        }
    }
    /// <summary>
    /// Starts the guard without touching target or anchorpointend; the guard branch uses only
    /// startpos and the clock.
    /// </summary>
    void Defend()
    {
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
    /// <summary>
    /// The basic-attack hit, applied through this unit's Monster component to the current target.
    /// </summary>
    void ATKDMG()
    {
        GetComponent<Monster>().Hurt(-1, 0.08f, false, target);
    }
    void Seismic()
    {
        GetComponent<Monster>().Hurt(5, 0.2f, true, target);
    }
    void Barrier()
    {
        target.GetComponent<Character>().Shield(true, false);
    }
    /// <summary>
    /// Shields every party member except the Character on this object.
    /// </summary>
    void DoubleBuff()
    {
        foreach (Character s in BattleMenu.battleMenu.Chars)
        {
            if (s != GetComponent<Character>())
            {
                s.Shield(true, true);
            }
        }
    }
    void Start()
    {
        attacks = new List<AttackNotification>();
        doingaction = false;
        damagedealt = false;
        startpos = transform.position;
        // A random offset of up to 0.3 s shifts this unit's idle bob away from other instances.
        starttime = Time.time + Random.Range(0f, 0.3f);
        action = false;
        // Scales the rate of every sine in FixedUpdate.
        speed = 5;
        // Missing keys read as 0 for weapon and accessory, and level defaults to 1.
        weapon = PlayerPrefs.GetInt("RBW");
        accessory = PlayerPrefs.GetInt("RBA");
        level = PlayerPrefs.GetInt("RBL", 1);
        dead = false;
        abilitycosts = new float[1] { 1 };
        abilityconditions = new bool[1] { true };
    }
    void YouAreTargeted(AttackNotification notification)
    {
        attacks.Add(notification);
    }
    /// <summary>
    /// Returns the party member at the index that BattleMenu.LowestHP gives.
    /// </summary>
    Character lowesthp()
    {
        return BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.LowestHP()];
    }
    void DoAction()
    {
        StopAllCoroutines();
        // When dead, or when no party member is alive, it only hands the turn back; FixedUpdate
        // then starts a fresh wait on the next step unless the unit is dead.
        if (dead || Livinglist().Count == 0) { doingaction = false; return; }
        actiontype = -1;
        target = gameObject;
        bool guarded = false;
        int choice = -1;
        // Guards when an attack is due 0.34 to 0.54 s from now. Example: at time 10.0 an attack
        // stamped 10.5 gives |10.44 − 10.5| = 0.06 < 0.1, so the unit guards.
        foreach (AttackNotification notif in attacks)
        {
            if (Mathf.Abs(Time.time + 0.44f - notif.time) < 0.1f)
            {
                guarded = true;
                actiontype = -1;
            }
        }
        if (attacks.Count > 3)
        {
            attacks.RemoveAt(0);
        }
        if (!guarded)
        {
            // With enough MP the ability is chosen. Example: mp 3 and cost 1 give choice 0, state
            // 10, and mp 2 after ReduceMP.
            if (GetComponent<Monster>().mp >= abilitycosts[0])
            {
                choice = 0;
                target = lowesthp().gameObject;
            }
            else
            {
                actiontype = 0;
                target = lowesthp().gameObject;
            }
        }

        if (choice != -1)
        {
            print("hfweoihfweuihfweihfew");
            Instantiate(Bacteria, Bacteria.transform.position, Bacteria.transform.rotation);
            // Maps the choice index to its state code, so choice 0 gives 10.
            actiontype = 10 * (choice + 1);
            GetComponent<Monster>().ReduceMP(abilitycosts[0]);
        }

        // Overrides any target picked above with a random living party member; DoAction returns
        // early when none is alive, so the list is never empty here.
        List<Character> livinglist = Livinglist();
        target = livinglist[Random.Range(0, livinglist.Count)].gameObject;
        print(actiontype + " chosen with target " + target.name);
        // After a guard actiontype is still -1 here, so StartAction enters the guard branch;
        // otherwise the state is 0 or 10.
        StartAction();
    }
    List<Character> Livinglist()
    {
        // Only the first three Chars slots are checked, each against its own hp field on
        // BattleMenu; the list keeps slot order.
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
    IEnumerator waitandaction()
    {
        doingaction = true;
        // A coin flip each wait: with guard down, incoming attacks are never checked.
        bool guarddown = Random.Range(0, 2) == 0; //as opposed to guard up
        // Both bounds are 58, so the loop runs 58 steps of 0.05 s, about 2.9 s.
        int waittime = Random.Range(58, 58);
        for (int i = 0; i < waittime; ++i)
        {
            yield return new WaitForSeconds(0.05f);
            if (!guarddown) //if guard down then don't see attacks.
            {
                // Only with guard up and with MP below the cost or hp below 0.25 does it look for
                // an attack due 0.2 to 0.4 s ahead.
                if (GetComponent<Monster>().mp < abilitycosts[0]
                    || GetComponent<Monster>().hp < 0.25f)
                {
                    foreach (AttackNotification notif in attacks)
                    {
                        if (Mathf.Abs(Time.time + 0.3f - notif.time) < 0.1f)
                        {
                            // Jumps the counter to waittime, so the wait ends at once.
                            i = waittime;
                            break;
                        }
                    }
                }
            }
        }
        // DoAction runs once the loop ends, whether the wait ran out or was cut short.
        DoAction();
    }
    void DamageAll()
    {
        foreach (Character x in BattleMenu.battleMenu.Chars)
        {
            // Applied to every Chars entry, living or not.
            GetComponent<Monster>().Hurt(5, 0.02f, true, x.gameObject);
        }
    }
    /// <summary>
    /// Each step only sets a wanted pos and rot; the last two lines ease the transform toward them.
    /// </summary>
    void FixedUpdate()
    {
        // Starts the idle wait only when alive and neither a wait nor a move is active.
        if (!doingaction && !action && !dead)
        {
            StartCoroutine(waitandaction());
        }
        // These dead defaults are replaced by the dead position at the end of the method.
        Vector3 pos = dead ? startpos + new Vector3(1, -2, 0) : startpos;
        Quaternion rot = dead ? Quaternion.Euler(0, 0, 270) : Quaternion.Euler(0, 0, 0);
        if (!dead)
        {
            if (!action)
            {
                // Idle bob: with speed 5 the phase rate is 3.5 rad/s. x = 0.2·sinθ swings ±0.2 and
                // y = −0.2·sin²θ dips up to 0.2 below startpos, tracing a shallow U about every
                // 1.8 s.
                pos = startpos + 0.2f * new Vector3(-Mathf.Sin((Time.time - starttime) * speed * 0.7f + Mathf.PI), -Mathf.Pow((Mathf.Sin((Time.time - starttime) * speed * 0.7f)), 2));
            }
            else if (actiontype == -1) //guard
            {
                // Turns at 500 degrees per second, so one full turn takes 0.72 s. defensefactor
                // starts at 0.75, falls to −0.25 at 180° (0.36 s) and returns to 0.75 at 360°.
                float angle = 500f * (Time.time - starttime);
                GetComponent<Monster>().defensefactor = 0.75f - Mathf.Sin((angle / 2) * Mathf.Deg2Rad);
                if (angle >= 360)
                {
                    action = false;
                }
                else
                {
                    rot = Quaternion.Euler(0, angle, 0);
                    pos = startpos + 0.8f * new Vector3(Mathf.Sin((Time.time - starttime) * speed), -Mathf.Pow((Mathf.Sin((Time.time - starttime) * speed)), 2));
                }
            }
            else if (actiontype == 0) //auto attack
            {
                float unit = 0.5f;
                // Wind-up: s first passes 0.9 at t ≈ 1.12/2.5 ≈ 0.45 s, and then the clock resets
                // and the lunge (-10) begins.
                float t = (Time.time - starttime) * speed * unit % (2 * Mathf.PI);
                float s = Mathf.Sin(t);
                if (s > 0.9f)
                {
                    starttime = Time.time;
                    actiontype = -10;
                }

                pos = anchorpointstart;
                rot = Quaternion.Euler(0, 0, -35f * Mathf.Sin((Time.time - starttime) * speed * unit));
            }
            else if (actiontype == -10)
            {
                float unit = 0.6f;
                Vector3 change = target.transform.position - anchorpointstart;
                // s = elapsed/0.5, so x and z reach the full offset after 0.5 s and keep growing
                // until the hit. y climbs by change.y per second plus a 0.5 ripple at 48 rad/s.
                float s = (Time.time - starttime) / 0.5f;
                // The lunge hits once the body passes the target's x, which a target on the left
                // already satisfies at the first step.
                if (transform.position.x > anchorpointend.x)
                {
                    ATKDMG();
                    actiontype = -11;
                    timedifference = Time.time;
                    starttime = Time.time;
                    anchorpointend = transform.position;
                }
                pos = anchorpointstart + new Vector3(change.x * (s),
                    change.y * ((Time.time - starttime) / 1) + (.5f) * Mathf.Sin((Time.time - starttime) * 8 * speed * 2 * unit), change.z * s);
                rot = transform.rotation;
            }
            else if (actiontype == -11)
            {
                float unit = 0.7f;
                Vector3 change = target.transform.position - anchorpointstart;
                // The phase starts at π/2, so s starts at 1 and drops below 0 once the phase
                // passes π, (π/2)/3.5 ≈ 0.45 s later, which ends the move. x and z scale the
                // offset to the target's live position by s, pulling the body back toward
                // anchorpointstart; y fades change.y out over one second since the hit and adds a
                // 3·sin(7t) arc.
                float t = (0.5f * Mathf.PI + (Time.time - starttime) * speed * unit) % (2 * Mathf.PI);
                float s = Mathf.Sin(t);
                if (s < 0)
                {
                    action = false;
                }
                pos = anchorpointstart + new Vector3(change.x * (s),
                    (1.0f - (Time.time - timedifference) / (1)) * change.y + (3f) * Mathf.Sin((Time.time - starttime) * speed * 2 * unit), change.z * s);
                rot = transform.rotation;
            }
            else if (actiontype == 10)
            {
                float unit = 0.1f;
                // unit ends at 0.2, so the rock below is 15·sin(4t) degrees.
                unit += 0.1f;
                float t = Time.time - starttime;
                // The fold subtracts 1.2 only once, so from real time 1.2 s to 3.0 s t reruns 0 to
                // 1.8 and the hit windows come round again.
                if (t > 1.2f)
                {
                    t = t - 1.2f;
                }
                // Five hits at 0.2 s steps, each once in its 0.1 s window; the window after it
                // re-arms the next.
                if (t > 0.2f && t < 0.3f && !damagedealt)
                {
                    damagedealt = true;
                    DamageAll();
                }
                if (t > 0.3f && t < 0.4f)
                {
                    damagedealt = false;
                }
                if (t > 0.4f && t < 0.5f && !damagedealt)
                {
                    damagedealt = true;
                    DamageAll();
                }
                if (t > 0.5f && t < 0.6f)
                {
                    damagedealt = false;
                }
                if (t > 0.6f && t < 0.7f && !damagedealt)
                {
                    damagedealt = true;
                    DamageAll();
                }
                if (t > 0.7f && t < 0.8f)
                {
                    damagedealt = false;
                }
                if (t > 0.8f && t < 0.9f && !damagedealt)
                {
                    damagedealt = true;
                    DamageAll();
                }
                if (t > 0.9f && t < 1.0f)
                {
                    damagedealt = false;
                }
                if (t > 1.0f && t < 1.1f && !damagedealt)
                {
                    damagedealt = true;
                    DamageAll();
                }
                if (t > 1.1f && t < 1.2f)
                {
                    damagedealt = false;
                }
                // Checks the folded t, which passes 1.8 only when real time passes 3.0 s.
                if (t > 1.8f)
                {
                    action = false;
                }
                pos = transform.position;
                rot = Quaternion.Euler(0, 0, 15f * Mathf.Sin((Time.time - starttime) * speed * unit * 4));
            }
            else if (actiontype == 11)
            {
                // anchorpointend is still the target's position from StartAction. Each step aims 3
                // units lower and the easing covers 0.6 of that, until the body is more than 2
                // below, when Seismic fires.
                if (transform.position.y < anchorpointend.y - 2)
                {
                    actiontype = 12;
                    anchorpointend = transform.position;
                    starttime = Time.time;
                    Seismic();
                }
                pos = transform.position + new Vector3(0, -3, 0);
                rot = transform.rotation;

            }
            else if (actiontype == 12)
            {
                // Holds still for 0.3 s after impact, then latches the position and starts the
                // return.
                if (Time.time - starttime > 0.3f)
                {
                    actiontype = 13;
                    anchorpointend = transform.position;
                    starttime = Time.time;
                    timedifference = Time.time;
                }
                pos = transform.position;
                rot = transform.rotation;
            }
            else if (actiontype == 13)
            {
                float unit = 0.7f;
                // Same return as state -11, but the offset is the latched landing point, not the
                // target's live position.
                Vector3 change = anchorpointend - anchorpointstart;
                float t = (0.5f * Mathf.PI + (Time.time - starttime) * speed * unit) % (2 * Mathf.PI);
                float s = Mathf.Sin(t);
                if (s < 0)
                {
                    action = false;
                }
                pos = anchorpointstart + new Vector3(change.x * (s),
                    (1.0f - (Time.time - timedifference) / (1)) * change.y + (3f) * Mathf.Sin((Time.time - starttime) * speed * 2 * unit), change.z * s);
                rot = transform.rotation;
            }
            else if (actiontype == 20)
            {
                // A unit targeting itself spins in place (state 21) instead of leaping.
                if (target == gameObject)
                {
                    actiontype = 21;
                }
                else
                {
                    float unit = 0.3f;
                    // The leap goal is 2.5 left of and 1.5 below the target. s = sin(1.5t) passes
                    // 0.98 at about 0.91 s, when the kick fires once, and turns negative after
                    // about 2.09 s, with x back at the start.
                    Vector3 change = anchorpointend + new Vector3(-2.5f, -1.5f, 0) - anchorpointstart;
                    float t = (Time.time - starttime) * speed * unit % (2 * Mathf.PI);
                    float s = Mathf.Sin(t);
                    if (s > 0.98 && !damagedealt)
                    {
                        damagedealt = true;
                        BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
                    }
                    if (s < 0)
                    {
                        action = false;
                        starttime = Time.time;
                        damagedealt = false;
                    }
                    pos = anchorpointstart + new Vector3(change.x * s,
                    (change.y) + 2 * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2 * unit)), change.z * s);
                    rot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * unit),
                        -10 * Mathf.Sin((Time.time - starttime) * speed * unit));
                }
            }
            else if (actiontype == 21)
            {
                // Spins at 300 degrees per second: the kick fires once after 0.3 s (90°), and the
                // move ends at 1.2 s (360°).
                float angle = 300f * (Time.time - starttime);
                if (!damagedealt && angle > 90)
                {
                    damagedealt = true;
                    BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
                }
                if (angle >= 360)
                {
                    action = false;
                }
                rot = Quaternion.Euler(0, angle, 0);
                pos = startpos + 0.8f * new Vector3(Mathf.Sin((Time.time - starttime) * speed), -Mathf.Pow((Mathf.Sin((Time.time - starttime) * speed)), 2));
            }
            else if (actiontype == 30)
            {
                if (target == gameObject)
                {
                    actiontype = 31;
                }
                else
                {
                    float unit = 0.3f;
                    // Same leap as state 20, but it ends level with the target and fires Barrier
                    // at the peak.
                    Vector3 change = anchorpointend + new Vector3(-2.5f, 0, 0) - anchorpointstart;
                    float t = (Time.time - starttime) * speed * unit % (2 * Mathf.PI);
                    float s = Mathf.Sin(t);
                    if (s > 0.98 && !damagedealt)
                    {
                        damagedealt = true;
                        Barrier();
                    }
                    if (s < 0)
                    {
                        action = false;
                        starttime = Time.time;
                        damagedealt = false;
                    }
                    pos = anchorpointstart + new Vector3(change.x * s,
                    (change.y) + 2 * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2 * unit)), change.z * s);
                    rot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * unit),
                        -10 * Mathf.Sin((Time.time - starttime) * speed * unit));
                }
            }
            else if (actiontype == 31)
            {
                // Same timing as state 21, shielding instead of kicking.
                float angle = 300f * (Time.time - starttime);
                if (!damagedealt && angle > 90)
                {
                    damagedealt = true;
                    Barrier();
                }
                if (angle >= 360)
                {
                    action = false;
                }
                rot = Quaternion.Euler(0, angle, 0);
                pos = startpos + 0.8f * new Vector3(Mathf.Sin((Time.time - starttime) * speed), -Mathf.Pow((Mathf.Sin((Time.time - starttime) * speed)), 2));
            }
            else if (actiontype == 40)
            {
                float unit = 0.3f;
                // change is (−5, 1.5t). x reaches −5·s, and y rises 1.5 per second plus a 1.5·|sin
                // 3t| hop; s passes 0.95 at about 0.83 s, which switches to state 41.
                Vector3 change = -new Vector3(5, -3 * (Time.time - starttime) / 2);
                float s = Mathf.Sin((Time.time - starttime) * speed * unit);
                if (s > 0.95f && !damagedealt)
                {
                    actiontype = 41;
                    Hamdemic();
                    anchorpointend = transform.position;
                    // Taken before the clock restarts, so the spin keeps the z tilt reached here.
                    timedifference = -10 * Mathf.Sin((Time.time - starttime) * speed * unit);
                    starttime = Time.time;
                    damagedealt = false;
                }
                pos = anchorpointstart +
                    new Vector3(change.x * s, change.y + 1.5f * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2 * unit)));
                rot = Quaternion.Euler(0, 0, -10 * Mathf.Sin((Time.time - starttime) * speed * unit));
            }
            else if (actiontype == 41)
            {
                // Spins at 300 degrees per second while bobbing ±1 above the latched point,
                // keeping the saved z tilt. Hits fire at 90–115°, 180–210° and past 270°, with
                // resets between, and once more past 360° (1.2 s).
                float angle = 300f * (Time.time - starttime);
                float unit = 0.6f;
                if (!damagedealt && angle > 90 && angle < 115)
                {
                    print("Ham1");
                    damagedealt = true;
                    Hamdemic();
                }
                else if (angle > 120 && angle < 170)
                {
                    damagedealt = false;
                }
                else if (!damagedealt && angle > 180 && angle < 210)
                {
                    print("Ham2");
                    damagedealt = true;
                    Hamdemic();
                }
                else if (angle > 220 && angle < 260)
                {
                    damagedealt = false;
                }
                else if (!damagedealt && angle > 270)
                {
                    print("Ham3");
                    damagedealt = true;
                    Hamdemic();
                }
                if (angle > 360)
                {
                    Hamdemic();
                    actiontype = 42;
                    anchorpointend = transform.position;
                    starttime = Time.time;
                    timedifference = Time.time;
                }
                pos = anchorpointend + new Vector3(0f, (1) * Mathf.Sin((Time.time - starttime) * speed * 0.5f * unit));
                rot = Quaternion.Euler(0, angle, timedifference);
            }
            else if (actiontype == 42) //coming down
            {
                float unit = 0.7f;
                // Same return as state 13, from the point where the spin ended.
                Vector3 change = anchorpointend - anchorpointstart;
                float t = (0.5f * Mathf.PI + (Time.time - starttime) * speed * unit) % (2 * Mathf.PI);
                float s = Mathf.Sin(t);
                if (s < 0)
                {
                    action = false;
                }
                pos = anchorpointstart + new Vector3(change.x * (s),
                    (1.0f - (Time.time - timedifference) / (1)) * change.y + (3f) * Mathf.Sin((Time.time - starttime) * speed * 2 * unit), change.z * s);
                rot = transform.rotation;
            }
        }
        // Runs after the chain above, which has no branch for states 50 and 51 and leaves pos at
        // startpos there, so this block sets their pos and rot.
        if (action)
        {
            if (actiontype == 50)
            {
                float unit = 0.3f;
                // Uses a fixed offset of (−8, −1.5) rather than one from the target. s = sin(1.5t)
                // passes 0.98 at about 0.91 s, which switches to state 51 and stamps its start
                // time.
                Vector3 change = new Vector3(-8f, -1.5f, 0);
                float t = (Time.time - starttime) * speed * unit % (2 * Mathf.PI);
                float s = Mathf.Sin(t);
                if (s > 0.98 && !damagedealt)
                {
                    print("Now");
                    actiontype = 51;
                    timedifference = Time.time;
                    damagedealt = false;
                }
                pos = anchorpointstart + new Vector3(change.x * s,
                    change.y + 2 * Mathf.Abs(Mathf.Sin((Time.time - starttime) * speed * 2 * unit)), change.z * s);
                rot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * unit),
                    -10 * Mathf.Sin((Time.time - starttime) * speed * unit));
            }
            else if (actiontype == 51)
            {
                // Cuts fire once each at 0.6–0.78 s, 1.2–1.45 s and past 1.8 s after the switch,
                // with latch resets between. Rotation keeps running on the state 50 clock, which
                // is not reset.
                float elapsed = Time.time - timedifference;
                if (!damagedealt && elapsed > 0.6f && elapsed < 0.78f)
                {
                    damagedealt = true;
                    Cut();
                }
                if (elapsed < 1 && elapsed > 0.8f)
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
                    Cut();
                }
                float unit = 0.3f;
                pos = transform.position + new Vector3(0, 0,
                    0);
                rot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) * speed * unit),
                    -10 * Mathf.Sin((Time.time - starttime) * speed * unit));
                // After 2.3 s a last cut and DoubleBuff fire, then the unit marks itself dead and
                // ends the move.
                if (Time.time - timedifference > 2.3f)
                {
                    DoubleBuff();
                    Cut();
                    dead = true;
                    action = false;
                }
                //falls down




            }

        }
        if (dead)
        {
            // Overrides every earlier pos, so a unit marked dead at the end of state 51 sinks
            // toward 10 units below.
            pos = startpos + new Vector3(-1, -10, 0);
        }
        // Each step closes 20% of the gap; a gap of 10 becomes 8, then 6.4. Rotation closes 40%
        // per step.
        transform.position += (pos - transform.position) * 0.2f;
        transform.rotation = Quaternion.Slerp(transform.rotation, rot, 0.4f);

    }

}
