/*
 * On start, shows four lines of boss dialogue in the text mesh three seconds apart, then activates
 * the Ghost component on the same object.
 */
using UnityEngine;
using System.Collections;

public class BossFairy : MonoBehaviour {
	
	public TextMesh text;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(dialogue());
	}
	
	IEnumerator dialogue() {
		text.text = "Welcome Rude Bear.";
		yield return new WaitForSeconds(3);
		text.text = "You shouldn't have come here.";
		yield return new WaitForSeconds(3);
		text.text = "This place is very unstable.";
		yield return new WaitForSeconds(3);
		text.text = "Let's end this.";
		yield return new WaitForSeconds(3);
		// Runs about twelve seconds after Start, once the last line has been shown for three
		// seconds.
		GetComponent<Ghost>().ForceActivate();
	}

	void FixedUpdate() {
	
	}

}
