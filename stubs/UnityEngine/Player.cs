// Part of the stand-in for the Unity engine: the host API and console commands of the player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Player
	{
		public static void Load(IDictionary<string, Action> scenes, string first)
		{
			Engine.Clear();
			quitSent = false;
			Engine.scenes = scenes;
			Application.loadedLevelName = first;
			Engine.Build(first);
		}

		public static GameObject SceneRoot(string name, params Type[] components)
		{
			return SceneObject(name, null, components);
		}

		public static GameObject SceneObject(string name, Transform parent, params Type[] components)
		{
			GameObject g = parent == null ? new GameObject(name) : Engine.MakeChild(parent.go, name, true);
			g.scene = true;
			foreach (Type t in components) g.AddComponent(t);
			return g;
		}

		public static void Frame() { Engine.Frame(); }

		public static void Wait(float seconds)
		{
			double end = Engine.time + seconds;
			while (Engine.time + 1e-6 < end && !Engine.quit) Engine.Frame();
		}

		public static bool Execute(string line)
		{
			string[] p = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0) return !Engine.quit;
			string arg = p.Length > 1 ? p[1].Trim() : "";
			switch (p[0])
			{
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "tap": Tap(arg); break;
				case "press": Press(arg); break;
				case "type": TypeText(arg); break;
				case "key":
					if (arg == "escape") Engine.nextKeys.Add(KeyCode.Escape);
					else if (arg == "f1") Engine.nextKeys.Add(KeyCode.F1);
					else { Console.Out.WriteLine("error: unknown key"); break; }
					Engine.Frame();
					break;
				case "pause":
				case "resume":
					foreach (MonoBehaviour b in Engine.behaviours.ToArray())
						if (!b.destroyed && b.go.activeInHierarchy) Engine.Send(b, "OnApplicationPause", p[0] == "pause");
					Engine.Frame();
					break;
				case "show": Show(); break;
				case "quit": Engine.quit = true; break;
				default: Console.Out.WriteLine("error: unknown command"); break;
			}
			if (Engine.quit) { Quit(); return false; }
			return true;
		}

		public static void Run(IDictionary<string, Action> scenes, string first, TextReader input)
		{
			Load(scenes, first);
			string line;
			while ((line = input.ReadLine()) != null)
				if (!Execute(line)) return;
			Execute("quit");
		}

		static bool quitSent;

		static void Quit()
		{
			if (quitSent) return;
			quitSent = true;
			foreach (MonoBehaviour b in Engine.behaviours.ToArray())
				if (!b.destroyed && b.awoken) Engine.Send(b, "OnApplicationQuit");
		}

		static void Tap(string arg)
		{
			string[] p = arg.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string target = p.Length > 0 ? p[0] : "";
			string name = p.Length > 1 ? p[1].Trim() : null;
			int dot = target.LastIndexOf('.');
			string cls = dot < 0 ? target : target.Substring(0, dot), method = dot < 0 ? "" : target.Substring(dot + 1);
			MonoBehaviour comp = null;
			foreach (MonoBehaviour b in Engine.behaviours)
				if (!b.destroyed && b.GetType().Name == cls && b.go.activeInHierarchy) { comp = b; break; }
			if (comp == null) { Console.Out.WriteLine("error: no " + cls); return; }
			// A button press: a public method that takes nothing, or the GameObject named on the line.
			MethodInfo m = comp.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, name != null ? new[] { typeof(GameObject) } : Type.EmptyTypes);
			if (m == null) { Console.Out.WriteLine("error: no public " + cls + "." + method + (name != null ? "(GameObject)" : "()")); return; }
			Engine.Call(comp, m, name != null ? new object[] { Named(comp.go, name) } : new object[0]);
			Engine.Frame();
		}

		static void Press(string name)
		{
			GameObject g = GameObject.Find(name);
			UI.Button button = g != null ? (UI.Button)g.comps.Find(c => c is UI.Button && !c.destroyed) : null;
			if (button == null) { Console.Out.WriteLine("error: no button " + name); return; }
			button.onClick.Invoke();
			Engine.Frame();
		}

		static GameObject Below(GameObject g, string name)
		{
			foreach (Transform t in g.transform.children)
			{
				if (t.go.objName == name && !t.go.destroyed) return t.go;
				GameObject r = Below(t.go, name);
				if (r != null) return r;
			}
			return null;
		}

		static GameObject Named(GameObject g, string name)
		{
			GameObject r = Below(g, name);
			if (r == null) r = GameObject.Find(name);
			if (r == null) r = Engine.MakeChild(g, name, g.scene);
			return r;
		}

		static void TypeText(string arg)
		{
			string[] p = arg.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			GameObject g = p.Length > 0 ? GameObject.Find(p[0]) : null;
			if (g == null) { Console.Out.WriteLine("error: no " + (p.Length > 0 ? p[0] : "")); return; }
			string text = p.Length > 1 ? p[1] : "";
			if (!SetString(g, "value", text) && !SetString(g, "text", text)) Console.Out.WriteLine("error: no text field on " + p[0]);
			Engine.Frame();
		}

		static bool SetString(GameObject g, string member, string text)
		{
			const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (Component c in g.comps)
			{
				PropertyInfo pi = c.GetType().GetProperty(member, f);
				if (pi != null && pi.PropertyType == typeof(string) && pi.CanWrite) { pi.SetValue(c, text); return true; }
				FieldInfo fi = c.GetType().GetField(member, f);
				if (fi != null && fi.FieldType == typeof(string)) { fi.SetValue(c, text); return true; }
			}
			return false;
		}

		static readonly string[] shown = { "text", "spriteName", "sprite2D", "normalSprite", "normalSprite2D", "value" };

		static void Show()
		{
			foreach (GameObject g in Engine.objects.ToArray())
				if (g.transform.mParent == null && g.activeInHierarchy) ShowTree(g, 0);
			// OnGUI runs here once per show command; Unity calls it on enabled behaviours every
			// frame, often several times.
			foreach (MonoBehaviour b in Engine.behaviours.ToArray())
				if (!b.destroyed && b.enabled && b.go.activeInHierarchy) Engine.Send(b, "OnGUI");
		}

		static object Member(Component c, string name)
		{
			const BindingFlags f = BindingFlags.Instance | BindingFlags.Public;
			try
			{
				PropertyInfo pi = c.GetType().GetProperty(name, f);
				if (pi != null && pi.GetIndexParameters().Length == 0) return pi.GetValue(c);
				FieldInfo fi = c.GetType().GetField(name, f);
				return fi != null ? fi.GetValue(c) : null;
			}
			catch (Exception) { return null; }
		}

		static void ShowTree(GameObject g, int depth)
		{
			StringBuilder sb = new StringBuilder(new string(' ', depth * 2) + g.objName);
			foreach (Component c in g.comps)
				foreach (string n in shown)
				{
					object v = Member(c, n);
					string s = null;
					if (n == "text" && v is string && (string)v != "") s = "text=\"" + ((string)v).Replace("\n", "\\n") + "\"";
					else if (n == "value" && v is float) s = "value=" + ((float)v).ToString(CultureInfo.InvariantCulture);
					else if (n != "text" && n != "value" && v is string && (string)v != "") s = n + "=" + v;
					else if (v is Sprite && (Sprite)v) s = n + "=" + ((Sprite)v).name;
					if (s != null) sb.Append(' ').Append(s);
				}
			Console.Out.WriteLine(sb.ToString());
			foreach (Transform t in g.transform.children.ToArray())
				if (t.go.activeInHierarchy) ShowTree(t.go, depth + 1);
		}
	}
}
