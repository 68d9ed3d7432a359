/*
 * Static helpers for game-feel effects. Sleep freezes play by setting Time.timeScale to 0 and
 * saving the old scale, and Update, which needs an instance in the scene, counts the given frames
 * down before restoring that scale. Screenshake pushes the main camera away from a point and rolls
 * it, but only within 20 units.
 */
using UnityEngine;
using System.Collections;

public class Vlambeer : MonoBehaviour 
{
	private static bool asleep;
	private static int frames;
	private static Vlambeer vlambeer;
	
	private static float timescaletemp;
	
	public static void Sleep(int Frames)
	{
		// A second call while asleep neither extends the freeze nor overwrites the saved scale.
		if(!asleep)
		{
			asleep = true;
			timescaletemp = Time.timeScale;
			frames = Frames;
			Time.timeScale = 0f;
		}
	}
	
	static IEnumerator GoSleep(float s)
	{
		asleep = true;
		timescaletemp = Time.timeScale;
		Time.timeScale = 0f;
		yield return new WaitForSeconds(s);
		Time.timeScale = timescaletemp;
		asleep = false;
	}
	
	public static void Screenshake(Vector3 position, float magnitude)
	{
		Vector2 direction = (position - Camera.main.transform.position).normalized;
		
		if((position - Camera.main.transform.position).magnitude < 20f)
		{
			Camera.main.transform.position -= (Vector3)direction*magnitude;
			Camera.main.transform.Rotate(0f, 0f, (direction.x>0?1:-1)*magnitude*3);
		}
	}
	
	void Start()
	{
		vlambeer = this;
	}
	
	void Update()
	{
		if(asleep)
		{
			frames--;
			if(frames <= 0)
			{
				asleep = false;
				Time.timeScale = timescaletemp;
			}
		}
	}
	
}
