/*
 * Records this entrance's door and level on the shared Manager, then loads that scene by its build
 * index.
 */
using UnityEngine;

public class Entrance : MonoBehaviour {

    public int level;
    public int door;

    public void Fade()
    {
        Manager.manager.storedid = door;
        Manager.manager.loadedlevel = level;
        Application.LoadLevel(level);
        
    }

    // Use this for initialization
    void Start()
    {
       
    }

    void FixedUpdate()
    {
   
    }
}
