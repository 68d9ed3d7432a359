/*
 * Drives one battle combatant through a repeating cycle of waiting, choosing a move and playing it
 * as a scripted motion, with damage, kicks, shields and spawned effects fired at fixed points of
 * each motion. FixedUpdate starts the waitandaction coroutine whenever the combatant is idle,
 * alive and not already waiting. That coroutine calls DoAction, which picks an actiontype and a
 * target from BattleMenu and then calls StartAction. FixedUpdate then reads actiontype and
 * starttime each physics step, computes a target position and rotation for the current phase, and
 * moves part of the way toward them. Some phases advance to the next phase by changing actiontype
 * and resetting starttime. The Attack, Defend and Ability methods enter the same motion system
 * from outside.
 */
using System.Collections.Generic;
using UnityEngine;

public
class Scorpion : MonoBehaviour {
  /// <summary>
  /// Incoming-attack notices added by YouAreTargeted; DoAction and waitandaction compare each
  /// notice's time against Time.time to detect a hit that is about to land.
  /// </summary>
  List<AttackNotification> attacks;

  /// <summary>
  /// Read from PlayerPrefs in Start; Attack copies weapon into actiontype, so with the default of 0
  /// it plays the phase-0 swing.
  /// </summary>
  int weapon; int accessory; int level;
  float speed;
  /// <summary>
  /// True while a motion phase plays; FixedUpdate only starts a new wait once this and doingaction
  /// are both false.
  /// </summary>
  bool action;
  /// <summary>
  /// Time origin for the current phase: every motion formula uses Time.time - starttime, so each
  /// phase switch resets it to restart its curve at zero.
  /// </summary>
  float starttime;
  /// <summary>
  /// Selects the motion branch in FixedUpdate: -1 is the defensive spin, 0 the basic swing, and the
  /// tens (10, 20, 30, 40, 50) are abilities whose higher units (12, 13, 21, 41, 51 and so on) are
  /// their later phases.
  /// </summary>
  int actiontype;

  /// <summary>
  /// Home position captured in Start; idle bobbing, self-targeted spins and the dead pose are all
  /// offsets from it.
  /// </summary>
  Vector3 startpos;
  /// <summary>
  /// Reused by phase: elapsed time since the previous action in StartAction, a phase start time in
  /// 13, 42 and 51, and a stored z tilt in degrees in phase 41.
  /// </summary>
  float timedifference;

  /// <summary>
  /// Position when the current move began; outward-and-back motions interpolate from here toward
  /// the target and return here as their sine factor falls to 0.
  /// </summary>
  Vector3 anchorpointstart;
  Vector3 anchorpointend;

  public GameObject Bacteria;
  public GameObject temp;

  public GameObject cut;
  public GameObject boltcharge;

  GameObject target;
  /// <summary>
  /// One-shot latch that keeps a hit, kick, shield or cut from firing on every physics step while
  /// the trigger condition stays true; StartAction clears it.
  /// </summary>
  bool damagedealt;
  public bool dead;
  /// <summary>
  /// True from the start of waitandaction until StartAction runs, so FixedUpdate does not stack
  /// extra wait coroutines.
  /// </summary>
  bool doingaction;

  /// <summary>
  /// Only index 0 is set (cost 1 in Start); DoAction compares it with the Monster's mp and deducts
  /// it when choosing the ability.
  /// </summary>
  float[] abilitycosts;
  bool[] abilityconditions;

  void Kill() { dead = true; }
  void Revive() { dead = false; }

  /// <summary>
  /// Ignored while a motion plays; otherwise it aims at the chosen BattleMenu monster and plays the
  /// motion selected by weapon.
  /// </summary>
  void Attack(int Target) {
    if (!action) {
      target = BattleMenu.battleMenu.Monsters[Target].gameObject;
      actiontype = weapon;
      StartAction();
    }
  }
  /// <summary>
  /// Shared entry for every move. Resetting starttime restarts the phase curve, clearing
  /// damagedealt re-arms the one-shot hit, and setting action true with doingaction false hands
  /// control to FixedUpdate until the motion sets action back to false.
  /// </summary>
  void StartAction() {
    timedifference = Time.time - starttime;
    starttime = Time.time;
    damagedealt = false;
    anchorpointstart = transform.position;
    // The end anchor is a snapshot of the target here; several branches reassign it later, and
    // 0, -10 and -11 aim at the live target instead.
    anchorpointend = target.transform.position;
    action = true;
    doingaction = false;
  }

