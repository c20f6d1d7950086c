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
		if (scene == null || scene == "battle")
		{
			Battle();
		}
	}

	static int Living(sc_game game, int team)
	{
		return game.team_units[team]._transform.Count;
	}

	static int Bars(Color color)
	{
		int n = 0;
		foreach (ScreenItem item in Engine.screen)
		{
			if (item.text == "health" && item.color == color)
			{
				n++;
			}
		}
		return n;
	}

	static void Battle()
	{
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Battle();
		Engine.Frame();
		int riders = 0;
		foreach (Transform t in s.game.units)
		{
			riders += t.GetComponent<sc_man_new>().horse ? 1 : 0;
		}
		Console.WriteLine("battle: " + s.game.units.Count + " men, green " + Living(s.game, 0) + " (the player among them), red " + Living(s.game, 1) + ", riders " + riders);
		for (int i = 1; i <= 60 && Living(s.game, 0) > 0 && Living(s.game, 1) > 0; i++)
		{
			Engine.Run(5);
			Console.WriteLine("t=" + Time.time.ToString("f0") + " s: living green " + Living(s.game, 0) + ", red " + Living(s.game, 1)
				+ "; dead " + s.game.death_units.Count + "; health bars on screen: " + Bars(Color.green) + " green, " + Bars(Color.red) + " red");
		}
		Console.WriteLine(Living(s.game, 1) == 0 ? "green wins" : Living(s.game, 0) == 0 ? "red wins" : "undecided");
	}

	static void Map()
	{
		PlayerPrefs.DeleteAll();
		MapScene s = Scenes.Map();
		Engine.Run(1);
		Print("map: the new campaign window");
		Console.WriteLine("money " + s.info.money + ", language object " + (GameObject.Find("Language") != null));
	}
}
