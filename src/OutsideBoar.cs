/*
 * Shows the first text for two seconds each time the map player bumps this boar, and removes the
 * boar once Oakswitch is non-zero.
 */
using UnityEngine;
using System.Collections;

public class OutsideBoar : MonoBehaviour 
{
	public TextMesh[] texts;
	// Use this for initialization
	void Start () 
	{
		if (PlayerPrefs.GetInt ("Oakswitch") != 0)
		{
			Destroy (gameObject);
		}
			
	}
	
	void OnCollisionEnter2D(Collision2D Hit)
	{
		if (Hit.gameObject == MapRB.maprb.gameObject)
		{
			StartCoroutine (showtextforsec(0));
		}
	}
	
	System.Collections.IEnumerator showtextforsec(int id)
	{
		texts[id].renderer.enabled = true;
		yield return new WaitForSeconds (2f);
		texts[id].renderer.enabled = false;		
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
