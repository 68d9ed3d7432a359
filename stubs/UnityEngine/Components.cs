// A stand-in of the Unity engine (not Unity): renderers, text, sound, cameras and 2D physics, kept as values.
// Nothing is drawn or played: text changes and music are written out, the rest is there for the host to show.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A named asset of the host's (blank placeholder art).</summary>
	public class Sprite : Object
	{
		public Sprite (string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2 (1f, 1f);
		public Material (string name) { this.name = name; }
		public Material (Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		/// <summary>The material the host gives; shared by every clone until one asks for its own.</summary>
		public Material sharedMaterial;
		internal bool own;

		/// <summary>As in Unity, the first read gives this renderer a copy of its own.</summary>
		public Material material
		{
			get
			{
				if (!own && sharedMaterial != null) sharedMaterial = new Material (sharedMaterial);
				own = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; own = true; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	/// <summary>Text a builder gives is there from the start; a change in play is written out.</summary>
	public class TextMesh : Component
	{
		string shown = "";
		public Color color = Color.white;
		public string text
		{
			get { return shown; }
			set
			{
				if (value == shown) return;
				shown = value;
				if (!Scene.Building) Engine.Out.WriteLine ("[text] " + name + ": " + value);
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play ()
		{
			if (clip != null) Engine.Out.WriteLine ("[audio] " + clip.name);
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	/// <summary>Orthographic only: screen pixels map through its position and orthographicSize.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Scene.Find (typeof(Camera)))
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3 (p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3 ((position.x - p.x) / UnitsPerPixel + Screen.width / 2f, (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal virtual Vector2 HalfSize { get { return new Vector2 (0f, 0f); } }

		internal bool Overlaps (Collider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			Vector2 ha = HalfSize, hb = other.HalfSize;
			return Math.Abs (a.x - b.x) < ha.x + hb.x && Math.Abs (a.y - b.y) < ha.y + hb.y;
		}

		/// <summary>Where the segment from origin along dir first meets the box, as a fraction of dir; -1 if never.</summary>
		internal float Enter (Vector2 origin, Vector2 dir)
		{
			Vector3 c = transform.position;
			Vector2 h = HalfSize;
			float t0 = 0f, t1 = 1f;
			float[] o = { origin.x, origin.y }, d = { dir.x, dir.y }, lo = { c.x - h.x, c.y - h.y }, hi = { c.x + h.x, c.y + h.y };
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs (d [i]) < 1E-09f)
				{
					if (o [i] < lo [i] || o [i] > hi [i]) return -1f;
					continue;
				}
				float a = (lo [i] - o [i]) / d [i], b = (hi [i] - o [i]) / d [i];
				t0 = Math.Max (t0, Math.Min (a, b));
				t1 = Math.Min (t1, Math.Max (a, b));
			}
			return t0 <= t1 ? t0 : -1f;
		}
	}

	/// <summary>An axis-aligned box of size, scaled by the transform.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1f, 1f);
		internal override Vector2 HalfSize
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2 (Math.Abs (size.x * s.x) / 2f, Math.Abs (size.y * s.y) / 2f);
			}
		}
	}

	public class Collision2D
	{
		readonly GameObject other;
		internal Collision2D (GameObject other) { this.other = other; }
		public GameObject gameObject { get { return other; } }
	}

	public struct RaycastHit2D
	{
		internal Collider2D hit;
		public Collider2D collider { get { return hit; } }
	}

	public static class Physics2D
	{
		/// <summary>Every layer but Ignore Raycast (2).</summary>
		const int DefaultRaycastLayers = ~(1 << 2);

		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance)
		{
			return Raycast (origin, direction, distance, DefaultRaycastLayers);
		}

		/// <summary>The nearest enabled collider on a layer of the mask that the segment meets; a zero direction tests the point.</summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 reach = direction.magnitude > 0f ? direction * (distance / direction.magnitude) : new Vector2 (0f, 0f);
			Collider2D best = null;
			float bestT = float.MaxValue;
			foreach (Collider2D c in Scene.Find (typeof(Collider2D)))
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = c.Enter (origin, reach);
				if (t >= 0f && t < bestT)
				{
					best = c;
					bestT = t;
				}
			}
			return new RaycastHit2D { hit = best };
		}
	}
}
