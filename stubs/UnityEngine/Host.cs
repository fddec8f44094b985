// Stand-in for the Unity player: Host (the stand-in's own, not Unity API) holds the level set-ups
// by name and runs one frame of 1/60 s with a given set of keys held. Application, Time and Input
// are the parts of Unity's API that the game reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public static readonly Dictionary<string, Action> setups = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static string pendingLevel;
		internal static int frameCount;

		internal class Invocation {
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		// One frame: Awake of new components, then Start, Update, Invokes, coroutines, LateUpdate;
		// at its end destroyed objects go and a requested level loads.
		public static void Frame (params KeyCode[] keys) {
			frameCount++;
			Input.Hold(keys);
			Time.deltaTime = 1f / 60f * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += 1f / 60f;

			for (bool more = true; more; ) {
				more = false;
				foreach (MonoBehaviour b in Running(b => !b.awoken)) {
					b.awoken = more = true;
					Call(b, "Awake");
				}
				foreach (MonoBehaviour b in Running(b => !b.started)) {
					b.started = more = true;
					if (Call(b, "Start") is IEnumerator routine)
						b.StartCoroutine(routine);
				}
			}
			foreach (MonoBehaviour b in Running(b => b.started))
				Call(b, "Update");
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToArray()) {
				invokes.Remove(i);
				if (i.target != null)
					Call(i.target, i.method);
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (c.Ready) {
					c.Step();
					if (c.done)
						coroutines.Remove(c);
				}
			}
			foreach (MonoBehaviour b in Running(b => b.started))
				Call(b, "LateUpdate");

			foreach (Object o in destroyQueue.ToArray())
				Remove(o);
			destroyQueue.Clear();
			if (pendingLevel != null) {
				foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToArray())
					Remove(o);
				Application.loadedLevelName = pendingLevel;
				pendingLevel = null;
				setups[Application.loadedLevelName]();
			}
		}

		// Clears every object, those kept across loads too, so that a new run starts empty.
		public static void Reset () {
			foreach (GameObject o in objects.ToArray())
				Remove(o);
			destroyQueue.Clear();
			invokes.Clear();
			pendingLevel = null;
			Time.timeScale = 1;
		}

		static IEnumerable<MonoBehaviour> Running (Func<MonoBehaviour, bool> which) {
			foreach (GameObject o in objects.ToArray())
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
					if (b.enabled && !b.destroyed && o.activeInHierarchy && which(b))
						yield return b;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static object Call (MonoBehaviour b, string name) {
			if (!methods.TryGetValue((b.GetType(), name), out MethodInfo method)) {
				for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(b.GetType(), name)] = method;
			}
			return method?.Invoke(b, null);
		}

		static void Remove (Object o) {
			if (o is GameObject go) {
				go.MarkDestroyed();
				go.transform.Attach(null);
				objects.RemoveAll(x => x.destroyed);
			} else if (o is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		// Loads at the end of the frame. As in Unity for a scene not in the build, a name with no
		// set-up logs an error and the level stays.
		public static void LoadLevel (string name) {
			if (Host.setups.ContainsKey(name))
				Host.pendingLevel = name;
			else
				Console.Error.WriteLine("Level '" + name + "' couldn't be loaded: it has no set-up.");
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float maximumDeltaTime { get { return 1f / 3f; } }
	}

	public enum KeyCode { Space, A, D, P, R, S, W, UpArrow, LeftArrow, RightArrow }

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

		internal static void Hold (KeyCode[] keys) {
			last = held;
			held = new HashSet<KeyCode>(keys);
		}

		public static bool GetKey (KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown (KeyCode key) { return held.Contains(key) && !last.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return !held.Contains(key) && last.Contains(key); }
		public static bool anyKeyDown { get { return held.Any(k => !last.Contains(k)); } }
	}
}
