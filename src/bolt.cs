/*
 * Plays the sprite sequence one frame every three physics steps, then destroys itself. With cuts
 * set it replays up to three more times, turned 90 degrees each time.
 */
using UnityEngine;


public class Bolt : MonoBehaviour {

    public Sprite[] sprites;
    SpriteRenderer rend;

    int current;
    int count;

    public bool cuts;
    int cut;

	// Use this for initialization
	void Start () {
        rend = GetComponent<SpriteRenderer>();
        rend.sprite = sprites[0];
        current = 0;
        count = 0;
        cut = 0;
	}
	
	void FixedUpdate () {
        // For example, 4 sprites with cuts set give 4 full plays before the object is removed.
        if (current < sprites.Length - 1)
        {
            count++;
            if (count >= 3)
            {
                count = 0;
                current++;
                rend.sprite = sprites[current];
            }
        }

        else if (cuts && cut < 3)
        {
            cut++;
            count = 0;
            current = 0;
            rend.sprite = sprites[current];
            transform.Rotate(new Vector3(0, 0, 90));
        }

        else
        {
           Destroy(gameObject);
        }
	}
}
