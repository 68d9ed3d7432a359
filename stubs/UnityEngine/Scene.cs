// A stand-in of the Unity engine (not Unity): the live scene, the frame loop, scripts' messages, coroutines,
// Destroy at the end of the frame, scene loads, and 2D physics with enter events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal const double Step = 0.02;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly Dictionary<int, KeyValuePair<string, Action>> builders = new Dictionary<int, KeyValuePair<string, Action>> ();
		internal static int level = -1;
		internal static long frame;
		/// <summary>Behaviours made while a scene is built or a hierarchy cloned: they wake together once it is whole.</summary>
		static List<MonoBehaviour> batch;
		internal static bool Building { get { return batch != null; } }
		static readonly List<Object> doomed = new List<Object> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static Dictionary<long, Collider2D[]> touching = new Dictionary<long, Collider2D[]> ();
		static int? loadIndex;
		static string loadName;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		internal static void Clear ()
		{
			foreach (GameObject go in objects) Kill (go);
			objects.Clear ();
			builders.Clear ();
			doomed.Clear ();
			coroutines.Clear ();
			touching.Clear ();
			batch = null;
			loadIndex = null;
			loadName = null;
			level = -1;
			frame = 0;
		}

		internal static IEnumerable<Object> Find (Type type)
		{
			foreach (GameObject go in objects.ToArray ())
			{
				if (!go.live) continue;
				foreach (Component c in go.components.ToArray ())
					if (!c.destroyed && type.IsInstanceOfType (c)) yield return c;
			}
		}

		static List<MonoBehaviour> Behaviours ()
		{
			var list = new List<MonoBehaviour> ();
			foreach (Object o in Find (typeof(MonoBehaviour))) list.Add ((MonoBehaviour)o);
			return list;
		}

		// ---- messages ----

		static MethodInfo Method (Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue (key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters ().Length <= 1) { found = m; break; }
			methods [key] = found;
			return found;
		}

		/// <summary>Calls the named method if the behaviour has it, with or without the one argument; a script's exception is written out.</summary>
		static bool Call (MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = Method (mb.GetType (), name);
			if (m == null) return false;
			try
			{
				m.Invoke (mb, m.GetParameters ().Length == 0 ? null : new[] { args.Length > 0 ? args [0] : null });
			}
			catch (TargetInvocationException e)
			{
				Engine.Errors.WriteLine (e.InnerException);
			}
			catch (ArgumentException e)
			{
				Engine.Errors.WriteLine (e);
			}
			return true;
		}

		internal static void SendMessage (GameObject go, string name, object[] args, bool requireReceiver)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour mb && !c.destroyed) received |= Call (mb, name, args);
			if (!received && requireReceiver) Engine.Errors.WriteLine ("SendMessage " + name + " has no receiver!");
		}

		// ---- lifecycle ----

		internal static void Added (Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			if (batch != null) batch.Add (mb);
			else if (c.gameObject.live) Awake (mb);
		}

		static void Awake (MonoBehaviour mb)
		{
			mb.awoken = true;
			Call (mb, "Awake", new object[0]);
		}

		static void WakeBatch (List<MonoBehaviour> made, List<MonoBehaviour> outer)
		{
			batch = outer;
			if (outer != null) outer.AddRange (made);
			else foreach (MonoBehaviour mb in made) if (mb.gameObject.live && !mb.destroyed) Awake (mb);
		}

		static void RunStarts ()
		{
			foreach (MonoBehaviour mb in Behaviours ())
			{
				if (!mb.awoken || mb.started || !mb.enabled) continue;
				mb.started = true;
				Call (mb, "Start", new object[0]);
			}
		}

		/// <summary>
		/// Every frame advances time by exactly Step times timeScale, 0.02 seconds at scale 1,
		/// whereas Unity's frame time follows the real clock.
		/// </summary>
		internal static void Frame ()
		{
			frame++;
			Time.frameTime += Step * Time.timeScale;
			RunStarts ();
			while (Time.fixedTime + Step <= Time.frameTime + 1E-07)
			{
				Time.fixedTime += Step;
				Time.inFixedStep = true;
				foreach (MonoBehaviour mb in Behaviours ())
					if (mb.started && mb.enabled && !mb.destroyed) Call (mb, "FixedUpdate", new object[0]);
				Physics ();
				Time.inFixedStep = false;
			}
			RunStarts ();
			foreach (MonoBehaviour mb in Behaviours ())
				if (mb.started && mb.enabled && !mb.destroyed) Call (mb, "Update", new object[0]);
			RunCoroutines ();
			Input.keys.Clear ();
			Input.buttons.Clear ();
			Input.typed = "";
			EndOfFrame ();
		}

		// ---- Destroy ----

		internal static void Destroy (Object obj)
		{
			if (obj && !doomed.Contains (obj)) doomed.Add (obj);
		}

		static void EndOfFrame ()
		{
			while (doomed.Count > 0)
			{
				Object o = doomed [0];
				doomed.RemoveAt (0);
				// A Transform passed to Destroy falls to the last branch in this stub and is only
				// marked destroyed, staying on its object; Unity refuses that call and logs an
				// error.
				if (o is GameObject go) DestroyNow (go);
				else if (o is Component c && !(c is Transform) && c.owner != null)
				{
					c.destroyed = true;
					c.owner.components.Remove (c);
				}
				else o.destroyed = true;
			}
			if (loadIndex != null || loadName != null)
			{
				int index = loadIndex ?? -1;
				string name = loadName;
				loadIndex = null;
				loadName = null;
				Load (index, name);
			}
		}

		static void DestroyNow (GameObject go)
		{
			if (go.destroyed) return;
			Transform t = go.transform;
			if (t.parentTransform != null) t.parentTransform.children.Remove (t);
			Kill (go);
			objects.RemoveAll (o => o.destroyed);
		}

		static void Kill (GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray ()) Kill (child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			List<MonoBehaviour> outer = batch;
			batch = new List<MonoBehaviour> ();
			GameObject copy = CopyTree (source.transform, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields (from, (Component)pair.Value, map);
			if (position != null) copy.transform.position = position.Value;
			if (rotation != null) copy.transform.rotation = rotation.Value;
			WakeBatch (batch, outer);
			return map [original];
		}

		static GameObject CopyTree (Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject (source.gameObject.name);
			go.layer = source.gameObject.layer;
			go.tag = source.gameObject.tag;
			Transform t = go.transform;
			t.localPosition = source.localPosition;
			t.localRotation = source.localRotation;
			t.scale = source.scale;
			t.parentTransform = parent;
			if (parent != null) parent.children.Add (t);
			map [source.gameObject] = go;
			map [source] = t;
			foreach (Component c in source.gameObject.components)
			{
				if (c is Transform || c.destroyed) continue;
				var made = (Component)Activator.CreateInstance (c.GetType (), true);
				go.Attach (made);
				map [c] = made;
				Added (made);
			}
			foreach (Transform child in source.children) CopyTree (child, t, map);
			return go;
		}

		/// <summary>Engine parts copy whole; a script copies its public fields, as Unity serializes them, re-pointed into the clone.</summary>
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			// A script copies only public fields in this stub; Unity also copies private fields
			// marked SerializeField and skips public fields of types it cannot serialize, such as
			// Dictionary.
			bool engine = from.GetType ().Assembly == typeof(Scene).Assembly;
			for (Type t = from.GetType (); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | (engine ? BindingFlags.NonPublic : 0);
				foreach (FieldInfo f in t.GetFields (flags))
					if (!f.IsInitOnly) f.SetValue (to, Remap (f.GetValue (from), map));
			}
			if (to is Renderer r) r.own = false;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue (o, out Object mapped) ? mapped : o;
			if (value is Array a)
			{
				var copy = (Array)a.Clone ();
				for (int i = 0; i < copy.Length; i++) copy.SetValue (Remap (copy.GetValue (i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType ().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list) copy.Add (Remap (item, map));
				return copy;
			}
			return value;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add (co);
			Advance (co);
			return co;
		}

		internal static void StopCoroutines (MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines) if (co.owner == (object)owner) co.done = true;
		}

		static void Advance (Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext ()) { co.done = true; return; }
			}
			catch (Exception e)
			{
				Engine.Errors.WriteLine (e);
				co.done = true;
				return;
			}
			object current = co.routine.Current;
			co.resumeFrame = frame;
			// Any yielded value other than WaitForSeconds resumes on the next frame in this stub;
			// in Unity, yielding a started Coroutine waits until that coroutine has finished.
			co.resumeAt = current is WaitForSeconds w ? Time.time + w.seconds : double.MinValue;
		}

		/// <summary>After Update: each coroutine whose wait is over (scaled time, or the next frame) goes on.</summary>
		static void RunCoroutines ()
		{
			foreach (Coroutine co in coroutines.ToArray ())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.live) { co.done = true; continue; }
				bool ready = frame > co.resumeFrame && Time.frameTime + 1E-06 >= co.resumeAt;
				if (ready) Advance (co);
			}
			coroutines.RemoveAll (co => co.done);
		}

		// ---- scene loads ----

		internal static void RequestLoad (int index, string name)
		{
			loadIndex = name == null ? index : (int?)null;
			loadName = name;
		}

		internal static void Load (int index, string name)
		{
			if (name != null)
			{
				foreach (var b in builders) if (b.Value.Key == name) index = b.Key;
				if (index < 0)
				{
					Engine.Errors.WriteLine ("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
					return;
				}
			}
			KeyValuePair<string, Action> builder;
			bool known = builders.TryGetValue (index, out builder);
			Engine.Out.WriteLine ("[scene] " + index + " " + (known ? builder.Key : ""));
			foreach (GameObject go in objects.ToArray ())
				if (go.live && go.transform.parentTransform == null && !go.kept) DestroyNow (go);
			var survivors = Behaviours ();
			level = index;
			List<MonoBehaviour> outer = batch;
			batch = new List<MonoBehaviour> ();
			if (known) builder.Value ();
			WakeBatch (batch, outer);
			foreach (MonoBehaviour mb in survivors)
				if (!mb.destroyed && mb.gameObject.live) Call (mb, "OnLevelWasLoaded", new object[] { index });
		}

		// ---- 2D physics ----

		static long Key (Collider2D a, Collider2D b)
		{
			return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
		}

		/// <summary>
		/// Moves every body by its velocity; a body whose move would start to overlap a solid collider stays where it was.
		/// A pair that starts to touch (either a trigger, or a blocked move) sends its enter message to both objects.
		/// </summary>
		static void Physics ()
		{
			// Unlike Unity, a blocked body here neither slides nor is pushed apart; it keeps its
			// old position for the step. Only enter messages are sent, never stay or exit.
			var colliders = new List<Collider2D> ();
			foreach (Object o in Find (typeof(Collider2D)))
				if (((Collider2D)o).enabled) colliders.Add ((Collider2D)o);
			var now = new Dictionary<long, Collider2D[]> ();
			foreach (Object o in Find (typeof(Rigidbody2D)))
			{
				var rb = (Rigidbody2D)o;
				Transform t = rb.transform;
				Vector3 from = t.position, to = from + (Vector3)(rb.velocity * (float)Step);
				bool blocked = false;
				foreach (Collider2D mine in colliders)
				{
					if (mine.gameObject != rb.gameObject || mine.isTrigger) continue;
					foreach (Collider2D other in colliders)
					{
						if (other.gameObject == rb.gameObject || other.isTrigger) continue;
						t.position = to;
						bool after = mine.Overlaps (other);
						t.position = from;
						if (after && !mine.Overlaps (other))
						{
							blocked = true;
							now [Key (mine, other)] = new[] { mine, other };
						}
					}
				}
				if (!blocked) t.position = to;
			}
			foreach (Collider2D a in colliders)
			{
				if (a.gameObject.GetComponent<Rigidbody2D> () == null) continue;
				foreach (Collider2D b in colliders)
					if (b.gameObject != a.gameObject && a.Overlaps (b)) now [Key (a, b)] = new[] { a, b };
			}
			Dictionary<long, Collider2D[]> before = touching;
			touching = now;
			foreach (var pair in now)
			{
				if (before.ContainsKey (pair.Key)) continue;
				Collider2D a = pair.Value [0], b = pair.Value [1];
				if (a.isTrigger || b.isTrigger)
				{
					SendMessage (a.gameObject, "OnTriggerEnter2D", new object[] { b }, false);
					SendMessage (b.gameObject, "OnTriggerEnter2D", new object[] { a }, false);
				}
				else
				{
					SendMessage (a.gameObject, "OnCollisionEnter2D", new object[] { new Collision2D (b.gameObject) }, false);
					SendMessage (b.gameObject, "OnCollisionEnter2D", new object[] { new Collision2D (a.gameObject) }, false);
				}
			}
		}
	}
}
