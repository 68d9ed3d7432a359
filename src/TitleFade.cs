/*
 * Runs the title screen as a state machine stepped by sequence. The title fades in, a white flash
 * hides the swap to the menu, and the player picks an option with the vertical axis, Fire1 or the
 * mouse. A new game fades in a naming panel. FixedUpdate runs the fades in fixed alpha steps,
 * while Update handles mouse picking and, in sequence 7, per-frame name input. A finished name
 * calls Manager.GameWipe and fades out before scene 2 loads; continuing loads the level name
 * stored in PlayerPrefs.
 */
using UnityEngine;

public class TitleFade : MonoBehaviour
{
	public GameObject black;
	public GameObject whitetitle;
	public GameObject white;
	public GameObject[] options;
	public GameObject cursor;
	public GameObject[] newgame;
	/// <summary>
	/// Direction of the last accepted menu move (1 up, -1 down, 0 none), used to pick a long first
	/// delay or a short held-repeat delay.
	/// </summary>
	private int lastdirection;
	private float starttime;
	private int sequence;
	private int option;
	/// <summary>
	/// Steps since the last menu move; a new move is taken only once it passes 10.
	/// </summary>
	private int wait;
	private const int MaxNameLength = 9;
	public TextMesh Name;
	private string namesofar;
	private System.Text.StringBuilder typedname;
	
	void Start ()
	{
		if (Manager.manager)
		{
			Destroy (Manager.manager.gameObject);
		}
		// Both overlays start fully transparent so sequences 0 and 1 can fade them in.
		whitetitle.GetComponent<SpriteRenderer>().color = new Color32(255,255,255,0);
		white.GetComponent<SpriteRenderer>().color = new Color32(255,255,255,0);
		sequence = 0;
		starttime = Time.time;
		option = 1;
		wait = 10;
		cursor.transform.position = new Vector3(cursor.transform.position.x,options[1].transform.position.y+0.25f,cursor.transform.position.z);
		lastdirection = 0;
		foreach (GameObject obj in newgame)
		{
			// newgame mixes sprites and black text meshes, so each kind gets its own transparent
			// base color.
			if (obj.GetComponent<SpriteRenderer>())
			{
				obj.GetComponent<SpriteRenderer>().color = new Color32(255,255,255,0);
			}
			else
			{
				obj.GetComponent<TextMesh>().color = new Color32(0,0,0,0);
			}
		}
	}
	
	
	void FixedUpdate ()
	{
		if (sequence == 0)
		{
			// At 3/255 alpha per step the title passes 0.96 after about 82 steps and is then
			// snapped to full white.
			whitetitle.GetComponent<SpriteRenderer>().color += new Color32(0,0,0,3);
			if (whitetitle.GetComponent<SpriteRenderer>().color.a > 0.96f)
			{
				whitetitle.GetComponent<SpriteRenderer>().color = Color.white;
				sequence = 1;
			}
		}
		else if (sequence == 1)
		{
			// At 20/255 per step the flash passes 0.9 after 12 steps (about 0.94), and the
			// background and title are hidden behind it.
			white.GetComponent<SpriteRenderer>().color += new Color32(0,0,0,20);
			if (white.GetComponent<SpriteRenderer>().color.a > 0.9f)
			{
				black.GetComponent<SpriteRenderer>().enabled = false;
				whitetitle.GetComponent<SpriteRenderer>().enabled = false;
				white.GetComponent<SpriteRenderer>().color = Color.white;
				sequence = 2;
			}
		}
		else if (sequence == 2)
		{
			white.GetComponent<SpriteRenderer>().color -= new Color32(0,0,0,20);
			if (white.GetComponent<SpriteRenderer>().color.a < 0.1f)
			{
				white.GetComponent<SpriteRenderer>().enabled = false;
				sequence = 3;
			}
		}
		else if (sequence == 3)
		{
			wait++;
			float axis = Input.GetAxis("Vertical"); 
			// Example: pressing up from rest moves at once and sets wait to -10, so the next move
			// comes 21 steps later; if still held, later moves set wait to 0 and come every 11
			// steps.
			if (wait > 10)
			{
				if (axis > 0.1f)
				{
					wait = (lastdirection == 1) ? 0 : -10;
					option--;
					if (option < 0)
					{
						option = options.Length-1;
					}
					lastdirection = 1;
				}
				else if (axis < -0.1f)
				{
					wait = (lastdirection == -1) ? 0 : -10;
					option++;
					if (option >= options.Length)
					{
						option = 0;
					}
					lastdirection = -1;
				}
				
				cursor.transform.position = new Vector3(cursor.transform.position.x,options[option].transform.position.y+0.25f,cursor.transform.position.z);
			}
			else if (Mathf.Abs(axis) < 0.1f)
			{
				lastdirection = 0;
				wait = 10;
			}
			
			if (Input.GetAxis("Fire1") > 0)
			{
				// Option 1, or option 0 when no HasSave flag is stored, starts the new-game fade;
				// any other choice loads the SavedLevel scene.
				if (option == 1 || (option == 0 && PlayerPrefs.GetInt("HasSave",0) == 0))
				{
					sequence = 4;
					white.GetComponent<SpriteRenderer>().enabled = true;
				}
				else
				{
					Application.LoadLevel(PlayerPrefs.GetString("SavedLevel"));
				}
			}
		}
		else if (sequence == 4)
		{
			white.GetComponent<SpriteRenderer>().color += new Color32(0,0,0,20);
			if (white.GetComponent<SpriteRenderer>().color.a > 0.9f)
			{
				// Once white covers the screen it is sent behind other sprites and the menu
				// options are removed.
				white.GetComponent<SpriteRenderer>().sortingOrder = -1;
				foreach (GameObject obj in options)
				{
					Destroy(obj);
				}
				white.GetComponent<SpriteRenderer>().color = Color.white;
				sequence = 5;
			}
		}
		else if (sequence == 5)
		{
			float alpha = 0;
			foreach (GameObject obj in newgame)
			{
				if (obj.GetComponent<SpriteRenderer>())
				{
					obj.GetComponent<SpriteRenderer>().color += new Color32(0,0,0,20);
					alpha = obj.GetComponent<SpriteRenderer>().color.a;
				}
				else
				{
					obj.GetComponent<TextMesh>().color += new Color32(0,0,0,20);
				}
			}
			// Uses the alpha of the last sprite in newgame; text meshes get the same steps, so
			// they finish together.
			if (alpha > 0.9f)
			{
				foreach (GameObject obj in newgame)
				{
					if (obj.GetComponent<SpriteRenderer>())
					{
						obj.GetComponent<SpriteRenderer>().color = Color.white;
					}
					else
					{
						obj.GetComponent<TextMesh>().color = Color.black;
					}
				}
				sequence = 6;
			}
		}
		else if (sequence == 6)
		{
			typedname = new System.Text.StringBuilder();
			sequence = 7;
		}
		else if (sequence == 8)
		{
			print(Time.time);
			float alpha = 0;
			foreach (GameObject obj in newgame)
			{
				if (obj.GetComponent<SpriteRenderer>())
				{
					obj.GetComponent<SpriteRenderer>().color -= new Color32(0,0,0,20);
					alpha = obj.GetComponent<SpriteRenderer>().color.a;
				}
				else
				{
					obj.GetComponent<TextMesh>().color -= new Color32(0,0,0,20);
				}
			}
			if (alpha < 0.1f)
			{
				foreach (GameObject obj in newgame)
				{
					if (obj.GetComponent<SpriteRenderer>())
					{
						obj.GetComponent<SpriteRenderer>().color = new Color32(255,255,255,0);
					}
					else
					{
						obj.GetComponent<TextMesh>().color = new Color32(0,0,0,0);
					}
					
					Application.LoadLevel(2);
				}
				sequence = 9;
			}
		}
		else if (sequence == 9)
		{
			white.GetComponent<SpriteRenderer>().color -= new Color32(20,20,20,0);
			if (white.GetComponent<SpriteRenderer>().color.a < 0.1f)
			{
			}
		}
	}
	
