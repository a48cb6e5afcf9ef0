// Stand-in for the engine's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }
		internal bool destroyed;
		internal virtual bool Dead => destroyed;
		public static implicit operator bool(Object o) => o is not null && !o.Dead;
		public static bool operator ==(Object a, Object b) => a is null || a.Dead ? b is null || b.Dead : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;
		internal Object Copy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original) => Host.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone(original, position, rotation);
		public static void Destroy(Object o) => Host.toDestroy.Add(o);
		public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, keep, prefab;
		public Transform transform;

		/// <summary>
		/// The default name here is "GameObject"; Unity's parameterless constructor names the
		/// object "New Game Object".
		/// </summary>
		public GameObject(string name = "GameObject") { this.name = name; AddComponent<Transform>(); Host.objects.Add(this); }
		public bool activeInHierarchy => activeSelf && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active => activeInHierarchy;
		/// <summary>
		/// Deactivation calls no OnDisable, which Unity would call on each enabled behaviour.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) Host.Activate(this);
		}
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			if (c is Transform t)
			{
				transform?.ReplaceWith(t);
				components.Remove(transform);
				transform = t;
				components.Insert(0, t);
				return c;
			}
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) Host.Wake(b);
			return c;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Inactive children, and the object itself when inactive, are searched too, whereas
		/// Unity's default skips components on inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public void SendMessage(string method, object arg = null) => Host.Send(this, method, arg);

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		/// <summary>
		/// An undefined tag gives null (or an empty array below) here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool Dead => destroyed || gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Camera camera => GetComponent<Camera>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public void SendMessage(string method, object arg = null) => Host.Send(gameObject, method, arg);
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Vector3 localEuler;
		public Vector3 localScale = Vector3.one;

		internal static Vector3 Wrap(Vector3 e) => new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
		static float Wrap(float a) { a %= 360; if (a < 0) a += 360; return a >= 359.9999f ? 0 : a; }
		internal void ReplaceWith(Transform t)
		{
			t.localPosition = localPosition; t.localEuler = localEuler; t.localScale = localScale; t.parentT = parentT; t.children = children;
			if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
			foreach (Transform c in children) c.parentT = t;
		}

		public Transform parent
		{
			get => parentT;
			set
			{
				Vector3 p = position, e = eulerAngles;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p;
				eulerAngles = e;
			}
		}
		public Vector3 localEulerAngles { get => localEuler; set => localEuler = Wrap(value); }
		public Vector3 eulerAngles
		{
			// World angles are the parent's and own angles added per axis, which can differ from
			// Unity, where parent and local rotations are multiplied as quaternions.
			get => parentT == null ? localEuler : Wrap(parentT.eulerAngles + localEuler);
			set => localEuler = Wrap(parentT == null ? value : value - parentT.eulerAngles);
		}
		public Quaternion rotation => Quaternion.Euler(eulerAngles);
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(p, lossyScale);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = rotation.inverse * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}
		public void Rotate(Vector3 eulers) => localEulerAngles = localEuler + eulers;
	}

	public class RectTransform : Transform { }

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: switching it calls no OnEnable or OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void Invoke(string method, float time) => Host.invokes.Add((this, method, Time.time + time));
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine);
		public void StopAllCoroutines() => Host.StopRoutines(this);
		public static void print(object message) => Debug.Log(message);
	}
}
