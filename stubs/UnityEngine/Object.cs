// Stand-in for Unity's object model: the hierarchy, lifecycle messages by name, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static T Instantiate<T>(T original) where T : Object {
			var map = new Dictionary<Object, Object>();
			GameObject go = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = GameObject.Clone(go, map);
			copy.name += "(Clone)";
			copy.SetActive(go.active);
			return (T)map[original];
		}

		/// <summary>
		/// Unity destroys at the end of the frame; here OnDisable and OnDestroy run and the
		/// component leaves its object at once.
		/// </summary>
		public static void Destroy(Component c) {
			if (c is MonoBehaviour m) {
				m.Refresh(false);
				m.Send("OnDestroy");
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		internal Object MemberwiseCopy() => (Object)MemberwiseClone();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, live, started;
		class Routine { public string name; public IEnumerator body; public float until; public bool endOfFrame; }
		readonly List<Routine> routines = new List<Routine>();
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// A script's exception is printed and the frame goes on.
		internal void Send(string message) {
			MethodInfo m = GetType().GetMethod(message, Any, Type.EmptyTypes);
			if (m != null) Player.Guard(() => m.Invoke(this, null));
		}

		public void StartCoroutine(string methodName) =>
			Launch(methodName, (IEnumerator)GetType().GetMethod(methodName, Any).Invoke(this, null));

		public void StartCoroutine(IEnumerator routine) => Launch(null, routine);

		/// <summary>
		/// A coroutine starts here even on an inactive object, where Unity refuses it with an
		/// error.
		/// </summary>
		void Launch(string name, IEnumerator body) {
			var r = new Routine { name = name, body = body };
			routines.Add(r);
			Step(r);
		}

		public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);

		void Step(Routine r) {
			bool more = false;
			Player.Guard(() => more = r.body.MoveNext());
			if (!more) { routines.Remove(r); return; }
			r.endOfFrame = r.body.Current is WaitForEndOfFrame;
			r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal void RunRoutines(bool endOfFrame) {
			foreach (Routine r in routines.ToList())
				if (routines.Contains(r) && r.endOfFrame == endOfFrame && Time.time >= r.until) Step(r);
		}

		// Awake and OnEnable when the object becomes active in the hierarchy; OnDisable, with its
		// coroutines stopped, when it stops being so.
		internal void Refresh(bool on) {
			if (live == on) return;
			live = on;
			if (on && !awoken) { awoken = true; Send("Awake"); }
			if (!on) routines.Clear();
			if (live == on) Send(on ? "OnEnable" : "OnDisable");
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class GameObject : Object {
		internal static readonly List<Transform> roots = new List<Transform>();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public Transform transform { get; }

		public GameObject(string name = "New Game Object") {
			this.name = name;
			// Every object gets a RectTransform here, where Unity gives a plain Transform to
			// objects made this way.
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			roots.Add(transform);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			active = value;
			Refresh();
		}

		internal void Refresh() {
			components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Refresh(activeInHierarchy));
			transform.children.ToList().ForEach(c => c.gameObject.Refresh());
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			Refresh();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		internal IEnumerable<T> GetComponentsInChildren<T>(bool includeInactive) =>
			All(new[] { transform }).Where(x => includeInactive || x.Item1.activeInHierarchy).SelectMany(x => x.Item1.components.OfType<T>());

		// Every object under these, in hierarchy order, with its depth.
		internal static IEnumerable<(GameObject, int)> All(IEnumerable<Transform> level, int depth = 0) =>
			level.ToList().SelectMany(t => All(t.children, depth + 1).Prepend((t.gameObject, depth)));

		public static GameObject Find(string name) =>
			All(roots).Select(x => x.Item1).FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		// Copies a tree, inactive until Instantiate places it; a button gets its own onClick.
		internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map) {
			var copy = new GameObject(original.name) { active = false };
			map[original] = copy;
			Transform from = original.transform, to = copy.transform;
			foreach (Component c in original.components.Where(c => c != from)) {
				// Fields are copied as they stand, so a copied script's references to objects in
				// the tree still point at the originals; Unity points them at the copies.
				var cc = (Component)c.MemberwiseCopy();
				cc.gameObject = copy;
				if (cc is UI.Button b) b.onClick = new Events.UnityEvent();
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in from.children) {
				GameObject cc = Clone(child.gameObject, map);
				cc.transform.SetParent(to);
				cc.active = child.gameObject.active;
			}
			return copy;
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent { get; private set; }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent) {
			(parent?.children ?? GameObject.roots).Remove(this);
			parent = newParent;
			(newParent?.children ?? GameObject.roots).Add(this);
			// Local position, scale and rotation stay as they were, as with Unity's
			// SetParent(parent, false), rather than being changed to keep the world pose as the
			// one-argument form does.
			gameObject.Refresh();
		}

		public void Rotate(float x, float y, float z) => rotation *= Quaternion.Euler(x, y, z);
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}
}