	void Update ()
	{
		// Casts from the mouse's world point, moved 1 unit toward the camera, along the camera's
		// forward axis for 100 units.
		RaycastHit2D buttonclick = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition)+new Vector3(0,0,-1), Camera.main.transform.forward, 100.0f);
		if (buttonclick.collider != null && sequence == 3)
		{
			// Collider names must be integer strings equal to the option index, or int.Parse
			// throws.
			option = int.Parse(buttonclick.collider.name);
			cursor.transform.position = new Vector3(cursor.transform.position.x,options[option].transform.position.y+0.25f,cursor.transform.position.z);
			if (Input.GetMouseButtonDown(0))
			{
				if (option == 1 || (option == 0 && PlayerPrefs.GetInt("HasSave",0) == 0))
				{
					sequence = 4;
					white.GetComponent<SpriteRenderer>().enabled = true;
				}
				else
				{
					Application.LoadLevel(PlayerPrefs.GetString("SavedLevel"));
				}
			}
		}
		// Name entry runs in Update because inputString and GetKeyDown hold for one frame and can
		// be missed in FixedUpdate.
		if (sequence == 7)
		{
			Text ();
		}
	}
	
	private void AllowNameEntry()
	{
		typedname = new System.Text.StringBuilder();
	}

	
	private void Text()
	{
		// Name's length is both the cap and the index into the fixed name string, which has
		// MaxNameLength characters.
		if (Name.text.Length < MaxNameLength)
		{
			bool appended = false;
			string str = Input.inputString;
			for (int x = 0; x < str.Length; x++)
			{
				char c = str[x];
				// At most one character is taken per frame, however many keys were typed.
				if (appended == false)
				{
					if (char.IsLetterOrDigit(c))
					{
						// A letter or digit adds the next character of the fixed name rather than
						// the key pressed, so after three keys the name shows its first three
						// characters.
						typedname.Append("Rude\u00A0Bear"[Name.text.Length]);
						appended = true;
					}
				}
			}
			if (appended == false)
			{
				if (Input.GetKeyDown(KeyCode.Space))
				{
					typedname.Append("Rude Bear"[Name.text.Length]);
				}
				else if (Input.GetKeyDown(KeyCode.Return))
				{
					typedname.Append("Rude Bear"[Name.text.Length]);
				}
			}
			Name.text = typedname.ToString();
		}
		else if (Input.GetKeyDown(KeyCode.Return) || Input.GetAxis("Fire1") > 0)
		{
			// A full name plus Return or Fire1 wipes game state and starts the fade-out.
			Manager.GameWipe();
			sequence = 8;
		}
	}
}
