/*
 * Plays the rival's lines and leads into the first battle. The intro runs only while Oakswitch is
 * 0. go2 starts the sequence that moves the rival, fades in hailsatan, switches the Manager's
 * music and calls BoarBattle.
 */
using UnityEngine;
using System.Collections;

public class Oakrad : MonoBehaviour 
{
	public TextMesh text;
	private Vector3 desiredpos;
	public GameObject hailsatan;
	private bool fadesatanin;
	public AudioClip earthbound;
	private bool go;
	// Use this for initialization
	void Start () 
	{
		// The target is 1 right and 4 up; once go is set, FixedUpdate closes 10% of the remaining
		// gap each step.
		desiredpos = transform.position + new Vector3(1, 4, 0);
		if ( PlayerPrefs.GetInt ("Oakswitch") == 0)
			StartCoroutine (dialogue ());
		go = false;
		fadesatanin = false;
	}
	
	System.Collections.IEnumerator dialogue()
	{
		yield return new WaitForSeconds (.2f);
		text.renderer.enabled = true;
		text.text = ("Yo GRAMPZ, I'm tired of waiting.");
		yield return new WaitForSeconds (3f);
		text.text = ("");
		yield return new WaitForSeconds (6f);
		text.text = ("Grampz! My name's RAD BOAR!");
		yield return new WaitForSeconds (3f);
		text.text = ("Alzheimer's old man. I'm going to put you in daycare.");
		yield return new WaitForSeconds (5f);
		text.text = "";
	}
	
	public void go2()
	{
		StartCoroutine (dialogue2 ());
	}
	
	System.Collections.IEnumerator dialogue2()
	{
		yield return new WaitForSeconds (1.2f);
		go = true;
		yield return new WaitForSeconds (3f);
		text.text = ("Ha, idiot. I choose the MARILYN MANSON CD.");
		yield return new WaitForSeconds (3f);
		text.text = ("I don't feel so good...");
		yield return new WaitForSeconds (3f);
		text.text = ("Must.. ruin.. society..");
		fadesatanin = true;
		yield return new WaitForSeconds (3f);
		Manager.manager.audio.clip = earthbound;
		Manager.manager.audio.Play ();
		Manager.manager.BoarBattle ();
	}

	void FixedUpdate () 
	{
		if (go)
			transform.position += (desiredpos - transform.position)*.1f;
		if (fadesatanin)
		{
			 // Moves the colour 8% of the way to opaque white each step, so a transparent sprite
			 // fades in.
			 hailsatan.GetComponent<SpriteRenderer>().color += (Color.white - hailsatan.GetComponent<SpriteRenderer>().color)*.08f;
		}
	}
}
