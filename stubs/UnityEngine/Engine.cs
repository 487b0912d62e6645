// Stand-in for the part of the Unity engine that runs scripts: the scene's objects, prefabs and
// scenes registered by the start (host/), Instantiate, Destroy, and the frame loop (Awake, Start,
// FixedUpdate, physics, Update, coroutines, Invoke, LateUpdate, end-of-frame destroys, level loads),
// at a fixed 50 frames a second. Not part of Unity's API: the start calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances game time by exactly this step, and FixedUpdate runs once per
		/// frame; in Unity the frame time varies and FixedUpdate may run zero or several times in a
		/// frame.
		/// </summary>
		public const float Step = 0.02f;
		internal static double time, levelStart;
		internal static int frame, building;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static List<MonoBehaviour> deferredAwake;
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int pendingLevel = -1;

		/// <summary>Errors the scripts threw; the engine logs each and carries on, as Unity does.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static string SceneName { get; private set; } = "";
		public static int SceneIndex { get; private set; } = -1;
		/// <summary>The game's Resources folder, for text assets.</summary>
		public static string ResourcesPath = "Resources";
		public static readonly List<Touch> Touches = new List<Touch>();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
			public float every = -1;
		}

		public static void RegisterPrefab(string name, Func<GameObject> build) => prefabBuilders[name] = build;
		public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);

		internal static GameObject Prefab(string name)
		{
			if (prefabs.TryGetValue(name, out GameObject p)) return p;
			if (!prefabBuilders.TryGetValue(name, out Func<GameObject> build)) return null;
			building++;
			try { p = build(); }
			finally { building--; }
			return prefabs[name] = p;
		}

		/// <summary>Ends everything and forgets the built prefabs, for a fresh start.</summary>
		public static void Reset()
		{
			Unload();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			prefabs.Clear();
			Errors.Clear();
			Touches.Clear();
			PlayerPrefs.Forget();
			pendingLevel = -1;
			time = levelStart = 0;
			frame = 0;
			SceneName = "";
			SceneIndex = -1;
		}

		internal static void RequestLevel(int index) => pendingLevel = index;

		public static void LoadScene(int index)
		{
			pendingLevel = -1;
			Unload();
			SceneIndex = index;
			SceneName = scenes[index].name;
			levelStart = time;
			deferredAwake = new List<MonoBehaviour>();
			try { scenes[index].build(); }
			finally
			{
				List<MonoBehaviour> awake = deferredAwake;
				deferredAwake = null;
				foreach (MonoBehaviour b in awake) if (b.go.activeInHierarchy) Awake(b);
			}
		}

		static void Unload()
		{
			List<GameObject> all = objects.ToList();
			List<MonoBehaviour> live = behaviours.Where(b => b.awoken && !b.destroyed).ToList();
			foreach (GameObject o in all) Kill(o);
			foreach (MonoBehaviour b in live) Call(b, "OnDestroy");
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
		}

		static void Kill(GameObject o)
		{
			o.destroyed = true;
			foreach (Component c in o.components) c.destroyed = true;
			o.components.Clear();
			objects.Remove(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<Transform> tree = go.transform.SelfAndDescendants().ToList();
				foreach (Transform t in tree)
					foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
						if (b.awoken) Call(b, "OnDestroy");
				go.transform.parentT?.children.Remove(go.transform);
				foreach (Transform t in tree) Kill(t.gameObject);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}

		internal static Object Clone(Object original)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
			foreach (Transform t in copy.transform.SelfAndDescendants())
				foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>())
				{
					if (building > 0) continue;
					behaviours.Add(b);
					if (deferredAwake != null) deferredAwake.Add(b);
					else if (t.gameObject.activeInHierarchy) Awake(b);
				}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
			if (!source.activeSelf) copy.SetActive(false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(d, f.GetValue(c));
				copy.Attach(d);
				map[c] = d;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		// References into the copied tree point at the copy; lists and arrays are copied.
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				object v = f.GetValue(c);
				if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
				else if (v is Array a)
				{
					var n = (Array)a.Clone();
					for (int i = 0; i < n.Length; i++)
						if (n.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) n.SetValue(me, i);
					f.SetValue(c, n);
				}
				else if (v is IList l && v.GetType().IsGenericType)
				{
					var n = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) n.Add(e is Object eo ? (map.TryGetValue(eo, out Object me) ? me : e) : CopyPlain(e, map));
					f.SetValue(c, n);
				}
			}
		}

		// A plain object in a list (such as a button's callback) is copied, its references remapped.
		static object CopyPlain(object e, Dictionary<Object, Object> map)
		{
			if (e == null || e is string || e.GetType().IsValueType) return e;
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(e, null);
			foreach (FieldInfo f in e.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.GetValue(copy) is Object o && map.TryGetValue(o, out Object m)) f.SetValue(copy, m);
			return copy;
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly) yield return f;
		}

		internal static MethodInfo Method(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type s = t; s != null && m == null; s = s.BaseType)
				m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(t, name)] = m;
		}

		internal static object Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Report(e.InnerException, b, name); }
			return null;
		}

		static void Run(MonoBehaviour b, Action a, string name)
		{
			try { a(); }
			catch (Exception e) { Report(e, b, name); }
		}

		internal static void Report(Exception e, MonoBehaviour b, string where)
		{
			string line = e.GetType().Name + ": " + e.Message + " in " + b?.GetType().Name + "." + where + (b is null ? "" : " on " + b.go.name);
			Errors.Add(line + "\n" + e.StackTrace);
			Console.Error.WriteLine("error: " + line);
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed) return;
			if (deferredAwake != null) { if (!deferredAwake.Contains(b)) deferredAwake.Add(b); return; }
			b.awoken = true;
			b.update = Bind(b, "Update");
			b.fixedUpdate = Bind(b, "FixedUpdate");
			b.lateUpdate = Bind(b, "LateUpdate");
			Call(b, "Awake");
		}

		static Action Bind(MonoBehaviour b, string name)
		{
			MethodInfo m = Method(b.GetType(), name);
			return m == null || m.GetParameters().Length > 0 || m.ReturnType != typeof(void) ? null : (Action)Delegate.CreateDelegate(typeof(Action), b, m);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			var c = new Coroutine { owner = owner, name = name };
			c.stack.Push(routine);
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (true)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e, c.owner, c.name ?? "coroutine"); c.done = true; return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; return; }
					continue;
				}
				if (top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.wait = top.Current;
				c.yieldedAt = frame;
				if (c.wait is WaitForSeconds w) c.resumeAt = time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.yieldedAt >= frame) return false;
			if (c.wait is WaitForSeconds) return time >= c.resumeAt - 1e-6;
			if (c.wait is WWW www) return www.isDone;
			if (c.wait is Coroutine other) return other.done;
			// Any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate, resumes on
			// the next frame after Update; Unity resumes WaitForEndOfFrame at the end of the frame
			// it was yielded in.
			return true;
		}

		static bool Live(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy;

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			WWW.AwaitPending();
			frame++;
			time = frame * (double)Step;
			for (int pass = 0; pass < 10; pass++)
			{
				List<MonoBehaviour> fresh = behaviours.Where(b => !b.started && Live(b)).ToList();
				if (fresh.Count == 0) break;
				foreach (MonoBehaviour b in fresh)
				{
					if (b.started || !Live(b)) continue;
					b.started = true;
					if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours.ToList()) if (b.fixedUpdate != null && b.started && Live(b)) Run(b, b.fixedUpdate, "FixedUpdate");
			Physics.Simulate();
			foreach (MonoBehaviour b in behaviours.ToList()) if (b.update != null && b.started && Live(b)) Run(b, b.update, "Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || c.owner.destroyed || !coroutines.Contains(c)) { coroutines.Remove(c); continue; }
				if (!Ready(c)) continue;
				Advance(c);
				if (c.done) coroutines.Remove(c);
			}
			foreach (Invocation i in invokes.ToList())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (time < i.at - 1e-6 || !i.owner.go.activeInHierarchy || !invokes.Contains(i)) continue;
				if (i.every > 0) i.at += i.every;
				else invokes.Remove(i);
				Call(i.owner, i.method);
			}
			foreach (MonoBehaviour b in behaviours.ToList()) if (b.lateUpdate != null && b.started && Live(b)) Run(b, b.lateUpdate, "LateUpdate");
			EndOfFrame();
		}

		/// <summary>Carries out the destroys that are due and a requested level load.</summary>
		public static void EndOfFrame()
		{
			foreach ((Object obj, double at) d in destroyQueue.ToList())
			{
				if (d.at > time + 1e-6) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			behaviours.RemoveAll(b => b.destroyed);
			if (pendingLevel >= 0) LoadScene(pendingLevel);
		}

		/// <summary>Runs what another program does between frames (a tap, a call), as the engine runs a
		/// script: an error is logged, and the destroys it asks for are carried out.</summary>
		public static void Command(Action action)
		{
			try { action(); }
			catch (Exception e) { Report(e is TargetInvocationException t ? t.InnerException : e, null, "command"); }
			EndOfFrame();
		}

		public static void RunFor(float seconds)
		{
			int n = (int)Math.Round(seconds / Step);
			for (int i = 0; i < n; i++) Frame();
		}
	}
}
