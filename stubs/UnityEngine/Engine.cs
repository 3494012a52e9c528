// Part of the stand-in for the Unity engine: the world, messages, frames and on-demand scene content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation { internal MonoBehaviour target; internal string method; internal double due; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<WWW> wwws = new List<WWW>();
		internal static List<KeyValuePair<AsyncOperation, string>> loads = new List<KeyValuePair<AsyncOperation, string>>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		internal static IDictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static int frame, hold;
		internal static double time;
		internal static float delta;
		internal static bool quit;
		static List<Behaviour> held = new List<Behaviour>();
		static List<Type> filling = new List<Type>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Clear()
		{
			// As a scene load does, the old world is disabled first, so handlers on static events are removed.
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.onState && !b.destroyed) { b.onState = false; Send(b, "OnDisable"); }
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.comps) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); doomed.Clear(); routines.Clear(); invokes.Clear();
			wwws.Clear(); loads.Clear(); keys.Clear(); nextKeys.Clear(); held.Clear(); filling.Clear();
			Resources.templates.Clear();
			frame = 0; hold = 0; time = 0; delta = 0; quit = false;
			Application.targetFrameRate = 0;
		}

		// ---- errors and messages ----

		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.Out.WriteLine("error: " + e.GetType().Name + ": " + e.Message.Replace('\n', ' ').Replace("\r", ""));
			if (e.StackTrace == null) return;
			string[] frames = e.StackTrace.Split('\n');
			string line = Array.Find(frames, l => !l.Trim().StartsWith("at System.")) ?? frames[0];
			Console.Out.WriteLine("error: " + line.Trim());
		}

		internal static MethodInfo Method(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type k = type; k != null && m == null; k = k.BaseType)
				foreach (MethodInfo x in k.GetMethods(All))
					if (x.Name == name && (args < 0 || x.GetParameters().Length == args)) { m = x; break; }
			return methods[key] = m;
		}

		internal static void Call(object target, MethodInfo m, params object[] args)
		{
			try
			{
				object r = m.Invoke(target, args);
				MonoBehaviour mb = target as MonoBehaviour;
				if (r is IEnumerator && mb != null) mb.StartCoroutine((IEnumerator)r);
			}
			catch (Exception e) { Report(e); }
		}

		internal static void Send(Behaviour b, string name, params object[] args)
		{
			if (!(b is MonoBehaviour)) return;
			MethodInfo m = Method(b.GetType(), name, args.Length);
			if (m != null) Call(b, m, args);
		}

		// ---- activation ----

		internal static void Sync(Behaviour b)
		{
			if (b.held || b.destroyed || b.go == null) return;
			bool on = b.go.activeInHierarchy;
			if (on && !b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
				on = b.go.activeInHierarchy;
			}
			bool want = on && b.enabled && !b.destroyed;
			if (want && !b.onState) { b.onState = true; Send(b, "OnEnable"); }
			else if (!want && b.onState) { b.onState = false; Send(b, "OnDisable"); }
		}

		static void Refresh(GameObject g)
		{
			bool on = g.activeInHierarchy;
			foreach (Component c in g.comps.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				Sync(b);
				if (!on) StopAll(b);
			}
			foreach (Transform t in g.transform.children.ToArray()) Refresh(t.go);
		}

		static void StopAll(Behaviour b)
		{
			foreach (Coroutine c in routines) if (c.owner == b) c.done = true;
			invokes.RemoveAll(i => i.target == b);
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.self == value || g.destroyed) return;
			bool was = g.activeInHierarchy;
			g.self = value;
			if (value && g.transform.mParent == null && scenes.ContainsKey(g.objName)) Console.Out.WriteLine("scene: " + g.objName);
			if (was != g.activeInHierarchy) Refresh(g);
		}

		internal static void SetParent(Transform t, Transform p)
		{
			if (t.mParent == p) return;
			bool was = t.go.activeInHierarchy;
			if (t.mParent != null) t.mParent.children.Remove(t);
			t.mParent = p;
			if (p != null) p.children.Add(t);
			if (was != t.go.activeInHierarchy) Refresh(t.go);
		}

		static void Register(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null) behaviours.Add(mb);
			if (hold > 0) { b.held = true; held.Add(b); }
		}

		internal static Component Add(GameObject g, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type == typeof(Transform)) throw new ArgumentException("AddComponent: " + type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.comps.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null) Register(b);
			if (g.scene) Fill(c);
			if (b != null) Sync(b);
			return c;
		}

		// ---- scene content made on demand ----

		internal static GameObject MakeChild(GameObject parent, string name, bool scene)
		{
			GameObject g = new GameObject(name);
			g.scene = scene;
			g.transform.mParent = parent.transform;
			parent.transform.children.Add(g.transform);
			return g;
		}

		static bool IsRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		static object Made(GameObject g, string name, Type type)
		{
			Transform t = g.transform.children.Find(x => x.go.objName == name);
			GameObject child = t != null ? t.go : MakeChild(g, name, true);
			if (type == typeof(GameObject)) return child;
			return child.GetComponent(type);
		}

		/// <summary>
		/// Scene objects get their public or SerializeField reference fields filled on demand. A
		/// dead GameObject or Component field gets a child object named after the field. An empty
		/// array of them gets nine children, named field_0 to field_8. Unity creates nothing and
		/// leaves unassigned references null. Filling stops at a type already being filled or at a
		/// depth of six.
		/// </summary>
		static void Fill(Component c)
		{
			Type type = c.GetType();
			if (filling.Contains(type) || filling.Count >= 6) return;
			filling.Add(type);
			try
			{
				for (Type k = type; k != null && k.Assembly != typeof(Engine).Assembly; k = k.BaseType)
					foreach (FieldInfo f in k.GetFields(All))
					{
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
						Type ft = f.FieldType;
						if (IsRef(ft))
						{
							if (Object.Dead((Object)f.GetValue(c))) f.SetValue(c, Made(c.go, f.Name, ft));
						}
						else if (ft.IsArray && IsRef(ft.GetElementType()))
						{
							Array a = (Array)f.GetValue(c);
							if (a == null || a.Length == 0) a = Array.CreateInstance(ft.GetElementType(), 9);
							for (int i = 0; i < a.Length; i++)
								if (a.GetValue(i) == null) a.SetValue(Made(c.go, f.Name + "_" + i, ft.GetElementType()), i);
							f.SetValue(c, a);
						}
					}
			}
			finally { filling.RemoveAt(filling.Count - 1); }
		}

		// ---- find, clone, destroy ----

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.comps.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		internal static Object Clone(Object original)
		{
			Component oc = original as Component;
			GameObject og = oc != null ? oc.go : original as GameObject;
			if (og == null)
			{
				Object o = original.Copy();
				o.destroyed = false;
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(og, null, map, made);
			root.objName = og.objName + "(Clone)";
			foreach (GameObject g in made)
				foreach (Component c in g.comps)
					if (!(c is Transform)) Remap(c, map);
			foreach (GameObject g in made)
				foreach (Component c in g.comps)
					if (c is Behaviour) Register((Behaviour)c);
			foreach (GameObject g in made)
				foreach (Component c in g.comps.ToArray())
					if (c is Behaviour) Sync((Behaviour)c);
			return map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject g = new GameObject(s.objName);
			g.self = s.self;
			g.scene = s.scene;
			made.Add(g);
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localScale = s.transform.localScale;
			g.transform.rotation = s.transform.rotation;
			if (parent != null) { g.transform.mParent = parent; parent.children.Add(g.transform); }
			foreach (Component c in s.comps)
			{
				if (c is Transform || c.destroyed) continue;
				Component k = (Component)c.Copy();
				k.go = g;
				Behaviour b = k as Behaviour;
				if (b != null) { b.awoken = false; b.onState = false; b.started = false; b.held = false; }
				g.comps.Add(k);
				map[c] = k;
			}
			foreach (Transform t in s.transform.children) CopyTree(t.go, g.transform, map, made);
			return g;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type k = c.GetType(); k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(All))
					if (!f.IsLiteral) f.SetValue(c, Remap(f.GetValue(c), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object n; return map.TryGetValue(o, out n) ? n : v; }
			// A clone drops delegates and gets a new, empty UnityEvent of the same type. Unity's
			// Instantiate instead copies the persistent listeners serialized in the event.
			if (v is Delegate) return null;
			if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
			Array a = v as Array;
			if (a != null)
			{
				a = (Array)a.Clone();
				if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is ICollection && v.GetType().IsGenericType)
			{
				try
				{
					object n = Activator.CreateInstance(v.GetType(), v);
					if (v.GetType().GetGenericTypeDefinition() == typeof(Stack<>)) n = Activator.CreateInstance(v.GetType(), n);
					IList l = n as IList;
					if (l != null) for (int i = 0; i < l.Count; i++) if (l[i] is Object) l[i] = Remap(l[i], map);
					return n;
				}
				catch (Exception) { return v; }
			}
			return v;
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Component c in g.comps.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.onState) { b.onState = false; Send(b, "OnDisable"); }
				if (b != null) StopAll(b);
			}
			foreach (Transform t in g.transform.children.ToArray()) Kill(t.go);
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
		}

		static void EndOfFrame()
		{
			while (doomed.Count > 0)
			{
				Object o = doomed[0];
				doomed.RemoveAt(0);
				GameObject g = o as GameObject;
				Component c = o as Component;
				if (g != null)
				{
					Kill(g);
					if (g.transform.mParent != null) g.transform.mParent.children.Remove(g.transform);
				}
				else if (c != null && !(c is Transform))
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.onState) { b.onState = false; Send(b, "OnDisable"); }
					if (b != null) StopAll(b);
					c.destroyed = true;
					c.go.comps.Remove(c);
				}
				else o.destroyed = true;
			}
			objects.RemoveAll(x => x.destroyed);
			behaviours.RemoveAll(x => x.destroyed);
			routines.RemoveAll(x => x.done);
		}

		// ---- scenes and frames ----

		internal static void Build(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder)) { Console.Out.WriteLine("error: no scene " + name); return; }
			hold++;
			try { builder(); }
			catch (Exception e) { Report(e); }
			finally { hold--; }
			Console.Out.WriteLine("scene: " + name);
			if (hold > 0) return;
			Behaviour[] list = held.ToArray();
			held.Clear();
			foreach (Behaviour b in list) b.held = false;
			foreach (Behaviour b in list) Sync(b);
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }

		internal static void Frame()
		{
			// The frame blocks for up to 30 seconds while pending downloads run, whereas Unity
			// never waits for them. A download first seen complete is marked done only on the
			// following frame.
			if (wwws.Count > 0)
			{
				Task[] tasks = wwws.ConvertAll(w => w.task).ToArray();
				try { Task.WaitAll(tasks, TimeSpan.FromSeconds(30)); } catch (Exception) { }
				foreach (WWW w in wwws.ToArray())
				{
					if (!w.task.IsCompleted) continue;
					if (!w.seen) w.seen = true;
					else { w.done = true; wwws.Remove(w); }
				}
			}
			foreach (KeyValuePair<AsyncOperation, string> l in loads.ToArray())
			{
				loads.Remove(l);
				Build(l.Value);
				l.Key.done = true;
			}
			frame++;
			// Time advances by a fixed step of 1/targetFrameRate, or 1/30 when no rate is set, so
			// 30 frames make one simulated second. Unity measures the real time elapsed between
			// frames instead.
			delta = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			time += delta;
			keys = nextKeys;
			nextKeys = new HashSet<KeyCode>();

			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in list)
				if (b.started && Live(b)) Send(b, "Update");

			foreach (Invocation i in invokes.ToArray())
			{
				if (time + 1e-6 < i.due || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (Object.Dead(i.target)) continue;
				MethodInfo m = Method(i.target.GetType(), i.method, 0);
				if (m == null) Console.Out.WriteLine("error: Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.target, m);
			}

			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (c.Ready()) c.Step();
			}
			EndOfFrame();
			keys.Clear();
		}
	}
}
