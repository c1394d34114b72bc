// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): the members the game's scripts call, run by Host as Unity would.
// Transforms add up positions and angles along their parents; a parent's turn does not move its
// children, and Translate moves along the world axes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		internal virtual bool Dead => destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Dead;
		/// <summary>
		/// Unity's Equals treats a destroyed object as equal to null, just as == does, but here it
		/// compares references only, so a destroyed object's Equals(null) is false.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original) => Host.Clone(original);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Host.Clone(original);
			copy.transform.position = position;
			copy.transform.eulerAngles = rotation.eulerAngles;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object =>
			(T)(Object)Host.live.FirstOrDefault(c => c is T && !c.Dead && c.gameObject.activeInHierarchy);

		// Only whole objects are destroyed by the game: at the end of the frame, with OnDestroy.
		public static void Destroy(Object obj) => Host.Destroy(obj as GameObject ?? ((Component)obj).gameObject);

		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = (target as GameObject ?? ((Component)target).gameObject).transform;
			while (t.parent != null)
				t = t.parent;
			t.gameObject.keep = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset, keep, self = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			asset = Host.buildingAsset;
			transform = AddComponent<Transform>();
		}

		public bool activeSelf => self;
		public bool active => self;
		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (self == value)
				return;
			bool was = activeInHierarchy;
			self = value;
			if (!was && activeInHierarchy)
				Host.Activated(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (c is MonoBehaviour && !asset && !Host.loading && activeInHierarchy)
				Host.Wake(c as MonoBehaviour);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (!asset)
				Host.live.Add(c);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() =>
			Tree(transform).Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

		internal static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.children.SelectMany(Tree));

		public bool CompareTag(string t) => tag == t;
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		internal override bool Dead => destroyed || gameObject.destroyed;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public bool CompareTag(string t) => gameObject.tag == t;
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				bool was = on;
				on = value;
				if (!was && value && this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy)
					Host.Send(m, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
	}

	public class Coroutine
	{
	}

	public class Transform : Component
	{
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localEuler;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get => up == null ? localPosition : up.position + localPosition;
			set => localPosition = up == null ? value : value - up.position;
		}

		public Vector3 eulerAngles
		{
			get => Wrap(up == null ? localEuler : up.eulerAngles + localEuler);
			set => localEuler = Wrap(up == null ? value : value - up.eulerAngles);
		}

		// Setting the parent keeps the world position and angles.
		public Transform parent
		{
			get => up;
			set
			{
				Vector3 p = position, e = eulerAngles;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = p;
				eulerAngles = e;
			}
		}

		/// <summary>
		/// Only direct children are matched by exact name; Unity's Find also follows paths such as
		/// "a/b", which always give null here.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

		/// <summary>
		/// The angles are added to the local Euler angles axis by axis, whereas Unity turns the
		/// object about its own axes, so the two agree only when a single axis turns.
		/// </summary>
		public void Rotate(float x, float y, float z) => localEuler = Wrap(localEuler + new Vector3(x, y, z));

		public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);

		static Vector3 Wrap(Vector3 v) => new Vector3(Mathf.Repeat(v.x, 360), Mathf.Repeat(v.y, 360), Mathf.Repeat(v.z, 360));

		internal void CopyFrom(Transform src, Transform parent)
		{
			up = parent;
			up?.children.Add(this);
			localPosition = src.localPosition;
			localEuler = src.localEuler;
			localScale = src.localScale;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
