/*
 * Plays a one-time dialogue when the map player bumps this bird, then saves the boid flag and
 * activates a Ghost; once the flag is saved, the bird removes itself on later loads.
 */
using UnityEngine;
using System.Collections;

public class Mapbird : MonoBehaviour 
{
	public TextMesh text;
	public GameObject ghost;
	private bool trigged;
	// Use this for initialization
	void Start () 
	{
		if (PlayerPrefs.GetInt ("boid") == 1)
			Destroy (gameObject);
		trigged = false;
	}
	
	public void OnCollisionEnter2D(Collision2D Hit)
	{
		// trigged keeps repeat collisions from restarting the dialogue. The flag is saved only
		// after all four three-second lines, so leaving early replays the dialogue on the next
		// visit.
		if (!trigged && Hit.gameObject == MapRB.maprb.gameObject) 
		{
			trigged = true;
			StartCoroutine (dialogue ());
		}
	} 

	System.Collections.IEnumerator dialogue()
	{
		text.renderer.enabled = true;
		text.text = ("Hey Rude Bear, I'm Robed Bird.");
		yield return new WaitForSeconds (3f);
		text.text = ("Here, can you help me clean up this.. experiment?");
		yield return new WaitForSeconds (3f);
		text.text = ("I can heal our team with dark magic.");
		yield return new WaitForSeconds (3f);
		text.text = ("I'm basically like Geno. Except not at all.");
		yield return new WaitForSeconds (3f);
		PlayerPrefs.SetInt ("boid", 1);
		ghost.GetComponent<Ghost>().ForceActivate();
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
