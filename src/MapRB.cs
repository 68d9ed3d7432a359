/*
 * Drives the map player from input and keeps a separate puppet following it, turned and tilted as
 * it walks. It also registers as the static maprb, spawns a Manager prefab when none exists, and
 * makes any Entrance it touches fade.
 */
using UnityEngine;

public class MapRB : MonoBehaviour 
{
	private float speedmod;
	private Vector3 effectiveposition;
	private float starttime;
	public GameObject puppet;
	private float puprot;
	public GameObject manager;
	
	public static MapRB maprb;
	
	void Awake()
	{
		maprb = this;
		puppet.transform.position = this.transform.position;
		if ((FindObjectOfType (typeof(Manager)) as Manager) == null)
			Instantiate (manager);			
	}
	
	void OnCollisionEnter2D(Collision2D Hit)
	{
		if (Hit.gameObject.GetComponent<Entrance>() != null)
			Hit.gameObject.GetComponent<Entrance>().Fade();
	}
	
	void OnTriggerEnter2D(Collider2D Hit)
	{
		if (Hit.gameObject.GetComponent<Entrance> () != null)
			Hit.gameObject.GetComponent<Entrance> ().Fade ();
	}
	
	// Use this for initialization
	void Start () 
	{
		speedmod = 4f;
		starttime = Time.time;
		puprot = 0f;
	}

	void FixedUpdate () 
	{
		float h = Input.GetAxis("Horizontal");
		float v = Input.GetAxis("Vertical");
		
		
		
		// Even with no input, bob gives a vertical speed of up to 0.4 after the ×4 scale. Above
		// half input it becomes a faster 0.7 bounce, and a sway is added that only tilts the
		// puppet.
		float bob = .1f * Mathf.Sin ((starttime - Time.time) * 2);
		float sway = 0f;
		if (new Vector2 (h, v).magnitude > 0.5f)
		{
			bob = .7f * Mathf.Sin ((starttime - Time.time) * 12);
			sway = .7f * Mathf.Cos ((starttime - Time.time) * 6);
		}		
		
		rigidbody2D.velocity = speedmod*new Vector2(h, v + bob);
		
		// puprot closes 10% of the gap per step, toward 180 when moving right and 0 when moving
		// left: 0 → 18 → 34.2.
		if (h > 0)
			puprot += (180 - puprot) * .1f;
		else if (h < 0)
			puprot += (0 - puprot) * .1f;
		
		Quaternion targetrot = Quaternion.Euler (0f, puprot, 8f*sway);
		
		puppet.transform.rotation = Quaternion.Slerp (puppet.transform.rotation, targetrot, .1f);
		
		puppet.transform.position = this.transform.position;
	}
}
