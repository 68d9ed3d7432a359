/*
 * At start, if the saved Ghost3 flag is 1, disables this object's 2D collider and shows its
 * sprite.
 */
using UnityEngine;

public class CertainManAreOnABridgeTing : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt("Ghost3",0) == 1) {
			print ("wut");
			collider2D.enabled = false;
			GetComponent<SpriteRenderer>().enabled = true;
		}
	}
}
