using UnityEngine;

/// <summary>
/// The scenes, built in code as the host's part: only the objects the scripts look up or bind, with blank placeholder art.
/// 0 title · 1 Battle · 2 village · 3 crypt · 4 islands · 6 fairy · 7 not a fairy · 8 lair (the scripts also load 5, 12, 13 and 14, which are empty).
/// </summary>
public static partial class Scenes
{
	public static void Register ()
	{
		Engine.AddScene (0, "Title", Title);
		AddMapScenes ();
		AddBattleScene ();
	}

	public static GameObject Make (string name, float x, float y, Transform parent = null)
	{
		var go = new GameObject (name);
		go.transform.position = new Vector3 (x, y, 0f);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	/// <summary>A blank placeholder sprite named for the art it stands for.</summary>
	public static SpriteRenderer Sprite (GameObject go, string art)
	{
		var r = go.AddComponent<SpriteRenderer> ();
		r.sprite = new Sprite (art);
		return r;
	}

	public static BoxCollider2D Box (GameObject go, float width, float height, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		box.isTrigger = trigger;
		return box;
	}

	public static TextMesh Text (string name, float x, float y, bool shown, Transform parent = null)
	{
		TextMesh text = Make (name, x, y, parent).AddComponent<TextMesh> ();
		text.renderer.enabled = shown;
		return text;
	}

	public static Camera MainCamera (float x, float y, float size)
	{
		GameObject go = Make ("Main Camera", x, y);
		go.transform.position = new Vector3 (x, y, -10f);
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera> ();
		cam.orthographicSize = size;
		return cam;
	}

	/// <summary>Scene 0: the title fade, the menu (colliders named by option index) and the name entry.</summary>
	static void Title ()
	{
		MainCamera (0f, 0f, 5f);
		TitleFade title = Make ("Title", 0f, 0f).AddComponent<TitleFade> ();
		title.black = Make ("black", 0f, 0f);
		Sprite (title.black, "black").color = Color.black;
		title.whitetitle = Make ("whitetitle", 0f, 1.5f);
		Sprite (title.whitetitle, "whitetitle");
		title.white = Make ("white", 0f, 0f);
		Sprite (title.white, "white");
		title.options = new GameObject[2];
		string[] label = { "Continue", "New game" };
		for (int i = 0; i < 2; i++)
		{
			title.options [i] = Make (i.ToString (), 0f, -1f - 1.2f * i);
			Sprite (title.options [i], label [i]);
			Box (title.options [i], 3f, 1f);
		}
		title.cursor = Make ("cursor", -2f, 0f);
		Sprite (title.cursor, "cursor");
		GameObject entry = Make ("NameEntry", 0f, 0f);
		Sprite (entry, "name entry");
		title.Name = Text ("Name", 0f, 0f, true);
		title.newgame = new[] { entry, title.Name.gameObject };
	}
}
