// Stand-in for the ClockStone AudioController family: no sound device; calls print `sound: ...`, categories are kept by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioSubItem
{
	public AudioClip Clip;
}

public class AudioItem
{
	public enum LoopMode { DoNotLoop, LoopSubitem }

	public string Name = "";
	public LoopMode Loop;
	public AudioSubItem[] subItems = new AudioSubItem[0];
}

public class AudioCategory
{
	public string Name = "";
	public AudioItem[] AudioItems = new AudioItem[0];
}

public static class AudioController
{
	static Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();

	public static void Play(string audioID)
	{
		Console.Out.WriteLine("sound: play " + audioID);
	}

	public static void PlayMusic(string audioID)
	{
		Console.Out.WriteLine("sound: music " + audioID);
	}

	public static bool Stop(string audioID)
	{
		Console.Out.WriteLine("sound: stop " + audioID);
		// Always true here, even when nothing with that ID plays; ClockStone's Stop is true only
		// when it found and stopped a playing audio object.
		return true;
	}

	public static void StopAll()
	{
		Console.Out.WriteLine("sound: stop all");
	}

	// A category asked for by a new name is made empty.
	public static AudioCategory GetCategory(string name)
	{
		AudioCategory category;
		if (!categories.TryGetValue(name, out category))
		{
			category = new AudioCategory();
			category.Name = name;
			categories[name] = category;
		}
		return category;
	}

	public static void AddToCategory(AudioCategory category, AudioItem audioItem)
	{
		AudioItem[] items = new AudioItem[category.AudioItems.Length + 1];
		category.AudioItems.CopyTo(items, 0);
		items[items.Length - 1] = audioItem;
		category.AudioItems = items;
	}
}
