/*
 * On the MapRB.maprb object's first trigger entry, Go removes its MapRB control and Rigidbody2D
 * and parents it and its puppet here. The platform then rises 0.1 per fixed step while the fade
 * sprite's alpha climbs.
 */
using UnityEngine;

public class FloatingPlatform : MonoBehaviour {
	public GameObject fade;
	
	bool triggered;
	
	void Start () {
		triggered=false;
	}
	
	void Go () {
		GameObject newparent=MapRB.maprb.gameObject;
		newparent.GetComponent<MapRB>().enabled=false;
		Destroy (newparent.rigidbody2D);
		newparent.transform.parent=transform;
		GameObject puppet=MapRB.maprb.puppet;
		puppet.transform.parent=transform;
	}
	
	void OnTriggerEnter2D(Collider2D Hit) {
		if (!triggered && Hit.gameObject==MapRB.maprb.gameObject) {
			triggered=true;
			Go ();
		}
	}
	
	void FixedUpdate () {
		if (triggered) {
			transform.position+=new Vector3(0,0.1f,0);
			// Color32 alpha 2 adds 2/255 per step; from zero, alpha passes 0.9 after 115 steps,
			// which loads level 13.
			fade.GetComponent<SpriteRenderer>().color+=new Color32 (0,0,0,2);
			if (fade.GetComponent<SpriteRenderer>().color.a>0.9f) {
				Application.LoadLevel (13);
			}
		}
	}
}