  /// <summary>
  /// Starts phase 10: a spinning leap toward the target that triggers Seismic, then a pause (12)
  /// and a return (13).
  /// </summary>
  void Ability1(GameObject Target) {
    actiontype = 10;
    target = Target;
    StartAction();
  }

  /// <summary>
  /// Accepts only a target carrying a Character; a Monster target or any other object just logs and
  /// starts nothing.
  /// </summary>
  void Ability2(GameObject Target) {
    if (Target.GetComponent<Character>() != null) {
      actiontype = 20;
      target = Target;
      StartAction();
    } else if (Target.GetComponent<Monster>() != null) {
      Debug.Log("Error! No picking monsters!");
    } else {
      Debug.Log("Major bug");
    }
  }

  /// <summary>
  /// Same target check as Ability2, but phase 30 grants the target a shield through Barrier instead
  /// of kicking it.
  /// </summary>
  void Ability3(GameObject Target) {
    if (Target.GetComponent<Character>() != null) {
      actiontype = 30;
      target = Target;
      StartAction();
    } else if (Target.GetComponent<Monster>() != null) {
      Debug.Log("Error! No picking monsters!");
    } else {
      Debug.Log("Major bug");
    }
  }

  /// <summary>
  /// Starts phase 40 and at once spawns a copy of the Bacteria prefab at the prefab's own position
  /// and rotation, independent of this object or the target.
  /// </summary>
  void Ability4(GameObject Target) {
    actiontype = 40;
    target = Target;
    StartAction();
    Instantiate(Bacteria, Bacteria.transform.position,
                Bacteria.transform.rotation);
  }

  /// <summary>
  /// Calls StartAction before setting actiontype to 50; this order is harmless because StartAction
  /// never reads actiontype.
  /// </summary>
  void Ability5(GameObject Target) {
    target = Target;
    StartAction();
    actiontype = 50;
    if (Target.GetComponent<Monster>() != null) {
    } else if (Target.GetComponent<Character>() != null) {
    } else {
      Debug.Log("Major bug");
    }
  }

  void AttentionHog() {}

  /// <summary>
  /// Spawns the cut effect 0.2 units below this object and parents it here, so the effect follows
  /// later movement.
  /// </summary>
  void Cut() {
    var newcut = Instantiate(cut, transform.position + new Vector3(0, -0.2f, 0),
                        cut.transform.rotation) as GameObject;
    newcut.transform.parent = transform;
  }

  /// <summary>
  /// Uses this object's own Character component to call Hurt on every monster and every character
  /// in BattleMenu, so it hits both sides.
  /// </summary>
  void Hamdemic() {
    foreach (var m in BattleMenu.battleMenu.Monsters)
      GetComponent<Character>().Hurt(0, 0.05f, true, m.gameObject);
    foreach (var c in BattleMenu.battleMenu.Chars)
      GetComponent<Character>().Hurt(0, 0.05f, true, c.gameObject);
  }

  /// <summary>
  /// Starts the -1 spin directly; unlike StartAction it keeps target, anchorpointend and
  /// damagedealt unchanged.
  /// </summary>
  void Defend() {
    if (!action) {
      timedifference = Time.time - starttime;
      starttime = Time.time;
      action = true;
      actiontype = -1;
      anchorpointstart = transform.position;
    }
  }

  void Power(int id) {}

  void BulletTime() { BattleMenu.battleMenu.BulletTimeOn(); }

  /// <summary>
  /// Both hits go through this object's Monster component against the current target; ATKDMG passes
  /// -1 and Seismic passes 5 as the first Hurt argument.
  /// </summary>
  void ATKDMG() { GetComponent<Monster>().Hurt(-1, 0.2f, false, target); }
  void Seismic() {
    GetComponent<Monster>().Hurt(5, 0.2f, true, target);
  }
  /// <summary>
  /// Shields the current target, which phases 30 and 31 set to a Character.
  /// </summary>
  void Barrier() { target.GetComponent<Character>().Shield(true, false); }
  /// <summary>
  /// Shields every BattleMenu character except the Character on this object; it runs once, at the
  /// end of phase 51.
  /// </summary>
  void DoubleBuff() {
    foreach (var c in BattleMenu.battleMenu.Chars)
      if (c != GetComponent<Character>()) c.Shield(true, true);
  }

