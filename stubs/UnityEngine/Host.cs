// Not engine API: the small host that the example and the tests drive. It registers scene builders,
// loads a scene, takes the next frame's touches and keys, steps frames (the player loop) and keeps
// what OnGUI drew and what the game printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class Routine { public MonoBehaviour owner; public IEnumerator body; public float wakeAt; public int frame; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static HashSet<Object> toDestroy = new HashSet<Object>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static SortedDictionary<int, Touch> fingers = new SortedDictionary<int, Touch>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool loading;
		static int frame;
		static float fixedTime;
		internal static string pendingLevel;

		/// <summary>What OnGUI drew in the last frame, one text per Box or Button.</summary>
		public static List<string> Gui = new List<string>();
		/// <summary>Every line the game printed (logs, prints, sounds), with its game time.</summary>
		public static List<string> Output = new List<string>();
		public static bool Echo = true;
		public static bool QuitRequested;

		public static void Register(string scene, Action build) => scenes[scene] = build;
		/// <summary>The active objects, and an object's components, for the host's own listings.</summary>
		public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy).ToList();
		public static IEnumerable<Component> Components(GameObject o) => o.components.ToList();
		public static void Prefab(GameObject template) { template.prefab = true; }

		public static void Down(int finger, float x, float y) => fingers[finger] = new Touch { fingerId = finger, position = new Vector2(x, y), phase = TouchPhase.Began };
		public static void Move(int finger, float x, float y)
		{
			Touch t = fingers[finger];
			Vector2 p = new Vector2(x, y);
			t.deltaPosition = p - t.position;
			t.position = p;
			// Touch deltaTime is fixed at one 60th of a second, not measured.
			t.deltaTime = 1f / 60;
			t.phase = TouchPhase.Moved;
			fingers[finger] = t;
		}
		public static void Up(int finger) { Touch t = fingers[finger]; t.phase = TouchPhase.Ended; fingers[finger] = t; }
		public static void Press(KeyCode key) => keys.Add(key);

		public static void Reset()
		{
			objects.Clear(); invokes.Clear(); routines.Clear(); toDestroy.Clear(); fingers.Clear(); keys.Clear(); Gui.Clear(); Output.Clear();
			pendingLevel = null; QuitRequested = false; frame = 0; fixedTime = 0;
			Time.time = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.deltaTime = 0;
			Screen.SetResolution(1280, 720, true);
			Input.touches = new Touch[0];
			AudioListener.volume = 1;
			// Random restarts from seed 1 on every reset, so runs repeat, whereas Unity seeds its
			// generator differently from run to run.
			Random.rng = new System.Random(1);
			Physics.overlaps.Clear();
			PlayerPrefs.DeleteAll();
			Unibiller.Clear();
		}

		/// <summary>Loads a scene: all but the kept objects go, the builder makes the new ones, then they wake.</summary>
		public static void Load(string scene)
		{
			// Objects dropped by a scene load get no OnDisable or OnDestroy call, though Unity
			// calls both on them.
			foreach (GameObject o in objects.ToList())
			{
				if (!Root(o).keep) { o.destroyed = true; objects.Remove(o); }
			}
			Physics.overlaps.Clear();
			loading = true;
			try { scenes[scene](); }
			finally { loading = false; }
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy)) Wake(b);
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnLevelWasLoaded", null);
		}

		/// <summary>
		/// Game time advances by timeScale/60 seconds each frame, not by real time, so Run(1) is
		/// always 60 frames whatever the machine's speed.
		/// </summary>
		public static void Run(float seconds) => Step((int)Math.Round(seconds * 60));

		public static void Step(int frames = 1)
		{
			for (int f = 0; f < frames && !QuitRequested; f++)
			{
				frame++;
				Time.deltaTime = Time.timeScale / 60f;
				Time.time += Time.deltaTime;
				Input.touches = fingers.Values.ToArray();
				Input.keys = new HashSet<KeyCode>(keys);
				keys.Clear();

				foreach (MonoBehaviour b in Behaviours())
					if (!b.started && Live(b)) { b.started = true; Call(b, "Start", null); }
				float delta = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				for (fixedTime += delta; fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime)
				{
					foreach (MonoBehaviour b in Behaviours()) if (b.started && Live(b)) Call(b, "FixedUpdate", null);
					Physics.Step();
				}
				Time.deltaTime = delta;
				foreach (MonoBehaviour b in Behaviours()) if (b.started && Live(b)) Call(b, "Update", null);
				foreach (var inv in invokes.Where(i => Time.time >= i.due - 1e-5f).OrderBy(i => i.due).ToList())
				{
					invokes.Remove(inv);
					if (inv.owner) Call(inv.owner, inv.method, null);
				}
				foreach (Routine r in routines.ToList())
				{
					// Only an inactive owner object or a destroyed owner ends a routine; a
					// disabled behaviour on an active object keeps running its routines, as in
					// Unity.
					if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
					else if (r.frame != frame && Time.time >= r.wakeAt - 1e-5f) Advance(r);
				}
				Gui.Clear();
				foreach (MonoBehaviour b in Behaviours()) if (Live(b)) Call(b, "OnGUI", null);

				foreach (Touch t in Input.touches)
				{
					Touch n = t;
					n.phase = TouchPhase.Stationary;
					n.deltaPosition = new Vector2(0, 0);
					if (t.phase == TouchPhase.Ended) fingers.Remove(t.fingerId); else fingers[t.fingerId] = n;
				}
				foreach (Object o in toDestroy.ToList()) Remove(o);
				toDestroy.Clear();
				if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; Load(level); }
			}
		}

		/// <summary>
		/// Objects and components leave at the end of the frame without OnDisable or OnDestroy
		/// being called, where Unity calls both.
		/// </summary>
		static void Remove(Object o)
		{
			if (o is GameObject g)
			{
				foreach (Transform c in g.transform.children.ToList()) Remove(c.gameObject);
				g.transform.parentT?.children.Remove(g.transform);
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
		}

		// still enabled and active when its turn comes, after what ran before it this frame
		static bool Live(MonoBehaviour b) => b.enabled && !b.Dead && b.gameObject.activeInHierarchy;

		static GameObject Root(GameObject o) => o.transform.parentT == null ? o : Root(o.transform.parentT.gameObject);

		internal static List<MonoBehaviour> Behaviours() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		internal static void Print(string line)
		{
			line = $"{Time.time:F2} {line}";
			Output.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (loading) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			if (b.enabled) Call(b, "OnEnable", null);
		}

		internal static void Activate(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
			foreach (Transform c in g.transform.children.ToList()) Activate(c.gameObject);
		}

		static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			return m;
		}

		/// <summary>Calls a behaviour's method by name, as the engine's messages do; false when it has none.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType) };
			try
			{
				if (m.Invoke(b, args) is IEnumerator routine) StartRoutine(b, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError($"{e.InnerException.GetType().Name} in {b.GetType().Name}.{name}: {e.InnerException.Message}");
			}
			return true;
		}

		internal static void Send(GameObject g, string method, object arg)
		{
			if (!g.activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) received |= Call(b, method, arg);
			if (!received) Debug.LogError($"SendMessage {method} has no receiver on {g.name}!");
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		internal static void StopRoutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

		static void Advance(Routine r)
		{
			r.frame = frame;
			if (!r.body.MoveNext()) { routines.Remove(r); return; }
			// Only WaitForSeconds delays a routine; any other yielded value resumes it on the next
			// frame's routine pass. That includes WaitForFixedUpdate, WaitForEndOfFrame and a
			// Coroutine, which Unity would wait on until it finishes.
			r.wakeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values) Remap(o, map);
			copy.transform.parentT = null;
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.eulerAngles = rotation.Value.eulerAngles;
			Activate(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
		{
			GameObject c = (GameObject)g.Copy();
			c.prefab = c.keep = false;
			c.components = new List<Component>();
			map[g] = c;
			objects.Add(c);
			foreach (Component k in g.components)
			{
				Component n = (Component)k.Copy();
				if (n is MonoBehaviour b) b.awoken = b.started = false;
				map[k] = n;
				c.components.Add(n);
			}
			c.transform = (Transform)map[g.transform];
			foreach (Transform child in g.transform.children) CloneTree(child.gameObject, map);
			return c;
		}

		static void Remap(Object o, Dictionary<Object, Object> map)
		{
			if (o is Transform t) t.children = t.children.Select(c => (Transform)map[c]).ToList();
			for (Type type = o.GetType(); type != typeof(Object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o);
					if (v is Object r && map.TryGetValue(r, out Object m)) f.SetValue(o, m);
					else if (v is Array a)
					{
						Array n = (Array)a.Clone();
						for (int i = 0; i < n.Length; i++)
							if (n.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) n.SetValue(me, i);
						f.SetValue(o, n);
					}
				}
		}
	}
}
