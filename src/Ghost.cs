/*
 * One-time battle trigger: touching the MapRB.maprb object runs ForceActivate, which sets optional
 * music and background, saves the Ghost+no flag and starts the battle. Start removes the object
 * once that flag is 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ghost : MonoBehaviour {
	public List<int> Monsters;
	public AudioClip clip;
	public Material background;
	public int teammates;
	
	public int forcedlevel;
	
	public int no;
	
	void Start () {
		if (PlayerPrefs.GetInt ("Ghost"+no,0)==1)
		Destroy (gameObject);
	}
	
	public void ForceActivate () {
		if (clip!=null) {
			Manager.manager.audio.clip=clip;
		}
		if (background!=null) {
			Manager.manager.mat=background;
		}
		Manager.manager.audio.Play ();
		List<int> teammateslist=new List<int>();
		// Indices run from 0 up to teammates-1, capped at three: teammates 2 gives [0,1], and 5
		// gives [0,1,2].
		if (teammates>0)
		teammateslist.Add (0);
		if (teammates>1)
		teammateslist.Add (1);
		if (teammates>2)
		teammateslist.Add (2);
		if (forcedlevel!=0) {
			Manager.manager.ForceLevel (forcedlevel);
		}
		PlayerPrefs.SetInt ("Ghost"+no,1);
		Manager.manager.StartBattle (Monsters,teammateslist);
	}
	
	void OnCollisionEnter2D (Collision2D Hit) {
		if (Hit.gameObject==MapRB.maprb.gameObject) {
			ForceActivate ();
		}
	}
}
