// Stand-in for the Unity engine (UnityEngine): the player loop that the start drives - scenes, messages in the engine's
// order, coroutines, destroys and level loads at the end of a frame, and the queue of work handed to the main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public static class Engine
	{
		/// <summary>
		/// Each frame hands Time.Advance this same step of 1/60 of a second, however long the frame
		/// really took; in Unity, deltaTime follows the real time between frames.
		/// </summary>
		public const float FrameStep = 1f / 60f;
		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Queue<Action> posted = new Queue<Action>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();
		static bool building;

		public static int FrameCount;
		public static bool QuitRequested;
		public static string LoadedLevel = "";
		public static bool Echo;
		public static readonly List<string> LogLines = new List<string>();

		public static void Log(string line)
		{
			lock (LogLines) LogLines.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		public static void Post(Action a) { lock (posted) posted.Enqueue(a); }

		// Work off the main thread (a request to the stand-in server on this machine): a frame waits for it, a few seconds
		// at most, so its answer is handed on in the next frame however busy the machine is.
		static int working;
		public static void BeginWork() { System.Threading.Interlocked.Increment(ref working); }
		public static void EndWork() { System.Threading.Interlocked.Decrement(ref working); }

		// Clears every object, coroutine, queue and the clock, so a test starts as the program does.
		public static void Reset()
		{
			// Objects of the run before count as destroyed, so static references the game keeps to them test as null.
			foreach (GameObject g in all) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			all.Clear(); coroutines.Clear(); toDestroy.Clear(); loads.Clear();
			lock (posted) posted.Clear();
			lock (LogLines) LogLines.Clear();
			FrameCount = 0; QuitRequested = false; LoadedLevel = ""; building = false;
			Time.Reset(); Physics.Reset(); GUI.Shown.Clear();
			Input.EndFrame();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		internal static void Register(GameObject g) { all.Add(g); }
		internal static List<GameObject> Live() { return all.Where(g => !g.destroyed && g.InScene).ToList(); }

		internal static Dictionary<string, MethodInfo> Methods(Type t)
		{
			Dictionary<string, MethodInfo> map;
			if (methods.TryGetValue(t, out map)) return map;
			map = new Dictionary<string, MethodInfo>();
			for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!map.ContainsKey(m.Name) && m.GetParameters().Length <= 1) map[m.Name] = m;
			methods[t] = map;
			return map;
		}
		internal static MethodInfo Method(Type t, string name) { MethodInfo m; return Methods(t).TryGetValue(name, out m) ? m : null; }

		static void Call(MonoBehaviour b, string message, object arg = null)
		{
			MethodInfo m = Method(b.GetType(), message);
			if (m == null) return;
			object r;
			try { r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(message + " of " + b.GetType().Name + " on " + b.name + ": " + e.InnerException); return; }
			// Any message whose method returns an IEnumerator is run as a coroutine here; Unity
			// does this for only some messages, such as Start, and not for Awake or Update.
			if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
		}
		public static void Send(GameObject g, string message, object arg = null)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
				if (b.isEnabled && !b.destroyed) Call(b, message, arg);
		}

		// A scene as the engine loads it: every object is made first, then the active ones wake and are enabled.
		public static void Build(Action build)
		{
			int first = all.Count;
			building = true;
			try { build(); } finally { building = false; }
			List<GameObject> made = all.Skip(first).Where(g => g.InScene && !g.destroyed).ToList();
			foreach (GameObject g in made) if (g.activeInHierarchy) Wake(g, false);
			foreach (GameObject g in made) if (g.activeInHierarchy) Wake(g, true);
		}
		static void Wake(GameObject g, bool enable)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
			{
				if (b.destroyed || !g.activeInHierarchy) return;
				if (!enable && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
				if (enable && b.awoken && b.isEnabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
			}
		}
		internal static void Added(Component c)
		{
			if (building || !c.gameObject.InScene || !c.gameObject.activeInHierarchy) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			b.awoken = true; Call(b, "Awake");
			if (b.isEnabled && !b.destroyed && c.gameObject.activeInHierarchy) { b.onEnableCalled = true; Call(b, "OnEnable"); }
		}
		static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToArray())
				foreach (GameObject d in Tree(c.gameObject)) yield return d;
		}
		internal static void Activate(GameObject g)
		{
			if (building) return;
			foreach (GameObject d in Tree(g).ToList()) if (d.activeInHierarchy) Wake(d, false);
			foreach (GameObject d in Tree(g).ToList()) if (d.activeInHierarchy) Wake(d, true);
		}
		internal static void Deactivate(GameObject g)
		{
			foreach (GameObject d in Tree(g).ToList())
				foreach (MonoBehaviour b in d.components.OfType<MonoBehaviour>().ToArray())
				{
					coroutines.RemoveAll(c => c.owner == b);
					if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
				}
		}
		internal static void EnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || building || !c.gameObject.InScene || !c.gameObject.activeInHierarchy) return;
			if (c.isEnabled && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (c.isEnabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
			else if (!c.isEnabled && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
		}

		internal static void QueueDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (GameObject d in Tree(g).Reverse().ToList())
				{
					foreach (MonoBehaviour b in d.components.OfType<MonoBehaviour>().ToArray())
					{
						coroutines.RemoveAll(c => c.owner == b);
						if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
						if (b.awoken) Call(b, "OnDestroy");
						b.destroyed = true;
					}
					foreach (Component c in d.components) c.destroyed = true;
					d.destroyed = true;
					all.Remove(d);
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				return;
			}
			Component comp = (Component)o;
			MonoBehaviour mb = comp as MonoBehaviour;
			if (mb != null)
			{
				coroutines.RemoveAll(c => c.owner == mb);
				if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			comp.destroyed = true;
			comp.gameObject.components.Remove(comp);
		}

		// Instantiate: the object (or the object of a component) with its children and components copied; references that
		// point inside the copied tree point at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Object o in map.Values.ToList())
			{
				Component c = o as Component;
				if (c == null) continue;
				// Every instance field of each copied component, private ones included, is
				// remapped into the copied tree here; Unity's Instantiate carries over and remaps
				// only serialized fields.
				for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.Name == "gameObject" || f.DeclaringType == typeof(Transform) || f.DeclaringType == typeof(GameObject)) continue;
						f.SetValue(c, Remap(f.GetValue(c), map));
					}
			}
			if (!building && copy.InScene && copy.activeInHierarchy) Activate(copy);
			return original is GameObject ? copy : map[original];
		}
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag; g.layer = src.layer; g.active = src.active;
			map[src] = g;
			Transform st = src.transform, t = g.transform;
			map[st] = t;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = st.localPosition; t.localScale = st.localScale; t.localRotation = st.localRotation;
			foreach (Component c in src.components.Skip(1))
			{
				Component k = (Component)c.CloneShallow();
				k.gameObject = g;
				MonoBehaviour b = k as MonoBehaviour;
				if (b != null) { b.awoken = b.started = b.onEnableCalled = false; }
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in st.children.ToList()) CopyTree(child.gameObject, t, map);
			return g;
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			Array a = v as Array;
			if (a != null && (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()) || a.GetType().GetElementType().IsValueType == false))
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			IList l = v as IList;
			if (l != null && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}

		public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive"); co.done = true; return co; }
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		static void Advance(Coroutine co)
		{
			co.waitFor = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError("Coroutine of " + co.owner.GetType().Name + ": " + e); co.stack.Clear(); break; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				co.waitFor = y ?? "frame";
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}
		static void RunCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (ready(co)) Advance(co);
			}
		}
		static bool FrameReady(Coroutine co)
		{
			object w = co.waitFor;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in Live())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.isEnabled && !b.destroyed) list.Add(b);
					}
			return list;
		}
		static void Each(List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour b in list)
				if (!b.destroyed && b.isEnabled && b.gameObject.activeInHierarchy && Method(b.GetType(), message) != null) Call(b, message);
		}

		static void StartNew(List<MonoBehaviour> list)
		{
			foreach (MonoBehaviour b in list)
				if (!b.started && b.awoken) { b.started = true; Call(b, "Start"); }
		}

		// One frame at a fixed step, in the engine's order.
		public static void Frame()
		{
			System.Threading.SpinWait.SpinUntil(() => working <= 0, 5000);
			List<Action> work;
			lock (posted) { work = posted.ToList(); posted.Clear(); }
			foreach (Action a in work)
			{
				try { a(); } catch (Exception e) { Debug.LogError(e.ToString()); }
			}
			Time.Advance(FrameStep);
			StartNew(Behaviours());
			if (Time.timeScale > 0)
			{
				// FixedUpdate and the physics step run exactly once per frame here; Unity runs
				// them once for each Time.fixedDeltaTime that has passed, so zero, one or several
				// times in a frame.
				Each(Behaviours(), "FixedUpdate");
				Physics.Step(Time.deltaTime);
				RunCoroutines(c => c.waitFor is WaitForFixedUpdate);
			}
			List<MonoBehaviour> live = Behaviours();
			StartNew(live); // switched on in the fixed step: Start comes before the first Update
			Each(live, "Update");
			RunCoroutines(FrameReady);
			Each(live, "LateUpdate");
			// Coroutines waiting on WaitForEndOfFrame resume here, before OnGUI; in Unity they
			// resume only after the frame has been rendered and OnGUI has run.
			RunCoroutines(c => c.waitFor is WaitForEndOfFrame);
			Each(Behaviours(), "OnGUI");
			GUI.EndFrame();
			foreach (Object o in toDestroy.ToList()) DestroyNow(o);
			toDestroy.Clear();
			foreach (KeyValuePair<string, bool> load in loads.ToList()) LoadNow(load.Key, load.Value);
			loads.Clear();
			PlayerPrefs.Flush();
			Input.EndFrame();
			FrameCount++;
		}
		public static void LoadLevel(string name, bool additive) { loads.Add(new KeyValuePair<string, bool>(name, additive)); }
		public static void LoadNow(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			if (!additive)
			{
				foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
				coroutines.RemoveAll(c => c.owner.destroyed);
				LoadedLevel = name;
			}
			Build(build);
		}
	}
}
