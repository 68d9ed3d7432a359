using UnityEngine;

/// <summary>
/// One selectable entry in the battle menu, and clickable is turned on once it starts.
/// </summary>
public class BattleOption : MonoBehaviour {

	public int charpos;
	public int id;	//what type of option is it (attack, special, item, fairy, etc)
	public bool clickable;
	public int target; //1 for self, 2 for enemies, 3 for friendlys, 4 for all

	// Use this for initialization
	void Start () {
		clickable = true;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
