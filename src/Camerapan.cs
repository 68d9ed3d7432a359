/*
 * Each physics step, eases the camera toward the fairy, or toward the map player when no fairy
 * exists, and eases the orthographic zoom toward orthsize. Panning starts whenever the remaining
 * offset is noticeable and stops once it has stayed tiny for a while.
 */
using UnityEngine;

public class Camerapan : MonoBehaviour {
	
	private GameObject RB;
	public bool pan;
	private float timer;
	public GameObject Target;
	public float orthsize;
	public float mapz;
	float speed;
	public float mod;
	public bool fairycutscene;
	float desiredsize;
	Transform targetz;
	public int lockedon;
	int target;
	bool directionswitch;
	
	// Use this for initialization
	void Start () {
		orthsize = 6f;
		mapz = -20f;
		pan = false;
		mod = 1;
		fairycutscene = false;
		desiredsize = 20;
		if (MapRB.maprb != null) {
			RB = MapRB.maprb.gameObject;
		}
		lockedon = 0;
		target = 0;
		directionswitch = false;
		
		if (RB != null) transform.position = RB.transform.TransformPoint(0,0,mapz);
		if (Fairy.fairy)
			targetz = Fairy.fairy.transform;
		else
			targetz = RB.transform;
		speed = 10f;		
		transform.position = new Vector3(targetz.position.x, targetz.position.y, transform.position.z);
	}
		
	void FixedUpdate () {
		// With mod 1 and speed 10 the factor is 0.05*1*10 = 0.5, so a target 4 units away moves
		// the camera 2 units this step.
		Vector3 direction= (targetz.position - transform.position) * .05f*mod*speed;
		Camera.main.orthographicSize += (orthsize - Camera.main.orthographicSize) * .1f;
		if (Mathf.Abs(direction.x) > 0.005f || Mathf.Abs(direction.y) > 0.005f) pan=true;
		if (pan) {
			transform.position += new Vector3(direction.x, direction.y, 0);
			// pan turns off only after more than twenty consecutive small steps; any larger step
			// resets the count.
			if (Mathf.Abs(direction.x) < 0.01f && Mathf.Abs(direction.y) < 0.01f) {
				timer++;
				if (timer>20)
					pan = false;
			}
			else timer = 0;
		}
	}
}
