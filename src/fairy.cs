/*
 * Moves an object along a fixed chain of legs and then loads another scene. A normal fairy runs
 * seven legs, each about 1.67 seconds, then loads scene 5. With notactuallyfairy set it instead
 * rises for 2.8 seconds and loads scene 12. The static fairy field holds the most recent instance
 * to run Awake.
 */
using UnityEngine;

public class Fairy : MonoBehaviour {

    Vector3 Target;
    Vector3 initialpos;
    float initialtime;

    /// <summary>
    /// Index of the current leg, 0 to 6; at 7 movement stops and the scene load is not repeated.
    /// </summary>
    int mode;

    public bool notactuallyfairy;

    float rottime;

    Sprite[] left;
    Sprite[] right;

    public static Fairy fairy;

    void Awake()
    {
        fairy = this;
    }

	// Use this for initialization
	void Start () {

        Target = transform.position + new Vector3(0, -10, 0);

        if (notactuallyfairy)
        {
            Target = transform.position + new Vector3(0, 5, 0);
        }

        initialpos = transform.position;

        initialtime = Time.time;
        rottime = Time.time;

        mode = 0;

	}
	
	void FixedUpdate () {
        if (!notactuallyfairy)
        {
            Quaternion target = Quaternion.Euler(0, 0, 10 * Mathf.Sin((Time.time - rottime) * 2));

            transform.rotation = target;
            if (mode < 7)
            {


               
                // Progress is elapsed time times 0.3 plus a sine sway on x. Each leg lasts 1/0.6
                // of a second, so it covers only about half of Target minus initialpos.
                transform.position = initialpos + (Target - initialpos) * (Time.time - initialtime) * 0.3f + new Vector3(Mathf.Sin(Time.time - initialtime), 0, 0);
                
            }

            // A leg ends when elapsed time times 0.6 reaches 1, about 1.67 seconds.
            if ((Time.time - initialtime) * 0.6f >= 1f)
            {
                if (mode == 0)
                {
                    mode++;
                    initialtime = Time.time;
                    // Legs one to three go the same way: 63 units toward (-20, -8), of which about
                    // 31.5 are covered.
                    Target = transform.position + (new Vector3(-20, -8, 0)).normalized * 63;
                    initialpos = transform.position;

                }

                else if (mode == 1)
                {
                    mode++;
                    initialtime = Time.time;
                    Target = transform.position + (new Vector3(-20, -8, 0)).normalized * 63;
                    initialpos = transform.position;

                }

                else if (mode == 2)
                {
                    mode++;
                    initialtime = Time.time;
                    Target = transform.position + (new Vector3(-20, -8, 0)).normalized * 63;
                    initialpos = transform.position;

                }

                else if (mode == 3)
                {
                    mode++;
                    initialtime = Time.time;
                    Target = transform.position + (new Vector3(0, -12, 0)).normalized * 60;
                    initialpos = transform.position;

                }

                else if (mode == 4)
                {
                    mode++;
                    initialtime = Time.time;
                    Target = transform.position + (new Vector3(5, 0, 0)).normalized * 50;
                    initialpos = transform.position;

                }

                else if (mode == 5)
                {
                    mode++;
                    initialtime = Time.time;
                    Target = transform.position + (new Vector3(-3.7f, 8, 0)).normalized * 5.4f;
                    initialpos = transform.position;

                }

                else if (mode == 6)
                {
                    // Incrementing mode stops both the movement and a repeated load on later
                    // steps.
                    Application.LoadLevel(5);
                    mode++;

                }


            }
        }

        else
        {
            // After 2.8 seconds the object has covered 2.8*0.3 = 0.84 of the 5-unit rise, plus the
            // x sway.
            transform.position = initialpos + (Target - initialpos) * (Time.time - initialtime) * 0.3f + new Vector3(Mathf.Sin(Time.time - initialtime), 0, 0);

            if (Time.time - initialtime > 2.8f)
            {
                Application.LoadLevel(12);
            }
        }
	}
}
