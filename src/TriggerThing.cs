/*
 * Fires a one-time scripted event the first time MapRB.maprb's object enters this trigger, if
 * triggerable is set.
 */
using UnityEngine;

public class TriggerThing : MonoBehaviour {
	
	public bool triggerable;
	public int id;
	public GameObject[] stuff;
	private bool trigged;
	
	// Use this for initialization
	void Start () {
		trigged = false;
	}
	
	void OnTriggerEnter2D (Collider2D Hit) {
		if (Hit.gameObject == MapRB.maprb.gameObject && !trigged && triggerable)
		{
			trigged = true;
			trig ();
		}
	}
	
	private void trig()
	{
		// Event 0 removes the first stuff object and calls go2 on Oak and Oakrad.
		if (id == 0)
		{
			Destroy(stuff[0]);
			(FindObjectOfType(typeof(Oak)) as Oak).go2();
			(FindObjectOfType(typeof(Oakrad)) as Oakrad).go2();
		}
	}
	
	void FixedUpdate () {
		
	}
}
