// Joins the game as the player does: the stand-in server in-process, a fresh save folder,
// the player's scene table, and the engine stand-in's console commands.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	static StandInServer server;
	static StringWriter output = new StringWriter();

	public static string Save { get; private set; }

	// Loads scene `first` on a fresh save (or the given one), with the output captured.
	public static void Start(string first = "Boot", string save = null)
	{
		if (server == null)
		{
			server = StandInServer.Start(0);
		}
		Save = save ?? Directory.CreateTempSubdirectory("save").FullName;
		Environment.SetEnvironmentVariable("UNITY_WWW_BASE", server.BaseUrl);
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Save);
		Environment.SetEnvironmentVariable("UNITY_CACHE_PATH", Path.Combine(Save, "cache"));
		output = new StringWriter();
		Console.SetOut(output);
		Player.Load(Program.Scenes, first);
	}

	// Boot runs its logo and title, then the main scene is shown.
	public static void StartToMain(string save = null)
	{
		Start("Boot", save);
		Player.Wait(15);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Player.Execute(command);
		}
	}

	// What was printed since the last call.
	public static string Output()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	// The first active T, as the game's scripts find it.
	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	public static UserInfoManager User
	{
		get { return UserInfoManager.instance(); }
	}
}
