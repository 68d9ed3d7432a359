/*
 * Spins its object each physics step unless lolno is true, and destroys the object nine seconds
 * after Start.
 */
using UnityEngine;

public class Bacteria : MonoBehaviour {
	float starttime;
	public bool lolno;
	// Use this for initialization
	void Start () {
		starttime = Time.time;
		print ("DETERMINING START TIME AS " + starttime);
	}
	
	void FixedUpdate () {
		if (lolno != true) {
			this.transform.Rotate (0.1f, -0.04f, 4*Mathf.Sin((Time.time-starttime)/3));
		}
		if (Time.time-starttime > 9f) {
			Destroy (this.gameObject);
		}
	}
}
