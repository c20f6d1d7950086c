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
		MarketProfit();
	}

	static void MarketProfit()
	{
		PlayerPrefs.DeleteAll();
		MapScene s = Scenes.Map();
		Engine.Run(1);
		Press("Start");
		s.windows.ActivateWindow(false, 0, 0, true);
		Engine.Run(1);
		s.info.inventory.AddRange(new int[] { 1, 10, 11, 91, 92 });
		s.windows.ActivateWindow(true, 18, 0, true);
		Engine.Frame();
		Press("+");
		Press("icon 1");
		Press("Sell");
		Print("sale: slot 0 locked, Sell refused");
		Press("icon 4");
		Press("Sell");
		Print("sale: the sword sold");
		Press("Sell all");
		Print("sale: all unlocked items sold");
		Engine.Click(480, 665);
		Engine.Run(0.1f);
		Console.WriteLine("sale window open " + s.windows.window[18].gameObject.activeSelf + ", map paused " + s.game.pause);
		Console.WriteLine("inventory [" + string.Join(",", s.info.inventory) + "], money " + s.info.money + ", not_sell_index " + PlayerPrefs.GetInt("not_sell_index"));

		s.info.global_unit[3].owner = 0;
		int money = s.info.money;
		for (int i = 0; i < 1000 && !s.windows.window[6].gameObject.activeSelf; i++)
		{
			Engine.Frame(0.25f);
		}
		Engine.Frame();
		Print("profit: payday on day " + s.game.time.day + " of month " + s.game.time.mounth);
		foreach (ScreenItem row in Engine.screen)
		{
			if (row.text.StartsWith("+") || row.text.StartsWith("-"))
			{
				Console.WriteLine(row.text + " in " + (row.color == Color.yellow ? "yellow" : row.color == Color.red ? "red" : row.color.ToString()));
			}
		}
		Engine.Click(480, 615);
		Engine.Run(0.5f);
		Console.WriteLine("money " + money + " -> " + s.info.money + ", saved money " + PlayerPrefs.GetInt("money") + ", save " + PlayerPrefs.GetInt("save") + ", map paused " + s.game.pause);
	}
}
