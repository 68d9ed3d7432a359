/*
 * Floats an object in place, bobbing up to 0.7 units about its start height and rocking up to 10
 * degrees about z at half that rate.
 */
using UnityEngine;

public class IslandHover : MonoBehaviour
{
    Vector3 startpos;
    float initialtime;
    void Start()
    {
        startpos = transform.position;
        initialtime = Time.time;
    }
    void FixedUpdate()
    {

        transform.position = startpos + new Vector3(0, 0.7f * Mathf.Sin((Time.time - initialtime) * 1.4f), 0);
        transform.rotation = Quaternion.Euler(0, 0, 10f * Mathf.Sin((Time.time - initialtime) * 0.7f));
    }

}
