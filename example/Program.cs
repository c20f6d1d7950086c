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
		TownMenus();
		SoldierExchange();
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

	public static void ClickTown(sc_global_unit town)
	{
		Engine.ClickWorld(town.transform.position + new Vector3(0, 0, town.global_unit.scale + 2));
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
		ClickTown(redburg);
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
		ClickTown(redburg);
		Engine.Run(1);
		Print("map: the player reaches Redburg, now a town of his clan");
		Console.WriteLine("script errors: " + Engine.errors.Count);
	}

	public static int OpenWindow(MapScene s)
	{
		for (int i = 0; i < s.windows.window.Length; i++)
		{
			if (s.windows.window[i] && s.windows.window[i].gameObject.activeSelf)
			{
				return i;
			}
		}
		return -1;
	}

	public static void PressWindow(string text, int frames = 2)
	{
		ScreenItem item = null;
		foreach (ScreenItem i in Engine.screen)
		{
			if (i.kind == "button" && i.text == text)
			{
				item = i;
			}
		}
		Engine.Click(item.rect.center.x, item.rect.center.y);
		Engine.Run(frames * 0.05f);
	}

	public static void Confirm(MapScene s)
	{
		s.windows.apply = true;
		s.windows.ActivateWindow(false, 0, 0, true);
		s.windows.ActivateWindow(true, s.windows.back_level, 0, true);
		s.windows.back_level = -1;
		Engine.Run(0.1f);
	}

	static void MenuButtons(MapScene s, params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Press(button);
			global_windows w = s.windows;
			Console.WriteLine(button + " -> window " + OpenWindow(s) + (OpenWindow(s) == 12 ? ", help_index " + w.help_index : "")
				+ (OpenWindow(s) == 2 ? ", pool of " + w.global_unit.unit.Count + " stacks, units_recruit " + w.units_recruit + ", unit_price " + w.unit_price : ""));
			w.Back();
			Engine.Frame();
		}
	}

	static void TownMenus()
	{
		MapScene s = NewCampaign();
		sc_global_unit player = MapUnit(s, 0), redburg = MapUnit(s, 1);
		ClickTown(redburg);
		Engine.Run(2);
		Print("town menu: Redburg, a town of another clan");
		MenuButtons(s, "Recruit", "Mercenaries", "Market", "Attack");
		Press("Oath");
		Console.WriteLine("Oath -> window " + OpenWindow(s) + ", help_index " + s.windows.help_index + ", apply_index " + s.windows.apply_index + ", back_level " + s.windows.back_level);
		Confirm(s);
		Console.WriteLine("oath given: player clan " + player.global_unit.clan + ", king " + player.global_unit.king + ", window " + OpenWindow(s) + ", button \"" + (Shows("My soldiers") ? "My soldiers" : "Attack") + "\"");
		Press("Oath");
		Console.WriteLine("Oath -> window " + OpenWindow(s) + ", help_index " + s.windows.help_index);
		Confirm(s);
		Print("own kingdom founded: player clan " + player.global_unit.clan + ", king " + player.global_unit.king + ", Red Kingdom respect to him " + s.info.clan[1].respect[0] + ", window " + OpenWindow(s));
		PressWindow("Back");
		Console.WriteLine("Back -> window " + OpenWindow(s));
	}

	static void SoldierExchange()
	{
		MapScene s = NewCampaign();
		sc_global_unit player = MapUnit(s, 0), redburg = MapUnit(s, 1);
		ClickTown(redburg);
		Engine.Run(2);
		Press("Oath");
		Confirm(s);
		PressWindow("Back");
		Engine.Frame();
		Console.WriteLine("Back: window " + OpenWindow(s) + ", saving label " + Shows("Saving...") + ", save " + PlayerPrefs.GetInt("save"));
		Engine.Run(0.1f);
		Console.WriteLine("0.1 s later: saving label " + Shows("Saving...") + ", save " + PlayerPrefs.GetInt("save"));
		ClickTown(redburg);
		Engine.Run(1);
		Print("town menu: Redburg, now a town of the player's clan");
		MenuButtons(s, "Recruit", "Mercenaries", "Market", "Control");
		Press("My soldiers");
		Print("my soldiers: window " + OpenWindow(s) + ", back_level " + s.windows.back_level);
		Press("Swordsman (5)");
		Console.WriteLine("preview: " + string.Join(", ", Names(s.windows.window[11].Find("Body screen"))));
		Press("Give");
		Engine.Frame();
		Print("after Give");
		Press("Swordsman (1)");
		Press("Take");
		Engine.Frame();
		Print("after Take of the garrison's Swordsman");
		PressWindow("Back");
		Console.WriteLine("Back -> window " + OpenWindow(s));
		Press("Wait");
		Console.WriteLine("Wait: window " + OpenWindow(s) + ", player hidden " + player.hide + ", in Redburg " + redburg.friend.Contains(player.transform));
		Console.WriteLine("script errors: " + Engine.errors.Count);
	}

	static List<string> Names(Transform parent)
	{
		List<string> names = new List<string>();
		foreach (Transform child in parent)
		{
			names.Add(child.name);
		}
		return names;
	}
}
