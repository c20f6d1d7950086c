// Starts the game's scenes the way the Unity player would, plays the user's input and prints what the screen shows.
using System;
using UnityEngine;
using static Host;

public static class Program
{
	public static void Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : null;
		if (scene == null || scene == "map")
		{
			Map();
		}
	}

	static void Map()
	{
		PlayerPrefs.DeleteAll();
		MapScene s = Scenes.Map();
		Engine.Run(1);
		Print("map: the new campaign window");
		Console.WriteLine("money " + s.info.money + ", language object " + (GameObject.Find("Language") != null));
		Diplomacy(s);
	}

	static void Diplomacy(MapScene s)
	{
		Press("Start");
		s.windows.ActivateWindow(false, 0, 0, true);
		Engine.Run(0.5f);
		Press("Diplomacy");
		Press("Declare war");
		PrintColours("diplomacy: clans at peace with PlayerClan");
		PressBack();
		Print("diplomacy: Back");
		PressBack();
		WarPeace(s, "Declare war", 1);
		WarPeace(s, "Declare war", 2);
		Press("Diplomacy");
		Press("Make peace");
		PrintColours("diplomacy: clans at war with PlayerClan");
		PressBack();
		PressBack();
		WarPeace(s, "Make peace", 2);
		Console.WriteLine("host: Red Kingdom holds five more towns");
		for (int i = 0; i < 5; i++)
		{
			s.info.clan[1].building.Add(s.info.clan[1].building[0]);
		}
		WarPeace(s, "Make peace", 1);
		s.windows.ActivateWindow(false, 0, 0, true);
		Console.WriteLine("host: the player gets 40000 money");
		s.info.AddMoney(40000);
		WarPeace(s, "Make peace", 1);
	}

	static void WarPeace(MapScene s, string go, int clan)
	{
		Press("Diplomacy");
		Press(go);
		Press(s.info.clan[clan].name);
		Press(go);
		Print(go + ": " + s.info.clan[clan].name);
		Press("OK", 3);
		PrintColours(s.windows.window[12].gameObject.activeSelf ? "OK: help window 12, help_index " + s.windows.help_index : "OK: the announcement");
		Console.WriteLine("money " + s.info.money + ", respect " + s.info.respect + ", respect PlayerClan -> clans " + string.Join(" ", s.info.clan[0].respect) + ", " + s.info.clan[clan].name + " -> clans " + string.Join(" ", s.info.clan[clan].respect));
		PressBack();
	}

	static void PressBack()
	{
		Engine.Click(480, 515);
		Engine.Frame();
		Engine.Frame();
	}

	static void PrintColours(string title)
	{
		Console.WriteLine("--- " + title + " (t=" + Time.time.ToString("f1") + ")");
		foreach (ScreenItem item in Engine.screen)
		{
			Console.WriteLine(item + " " + item.color);
		}
	}
}
