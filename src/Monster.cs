/*
 * Holds one battle combatant's stats plus hp and mp on a 0–1 scale, drawn as bars. SetID places
 * the monster by its slot and detaches its bar; FixedUpdate then refills mp, keeps the bar beside
 * the monster and scales and slides the fills. Hurt scales outgoing damage by the attacker's stat
 * and hands it to the target's Damage. Damage divides by defense, applies Manager's element factor
 * and, through KO, ends the battle once every BattleMenu monster is down.
 */
using UnityEngine;
using System.Collections;

public class Monster : MonoBehaviour 
{
	public float mspeed = 1f;
	public int id;
	public float atk = 1f;
	public float def = 1f;
	public float matk = 1f;
	public float mdef = 1f;
	public int level = 1;
	public int element1 = -1;
	public int element2 = -1;
	private bool flashing;
	private float flashtime;
	public float defensefactor;
	
	private GameObject HP;
	private GameObject MP;
	private GameObject HPbar;
	private Vector3 initialpos;
	private Vector3 Difference;
	public float mp;
	public float hp;
	private float manchorx;
	private float hanchorx;
	private float hps;
	private float hpx;
	private float mps;
	private float mpx;
	public bool dead;
	private SpriteRenderer rend;

	public void ReduceMP(float mpval)
	{
		mp -= mpval;
		if (mp < 0)
			mp = 0;
	}
	
	void AdjustStats()
	{
		// Scales all four stats by 1.3^level, e.g. level 2 gives 1.69.
		float mod = Mathf.Pow (1.3f, level);
		atk *= mod;
		def *= mod;
		matk *= mod;
		mdef *= mod;
	}
	
	/// <summary>
	/// Example: value 0.3 against mdef 1.5, with element factor 1.5 and defensefactor 1, removes
	/// 0.3 hp. A negative factor heals, and the result is clamped to 0–1; only a result below 0
	/// calls KO.
	/// </summary>
	public void Damage(int element, float value, bool magic)
	{
		
		
		if (magic)
			value /= mdef;
		else
			value /= def;
		
		value *= Manager.manager.ElementFactor(element, element1, element2);
		
		value *= defensefactor;
		
		hp -= value;
		if (hp < 0)
		{
			hp = 0;
			KO ();
		}
		else if (hp > 1)
			hp = 1f;
		
	}
	
	void KO()
	{
		dead = true;
		SendMessage ("Kill");
		bool alldead = true;
		
		foreach (Monster a in BattleMenu.battleMenu.Monsters)
		{
			if (!a.dead)
			{
				alldead = false;
				break;	
			}
		}
		
		if (alldead)
			StartCoroutine (End ());
	}
	
	IEnumerator End()
	{
		PlayerPrefs.SetInt ("Oakswitch", 1);
		yield return new WaitForSeconds(1f);
		Manager.manager.EndBattle();
	}
	
	public void Hurt(int element, float value, bool magic, GameObject target)
	{
		if (magic)
			value *= matk;
		else
			value *= atk;
		
		if (target.GetComponent<Monster>() != null)
			target.GetComponent<Monster>().Damage(element, value, magic);
		else if (target.GetComponent<Character>() != null)
			target.GetComponent<Character>().Damage(element, value, magic);
		else
			Debug.Log("Major prob");
		
	}

	public void SetID(int ID)
	{
		// Each slot shifts the monster, e.g. ID 2 by (5, 0.6, 5.6). The bar child is unparented so
		// it keeps no rotation, and its offset is kept in Difference.
		transform.position += new Vector3 (2.5f*ID, .3f*ID , 5 + .3f*ID);
		id = ID;
		foreach (Transform child in transform)
		{
			if (child.GetComponent<SpriteRenderer>() != null)
			{
				HPbar = child.gameObject;
				HPbar.transform.parent = null;
				Difference = HPbar.transform.position - transform.position;
				foreach(Transform hps in child)
				{
					if (hps.name == "HP")
					{
						HP = hps.gameObject;
						foreach(Transform anchor in hps)
							hanchorx = anchor.transform.position.x;
					}
					else if (hps.name == "MP")
					{
						MP = hps.gameObject;
						foreach(Transform anchor in hps)
							manchorx = anchor.transform.position.x;
					}
					else
					{}
				}	
			}
		}
		mpx = MP.transform.position.x;
		mps = MP.transform.localScale.x;
		hpx = HP.transform.position.x;
		hps = HP.transform.localScale.x;
		mspeed *= Random.Range (.98f,1.02f);
		def *= Random.Range (.98f,1.02f);
	}
	
	public void Flash()
	{
		if(!flashing)
		{
			flashing = true;
			flashtime = Time.time;
		}
	}
	
	public void Unflash()
	{
		flashing = false;
		rend.color = Color.white;
	}
	
	// Use this for initialization
	void Start () 
	{
		dead = false;
		defensefactor = 1f;
		rend = GetComponent <SpriteRenderer> ();
		flashtime = Time.time;
		flashing = false;
		
		mp = 0f;
		hp = 1f;
		
		initialpos = transform.position;
		
	}
	
	void FixedUpdate () 
	{
		
		
		if ( mp < 1 && !dead)
			mp += .001f*mspeed;
		else 
			mp = 1;
		
		HPbar.transform.position = transform.position + Difference;
		HPbar.transform.rotation = Quaternion.identity;
		
		Vector3 moveback = transform.position - initialpos;
		
		MP.transform.localScale = new Vector3 (mps*mp, MP.transform.localScale.y, MP.transform.localScale.z);
		// At mp 0 the fill sits at its anchor x and at 1 at its original x, plus how far the
		// monster has moved sideways since Start.
		float mslide = manchorx + (mpx - manchorx)*mp;
		MP.transform.position = new Vector3 (mslide + moveback.x, MP.transform.position.y, MP.transform.position.z);
		
		HP.transform.localScale = new Vector3 (hps*hp, HP.transform.localScale.y, HP.transform.localScale.z);
		float hslide = hanchorx + (hpx - hanchorx)*hp;
		HP.transform.position = new Vector3 (hslide + moveback.x, HP.transform.position.y, HP.transform.position.z);
		
		if (flashing)
		{
			// Green and blue pulse between 127 and 254 while red stays at 255, tinting the sprite
			// until Unflash.
			byte modcolor = (byte)(127f + 127f*Mathf.Abs(Mathf.Cos((Time.time - flashtime)*3)));
			rend.color = new Color32(255, modcolor, modcolor, 255);
		}
		
	}
}
