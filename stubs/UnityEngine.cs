// Stand-in for the Unity engine, which is not on this machine and is not rebuilt: only the members
// that the scripts call, behaving as Unity does where they rely on it. Engine.Run plays Unity's
// frame loop (Awake, Start, FixedUpdate, Update, coroutines, LateUpdate) for the scene's host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool Destroyed;

		// A destroyed Object compares equal to null, as in Unity.
		static bool Gone (Object o) { return o is null || o.Destroyed; }
		public static bool operator == (Object a, Object b) { return Gone (a) && Gone (b) || ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static Object Instantiate (Object original)
		{
			GameObject From = (GameObject)original;
			GameObject Copy = new GameObject (From.name + "(Clone)") { tag = From.tag };
			Copy.Components.Clear ();
			foreach (Component C in From.Components) {
				Component N = (Component)C.MemberwiseClone ();
				N.gameObject = Copy;
				Copy.Components.Add (N);
			}
			Copy.transform = Copy.GetComponent<Transform> ();
			return Copy;
		}

		public static void Destroy (Object obj)
		{
			GameObject G = (GameObject)obj;
			G.SetActive (false);
			G.Destroyed = true;
			G.Components.ForEach (C => C.Destroyed = true);
			GameObject.Scene.Remove (G);
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> Scene = new List<GameObject> ();
		internal readonly List<Component> Components = new List<Component> ();
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Scene.Add (this);
		}

		// Deactivating an object ends the coroutines of its scripts.
		public void SetActive (bool value)
		{
			activeSelf = value;
			if (!value)
				Engine.StopAll (this);
		}

		public T GetComponent<T> () where T : class { return Components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component, new ()
		{
			T C = new T { gameObject = this };
			Components.Add (C);
			return C;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) { return Scene.Where (G => G.activeSelf && G.tag == tag).ToArray (); }

		// Calls the method of that name, public or private, on each of this object's scripts.
		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour M in Components.OfType<MonoBehaviour> ().ToArray ())
				M.Call (methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine (IEnumerator routine) { Engine.Start (this, routine); }
		public void StopCoroutine (IEnumerator routine) { Engine.Stop (routine); }

		internal void Call (string Method, object Value = null)
		{
			MethodInfo M = GetType ().GetMethod (Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (M != null)
				M.Invoke (this, BindingFlags.DoNotWrapExceptions, null, M.GetParameters ().Length == 0 ? null : new[] { Value }, null);
		}
	}

	// Unity's frame loop: each frame is 0.02 s.
	public static class Engine
	{
		class Routine { public MonoBehaviour Owner; public IEnumerator Body; public float WakeAt; }
		static readonly List<Routine> Routines = new List<Routine> ();
		static readonly HashSet<MonoBehaviour> Awoken = new HashSet<MonoBehaviour> (), Started = new HashSet<MonoBehaviour> ();

		// A new start of the host: an empty scene, time 0 and no saved PlayerPrefs.
		public static void Reset ()
		{
			GameObject.Scene.Clear ();
			Routines.Clear ();
			Awoken.Clear ();
			Started.Clear ();
			Time.Frame = 0;
			PlayerPrefs.Ints.Clear ();
		}

		public static void Run (int Frames)
		{
			for (int f = 0; f < Frames; f++) {
				Time.Frame++;
				Each (true, M => { if (Awoken.Add (M)) M.Call ("Awake"); });
				Each (false, M => { if (Started.Add (M)) M.Call ("Start"); });
				Each (false, M => M.Call ("FixedUpdate"));
				Each (false, M => M.Call ("Update"));
				foreach (Routine R in Routines.ToArray ())
					if (Routines.Contains (R) && Time.time + 0.0001f >= R.WakeAt)
						Step (R);
				Each (false, M => M.Call ("LateUpdate"));
			}
		}

		// Awake goes to every script of an active object; the rest only to enabled scripts.
		static void Each (bool Disabled, Action<MonoBehaviour> Act)
		{
			foreach (GameObject G in GameObject.Scene.ToArray ())
				foreach (MonoBehaviour M in G.Components.OfType<MonoBehaviour> ().ToArray ())
					if (G.activeSelf && !G.Destroyed && (Disabled || M.enabled))
						Act (M);
		}

		// A coroutine runs at once to its first yield, then on the next frame or once its wait has passed.
		internal static void Start (MonoBehaviour Owner, IEnumerator Body)
		{
			Routine R = new Routine { Owner = Owner, Body = Body };
			Routines.Add (R);
			Step (R);
		}

		static void Step (Routine R)
		{
			if (!R.Body.MoveNext ())
				Routines.Remove (R);
			else
				R.WakeAt = Time.time + (R.Body.Current is WaitForSeconds W ? W.Seconds : Time.deltaTime);
		}

		internal static void Stop (IEnumerator Body) { Routines.RemoveAll (R => R.Body == Body); }
		internal static void StopAll (GameObject G) { Routines.RemoveAll (R => ReferenceEquals (R.Owner.gameObject, G)); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		Vector3 Angles;

		// There are no parents, so local equals world.
		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Vector3 eulerAngles { get { return Angles; } set { Angles = new Vector3 (Wrap (value.x), Wrap (value.y), Wrap (value.z)); } }
		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }
		public Vector3 forward { get { return Turn (Vector3.forward); } }

		public void Translate (Vector3 translation) { position = position + Turn (translation); }
		public void Rotate (float xAngle, float yAngle, float zAngle) { eulerAngles = Angles + new Vector3 (xAngle, yAngle, zAngle); }

		static float Wrap (float a)
		{
			a %= 360;
			return a < 0 ? a + 360 : a;
		}

		// From the object's own axes to the world's: about X (pitch), then about Y (heading).
		Vector3 Turn (Vector3 v)
		{
			double X = Angles.x * Math.PI / 180, Y = Angles.y * Math.PI / 180;
			double y = v.y * Math.Cos (X) - v.z * Math.Sin (X), z = v.y * Math.Sin (X) + v.z * Math.Cos (X);
			return new Vector3 ((float)(v.x * Math.Cos (Y) + z * Math.Sin (Y)), (float)y, (float)(z * Math.Cos (Y) - v.x * Math.Sin (Y)));
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public Vector3 normalized { get { float M = Distance (this, new Vector3 ()); return M > 1e-5f ? this * (1 / M) : new Vector3 (); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static float Distance (Vector3 a, Vector3 b) { return (float)Math.Sqrt (Dot (a - b, a - b)); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public static class Random
	{
		static readonly System.Random R = new System.Random ();
		// The integer max is left out, the float max may be reached.
		public static int Range (int min, int max) { return R.Next (min, max); }
		public static float Range (float min, float max) { return min + (float)R.NextDouble () * (max - min); }
	}

	public static class Time
	{
		internal static int Frame;
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return Frame * 0.02f; } }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Application
	{
		public static void OpenURL (string url) { Console.WriteLine ("OpenURL " + url); }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> Ints = new Dictionary<string, int> ();
		public static void SetInt (string key, int value) { Ints [key] = value; }
		public static int GetInt (string key, int defaultValue = 0) { return Ints.TryGetValue (key, out int V) ? V : defaultValue; }
		public static bool HasKey (string key) { return Ints.ContainsKey (key); }
		public static void DeleteKey (string key) { Ints.Remove (key); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object> ();

		// The scene's host registers a prefab under its path; a prefab is not part of the scene.
		public static void Add (string path, GameObject prefab)
		{
			GameObject.Scene.Remove (prefab);
			Prefabs [path] = prefab;
		}

		public static Object Load (string path, Type systemTypeInstance) { return Prefabs.TryGetValue (path, out Object O) ? O : null; }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		public void AddForce (Vector3 force) { velocity = velocity + force * 0.02f; }
	}

	public class Collider : Component { }

	public class Collision
	{
		public Collision (GameObject gameObject) { this.gameObject = gameObject; }
		public GameObject gameObject { get; }
	}

	// A plain pinhole camera at its position, looking along +z, with a 60 degree vertical field of view.
	public class Camera : Behaviour
	{
		public static Camera main { get { return GameObject.FindGameObjectsWithTag ("MainCamera").Select (G => G.GetComponent<Camera> ()).FirstOrDefault (); } }

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 P = position - transform.position;
			float F = Screen.height / 2 / (float)Math.Tan (Math.PI / 6);
			return new Vector3 (Screen.width / 2 + P.x * F / P.z, Screen.height / 2 + P.y * F / P.z, P.z);
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot (AudioClip clip) { Console.WriteLine ("Sound " + clip.name); }
	}

	public class WaitForSeconds
	{
		internal float Seconds;
		public WaitForSeconds (float seconds) { Seconds = seconds; }
	}

	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }

	// Only bool parameters: the ones that have been set.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> Bools = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) { Bools [name] = value; }
		public bool GetBool (string name) { return Bools.TryGetValue (name, out bool V) && V; }
		public AnimatorControllerParameter[] parameters { get { return Bools.Keys.Select (N => new AnimatorControllerParameter { name = N, type = AnimatorControllerParameterType.Bool }).ToArray (); } }
	}

	public class AnimatorControllerParameter
	{
		public string name;
		public AnimatorControllerParameterType type;
	}

	public enum AnimatorControllerParameterType { Bool = 4 }
}
