// Part of the stand-in for the Unity engine: application, time, input, logging and small engine services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class Application
	{
		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// A fixed identifier, not the app's own one as in Unity.
		/// </summary>
		public static string bundleIdentifier { get { return "com.standin.game"; } }
		public static string persistentDataPath { get { return Folder("UNITY_DATA_PATH", "data"); } }
		public static string temporaryCachePath { get { return Folder("UNITY_CACHE_PATH", "cache"); } }

		static string Folder(string setting, string sub)
		{
			string p = Environment.GetEnvironmentVariable(setting);
			if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-standin", sub);
			Directory.CreateDirectory(p);
			return p;
		}

		public static void OpenURL(string url) { Console.Out.WriteLine("url: " + url); }
		public static void Quit() { Engine.quit = true; }

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			if (Engine.scenes.ContainsKey(levelName)) Engine.loads.Add(new KeyValuePair<AsyncOperation, string>(op, levelName));
			else { Debug.LogError("Level '" + levelName + "' couldn't be loaded"); op.done = true; }
			return op;
		}
	}

	public sealed class Time
	{
		public static float deltaTime { get { return Engine.delta; } }
		public static float time { get { return (float)Engine.time; } }
		/// <summary>
		/// This is simulated frame time, the same as Time.time, where Unity gives real elapsed
		/// seconds.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
	}

	public enum KeyCode { None = 0, Escape = 27, F1 = 282 }

	public sealed class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
	}

	public sealed class Debug
	{
		/// <summary>
		/// Always false, while in Unity it is true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.Out.WriteLine("log: " + Text(message)); }
		public static void LogError(object message) { Console.Out.WriteLine("error: " + Text(message)); }
		static string Text(object message) { return message == null ? "Null" : message.ToString().Replace("\r", "").Replace("\n", " | "); }
	}

	public sealed class PlayerPrefs
	{
		static string File() { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }

		static Dictionary<string, string> Read()
		{
			string f = File();
			return System.IO.File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(f)) : new Dictionary<string, string>();
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Read().TryGetValue(key, out v) ? v : defaultValue;
		}

		/// <summary>
		/// Every set rewrites a JSON file in persistentDataPath at once, while Unity keeps changes
		/// in memory until Save or quit.
		/// </summary>
		public static void SetString(string key, string value)
		{
			Dictionary<string, string> d = Read();
			d[key] = value;
			System.IO.File.WriteAllText(File(), JsonSerializer.Serialize(d));
		}
	}

	public sealed class Caching { public static bool ready { get { return true; } } }
	public sealed class Screen { public static int sleepTimeout { get; set; } }
	public sealed class SleepTimeout { public const int NeverSleep = -1; }
	public sealed class QualitySettings { public static int vSyncCount { get; set; } }
	public sealed class Handheld { public static void Vibrate() { Console.Out.WriteLine("vibrate"); } }
	public sealed class GUILayout { public static void Label(string text) { Console.Out.WriteLine("gui: " + text); } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	// No animation is drawn: playing a clip sends its events, at their time, to the object's behaviours.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public AnimationClip clip { get; set; }
		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
		public bool Play() { return Play(clip); }
		public bool Play(string animation) { AnimationClip c; return clips.TryGetValue(animation, out c) ? Play(c) : true; }

		bool Play(AnimationClip played)
		{
			if (played == null) return false;
			foreach (AnimationEvent e in played.events)
				foreach (Component c in go.comps)
					if (c is MonoBehaviour && Engine.Method(c.GetType(), e.functionName, 0) != null)
						Engine.invokes.Add(new Engine.Invocation { target = (MonoBehaviour)c, method = e.functionName, due = Engine.time + e.time });
			return true;
		}
	}

	/// <summary>
	/// Does nothing here, where Unity's Animator would switch to the named state.
	/// </summary>
	public class Animator : Behaviour { public void Play(string stateName) { } }
	public class Camera : Behaviour { }
	public class BoxCollider2D : Behaviour { }
}
