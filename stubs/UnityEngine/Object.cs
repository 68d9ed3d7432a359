// A stand-in of the Unity engine (not Unity): objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int made;
		/// <summary>Creation order, which is also the order scripts are called in.</summary>
		internal readonly int id = ++made;
		string objectName = "";
		/// <summary>Set once Destroy has taken effect: from then on the object equals null.</summary>
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name; }

		public static Object Instantiate (Object original) { return Scene.Clone (original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Scene.Clone (original, position, rotation); }
		public static void Destroy (Object obj) { Scene.Destroy (obj); }
		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.kept = true;
		}
		public static Object FindObjectOfType (Type type)
		{
			foreach (Object o in Scene.Find (type)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType (Type type)
		{
			var found = new List<Object> (Scene.Find (type));
			var array = Array.CreateInstance (type, found.Count);
			for (int i = 0; i < found.Count; i++) array.SetValue (found [i], i);
			return (Object[])array;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject { return (T)Activator.CreateInstance (typeof(T), true); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		/// <summary>Kept across scene loads (DontDestroyOnLoad).</summary>
		internal bool kept;
		/// <summary>The root of a prefab: an asset, outside every scene.</summary>
		internal bool prefab;
		public int layer;
		public string tag = "Untagged";

		public GameObject (string name)
		{
			this.name = name;
			Attach (new Transform ());
			Scene.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components [0]; } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D> (); } }

		/// <summary>In a loaded scene: not destroyed and not part of a prefab.</summary>
		internal bool live { get { return !destroyed && !transform.Root.gameObject.prefab; } }

		/// <summary>
		/// T must be a Component in this stub, unlike Unity, where an interface type can also be
		/// asked for.
		/// </summary>
		public T GetComponent<T> () where T : Component
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return null;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance (type, true);
			Attach (c);
			if (c is TextMesh && GetComponent<MeshRenderer> () == null) Attach (new MeshRenderer ());
			Scene.Added (c);
			return c;
		}

		internal void Attach (Component c)
		{
			c.owner = this;
			components.Add (c);
		}

		public void SendMessage (string methodName, object value) { Scene.SendMessage (this, methodName, new[] { value }, true); }
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Renderer renderer { get { return owner.GetComponent<Renderer> (); } }
		public AudioSource audio { get { return owner.GetComponent<AudioSource> (); } }
		public Collider2D collider2D { get { return owner.GetComponent<Collider2D> (); } }
		public Rigidbody2D rigidbody2D { get { return owner.GetComponent<Rigidbody2D> (); } }
		public T GetComponent<T> () where T : Component { return owner.GetComponent<T> (); }
		public void SendMessage (string methodName) { Scene.SendMessage (owner, methodName, new object[0], true); }
		public void SendMessage (string methodName, object value) { owner.SendMessage (methodName, value); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		/// <summary>
		/// Setting enabled only flips the flag in this stub; Unity also calls OnEnable or OnDisable
		/// when the value changes.
		/// </summary>
		public bool enabled { get { return on; } set { on = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Scene.StartCoroutine (this, routine); }
		public void StopAllCoroutines () { Scene.StopCoroutines (this); }
		public static void print (object message) { Debug.Log (message); }
	}

	public enum Space { World, Self }

	public sealed class Transform : Component, IEnumerable
	{
		/// <summary>
		/// localPosition and localRotation are internal fields in this stub, so game code cannot
		/// use them as it can Unity's public properties; only position, rotation and localScale are
		/// open to it.
		/// </summary>
		internal Vector3 localPosition = Vector3.zero;
		internal Quaternion localRotation = Quaternion.identity;
		internal Vector3 scale = new Vector3 (1f, 1f, 1f);
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		internal Transform Root { get { return parentTransform == null ? this : parentTransform.Root; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (parentTransform != null) parentTransform.children.Add (this);
				position = p;
				rotation = r;
				Vector3 ps = parentTransform == null ? new Vector3 (1f, 1f, 1f) : parentTransform.lossyScale;
				scale = new Vector3 (s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 lossyScale { get { return parentTransform == null ? scale : Vector3.Scale (parentTransform.lossyScale, scale); } }
		public Vector3 forward { get { return rotation * new Vector3 (0f, 0f, 1f); } }

		public Vector3 TransformPoint (float x, float y, float z) { return TransformPoint (new Vector3 (x, y, z)); }
		internal Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale (scale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint (local);
		}
		internal Vector3 InverseTransformPoint (Vector3 world)
		{
			Vector3 local = (parentTransform == null ? world : parentTransform.InverseTransformPoint (world)) - localPosition;
			local = Quaternion.Inverse (localRotation) * local;
			return new Vector3 (local.x / scale.x, local.y / scale.y, local.z / scale.z);
		}

		public void Rotate (Vector3 eulerAngles) { Rotate (eulerAngles.x, eulerAngles.y, eulerAngles.z, Space.Self); }
		public void Rotate (float x, float y, float z) { Rotate (x, y, z, Space.Self); }
		public void Rotate (float x, float y, float z, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler (x, y, z);
			else rotation = Quaternion.Euler (x, y, z) * rotation;
		}

		public IEnumerator GetEnumerator () { return new List<Transform> (children).GetEnumerator (); }
	}
}
