/*
 * Fades a rotating barrier mesh in and out and copies its state to the parent's Character.barrier
 * flag. On and Off only set flags, and FixedUpdate steps the alpha by 2/255 per step until it is
 * near full or empty. A plain shield turns itself off after 30 s and a mega one after 60 s.
 */
using UnityEngine;

public class Shield : MonoBehaviour 
{	
	private bool action;
	private bool Mega;
	private bool on;
	
	private float timeon;
	
	public void On(bool mega)
	{
		transform.parent.GetComponent<Character>().barrier = true;
		timeon = Time.time;
		action = true;
		on = true;
		Mega = mega;
	}
	public void Off()
	{
		transform.parent.GetComponent<Character>().barrier = false;
		action = true;
		on = false;
	}
	
	void Start()
	{
		renderer.material.color -= new Color32(0, 0, 0, 255);
		action = false;
	}
	
	void FixedUpdate()
	{
		transform.Rotate(0, 1, 0, Space.World);
		if(action)
		{
			if(on)
			{
				if(transform.renderer.material.color.a < 0.95f)
				{
					transform.renderer.material.color += new Color32(0, 0, 0, 2);
				}
			}
			else
			{
				if(transform.renderer.material.color.a > 0.01f)
				{
					transform.renderer.material.color -= new Color32(0, 0, 0, 2);	
				}
				else
				{
					action = false;
				}
			}
				
		}
		
		if(on)
		{
			if(Mega)
			{
				if(Time.time - timeon > 60f)
				{
					Off();
				}
			}
			else
			{
				if(Time.time - timeon > 30f)
				{
					Off();
				}
			}
		}
	}
}
