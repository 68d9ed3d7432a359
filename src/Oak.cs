/*
 * Runs the elder's scene from saved flags: Ghost3 and Oakswitch pick which props stay and which
 * dialogue writes to the shared text. When Oakswitch is 0, the intro spawns a copy of radboar and
 * then arms the TriggerThing, and go2 plays the follow-up and removes marilyn. After the boar
 * battle sets Oakswitch to 1, a reload plays the party-joined lines. Once Ghost3 is set, the elder
 * leaves if cap is present, and otherwise plays and loops the bridge lines.
 */
using UnityEngine;
using System.Collections;

public class Oak : MonoBehaviour 
{
	public TextMesh text;
	public GameObject radboar;
	public GameObject marilyn;
	public GameObject door;
	public GameObject cap;
	public Material background;
	
	void Start()
	{
		// have seen crypt
		if (PlayerPrefs.GetInt ("Ghost3") == 1) {
			// first time indicator
			if (cap != null) {
				Destroy (marilyn);
				Destroy (cap);
				Destroy (gameObject);
			} else {
				StartCoroutine (dialogue4 ());
				StartCoroutine (dialogue5 ());
			}
				
		} else {
			// Destroy takes effect at the end of the frame, so the Oakswitch checks below still
			// run.
			if (cap == null)
				Destroy (gameObject);
			
			if (PlayerPrefs.GetInt ("Oakswitch") == 0) {
				StartCoroutine (dialogue ());
				// The Manager persists, so it still holds this material after scene loads.
				Manager.manager.mat = background;
				Destroy (door);
			} else 
			{
				if (PlayerPrefs.GetInt ("Oakswitch") == 1) {
					StartCoroutine (dialogue3 ());
				}
				Destroy (marilyn);
				Destroy (cap);
				
			}
		}
		
	}
	
	System.Collections.IEnumerator dialogue4()
	{
		text.renderer.enabled = true;
		text.text = ("Thanks for clearing out the crypt.");
		yield return new WaitForSeconds (3f);
		text.text = ("You can take the bridge on the west side of town.");
		yield return new WaitForSeconds (3f);
		text.text = ("You know, the one that totally always existed.");
		yield return new WaitForSeconds (3f);
		text.text = ("Totally. Go west!");
		yield return new WaitForSeconds (3f);
		text.text = "";
	}
	
	System.Collections.IEnumerator dialogue()
	{
		text.renderer.enabled = true;
		text.text = ("Hello RUDE BEAR. There are 3 pocketmen here.");
		yield return new WaitForSeconds (3f);
		text.text = ("When I was young I was a serious pocketman breeder.");
		yield return new WaitForSeconds (3f);
		Instantiate (radboar,radboar.transform.position, radboar.transform.rotation);
		text.text = "";
		yield return new WaitForSeconds (3.2f);
		text.text = ("Hey, this is my grandson, your childhood rival.");
		yield return new WaitForSeconds (3f);
		text.text = ("His name is.. umm..");
		yield return new WaitForSeconds (3f);
		text.text = "";
		yield return new WaitForSeconds (3f);
		text.text = ("Oh that's right! Rod Mare.");
		yield return new WaitForSeconds (4.2f);
		text.text = ("Okay so anyway, pick your item.");
		(FindObjectOfType (typeof(TriggerThing)) as TriggerThing).triggerable = true;
		yield return new WaitForSeconds (3f);

	}
	public void go2()
	{
		StartCoroutine (dialogue2 ());
	}
	
	System.Collections.IEnumerator dialogue5()
	{
		text.text = ("I've opened the bridge.");
		yield return new WaitForSeconds (3f);
		text.text = ("In the west of the village.");
		yield return new WaitForSeconds (3f);
		text.text = ("You know, the one that was totally there before.");
		yield return new WaitForSeconds (4f);
		// Restarts itself, so the three bridge lines repeat every 10 seconds while this object
		// exists.
		StartCoroutine (dialogue5 ());
	}
	
	
	System.Collections.IEnumerator dialogue2()
	{
		text.text = ("Oh you picked PINK CAP, the LIGHT type helmet.");
		yield return new WaitForSeconds (3f);
		text.text = "";
		yield return new WaitForSeconds (4.2f);
		Destroy (marilyn);
	}
	
	System.Collections.IEnumerator dialogue3()
	{
		text.text = ("Rad Boar joined the party. Bushido and all that.");
		yield return new WaitForSeconds (3f);
		text.text = ("REMEMBER TO CHECK YOUR SWAG POWERS AT THE BEGINNING OF EACH BATTLE.");
		yield return new WaitForSeconds (3f);
		text.text = ("There's no level up indicator!");                                                                                     
		yield return new WaitForSeconds (3f);
		text.text = ("It's a, uh, feature.");
		yield return new WaitForSeconds (3f);
		text.text = ("Now go fix the cyberdemon infestation in the crypt.");
		yield return new WaitForSeconds (3f);
		text.text = "";
	}

	void Update () 
	{
	
	}
}
