/*
 * Describes one announced attack: when it is due, its element, value and magic flag; Notify
 * overwrites all four.
 */
using UnityEngine;

public class AttackNotification : ScriptableObject {

	public float time;
	public int element;
	public float value;
	public bool magic;

	public AttackNotification() {
	}
	
	public void Notify(float Time, int Element, float Value, bool Magic) {
		time = Time;	
		element = Element;
		value = Value;
		magic = Magic;
	}
	
}