  // Use this for initialization
  void Start() {
    attacks = new List<AttackNotification>();
    doingaction = false;
    damagedealt = false;
    startpos = transform.position;
    // Starts the idle bob phase up to 0.3 s late, so Time.time - starttime is briefly negative;
    // the first wait still begins on the first physics step.
    starttime = Time.time + Random.Range(0f, 0.3f);
    action = false;
    speed = 5f;
    // Defaults: weapon 0, accessory 0, level 1 when the keys are absent.
    weapon = PlayerPrefs.GetInt("RBW", 0);
    accessory = PlayerPrefs.GetInt("RBA", 0);
    level = PlayerPrefs.GetInt("RBL", 1);
    dead = false;
    abilitycosts = new float[] { 1 };
    abilityconditions = new bool[] { true };
  }

  /// <summary>
  /// Notices pile up here; DoAction removes only the oldest, and only when there are more than
  /// three.
  /// </summary>
  void YouAreTargeted(AttackNotification notification) {
    attacks.Add(notification);
  }

  /// <summary>
  /// Returns the BattleMenu character at the index that LowestHP reports.
  /// </summary>
  Character lowesthp() {
    return BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.LowestHP()];
  }

  /// <summary>
  /// Chooses the next move. A notice due 0.34–0.54 s from now forces the -1 spin. Otherwise it uses
  /// ability 0 (phase 10) when mp covers its cost, or else the basic swing. The final target is the
  /// living hero at this monster's id, or a random living hero, with a kicked hero taking priority.
  /// </summary>
  void DoAction() {
    // Stops any wait coroutine still running on this component so only one timing loop drives the
    // next action.
    StopAllCoroutines();
    // With doingaction cleared, FixedUpdate starts another full wait on its next step while no
    // hero stands; a dead combatant starts none.
    if (dead || Livinglist().Count == 0) { doingaction = false; return; }
    actiontype = -1;
    target = gameObject;
    var dodging = false;
    var ability = -1;
    // Matches notices whose time falls within 0.1 s of now+0.44, i.e. due between 0.34 and 0.54 s
    // from now; the spin's defensefactor is below zero from 0.194 to 0.526 s, so such a hit lands
    // near the dip.
    foreach (var a in attacks)
      if (Mathf.Abs(Time.time + 0.44f - a.time) < 0.1f) {
        dodging = true;
        actiontype = -1;
      }
    // Trims by a single entry per call, so the list can stay above three if notices arrive faster
    // than actions.
    if (attacks.Count > 3) attacks.RemoveAt(0);
    if (!dodging) {
      if (GetComponent<Monster>().mp >= abilitycosts[0]) {
        ability = 0;
        target = lowesthp().gameObject;
      } else {
        actiontype = 0;
        target = lowesthp().gameObject;
      }
    }
    // Ability index 0 maps to actiontype 10; the mp is deducted here, once per chosen ability.
    if (ability != -1) {
      actiontype = 10 * (ability + 1);
      GetComponent<Monster>().ReduceMP(abilitycosts[0]);
    }
    var livinglist = Livinglist();

    // When the monster id is past the living-hero count a random living hero is picked instead;
    // DoAction returns early when no hero stands, so the list is never empty here.
    if (GetComponent<Monster>().id >= livinglist.Count) {
      target = livinglist[Random.Range(0, livinglist.Count)].gameObject;
    } else {
      target = livinglist[GetComponent<Monster>().id].gameObject;
    }
    print(actiontype + " chosen with target " + target.name);

    // A kicked hero who is not dead overrides the choice above, so every monster running this code
    // targets them.
    if (BattleMenu.battleMenu.kicked != -1 &&
        !BattleMenu.battleMenu.dead[BattleMenu.battleMenu.kicked])
      target = BattleMenu.battleMenu.Chars[BattleMenu.battleMenu.kicked].gameObject;
    StartAction();
  }

  /// <summary>
  /// Checks the first three characters in fixed order against hp1, hp2 and hp3; the Length guards
  /// keep a shorter Chars array from throwing.
  /// </summary>
  List<Character> Livinglist() {
    var livinglist = new List<Character>();
    if (BattleMenu.battleMenu.Chars.Length > 0 && BattleMenu.battleMenu.hp1 > 0)
      livinglist.Add(BattleMenu.battleMenu.Chars[0]);
    if (BattleMenu.battleMenu.Chars.Length > 1 && BattleMenu.battleMenu.hp2 > 0)
      livinglist.Add(BattleMenu.battleMenu.Chars[1]);
    if (BattleMenu.battleMenu.Chars.Length > 2 && BattleMenu.battleMenu.hp3 > 0)
      livinglist.Add(BattleMenu.battleMenu.Chars[2]);
    return livinglist;
  }

  /// <summary>
  /// Idle wait before DoAction. It lasts a random number of 0.05 s ticks, and a guarded combatant
  /// may end it early.
  /// </summary>
  System.Collections.IEnumerator waitandaction() {
    doingaction = true;
    var guarddown = Random.Range(0, 2) == 0;
    // The integer Random.Range excludes its upper bound, so this gives 100 to 149 ticks, about 5.0
    // to 7.45 s.
    var waittime = Random.Range(100, 50+100);
    for (var i = 0; i < waittime; i++) {
      yield return new WaitForSeconds(0.05f);
      // A 50% roll per wait decides whether to watch for attacks at all; early exit also needs low
      // mp or hp under 0.25 and a notice due within 0.2–0.4 s.
      if (!guarddown)
        if (GetComponent<Monster>().mp < abilitycosts[0] ||
            GetComponent<Monster>().hp < 0.25f) {
          foreach (var notification in attacks)
            if (Mathf.Abs(Time.time + 0.3f - notification.time) < 0.1f) {
              // Sets the loop counter to waittime so the wait ends at once when an incoming
              // attack lands about 0.3 s from now.
              i = waittime;
              break;
            }
        }
      }
    // When the loop ends early, this runs in the same frame. Only notices due 0.34–0.4 s from now
    // fall in both the exit window and DoAction's dodge window, so an early exit does not always
    // mean a dodge.
    DoAction();
  }

  void FixedUpdate() {
    // ANIMATIONS
    if (!doingaction && !action && !dead) StartCoroutine(waitandaction());
    // When dead, the rotation is laid on its side at 270° z; the position is replaced later by the
    // dead target below startpos.
    var targetvec = dead ? startpos + new Vector3(1, -2, 0) : startpos;
    var targetrot = dead ? Quaternion.Euler(0, 0, 270) : Quaternion.identity;
    if (!dead) {
      if (!action) {
        // Idle bob at 3.5 rad/s: x swings ±0.2 around startpos while y dips by up to 0.2, so the
        // path is a shallow arc.
        targetvec = startpos + 0.2f * new Vector3(
                                          -Mathf.Sin((Time.time - starttime) *
                                                         speed * 0.7f +
                                                     Mathf.PI),
                                          -Mathf.Pow(
                                              Mathf.Sin((Time.time - starttime) *
                                                  speed * 0.7f),
                                              2));
      } else {
        if (actiontype == -1) {
	  // Spins 500°/s around y for 0.72 s. defensefactor is 0.75 - sin(deg/2), so it starts at
	  // 0.75, reaches -0.25 at deg 180 (0.36 s) and returns near 0.75.
	  var deg = 500*(Time.time-starttime);
	  GetComponent<Monster>().defensefactor =
	    0.75f -
	    Mathf.Sin(deg/2 * Mathf.Deg2Rad);
          // Ending the spin hands control back to the idle bob; defensefactor keeps the value from
          // its final step.
          if (deg >= 360) {
            action = false;
	  }
          else {
            targetrot = Quaternion.Euler(0, deg, 0);
            targetvec =
                startpos + 0.8f * new Vector3(Mathf.Sin((Time.time - starttime) *
                                                        speed),
                                              -Mathf.Pow(
                                                  Mathf.Sin((Time.time - starttime) *
                                                      speed),
                                                  2));
          }
        }     // Actiontype = -1
        else if (actiontype == 0) {
          // Basic swing. The phase argument grows at 0.5 rad/s. atfunc crosses 0.98 at about 2.74
          // s, firing ATKDMG once, and turns negative after π/0.5 ≈ 6.28 s, which ends the move.
          // dist follows the target's live position.
          var timefactor = 0.1f;
          var dist = target.transform.position - anchorpointstart;

          var xfunc = ((Time.time - starttime) * speed * timefactor) % (2 * Mathf.PI);
          var atfunc = Mathf.Sin(xfunc);

          // The latch keeps this to one hit, although atfunc stays above 0.98 for several steps
          // around the peak.
          if (!damagedealt && atfunc > 0.98f) {
            print("ATTACK TOOK: " + (Time.time - starttime));
            damagedealt = true;
            ATKDMG();
          }
          // Resetting starttime here restarts the idle bob from phase zero rather than jumping
          // mid-curve.
          if (atfunc < 0) {
            action = false;
            starttime = Time.time;
          }
          targetvec = anchorpointstart + new Vector3(dist.x * atfunc,
                                                     dist.y + 2 * Mathf.Abs(Mathf.Sin(
                                                                      (Time.time -
                                                                       starttime) *
                                                                      speed * 2 *
                                                                      timefactor)),
                                                     dist.z * atfunc);
          targetrot = Quaternion.Euler(
              0, 0, 35 * Mathf.Sin((Time.time - starttime) * speed * timefactor));
        }       // ACTIONTYPE: 0
        else if (actiontype == -10) {
          var timefactor = 0.03f;
          var dist = target.transform.position - anchorpointstart;
          var progress = ((Time.time - starttime) / 0.5f);
          if (transform.position.x > anchorpointend.x) {
            ATKDMG();
            actiontype = -11;
            timedifference = Time.time;
            starttime = Time.time;
            anchorpointend = transform.position;
          }
          targetvec = anchorpointstart + new Vector3(dist.x * progress,
                                                     dist.y * (Time.time - starttime) /
                                                             1 +
                                                         0.5f *
                                                             Mathf.Sin(
                                                                 (Time.time -
                                                                  starttime) *
                                                                 8 * speed * 2 *
                                                                 timefactor),
                                                     dist.z * progress);
          targetrot = transform.rotation;
        }       // ACTIONTYPE: -10
        else if (actiontype == -11) {
          var timefactor = 0.2f;
          var dist = target.transform.position - anchorpointstart;
          var xfunc = (Mathf.PI / 2 + (Time.time - starttime) * speed * timefactor) %
                      (2 * Mathf.PI);
          var atfunc = Mathf.Sin(xfunc);
          if (atfunc < 0) {
            action = false;
          }
          targetvec = anchorpointstart + new Vector3(dist.x * atfunc,
                                                     dist.y * (1 - (Time.time -
                                                                    timedifference) /
                                                                       1) +
                                                         3 * Mathf.Sin((Time.time -
                                                                        starttime) *
                                                                       speed * 2 *
                                                                       timefactor),
                                                     dist.z * atfunc);
          targetrot = transform.rotation;
        }
        else if (actiontype == 10) {
          // Ability 1 leap. With timefactor 0.2 the argument grows at 1 rad/s while the body spins
          // 360°/s around y. It aims 1 unit to the right of the target's current x, using the
          // snapshot y and z taken in StartAction.
          var timefactor = 0.1f;
          timefactor += 0.1f;
          var dist = new Vector3(target.transform.position.x, anchorpointend.y,
                                 anchorpointend.z) +
                     new Vector3(1, 0, 0) - anchorpointstart;
          var rot = 360 * (Time.time - starttime);
          var xfunc = ((Time.time - starttime) * speed * timefactor) % (2 * Mathf.PI);
          var atfunc = Mathf.Sin(xfunc);
          // atfunc passes 0.95 at about 1.25 s; Seismic fires once and the phase changes in the
          // same step, so it cannot repeat.
          if (atfunc > 0.95f) {
            Seismic();
            actiontype = 12;
            starttime = Time.time;
          }
          targetvec = anchorpointstart + new Vector3(dist.x * atfunc,
                                                     dist.y * (Time.time - starttime) +
                                                         4 *
                                                             Mathf.Abs(
                                                                 Mathf.Sin((Time.time -
                                                                            starttime) *
                                                                           speed * 2 *
                                                                           timefactor)),
                                                     dist.z * atfunc);
          targetrot =
              Quaternion.Euler(0, rot, 35 * Mathf.Sin(
                                                (Time.time - starttime) * speed *
                                                timefactor));
        } else if (actiontype == 11) {
          if (transform.position.y < anchorpointend.y - 2) {
            actiontype = 12;
            anchorpointend = transform.position;
            starttime = Time.time;
            Seismic();
          }
          targetvec = transform.position + new Vector3(0, -3);
          targetrot = transform.rotation;
        } else if (actiontype == 12) {
          // Holds position and rotation for 0.3 s, then records where the leap ended as the start
          // of the return.
          if (Time.time - starttime > 0.3f) {
            actiontype = 13;
            anchorpointend = transform.position;
            starttime = Time.time;
            timedifference = Time.time;
          }
          targetvec = transform.position;
          targetrot = transform.rotation;
        } else if (actiontype == 13) {
          // Return from anchorpointend to anchorpointstart. The argument starts at π/2 and grows
          // at 3.5 rad/s, so atfunc falls from 1 to 0 in about 0.45 s and the move ends; phase 42
          // uses the same curve.
          var timefactor = 0.7f;
          var dist = anchorpointend - anchorpointstart;
          var xfunc = (Mathf.PI / 2 + (Time.time - starttime) * speed * timefactor) %
                      (2 * Mathf.PI);
          var atfunc = Mathf.Sin(xfunc);
          if (atfunc < 0) {
            action = false;
          }
          // timedifference equals starttime here, so dist.y shrinks by (1 - t). At the 0.45 s end
          // about 55% of the height gap remains, and the idle bob's smoothing closes the rest.
          targetvec = anchorpointstart + new Vector3(dist.x * atfunc,
                                                     dist.y * (1 - (Time.time -
                                                                    timedifference) /
                                                                       1) +
                                                         3 * Mathf.Sin((Time.time -
                                                                        starttime) *
                                                                       speed * 2 *
                                                                       timefactor),
                                                     dist.z * atfunc);
          targetrot = transform.rotation;
        } else if (actiontype == 20) {
          // When the combatant picks itself, it kicks in place with the phase-21 spin instead of
          // flying out.
          if (target == gameObject) {
            actiontype = 21;
          } else {
            // Flies to a point 2.5 left and 1.5 below the target snapshot at 1.5 rad/s. The kick
            // fires at atfunc > 0.98, about 0.91 s; the move ends after π/1.5 ≈ 2.09 s.
            var timefactor = 0.3f;
            var dist = anchorpointend + new Vector3(-2.5f, -1.5f, 0) -
                       anchorpointstart;
            var xfunc = ((Time.time - starttime) * speed * timefactor) % (2 * Mathf.PI);
            var atfunc = Mathf.Sin(xfunc);
            if (atfunc > 0.98f && !damagedealt) {
              damagedealt = true;
              BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
            }
            if (atfunc < 0) {
              action = false;
              starttime = Time.time;
              damagedealt = false;
            }
            targetvec =
                anchorpointstart +
                new Vector3(dist.x * atfunc,
                            dist.y +
                                2 *
                                    Mathf.Abs(Mathf.Sin((Time.time - starttime) *
                                                        speed * 2 * timefactor)),
                            dist.z * atfunc);
            targetrot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) *
                                                             speed * timefactor),
                                         -10 * Mathf.Sin((Time.time - starttime) *
                                                         speed * timefactor));
          }
        } else if (actiontype == 21) {
          // Spins 300°/s: the kick on this object's own Character id fires once past 90° (0.3 s),
          // and the spin ends at 360° (1.2 s).
          var rot = 300 * (Time.time - starttime);
          if (!damagedealt && rot > 90) {
            damagedealt = true;
            BattleMenu.battleMenu.Kick(target.GetComponent<Character>().id);
          }
          if (rot >= 360) {
            action = false;
          }
          targetrot = Quaternion.Euler(0, rot, 0);
          targetvec =
              startpos + 0.8f * new Vector3(Mathf.Sin((Time.time - starttime) *
                                                      speed),
                                            -Mathf.Pow(
                                                Mathf.Sin((Time.time - starttime) *
                                                    speed),
                                                2));
        } else if (actiontype == 30) {
          if (target == gameObject) {
            actiontype = 31;
          } else {
            // Same flight timing as phase 20, but the point sits 2.5 left of the target at its
            // height, and the peak applies Barrier instead of a kick.
            var timefactor = 0.3f;
            var dist = anchorpointend + new Vector3(-2.5f, 0, 0) - anchorpointstart;
            var xfunc = ((Time.time - starttime) * speed * timefactor) % (2 * Mathf.PI);
            var atfunc = Mathf.Sin(xfunc);
            if (atfunc > 0.98f && !damagedealt) {
              damagedealt = true;
              Barrier();
            }
            if (atfunc < 0) {
              action = false;
              starttime = Time.time;
              damagedealt = false;
            }
            targetvec =
                anchorpointstart +
                new Vector3(dist.x * atfunc,
                            dist.y +
                                2 *
                                    Mathf.Abs(Mathf.Sin((Time.time - starttime) *
                                                        speed * 2 * timefactor)),
                            dist.z * atfunc);
            targetrot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) *
                                                             speed * timefactor),
                                         -10 * Mathf.Sin((Time.time - starttime) *
                                                         speed * timefactor));
          }
        } else if (actiontype == 31) {
          // Self-targeted shield: same 300°/s spin as phase 21, with Barrier on this object once
          // past 90°.
          var rot = 300 * (Time.time - starttime);
          if (!damagedealt && rot > 90) {
            damagedealt = true;
            Barrier();
          }
          if (rot >= 360) {
            action = false;
          }
          targetrot = Quaternion.Euler(0, rot, 0);
          targetvec =
              startpos + 0.8f * new Vector3(Mathf.Sin((Time.time - starttime) *
                                                      speed),
                                            -Mathf.Pow(
                                                Mathf.Sin((Time.time - starttime) *
                                                    speed),
                                                2));
        } else if (actiontype == 40) {
          // dist is (-5, 1.5t, 0): it drifts up to 5 units left while rising. tfunc passes 0.95 at
          // about 0.84 s, which fires Hamdemic and moves to the hovering spin.
          var timefactor = 0.3f;
          var dist = -new Vector3(5f, -3 * (Time.time - starttime) / 2);
          var tfunc = Mathf.Sin((Time.time - starttime) * speed * timefactor);
          if (tfunc > 0.95f && !damagedealt) {
            actiontype = 41;
            Hamdemic();
            anchorpointend = transform.position;
            // Evaluated before starttime is reset, so it keeps the tilt reached at the switch; it
            // feeds the z tilt in phase 41.
            timedifference =
                -10 * Mathf.Sin((Time.time - starttime) * speed * timefactor);
            starttime = Time.time;
            damagedealt = false;
          }
          // This Vector3 has no z, so the position keeps anchorpointstart's depth.
          targetvec =
              anchorpointstart +
              new Vector3(dist.x * tfunc,
                          dist.y +
                              1.5f *
                                  Mathf.Abs(Mathf.Sin((Time.time - starttime) *
                                                      speed * 2 * timefactor)));
          targetrot = Quaternion.Euler(0, 0, -10 * Mathf.Sin((Time.time - starttime) *
                                                             speed * timefactor));
        } else if (actiontype == 41) {
          // Hovering spin at 300°/s for 1.2 s, bobbing around anchorpointend by up to 1 unit.
          var deg = 300 * (Time.time - starttime);
          var timefactor = 0.6f;
          // Three Hamdemic windows at 90–115°, 180–210° and above 270°, with the latch re-armed in
          // the gaps at 120–170° and 220–260°. Each window lasts about 0.08–0.1 s, so each fires
          // at most once.
          if (!damagedealt && deg > 90 && deg < 90 + 25) {
            print("Ham1");
            damagedealt = true;
            Hamdemic();
          } else if (deg > 90 + 30 && deg < 90 + 80) {
            damagedealt = false;
          } else if (!damagedealt && deg > 180 && deg < 180 + 30) {
            print("Ham2");
            damagedealt = true;
            Hamdemic();
          } else if (deg > 200 + 20 && deg < 200 + 60) {
            damagedealt = false;
          } else if (!damagedealt && deg > 270) {
            print("Ham3");
            damagedealt = true;
            Hamdemic();
          }
          // One more Hamdemic on leaving, then phase 42 returns the combatant, with timedifference
          // reset as the time base of the return.
          if (deg > 360) {
            Hamdemic();
            actiontype = 42;
            anchorpointend = transform.position;
            starttime = Time.time;
            timedifference = Time.time;
          }
          targetvec = anchorpointend +
                      new Vector3(0, 1f * Mathf.Sin((Time.time - starttime) * speed *
                                                    0.5f * timefactor));
          // The z tilt stays at the value stored when phase 40 ended, about -9.5 to -10 degrees,
          // while y follows the spin.
          targetrot = Quaternion.Euler(0, deg, timedifference);
        } else if (actiontype == 42) {
          var timefactor = 0.7f;
          var dist = anchorpointend - anchorpointstart;
          var xfunc = (Mathf.PI / 2 + (Time.time - starttime) * speed * timefactor) %
                      (2 * Mathf.PI);
          var atfunc = Mathf.Sin(xfunc);
          if (atfunc < 0) {
            action = false;
          }
          targetvec = anchorpointstart + new Vector3(dist.x * atfunc,
                                                     dist.y * (1 - (Time.time -
                                                                    timedifference) /
                                                                       1) +
                                                         3 * Mathf.Sin((Time.time -
                                                                        starttime) *
                                                                       speed * 2 *
                                                                       timefactor),
                                                     dist.z * atfunc);
          targetrot = transform.rotation;
        }
      }
    }
    // Actiontype 50 and 51 are handled outside the dead check, so they keep running even after
    // dead is set.
    if (action) {
      // Dash toward a fixed offset of -8, -1.5 from the start point at 1.5 rad/s. At atfunc >
      // 0.98, about 0.91 s, it switches to 51 and stamps the arrival time.
      if (actiontype == 50) {
        var timefactor = 0.3f;
        var dist = new Vector3(-8f, -1.5f, 0);
        var xfunc = ((Time.time - starttime) * speed * timefactor) % (2 * Mathf.PI);
        var atfunc = Mathf.Sin(xfunc);
        if (atfunc > 0.98f && !damagedealt) {
          print("Now");
          actiontype = 51;
          timedifference = Time.time;
          damagedealt = false;
        }
        targetvec = anchorpointstart +
                    new Vector3(dist.x * atfunc,
                                dist.y +
                                    2 * Mathf.Abs(Mathf.Sin((Time.time - starttime) *
                                                            speed * 2 * timefactor)),
                                dist.z * atfunc);
        targetrot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) *
                                                         speed * timefactor),
                                     -10 * Mathf.Sin((Time.time - starttime) * speed *
                                                     timefactor));
      } else if (actiontype == 51) {
        // Cuts fire at about 0.6, 1.2 and 1.8 s after arrival, and the latch re-arms in the gaps
        // between them; the body holds position meanwhile.
        var timefromlanding = (Time.time - timedifference);
        if (!damagedealt && timefromlanding > 0.6f && timefromlanding < 0.78f) {
          damagedealt = true;
          Cut();
        }
        if (timefromlanding < 1f && timefromlanding > 0.8f) {
          damagedealt = false;
        }
        if (!damagedealt && timefromlanding > 1.2f && timefromlanding < 1.45f) {
          damagedealt = true;
          Cut();
        }
        if (timefromlanding < 1.7f && timefromlanding > 1.5f) {
          damagedealt = false;
        }
        if (!damagedealt && timefromlanding > 1.8f) {
          damagedealt = true;
          Cut();
        }
        var timefactor = 0.3f;
        targetvec = transform.position + new Vector3(0, 0, 0);
        targetrot = Quaternion.Euler(0, -180 * Mathf.Sin((Time.time - starttime) *
                                                         speed * timefactor),
                                     -10 * Mathf.Sin((Time.time - starttime) * speed *
                                                     timefactor));

        // At 2.3 s it shields the other characters, fires a last cut and marks itself dead, which
        // also stops new waits from starting.
        if (Time.time - timedifference > 2.3f) {
          DoubleBuff();
          Cut();
          dead = true;
          action = false;
        }
      }
    }
    // While dead, the position target is set 10 units below startpos, replacing every position
    // chosen above.
    if (dead) {
      targetvec = startpos + new Vector3(-1, -10);
    }
    // Moves 20% of the remaining gap each physics step: a 1-unit gap leaves 0.8, then 0.64, about
    // 0.11 after ten steps; rotation closes 40% per step.
    transform.position += (targetvec - transform.position) * 0.20f;
    transform.rotation =
        Quaternion.Slerp(transform.rotation, targetrot, 0.4f);
  }
}
