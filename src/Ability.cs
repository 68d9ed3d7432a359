/*
 * Stores an attack value, element, multi-hit and heal flags and a click count, set only through
 * its constructor.
 */
using UnityEngine;

public class Ability : MonoBehaviour {
	
	float preattackval;
	bool Multihit;
	bool Heal;
	int Clicks;
	int Element;
	// Use this for initialization
	public Ability (float attackval, int element, bool multihit, bool heal, int clicks) {
		preattackval = attackval;
		Element = element;
		Heal = heal;
		Multihit = multihit;
		Clicks = clicks;
	}

}
