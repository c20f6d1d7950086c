// Starts the game's scenes the way the Unity player would, plays the user's input and prints what the screen shows.
using System;
using System.Collections.Generic;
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
		MapFight();
	}

	public static MapScene NewCampaign()
	{
		PlayerPrefs.DeleteAll();
		MapScene s = Scenes.Map();
		Engine.Run(0.2f);
		Press("Start");
		s.windows.ActivateWindow(false, 0, 0, true);
		Engine.Frame();
		return s;
	}

	public static sc_global_unit MapUnit(MapScene s, int index)
	{
		return s.info.global_unit_transform[index].GetComponent<sc_global_unit>();
	}

	static string Army(sc_global_unit u)
	{
		string text = u.global_unit.name + ": clan " + u.global_unit.clan + ", " + u.global_unit.unit_count + " soldiers, at (" + u.transform.position.x.ToString("f0") + ", " + u.transform.position.z.ToString("f0") + ")";
		return text + (u.hide ? ", hidden" : "") + (u.fight ? ", fighting" : "") + (u.GetComponent<sc_global_move>() && !u.GetComponent<sc_global_move>().enabled ? ", stopped" : "");
	}

	static void MapFight()
	{
		MapScene s = NewCampaign();
		sc_global_unit player = MapUnit(s, 0), redburg = MapUnit(s, 1), roderic = MapUnit(s, 4), maren = MapUnit(s, 5);
		Engine.ClickWorld(redburg.transform.position);
		Engine.Run(2);
		Print("map: the player reaches Redburg (clan " + redburg.global_unit.clan + ")");
		Press("Back");

		while (!roderic.fight)
		{
			Engine.Frame();
		}
		Engine.Frame();
		Print("map: Sir Roderic and Lady Maren meet");
		Console.WriteLine(Army(roderic) + "\n" + Army(maren) + "\nfight object at " + roderic.fight.position);
		while (roderic.fight)
		{
			Engine.Run(2);
			Console.WriteLine("round: " + Army(roderic) + " | " + Army(maren));
		}
		Console.WriteLine("fight object left: " + (GameObject.Find("GlobalFight(Clone)") != null) + ", lord_death " + roderic.global_unit.lord_death + ", Sir Roderic's stacks " + roderic.global_unit.unit.Count + " (lord " + roderic.global_unit.unit[0].lord + ")");

		player.global_unit.king = 1;
		redburg.AddUnits(false, new List<ClassGlobalTypeUnit>(redburg.global_unit.unit));
		redburg.Loss(player.global_unit);
		Console.WriteLine("the king's clan takes Redburg: " + Army(redburg) + ", owner " + redburg.global_unit.owner + ", money " + s.info.money);
		Engine.ClickWorld(redburg.transform.position);
		Engine.Run(1);
		Print("map: the player reaches Redburg, now a town of his clan");
		Console.WriteLine("script errors: " + Engine.errors.Count);
	}
}
