using UnityEngine;

/// <summary>
/// Has no behaviour yet, as both Start and Update are empty.
/// </summary>
public class Blackfade : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
