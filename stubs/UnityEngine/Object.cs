// Stand-in for Unity's object model (Object, GameObject, Component, MonoBehaviour, Transform,
// coroutines): only the members the game calls. Unity itself is not rebuilt; Host runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public string name { get; set; }

		// Like Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return this == other as Object; }
		public override int GetHashCode () { return base.GetHashCode(); }

		// Clones a GameObject with its children and components; references inside the copied tree
		// point at the copies. The clone is active.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<object, object>();
			// Only a GameObject may be passed, and the copy keeps the original's name and gets its
			// root made active, unlike Unity, which also accepts a component, appends "(Clone)" to
			// the name and keeps the original's active state.
			GameObject copy = ((GameObject)original).Clone(null, map);
			foreach (object c in map.Values) {
				for (Type t = c.GetType(); t != typeof(Component) && c is MonoBehaviour; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(c);
						if (value != null && map.TryGetValue(value, out object mapped))
							f.SetValue(c, mapped);
					}
				}
			}
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Destroys at the end of the frame.
		public static void Destroy (Object obj) {
			Host.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad (Object target) {
			(target as GameObject ?? ((Component)target).gameObject).keptOnLoad = true;
		}

		public static T[] FindObjectsOfType<T> () where T : Component {
			return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		bool active = true;

		/// <summary>
		/// The default name here is "GameObject", unlike Unity, whose parameterless constructor
		/// names the object "New Game Object".
		/// </summary>
		public GameObject (string name = "GameObject") {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive (bool value) { active = value; }

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T> () where T : Component {
			// Inactive children are searched too in this stub, unlike Unity, whose default
			// GetComponentInChildren skips inactive GameObjects.
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		internal GameObject Clone (Transform parent, Dictionary<object, object> map) {
			var copy = new GameObject(name) { active = active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			copy.transform.Attach(parent);
			foreach (Component c in components.Skip(1)) {
				Component cc = c.Copy();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Clone(copy.transform, map);
			return copy;
		}

		internal void MarkDestroyed () {
			destroyed = true;
			foreach (Component c in components)
				c.destroyed = true;
			foreach (Transform child in transform.children)
				child.gameObject.MarkDestroyed();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Copy () {
			var copy = (Component)MemberwiseClone();
			if (copy is MonoBehaviour mb)
				mb.awoken = mb.started = false;
			return copy;
		}
	}

	// Position is the parent's position plus localPosition: no rotated or scaled parents occur here.
	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Quaternion rotation {
			get { return new Quaternion { eulerAngles = localEulerAngles }; }
			set { localEulerAngles = value.eulerAngles; }
		}
		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		// Keeps the world position, as Unity does.
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 world = position;
				Attach(value);
				position = world;
			}
		}

		internal void Attach (Transform newParent) {
			if (_parent != null)
				_parent.children.Remove(this);
			_parent = newParent;
			if (newParent != null)
				newParent.children.Add(this);
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		public bool enabled = true;

		public Coroutine StartCoroutine (IEnumerator routine) {
			var coroutine = new Coroutine { owner = this, routine = routine };
			coroutine.Step();
			if (!coroutine.done)
				Host.coroutines.Add(coroutine);
			return coroutine;
		}

		public void Invoke (string methodName, float time) {
			Host.invokes.Add(new Host.Invocation { target = this, method = methodName, due = Time.time + time });
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// Runs at once to its first yield; `yield return 0` or null waits a frame, WaitForSeconds waits
	// scaled time, a Coroutine waits until that one ends.
	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		int resumeFrame;
		float resumeTime;
		Coroutine waitingFor;

		internal bool Ready {
			get { return Host.frameCount >= resumeFrame && Time.time >= resumeTime && (waitingFor == null || waitingFor.done); }
		}

		internal void Step () {
			if (!routine.MoveNext()) {
				done = true;
				return;
			}
			resumeFrame = Host.frameCount + 1;
			resumeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			waitingFor = routine.Current as Coroutine;
		}
	}
}
