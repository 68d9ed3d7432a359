/*
 * On scene start, places MapRB.maprb here when this id matches the manager's storedid and
 * loadedlevel is not -1.
 */
using UnityEngine;

public class warppoint : MonoBehaviour {

	public int id;
	public AudioClip music;
	// Use this for initialization
	void Start () {
		if (Manager.manager)
		{
			if (Manager.manager.storedid == id && Manager.manager.loadedlevel != -1)
			{
				MapRB.maprb.transform.position = new Vector3(transform.position.x,transform.position.y,MapRB.maprb.transform.position.z);
			}
			// Comparing clips first keeps a track that is already playing from restarting.
			if (music != null && Manager.manager.GetComponent<AudioSource>().clip != music)
			{
				Manager.manager.GetComponent<AudioSource>().clip = music;
				Manager.manager.GetComponent<AudioSource>().Play();
			}
		}
	}

	void FixedUpdate () {
		
	}
}
