/*
 * Runs a battle screen: it spawns the party and monsters listed by Manager, keeps each hero's
 * health and swag as fractions from 0 to 1 drawn as scaled bars, and turns mouse clicks into
 * messages sent to characters. A click on a menu option goes through input to Activate, which
 * records the acting slot, target mode and ability in actioner, choose and selectedability. A
 * later click on a fitting hero or monster sends the action and, for spells, spends swag priced by
 * the static swagcost. FixedUpdate charges swag, redraws bars, eases prompt panels and spellbooks,
 * and refreshes which spells are affordable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleMenu : MonoBehaviour
{
    /// <summary>
    /// Fraction of the remaining distance that panels and spellbooks close each fixed step. From 2
    /// units away one step leaves 1.8, and after 22 steps about 0.2 remains, so the motion eases
    /// out and never lands exactly.
    /// </summary>
    private const float bookspeed = 0.1f;

    /// <summary>
    /// Swag capacity in clicks per slot. SpawnParty sets it to level + 1, or 0 when the level is 0,
    /// and gives -1 to second and third slots the party lacks. Every swag and cost fraction divides
    /// by it: capacity 3 means one click fills a third of the bar.
    /// </summary>
    private float sclicks1;
    private float sclicks2;
    private float sclicks3;
    /// <summary>
    /// Per-slot levels copied from Manager in SpawnParty; within this class they only feed the
    /// sclicks values.
    /// </summary>
    public int[] level;
    public List<Ability> Abilities;

    /// <summary>
    /// Set by BulletTimeOn; FixedUpdate compares Time.time against bullettimetime to end the
    /// slowdown.
    /// </summary>
    private bool bullettimeon;
    private float bullettimetime;

    /// <summary>
    /// Cost preview bars laid over the swag bars: VisibleBar and FixedUpdate size and place them,
    /// and InvisibleBars hides them.
    /// </summary>
    public GameObject costbar1;
    public GameObject costbar2;
    public GameObject costbar3;

    public Camera GUICam;
    /// <summary>
    /// Every BattleOption in the scene, gathered in Start after SpawnParty, so it includes the
    /// options inside the spawned spellbooks; the enable, grey and affordability passes all walk
    /// this array.
    /// </summary>
    private BattleOption[] BattleOptions;
    /// <summary>
    /// Party members indexed by Character.id, which SpawnParty assigns in slot order 0 to 2, so
    /// most methods take a slot number as the index here.
    /// </summary>
    public Character[] Chars;
    /// <summary>
    /// Monsters indexed by each monster's id, filled in SpawnMonsters.
    /// </summary>
    public Monster[] Monsters;
    public GameObject[] spellbooks;
    public GameObject[] spellspot;
    /// <summary>
    /// Indexed by the party entry's value from Manager, as are spellbooks and Manager's Party
    /// prefabs, not by slot.
    /// </summary>
    public Sprite[] nametags;
    public GameObject lefttag;
    public GameObject middletag;
    public GameObject righttag;
    public GameObject choosetarget;
    public GameObject chooseenemy;
    public GameObject chooseally;
    public GameObject targetall;
    public GameObject targetenemies;
    public GameObject targetallies;
    public GameObject selfsacrifice;
    public Color swaggedout;
    public Color swagcharge;
    /// <summary>
    /// Spot where a target prompt panel shows; topspot, 2 units above it, is where the others are
    /// parked. FixedUpdate eases the panel for the current choose toward hangspot and every other
    /// panel toward topspot.
    /// </summary>
    private Vector3 hangspot;
    private Vector3 topspot;
    /// <summary>
    /// Pending target mode as listed on Activate, or -1 when nothing is pending; input accepts a
    /// world click only in the modes that fit the clicked hero or monster.
    /// </summary>
    private int choose;
    /// <summary>
    /// Slot of the hero whose attack or spell waits for a target; input and DecreaseSwag read it
    /// after Activate sets it.
    /// </summary>
    private int actioner;

    public GameObject cursor;
    public GameObject spawnpoint;
	public GameObject c1;
	public GameObject c2;
	public GameObject c3;
    private int combatants;

    public GameObject[] bars1;
    public GameObject[] bars2;
    public GameObject[] bars3;

    /// <summary>
    /// Assigned in Awake, which Unity runs before any Start, so scripts can reach this menu from
    /// their own Start onward.
    /// </summary>
    public static BattleMenu battleMenu;

    /// <summary>
    /// Swag bars. The x of s1a to s3a, saved in s1ax to s3ax, is where an empty bar sits; sp1x to
    /// sp3x hold each bar's full x and sp1s to sp3s its full x scale.
    /// </summary>
    public GameObject sbar1;
    public GameObject sbar2;
    public GameObject sbar3;
    public GameObject s1a;
    public GameObject s2a;
    public GameObject s3a;
    private float s1ax;
    private float s2ax;
    private float s3ax;
    /// <summary>
    /// Health bars, drawn with the same anchor scheme as the swag bars through h1a to h3a.
    /// </summary>
    public GameObject hbar1;
    public GameObject hbar2;
    public GameObject hbar3;
    public GameObject h1a;
    public GameObject h2a;
    public GameObject h3a;
    private float h1ax;
    private float h2ax;
    private float h3ax;
    /// <summary>
    /// Swag fraction of each slot from 0 to 1; FixedUpdate pins values that reach 1 and draws the
    /// bars from them.
    /// </summary>
    private float sp1;
    private float sp2;
    private float sp3;
    private float sp1x;
    private float sp2x;
    private float sp3x;
    private float sp1s;
    private float sp2s;
    private float sp3s;
    /// <summary>
    /// Health fraction of each slot from 0 to 1, public so other scripts can read it; ReduceHP,
    /// HealAll and MaxRevive change it.
    /// </summary>
    public float hp1;
    public float hp2;
    public float hp3;
    private float hp1x;
    private float hp2x;
    private float hp3x;
    private float hp1s;
    private float hp2s;
    private float hp3s;
    /// <summary>
    /// Cost in clicks of the spell last picked in Activate. It is static, so all BattleMenu
    /// instances share one value; DecreaseSwag and the cost bars read it after Activate sets it.
    /// </summary>
    private static float swagcost;

    /// <summary>
    /// Whether each slot's spellbook is open; FixedUpdate slides open books to their spell spot and
    /// closed ones 5 units below it.
    /// </summary>
    private bool book1active;
    private bool book2active;
    private bool book3active;

    /// <summary>
    /// Option id minus 2, from 1 to 5, or -1 for a plain attack. input builds the message name
    /// "Ability" plus this number and takes no swag when it is -1.
    /// </summary>
    private int selectedability;

    /// <summary>
    /// One spawned spellbook per party member, indexed by slot, so its length equals the party
    /// size.
    /// </summary>
    private GameObject[] spawnedbooks;

    /// <summary>
    /// Full x scale of each cost bar, saved in Start; the cost bars are drawn at this scale times
    /// cost over capacity.
    /// </summary>
    private float c1s;
    private float c2s;
    private float c3s;

    /// <summary>
    /// Per-slot flag that stops FixedUpdate charging swag. DecreaseSwag and KO set it;
    /// SwagChargeOn, reached through UngreyChar, clears it.
    /// </summary>
    private bool[] noswag;

    /// <summary>
    /// Slot whose kick marker is shown, or -1 when none is; Kick toggles it.
    /// </summary>
    public int kicked;

    /// <summary>
    /// Option the cursor was last placed on; FixedUpdate keeps the cursor beside it so it moves
    /// with a sliding book.
    /// </summary>
    private GameObject cursorlock;
    public GameObject background;

    /// <summary>
    /// Per-slot knockout flags; ReduceHP, HealAll and Swagup skip slots marked here.
    /// </summary>
    public bool[] dead;

    /// <summary>
    /// Slows the game to three quarters speed. Time.time runs on scaled time, so the ten-second
    /// limit checked in FixedUpdate lasts about 13.3 real seconds; a second call restarts the
    /// timer.
    /// </summary>
    public void BulletTimeOn()
    {
        Time.timeScale = 0.75f;
        bullettimetime = Time.time;
        bullettimeon = true;
    }

    void Awake()
    {
        battleMenu = this;
    }

  
    /// <summary>
    /// The colour code is passed straight to Character.Flash; this class uses the codes 0, 1 and 2.
    /// </summary>
    private void Flash(int id, int colour)
    {
        Chars[id].Flash(colour);
    }

    private void UnFlash()
    {
        foreach (Character i in Chars)
        {
            i.Unflash();
        }
    }

    private void FlashMonster(int id)
    {
        Monsters[id].Flash();
    }

    private void UnFlashMonster()
    {
        foreach (Monster i in Monsters)
        {
            i.Unflash();
        }
    }

    /// <summary>
    /// Clears the flash of every monster except the one at id, so the hovered monster keeps its
    /// highlight while the others lose theirs.
    /// </summary>
    private void UnFlashMonsterBut(int id)
    {
        foreach (Monster i in Monsters)
        {
            if (i != Monsters[id]) i.Unflash();
        }
    }

    private void UnFlashBut(int id)
    {
        foreach (Character i in Chars)
        {
            if (i != Chars[id]) i.Unflash();
        }
    }

    /// <summary>
    /// Clears every hero except the two given, so both the hovered target and the acting hero stay
    /// flashing.
    /// </summary>
    private void UnFlashBut2(int id1, int id2)
    {
        foreach (Character i in Chars)
        {
            if (i != Chars[id1] && i != Chars[id2]) i.Unflash();
        }
    }

    /// <summary>
    /// Saves each bar's full position and scale before anything moves them, since the fill math
    /// treats those values as the full ends. It then spawns the party and monsters and hides spells
    /// beyond each hero's capacity.
    /// </summary>
    void Start()
	{
        background.renderer.material = Manager.manager.mat;

        kicked = -1;

        // Moves the three spell spots to z -4; spellbooks are spawned relative to these spots and
        // slide toward them.
        spellspot[0].transform.position = new Vector3(spellspot[0].transform.position.x, spellspot[0].transform.position.y, -4);
        spellspot[1].transform.position = new Vector3(spellspot[1].transform.position.x, spellspot[1].transform.position.y, -4);
        spellspot[2].transform.position = new Vector3(spellspot[2].transform.position.x, spellspot[2].transform.position.y, -4);

        bullettimeon = false;
        // The choosetarget panel's placed position becomes the show spot for all prompt panels.
        // The three choose panels start parked 2 units up, and the target group panels drift up
        // there in the first fixed steps because choose starts at -1.
        hangspot = choosetarget.transform.position;
        topspot = choosetarget.transform.position + new Vector3(0, 2, 0);
        choosetarget.transform.position = topspot;
        chooseenemy.transform.position = topspot;
        chooseally.transform.position = topspot;

        // The cursor stays hidden until Activate picks an option that needs a target.
        cursor.GetComponent<SpriteRenderer>().enabled = false;

        choose = -1;
        
        // Swag starts empty and health starts full.
        sp1 = 0;
        sp2 = 0;
        sp3 = 0;

        sp1x = sbar1.transform.position.x;
        sp2x = sbar2.transform.position.x;
        sp3x = sbar3.transform.position.x;

        sp1s = sbar1.transform.localScale.x;
        sp2s = sbar2.transform.localScale.x;
        sp3s = sbar3.transform.localScale.x;

        c1s = costbar1.transform.localScale.x;
        c2s = costbar2.transform.localScale.x;
        c3s = costbar3.transform.localScale.x;

        hp1 = 1;
        hp2 = 1;
        hp3 = 1;

        hp1x = hbar1.transform.position.x;
        hp2x = hbar2.transform.position.x;
        hp3x = hbar3.transform.position.x;

        hp1s = hbar1.transform.localScale.x;
        hp2s = hbar2.transform.localScale.x;
        hp3s = hbar3.transform.localScale.x;

        s1ax = s1a.transform.position.x;
        s2ax = s2a.transform.position.x;
        s3ax = s3a.transform.position.x;

        h1ax = h1a.transform.position.x;
        h2ax = h2a.transform.position.x;
        h3ax = h3a.transform.position.x;

        book1active = false;
        book2active = false;
        book3active = false;

        // Order matters: SpawnParty sets sclicks and spawns the books whose options the search
        // below must find, so both spawns run before options are gathered.
        SpawnParty();
        SpawnMonsters();

        BattleOptions = FindObjectsOfType(typeof(BattleOption)) as BattleOption[];

        
        // Hides spells whose cost is more than a full bar, leaving the close entry at id 8. The
        // cost is (id - 2) * 2 clicks: at level 1 the capacity is 2, so id 3 (2 / 2 = 1) stays and
        // id 4 (4 / 2 = 2) hides. With capacity 0 the float division gives infinity and every
        // spell hides.
        foreach (BattleOption b in BattleOptions)
        {
            if (b.id > 2 && b.id != 8)
            {
                float sclicksrelevant = sclicks1;
                if (b.charpos == 1) sclicksrelevant = sclicks2;
                else if (b.charpos == 2) sclicksrelevant = sclicks3;
                if ((b.id - 2) * 2.0f / sclicksrelevant > 1) b.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
	}

    /// <summary>
    /// Opens slot n's book. It marks the book active so FixedUpdate slides it up, turns on the
    /// colliders of that slot's book entries (ids above 2, close included) and turns off its
    /// attack, defend and open colliders, so only the book takes clicks.
    /// </summary>
    private void EnableSpellbook(int n)
    {
        if (n == 0) book1active = true;
        else if (n == 1) book2active = true;
        else if (n == 2) book3active = true;
        foreach (BattleOption b in BattleOptions)
        {
            if (b.charpos == n)
            {
                if (b.id > 2) b.collider2D.enabled = true;
                else b.collider2D.enabled = false;
            }
        }
    }

    /// <summary>
    /// Closes slot n's book, reversing EnableSpellbook: book entries lose their colliders and the
    /// three basic options get theirs back.
    /// </summary>
    private void DisableSpellbook(int n)
    {
        if (n == 0) book1active = false;
        else if (n == 1) book2active = false;
        else if (n == 2) book3active = false;
        foreach (BattleOption b in BattleOptions)
        {
            if (b.charpos == n)
            {
                if (b.id > 2) b.collider2D.enabled = false;
                else b.collider2D.enabled = true;
            }
        }
    }

    /// <summary>
    /// Clears the knockout, refills health, sends Revive to the character and, through UngreyChar,
    /// makes its menu clickable and restarts its swag charging.
    /// </summary>
    public void MaxRevive(int id)
    {
        dead[id] = false;
        if (id == 0)
            hp1 = 1;
        else if (id == 1)
            hp2 = 1;
        else if (id == 2)
            hp3 = 1;
        Chars[id].SendMessage("Revive");
        UngreyChar(id);
    }

    /// <summary>
    /// Adds amount to each slot not marked dead, then caps all three fractions at 1; for example
    /// 0.7 plus 0.5 ends at 1.
    /// </summary>
    public void HealAll(float amount)
    {
        if (!dead[0]) hp1 += amount;
        if (dead.Length > 1)
        {
            if (!dead[1]) hp2 += amount;
            if (dead.Length == 3)
            {
                if (!dead[2]) hp3 += amount;
            }
        }
        hp1 = Mathf.Min(1, hp1);
        hp2 = Mathf.Min(1, hp2);
        hp3 = Mathf.Min(1, hp3);
    }

    /// <summary>
    /// Shows the given slot's cost bar at swagcost / capacity of its full scale. Its x works out to
    /// anchor + (full x - anchor) * (2 * swag - cost fraction): with anchor 0, full x 1, swag 0.8
    /// and cost 4 of capacity 8, x = 1.6 - 0.5 = 1.1 at half scale. It reads swagcost, so that must
    /// be set first.
    /// </summary>
    private void VisibleBar(int bar)
    {
        if (bar == 0)
        {
            costbar1.transform.position = new Vector3(sbar1.transform.position.x * 2 - s1ax - (sp1x - s1ax) * swagcost / sclicks1, costbar1.transform.position.y,
                costbar1.transform.position.z);
            costbar1.transform.localScale = new Vector3(swagcost / sclicks1 * c1s, costbar1.transform.localScale.y, costbar1.transform.localScale.z);
            costbar1.GetComponent<SpriteRenderer>().enabled = true;
        }
        else if (bar == 1)
        {
            costbar2.transform.position = new Vector3(sbar2.transform.position.x * 2 - s2ax - (sp2x - s2ax) * swagcost / sclicks2, costbar2.transform.position.y,
                costbar2.transform.position.z);
            costbar2.transform.localScale = new Vector3(swagcost / sclicks2 * c2s, costbar2.transform.localScale.y, costbar2.transform.localScale.z);
            costbar2.GetComponent<SpriteRenderer>().enabled = true;
        }
        else if (bar == 2)
        {
            costbar3.transform.position = new Vector3(sbar3.transform.position.x * 2 - s3ax - (sp3x - s3ax) * swagcost / sclicks3, costbar3.transform.position.y,
                costbar3.transform.position.z);
            costbar3.transform.localScale = new Vector3(swagcost / sclicks3 * c3s, costbar3.transform.localScale.y, costbar3.transform.localScale.z);
            costbar3.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Hides all three cost bars; their positions and scales stay as last set.
    /// </summary>
    private void InvisibleBars()
    {
        costbar1.GetComponent<SpriteRenderer>().enabled = false;
        costbar2.GetComponent<SpriteRenderer>().enabled = false;
        costbar3.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Toggles the kick marker. Choosing the marked slot again hides its marker and sets kicked to
    /// -1; choosing another slot shows that character's marker alone and records the slot in
    /// kicked.
    /// </summary>
    public void Kick(int id)
    {
        if (kicked == id)
        {
            kicked = -1;
            Chars[id].kickme.renderer.enabled = false;
        }
        else
        {
            foreach (Character c in Chars)
            {
                c.kickme.renderer.enabled = (id == c.id);
            }
            kicked = id;
        }
    }

    /// <summary>
    /// Returns the slot with the lowest health, ties going to the lower slot. With 0.5, 0.5 and
    /// 0.2, hp1 &gt; hp2 fails and hp1 &gt; hp3 holds, so it returns 2. Dead slots sit at 0 and are
    /// not skipped, and party size comes from Chars.Length.
    /// </summary>
    public int LowestHP()
    {
        if (Chars.Length == 1)
        {
            return 0;
        }
        if (Chars.Length == 2)
        {
            if (hp1 > hp2) return 1;
            return 0;
        }
        if (hp1 > hp2)
        {
            if (hp2 > hp3) return 2;
            return 1;
        }
        if (hp1 > hp3) return 2;
        return 0;
        }
    
    /// <summary>
    /// For each party entry in Manager, spawns the hero prefab at c1, c2 or c3 and its spellbook
    /// below its spell spot. It then rebuilds Chars by id, works out swag capacities, and hides the
    /// tags, bars and menu options of unused slots.
    /// </summary>
    private void SpawnParty()
    {
        Abilities = new List<Ability>();
        
        
        spawnedbooks = new GameObject[Manager.manager.party.Count];
        level = new int[Manager.manager.party.Count];
        // noswag and dead are always 3 long, while spawnedbooks and level match the party size;
        // FixedUpdate reads noswag for all three slots on every step.
        noswag = new bool[3];
        dead = new bool[3];
        for (int i = 0; i < Manager.manager.party.Count; i++) {
            dead[i] = false;
            noswag[i] = false;
            // Heroes get z -2, 0 and 2 by slot and sorting orders 5, 3 and 1, with the kick marker
            // one order above its owner (6, 4, 2), so earlier slots draw in front.
            GameObject spawn = Instantiate(Manager.manager.Party[Manager.manager.party[i]], (i == 0 ? c1 : (i == 1 ? c2 : c3)).transform.position + new Vector3(0f, 0f, -2 + 2 * i), Quaternion.identity) as GameObject;
            spawn.GetComponent<Character>().id = i;
            spawn.GetComponent<SpriteRenderer>().sortingOrder = 5 - 2 * i;
            spawn.GetComponent<Character>().kickme.GetComponent<SpriteRenderer>().sortingOrder = 6 - 2 * i;
            spawn.GetComponent<Character>().kickme.renderer.enabled = false;
            level[i] = Manager.manager.level[i];

            if (i == 0) lefttag.GetComponent<SpriteRenderer>().sprite = nametags[Manager.manager.party[i]];
            else if (i == 1) middletag.GetComponent<SpriteRenderer>().sprite = nametags[Manager.manager.party[i]];
            else righttag.GetComponent<SpriteRenderer>().sprite = nametags[Manager.manager.party[i]];

            // The book starts 5 units below its spot, the closed position where FixedUpdate holds
            // it until EnableSpellbook opens it.
            spawnedbooks[i] = Instantiate(spellbooks[Manager.manager.party[i]], spellspot[i].transform.position + new Vector3(0f, -5f), Quaternion.identity) as GameObject;
            // Options sit two levels below the book root; each is made clickable and tagged with
            // this slot so its clicks act for this hero.
            foreach (Transform t in spawnedbooks[i].transform)
            {
                foreach (Transform s in t.transform)
                {
                    s.gameObject.GetComponent<BattleOption>().clickable = true;
                    s.gameObject.GetComponent<BattleOption>().charpos = i;
                }
            }
            spawn.GetComponent<Character>().ProduceStats(Manager.manager.party[i]);
        }

        // FindObjectsOfType returns objects in no set order, so each character is stored at the id
        // given above.
        Character[] parl = FindObjectsOfType(typeof(Character)) as Character[];
        Chars = new Character[parl.Length];
        foreach (Character c in parl)
        {
            Chars[c.id] = c;
        }
        // Capacity is level + 1 clicks, or 0 at level 0, and -1 for slots past the party; levels 0
        // and 3 give 0 and 4.
        sclicks1 = level[0] == 0 ? 0 : level[0] + 1;
        if (level.Length > 1)
        {
            sclicks2 = level[1] == 0 ? 0 : level[1] + 1;
            if (level.Length > 2)
            {
                sclicks3 = level[2] == 0 ? 0 : level[2] + 1;
            }
            else sclicks3 = -1f;
        }
        else sclicks2 = -1f;

        // Slots the party does not fill lose their name tag and bar sprites.
        if (parl.Length < 3)
        {
            righttag.GetComponent<SpriteRenderer>().enabled = false;
            foreach (GameObject g in bars3)
            {
                g.GetComponent<SpriteRenderer>().enabled = false;
            }
            if (parl.Length == 1)
            {
                middletag.GetComponent<SpriteRenderer>().enabled = false;
                foreach (GameObject g in bars2)
                {
                    g.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }

        // hide empty spaces
        BattleOption[] optn = FindObjectsOfType(typeof(BattleOption)) as BattleOption[];
        // Menu options for slots past the party size are hidden and lose their colliders, so they
        // cannot be clicked.
        foreach (BattleOption o in optn)
        {
            if (o.charpos >= parl.Length)
            {
                o.GetComponent<SpriteRenderer>().enabled = false;
                o.collider2D.enabled = false;
            }
        }
    }

    /// <summary>
    /// A lone monster's spawn point moves 2 units right. Every monster is spawned at that same
    /// point and given its index through SetID, and Monsters is then filled by each monster's id.
    /// </summary>
    private void SpawnMonsters()
    {
        if (Manager.manager.baddies.Count == 1) spawnpoint.transform.position += new Vector3(2f, 0, 0);
        for (int i = 0; i < Manager.manager.baddies.Count; i++) {
            GameObject spawn = Instantiate(Manager.manager.Baddies[Manager.manager.baddies[i]], spawnpoint.transform.position, Quaternion.identity) as GameObject;
            spawn.GetComponent<Monster>().SetID(i);
        }
        Monster[] mons = FindObjectsOfType(typeof(Monster)) as Monster[];
        Monsters = new Monster[mons.Length];
        foreach (Monster m in mons)
        {
            Monsters[m.id] = m;
        }
    }

    /// <summary>
    /// Handles a click on a menu option. Id 0 is a plain attack, 1 defends, 2 opens the spellbook,
    /// 8 closes it, and 3 to 7 are spells. For spells, option.target becomes choose: 1 picks one
    /// hero or monster, 2 one hero, 3 targets all enemies, 4 all allies, 5 everyone, 6 self with
    /// enemies, and 7 self with allies. Choose 0 means picking a monster for a plain attack, and -1
    /// means nothing is pending.
    /// </summary>
    private void Activate(BattleOption option)
    {
        // The cursor keeps following this option through cursorlock. choose is reset here so
        // defend, open and close leave no target pending.
        cursorlock = option.gameObject;
        choose = -1;
        cursor.transform.position = option.transform.position + new Vector3(-1.45f, 0f, 0f);
        UnflashAll();
        if (option.id == 0)
        {
            // Plain attack: flashes the hero with code 0 and waits for a monster click.
            // selectedability -1 makes input send "Attack" without taking swag.
            actioner = option.charpos;
            choose = 0;
            cursor.GetComponent<SpriteRenderer>().enabled = true;
            Flash(option.charpos, 0);
            selectedability = -1;
        }
        else if (option.id == 1)
        {
            cursor.GetComponent<SpriteRenderer>().enabled = false;
            // Defend needs no target, so the character gets the message at once and its basic
            // options stay greyed until UngreyChar.
            Chars[option.charpos].SendMessage("Defend");
            GreyChar(option.charpos);
        }
        else if (option.id == 2)
        {
            cursor.GetComponent<SpriteRenderer>().enabled = false;
            EnableSpellbook(option.charpos);
        }
        else if (option.id == 8)
        {
            InvisibleBars();
            cursor.GetComponent<SpriteRenderer>().enabled = false;
            DisableSpellbook(option.charpos);
        }
        else
        {
            // Spell: choose takes the option's target mode. Group modes flash every target at
            // once, while modes 1 and 2 flash only the caster and leave the target highlight to
            // hovering in input.
            actioner = option.charpos;
            choose = option.target;
            cursor.GetComponent<SpriteRenderer>().enabled = true;
            selectedability = option.id - 2;
            InvisibleBars();
            // Spell cost in clicks is 2 per step above id 2: id 3 costs 2, id 4 costs 4, up to id
            // 7 costing 10. VisibleBar below reads swagcost, so it is set first.
            swagcost = (option.id - 2) * 2.0f;
            VisibleBar(option.charpos);
            if (choose == 3)
            {
                FlashAllEnemies();
                Flash(option.charpos, 0);
            }
            else if (choose == 4)
            {
                FlashAllAllies();
            }
            else if (choose == 5)
            {
                FlashAll();
            }
            else if (choose == 6)
            {
                SuicideEnemy(actioner);
            }
            else if (choose == 7)
            {
                SuicideAlly(actioner);
            }
            else
            {
                Flash(option.charpos, 0);
            }
        }
    }

    /// <summary>
    /// Undoes GreyChar for the slot's attack, defend and open options and clears its noswag flag,
    /// so swag charging resumes.
    /// </summary>
    public void UngreyChar(int charpos)
    {
        SwagChargeOn(charpos);
        foreach (BattleOption b in BattleOptions)
        {
            if (b.charpos == charpos && b.id < 3)
            {
                b.clickable = true;
                b.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            }
        }
    }

    /// <summary>
    /// Takes the pending spell's cost fraction off the actor's swag and halts its charging until
    /// UngreyChar; a 6-click spell at capacity 8 removes 0.75. It must run before swagcost changes.
    /// </summary>
    private void DecreaseSwag()
    {
        InvisibleBars();
        if (actioner == 0)
        {
            sp1 -= swagcost / sclicks1;
        }
        else if (actioner == 1)
        {
            sp2 -= swagcost / sclicks2;
        }
        else if (actioner == 2)
        {
            sp3 -= swagcost / sclicks3;
        }
        noswag[actioner] = true;
    }

    /// <summary>
    /// Locks the slot's attack, defend and open options by clearing clickable and drawing them at
    /// alpha 128 of 255. Their colliders stay on, so input still hits them but does not call
    /// Activate.
    /// </summary>
    private void GreyChar(int charpos)
    {
        foreach (BattleOption b in BattleOptions)
        {
            if (b.charpos == charpos && b.id < 3)
            {
                b.clickable = false;
                b.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 128);
            }
        }
    }

    private void input()
    {

        // Two rays are cast each frame. The GUI ray, moved 1 unit toward negative z, uses mask
        // -32, which has every bit from 5 upward set, so layers 0 to 4 are not hit. The main
        // camera ray hits the battlefield. A GUI hit takes priority, so world objects are ignored
        // whenever the pointer is over any menu collider.
        RaycastHit2D hit = Physics2D.Raycast(GUICam.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0f, 0f, -1f),
            GUICam.transform.forward, 100f, -32);
        RaycastHit2D worldhit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Camera.main.transform.forward, 100f);

        if (hit.collider != null)
        {
            if (hit.collider.GetComponent<BattleOption>() != null)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (hit.collider.GetComponent<BattleOption>().clickable) Activate(hit.collider.GetComponent<BattleOption>());
                }
            }
        }
        else if (worldhit.collider != null)
        {
            if (worldhit.collider.GetComponent<Character>() != null)
            {
                // Heroes accept modes 1 (any one target), 2 (one ally), 4 (all allies), 5
                // (everyone) and 7 (self with allies); mode 6 (self with enemies) accepts only the
                // caster. Mode 0, a plain attack, never targets a hero.
                if (choose == 1 || choose == 2 || choose == 4 || choose == 5 || choose == 7 || (choose == 6 && worldhit.collider.GetComponent<Character>().id == actioner))
                {
                    // Hover highlight for single-target modes: the hovered hero flashes code 1 in
                    // mode 2 and code 2 in mode 1. Other heroes are cleared except the caster;
                    // hovering the caster itself only reflashes it.
                    if (choose == 1 || choose == 2)
                    {
                        if (actioner != worldhit.collider.GetComponent<Character>().id)
                        UnFlashBut2(worldhit.collider.GetComponent<Character>().id, actioner);
                        Flash(worldhit.collider.GetComponent<Character>().id, choose == 2 ? 1 : 2);
                    }
                    // The click commits: it clears the pending mode and all flashes, greys the
                    // caster's menu, closes its book, hides the cursor, takes swag for spells,
                    // then sends "Ability" plus the number with the clicked hero's GameObject.
                    if (Input.GetMouseButtonDown(0))
                    {
                        choose = -1;
                        UnFlashMonster();
                        UnFlash();
                        GreyChar(actioner);
                        DisableSpellbook(actioner);
                        cursor.GetComponent<SpriteRenderer>().enabled = false;
                        if (selectedability != -1) DecreaseSwag();
                        Chars[actioner].SendMessage("Ability" + selectedability, worldhit.collider.gameObject);
                    }
                }
            }
            else if (worldhit.collider.GetComponent<Monster>() != null)
            {
                // Monsters accept modes 0, 1, 3 (all enemies), 5 and 6; only modes 0 and 1 move
                // the highlight to the hovered monster.
                if (choose == 0 || choose == 1 || choose == 3 || choose == 5 || choose == 6)
                {
                    if (choose == 0 || choose == 1)
                    {
                        UnFlashMonsterBut(worldhit.collider.GetComponent<Monster>().id);
                        FlashMonster(worldhit.collider.GetComponent<Monster>().id);
                    }
                    if (Input.GetMouseButtonDown(0))
                    {
                        choose = -1;
                        UnFlashMonster();
                        UnFlash();
                        GreyChar(actioner);
                        DisableSpellbook(actioner);
                        cursor.GetComponent<SpriteRenderer>().enabled = false;
                        if (selectedability != -1) DecreaseSwag();
                        // Plain attacks pass the monster's id, while abilities pass its
                        // GameObject, as in the hero branch.
                        if (selectedability == -1) Chars[actioner].SendMessage("Attack", worldhit.collider.GetComponent<Monster>().id);
                        else Chars[actioner].SendMessage("Ability" + selectedability, worldhit.collider.gameObject);
                    }
                }
            }
        }
        else if (choose == 0)
        {
            // With the pointer over nothing, a plain attack drops its monster highlight. Modes 1
            // and 2 below clear hover flashes and reflash the caster with code 0, and group modes
            // keep their flashes.
            UnFlashMonster();
        }
        else if (choose == 1)
        {
            UnFlashMonster();
            UnFlashBut(actioner);
            Flash(actioner, 0);
        }
            else if (choose == 2)
        {
            UnFlashBut(actioner);
            Flash(actioner, 0);
        }
    }

    /// <summary>
    /// Flashes every hero with code 2 and every monster, for spells that hit everyone.
    /// </summary>
    private void FlashAll()
    {
        foreach (Character c in Chars)
        {
            c.Flash(2);
        }
        foreach (Monster m in Monsters)
        {
            m.Flash();
        }
    }

    private void FlashAllAllies()
    {
        foreach (Character c in Chars)
        {
            c.Flash(0);
        }
    }

    private void FlashAllEnemies()
    {
        foreach (Monster m in Monsters)
        {
            m.Flash();
        }
    }

    private void UnflashAll()
    {
        foreach (Character c in Chars)
        {
            c.Unflash();
        }
        foreach (Monster m in Monsters)
        {
            m.Unflash();
        }
    }

    private void UnflashAllies()
    {
        foreach (Character c in Chars)
        {
            c.Unflash();
        }
    }

    private void UnflashEnemies()
    {
        foreach (Monster m in Monsters)
        {
            m.Unflash();
        }
    }

    /// <summary>
    /// The caster flashes code 2 and every other hero code 1, marking the self-with-allies mode.
    /// </summary>
    private void SuicideAlly(int index)
    {
        for (int i = 0; i < Chars.Length; i++)
        {
            if (i == index) Chars[i].Flash(2);
            else Chars[i].Flash(1);
        }
    }

    /// <summary>
    /// The caster flashes code 2 alongside every monster, marking the self-with-enemies mode.
    /// </summary>
    private void SuicideEnemy(int index)
    {
        Chars[index].Flash(2);
        foreach (Monster m in Monsters)
        {
            m.Flash();
        }
    }

    /// <summary>
    /// Adds clicks as a fraction of the slot's capacity, capped at 1, and dead slots gain nothing;
    /// at capacity 4, three clicks add 0.75. With capacity 0, a positive count divides to infinity
    /// and the cap makes it a full bar.
    /// </summary>
    public void Swagup(int id, float clicks)
    {
        if (id == 0 && !dead[0])
        {
            sp1 += clicks / sclicks1;
            sp1 = Mathf.Min(sp1, 1f);
        }
        else if (id == 1 && !dead[1])
        {
            sp2 += clicks / sclicks2;
            sp2 = Mathf.Min(sp2, 1f);
        }
        else if (id == 2 && !dead[2])
        {
            sp3 += clicks / sclicks3;
            sp3 = Mathf.Min(sp3, 1f);
        }
    }

    /// <summary>
    /// Runs every fixed step. A spell option is clickable and opaque when its cost fraction fits
    /// the current swag, otherwise unclickable at half alpha; ids 3 to 6 keep a white tint and id 7
    /// a red one. At capacity 3 and swag 0.7, id 3 costs about 0.67 and enables, while id 4 costs
    /// about 1.33 and greys.
    /// </summary>
    private void SpellBookManagement()
    {
        foreach (BattleOption b in BattleOptions)
        {
            if (b.id > 2 && b.id < 7)
            {
                if (b.charpos == 0)
                {
                    // (id - 2) * 2 is an int, but dividing by the float capacity makes the
                    // comparison a float one.
                    if ((b.id - 2) * 2 / sclicks1 > sp1)
                    {
                        b.clickable = false;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 128);
                    }
                    else
                    {
                        b.clickable = true;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
                    }
                }
                else if (b.charpos == 1)
                {
                    if ((b.id - 2) * 2 / sclicks2 > sp2)
                    {
                        b.clickable = false;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 128);
                    }
                    else
                    {
                        b.clickable = true;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
                    }
                }
                else if (b.charpos == 2)
                {
                    if ((b.id - 2) * 2 / sclicks3 > sp3)
                    {
                        b.clickable = false;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 128);
                    }
                    else
                    {
                        b.clickable = true;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
                    }
                }
            }
            else if (b.id == 7)
            {
                if (b.charpos == 0)
                {
                    if ((b.id - 2) * 2 / sclicks1 > sp1)
                    {
                        b.clickable = false;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 128);
                    }
                    else
                    {
                        b.clickable = true;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
                    }
                }
                else if (b.charpos == 1)
                {
                    if ((b.id - 2) * 2 / sclicks2 > sp2)
                    {
                        b.clickable = false;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 128);
                    }
                    else
                    {
                        b.clickable = true;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
                    }
                }
                else if (b.charpos == 2)
                {
                    if ((b.id - 2) * 2 / sclicks3 > sp3)
                    {
                        b.clickable = false;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 128);
                    }
                    else
                    {
                        b.clickable = true;
                        b.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the slot's noswag flag so FixedUpdate charges its swag again.
    /// </summary>
    private void SwagChargeOn(int id)
    {
        noswag[id] = false;
    }

    /// <summary>
    /// Greys the slot's menu, stops its swag, sends Kill and marks it dead. When every slot in
    /// Chars is dead, the scene reloads after 2 seconds through reload; the shield is switched off
    /// last.
    /// </summary>
    private void KO(int id)
    {
        GreyChar(id);
        noswag[id] = true;
        Chars[id].SendMessage("Kill");
        dead[id] = true;
        bool allDead = true;
        for (int i = 0; i < Chars.Length; i++)
        {
            if (!dead[i])
            {
                allDead = false;
                break;
            }
        }
        if (allDead) StartCoroutine(reload());
        Chars[id].Shield(false, false);
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so during bullet time the 2-second wait lasts about 2.7
    /// real seconds before the current scene reloads.
    /// </summary>
    private IEnumerator reload()
    {
        yield return new WaitForSeconds(2f);
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Takes value off a living slot's health. Only a result below 0 knocks the hero out: 0.3 minus
    /// 0.5 gives -0.2, which is set to 0 before KO, while 0.3 minus 0.3 lands on exactly 0 and the
    /// hero stays up. A negative value heals, capped at 1.
    /// </summary>
    public void ReduceHP(float value, int id)
    {
        if (!dead[id])
        {
            if (id == 0)
            {
                hp1 -= value;
                if (hp1 < 0)
                {
                    hp1 = 0;
                    KO(0);
                }
                else
                {
                    if (hp1 > 1)
                        hp1 = 1;
                }
            }
            else if (id == 1)
            {
                hp2 -= value;
                if (hp2 < 0)
                {
                    hp2 = 0;
                    KO(1);
                }
                else
                {
                    if (hp2 > 1)
                        hp2 = 1;
                }
            }
            else if (id == 2)
            {
                hp3 -= value;
                if (hp3 < 0)
                {
                    hp3 = 0;
                    KO(2);
                }
                else
                {
                    if (hp3 > 1)
                        hp3 = 1;
                }
            }
        }
    }

    private void MasterCommands()
    {
      
    }

    void FixedUpdate()
    {
        // Bullet time ends once Time.time is more than 10 past the stamp from BulletTimeOn.
        if (bullettimeon && Time.time - bullettimetime > 10)
        {
            Time.timeScale = 1;
            bullettimeon = false;
        }

        // swag charge
        if (sp1 < 1)
        {
            // Charge is 0.01 click per fixed step as a fraction of capacity: at 50 steps a second
            // and capacity 4 that is 0.0025 a step, filling from empty in 400 steps, about 8
            // seconds.
            if (!noswag[0])
            {
                sp1 += 0.01f / sclicks1;
            }
            sbar1.GetComponent<SpriteRenderer>().color = swagcharge; 
        }
        else
        {
            // A full bar is pinned to 1 and tinted swaggedout; below full it shows swagcharge.
            sp1 = 1;
            sbar1.GetComponent<SpriteRenderer>().color = swaggedout;
        }
        if (sp2 < 1)
        {
            if (!noswag[1])
            {
                sp2 += 0.01f / sclicks2;
            }
            sbar2.GetComponent<SpriteRenderer>().color = swagcharge;
        }
        else
        {
            sp2 = 1;
            sbar2.GetComponent<SpriteRenderer>().color = swaggedout;
        }
        if (sp3 < 1)
        {
            if (!noswag[2])
            {
                sp3 += 0.01f / sclicks3;
            }
            
            sbar3.GetComponent<SpriteRenderer>().color = swagcharge;
        }
        else
        {
            sp3 = 1;
            sbar3.GetComponent<SpriteRenderer>().color = swaggedout;
        }

        // Each bar's width is its full scale times the fraction, and its x moves from the anchor
        // at 0 to the full position at 1; anchor 2, full x 4 and fraction 0.25 give x 2.5.
        sbar1.transform.localScale = new Vector3(sp1s * sp1, sbar1.transform.localScale.y, sbar1.transform.localScale.z);
        sbar2.transform.localScale = new Vector3(sp2s * sp2, sbar2.transform.localScale.y, sbar2.transform.localScale.z);
        sbar3.transform.localScale = new Vector3(sp3s * sp3, sbar3.transform.localScale.y, sbar3.transform.localScale.z);

        sbar1.transform.position = new Vector3(s1ax + (sp1x - s1ax) * sp1, sbar1.transform.position.y, sbar1.transform.position.z);
        sbar2.transform.position = new Vector3(s2ax + (sp2x - s2ax) * sp2, sbar2.transform.position.y, sbar2.transform.position.z);
        sbar3.transform.position = new Vector3(s3ax + (sp3x - s3ax) * sp3, sbar3.transform.position.y, sbar3.transform.position.z);

        // Health bars use the same scale and position mapping with the hp fractions.
        hbar1.transform.localScale = new Vector3(hp1s * hp1, hbar1.transform.localScale.y, hbar1.transform.localScale.z);
        hbar2.transform.localScale = new Vector3(hp2s * hp2, hbar2.transform.localScale.y, hbar2.transform.localScale.z);
        hbar3.transform.localScale = new Vector3(hp3s * hp3, hbar3.transform.localScale.y, hbar3.transform.localScale.z);

        hbar1.transform.position = new Vector3(h1ax + (hp1x - h1ax) * hp1, hbar1.transform.position.y, hbar1.transform.position.z);
        hbar2.transform.position = new Vector3(h2ax + (hp2x - h2ax) * hp2, hbar2.transform.position.y, hbar2.transform.position.z);
        hbar3.transform.position = new Vector3(h3ax + (hp3x - h3ax) * hp3, hbar3.transform.position.y, hbar3.transform.position.z);



        // While a choice is pending and swag covers the cost, the cost bar follows the moving swag
        // bar with VisibleBar's formula. Slots 2 and 3 get this update further down, inside the
        // spawnedbooks length checks.
        if (sclicks1 > 0)
        {
            if (choose >= 0 && sp1 >= swagcost / sclicks1)
            {
                costbar1.transform.position = new Vector3(sbar1.transform.position.x * 2 - s1ax - (sp1x - s1ax) * swagcost / sclicks1, costbar1.transform.position.y,
                    costbar1.transform.position.z);
                costbar1.transform.localScale = new Vector3(swagcost / sclicks1 * c1s, costbar1.transform.localScale.y, costbar1.transform.localScale.z);
            }
        }

        // Shows the prompt panel for the pending mode: 0 chooseenemy, 1 choosetarget, 2
        // chooseally, 3 targetenemies, 4 targetallies, 5 targetall, and 6 and 7 selfsacrifice.
        // Every other panel eases back to topspot, and -1 raises them all.
        if (choose == 0)
        {
            chooseally.transform.position += (topspot - chooseally.transform.position) * bookspeed;
            chooseenemy.transform.position += (hangspot - chooseenemy.transform.position) * bookspeed;
            choosetarget.transform.position += (topspot - choosetarget.transform.position) * bookspeed;
            targetall.transform.position += (topspot - targetall.transform.position) * bookspeed;
            targetallies.transform.position += (topspot - targetallies.transform.position) * bookspeed;
            targetenemies.transform.position += (topspot - targetenemies.transform.position) * bookspeed;
            selfsacrifice.transform.position += (topspot - selfsacrifice.transform.position) * bookspeed;
        }
        else if (choose == 1)
        {
            chooseally.transform.position += (topspot - chooseally.transform.position) * bookspeed;
            chooseenemy.transform.position += (topspot - chooseenemy.transform.position) * bookspeed;
            choosetarget.transform.position += (hangspot - choosetarget.transform.position) * bookspeed;
            targetall.transform.position += (topspot - targetall.transform.position) * bookspeed;
            targetallies.transform.position += (topspot - targetallies.transform.position) * bookspeed;
            targetenemies.transform.position += (topspot - targetenemies.transform.position) * bookspeed;
            selfsacrifice.transform.position += (topspot - selfsacrifice.transform.position) * bookspeed;
        }
        else if (choose == 2)
        {
            chooseally.transform.position += (hangspot - chooseally.transform.position) * bookspeed;
            chooseenemy.transform.position += (topspot - chooseenemy.transform.position) * bookspeed;
            choosetarget.transform.position += (topspot - choosetarget.transform.position) * bookspeed;
            targetall.transform.position += (topspot - targetall.transform.position) * bookspeed;
            targetallies.transform.position += (topspot - targetallies.transform.position) * bookspeed;
            targetenemies.transform.position += (topspot - targetenemies.transform.position) * bookspeed;
            selfsacrifice.transform.position += (topspot - selfsacrifice.transform.position) * bookspeed;
        }
        else if (choose == 3)
        {
            chooseally.transform.position += (topspot - chooseally.transform.position) * bookspeed;
            chooseenemy.transform.position += (topspot - chooseenemy.transform.position) * bookspeed;
            choosetarget.transform.position += (topspot - choosetarget.transform.position) * bookspeed;
            targetall.transform.position += (topspot - targetall.transform.position) * bookspeed;
            targetallies.transform.position += (topspot - targetallies.transform.position) * bookspeed;
            targetenemies.transform.position += (hangspot - targetenemies.transform.position) * bookspeed;
            selfsacrifice.transform.position += (topspot - selfsacrifice.transform.position) * bookspeed;
        }
        else if (choose == 4)
        {
            chooseally.transform.position += (topspot - chooseally.transform.position) * bookspeed;
            chooseenemy.transform.position += (topspot - chooseenemy.transform.position) * bookspeed;
            choosetarget.transform.position += (topspot - choosetarget.transform.position) * bookspeed;
            targetall.transform.position += (topspot - targetall.transform.position) * bookspeed;
            targetallies.transform.position += (hangspot - targetallies.transform.position) * bookspeed;
            targetenemies.transform.position += (topspot - targetenemies.transform.position) * bookspeed;
            selfsacrifice.transform.position += (topspot - selfsacrifice.transform.position) * bookspeed;
        }
        else if (choose == 5)
        {
            chooseally.transform.position += (topspot - chooseally.transform.position) * bookspeed;
            chooseenemy.transform.position += (topspot - chooseenemy.transform.position) * bookspeed;
            choosetarget.transform.position += (topspot - choosetarget.transform.position) * bookspeed;
            targetall.transform.position += (hangspot - targetall.transform.position) * bookspeed;
            targetallies.transform.position += (topspot - targetallies.transform.position) * bookspeed;
            targetenemies.transform.position += (topspot - targetenemies.transform.position) * bookspeed;
            selfsacrifice.transform.position += (topspot - selfsacrifice.transform.position) * bookspeed;
        }
        else if (choose == 6)
        {
            chooseally.transform.position += (topspot - chooseally.transform.position) * bookspeed;
            chooseenemy.transform.position += (topspot - chooseenemy.transform.position) * bookspeed;
            choosetarget.transform.position += (topspot - choosetarget.transform.position) * bookspeed;
            targetall.transform.position += (topspot - targetall.transform.position) * bookspeed;
            targetallies.transform.position += (topspot - targetallies.transform.position) * bookspeed;
            targetenemies.transform.position += (topspot - targetenemies.transform.position) * bookspeed;
            selfsacrifice.transform.position += (hangspot - selfsacrifice.transform.position) * bookspeed;
        }
        else if (choose == 7)
        {
            chooseally.transform.position += (topspot - chooseally.transform.position) * bookspeed;
            chooseenemy.transform.position += (topspot - chooseenemy.transform.position) * bookspeed;
            choosetarget.transform.position += (topspot - choosetarget.transform.position) * bookspeed;
            targetall.transform.position += (topspot - targetall.transform.position) * bookspeed;
            targetallies.transform.position += (topspot - targetallies.transform.position) * bookspeed;
            targetenemies.transform.position += (topspot - targetenemies.transform.position) * bookspeed;
            selfsacrifice.transform.position += (hangspot - selfsacrifice.transform.position) * bookspeed;
        }
        else 
        {
            chooseally.transform.position += (topspot - chooseally.transform.position) * bookspeed;
            chooseenemy.transform.position += (topspot - chooseenemy.transform.position) * bookspeed;
            choosetarget.transform.position += (topspot - choosetarget.transform.position) * bookspeed;
            targetall.transform.position += (topspot - targetall.transform.position) * bookspeed;
            targetallies.transform.position += (topspot - targetallies.transform.position) * bookspeed;
            targetenemies.transform.position += (topspot - targetenemies.transform.position) * bookspeed;
            selfsacrifice.transform.position += (topspot - selfsacrifice.transform.position) * bookspeed;
        }



        // Spell affordability is refreshed before the books move. The first book is moved without
        // a length check, and the second and third are checked against spawnedbooks.Length.
        SpellBookManagement();
        if (book1active)
        {
            spawnedbooks[0].transform.position += (spellspot[0].transform.position - spawnedbooks[0].transform.position)*bookspeed;
        }
        else
        {
            spawnedbooks[0].transform.position += (spellspot[0].transform.position + new Vector3(0f,-5f,0f) - spawnedbooks[0].transform.position) * bookspeed;
        }
        if (spawnedbooks.Length > 1)
        {
            if (sclicks2 > 0)
            {
                if (choose >= 0 && sp2 >= swagcost / sclicks2)
                {
                    costbar2.transform.position = new Vector3(sbar2.transform.position.x * 2 - s2ax - (sp2x - s2ax) * swagcost / sclicks2, costbar2.transform.position.y,
                        costbar2.transform.position.z);
                    costbar2.transform.localScale = new Vector3(swagcost / sclicks2 * c2s, costbar2.transform.localScale.y, costbar2.transform.localScale.z);
                }
            }
            if (book2active)
            {
                spawnedbooks[1].transform.position += (spellspot[1].transform.position - spawnedbooks[1].transform.position) * bookspeed;
            }
            else
            {
                spawnedbooks[1].transform.position += (spellspot[1].transform.position + new Vector3(0f, -5f, 0f) - spawnedbooks[1].transform.position) * bookspeed;
            }
        }
        if (spawnedbooks.Length > 2)
        {
            if (sclicks3 > 0)
            {
                if (choose >= 0 && sp3 >= swagcost / sclicks3)
                {
                    costbar3.transform.position = new Vector3(sbar3.transform.position.x * 2 - s3ax - (sp3x - s3ax) * swagcost / sclicks3, costbar3.transform.position.y,
                        costbar3.transform.position.z);
                    costbar3.transform.localScale = new Vector3(swagcost / sclicks3 * c3s, costbar3.transform.localScale.y, costbar3.transform.localScale.z);
                }
            }
            if (book3active)
            {
                spawnedbooks[2].transform.position += (spellspot[2].transform.position - spawnedbooks[2].transform.position) * bookspeed;
            }
            else
            {
                spawnedbooks[2].transform.position += (spellspot[2].transform.position + new Vector3(0f, -5f, 0f) - spawnedbooks[2].transform.position) * bookspeed;
            }
        }
        // Keeps the cursor 1.45 units left of the last activated option, the same offset Activate
        // uses.
        if (cursorlock != null)
        {
            cursor.transform.position = cursorlock.transform.position + new Vector3(-1.45f, 0f, 0f);
        }
    }

	

	// Update is called once per frame
	void Update()
	{
        // Input is polled in Update because GetMouseButtonDown is true only during the frame of
        // the press, which FixedUpdate steps can miss.
        input();
        MasterCommands();
	}
}
