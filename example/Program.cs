// Starts the game's scenes the way the Unity player would, plays the user's input and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host;

public static class Program
{
	public static void Main(string[] args)
	{
		// The first argument picks one scene group. With no argument every group runs in the order
		// below, and an unknown name runs none. Each group first clears or resets the stored
		// preferences itself.
		string scene = args.Length > 0 ? args[0] : null;
		if (scene == null || scene == "map")
		{
			Map();
		}
		if (scene == null || scene == "battle")
		{
			Battle();
		}
		if (scene == null || scene == "siege")
		{
			Siege();
		}
		if (scene == null || scene == "armourer")
		{
			Armourer();
		}
		if (scene == null || scene == "doctor")
		{
			Doctor();
		}
	}

	static int Living(sc_game game, int team)
	{
		// The count of living men in a team is the size of that team's transform list in
		// team_units. The printouts call team 0 green and team 1 red.
		return game.team_units[team]._transform.Count;
	}

	/// <summary>
	/// Counts the screen items labelled "health" in exactly this colour, which gives one side's
	/// bars.
	/// </summary>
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
		// The preferences are cleared so this battle does not start from keys left by an earlier
		// group.
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Battle();
		Engine.Frame();
		int riders = 0;
		// A man counts as a rider when his sc_man_new has a horse set.
		foreach (Transform t in s.game.units)
		{
			riders += t.GetComponent<sc_man_new>().horse ? 1 : 0;
		}
		Console.WriteLine("battle: " + s.game.units.Count + " men, green " + Living(s.game, 0) + " (the player among them), red " + Living(s.game, 1) + ", riders " + riders);
		// Runs in 5-second steps until one side's list is empty or 60 steps (300 s) have passed.
		// If both sides still stand, the verdict printed below is "undecided".
		for (int i = 1; i <= 60 && Living(s.game, 0) > 0 && Living(s.game, 1) > 0; i++)
		{
			Engine.Run(5);
			Console.WriteLine("t=" + Time.time.ToString("f0") + " s: living green " + Living(s.game, 0) + ", red " + Living(s.game, 1)
				+ "; dead " + s.game.death_units.Count + "; health bars on screen: " + Bars(Color.green) + " green, " + Bars(Color.red) + " red");
		}
		Console.WriteLine(Living(s.game, 1) == 0 ? "green wins" : Living(s.game, 0) == 0 ? "red wins" : "undecided");
		OldSoldiers();
		Range();
		Soldier();
	}

	static void OldSoldiers()
	{
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Battle(true);
		// The sc_bot components are collected once, before the first frame, so the report below
		// follows the same fixed list and order at every step.
		List<sc_bot> bots = Engine.SceneObjects().Select(g => g.GetComponent<sc_bot>()).Where(b => b).ToList();
		Engine.Frame();
		Console.WriteLine("old soldiers (sc_man with sc_bot): A-C green, D-F red, and the player");
		// Runs at most 24 steps of 5 s, which is 120 s of game time.
		for (int i = 1; i <= 24 && Living(s.game, 0) > 0 && Living(s.game, 1) > 0; i++)
		{
			Engine.Run(5);
			// Each sound figure is the number of entries in Engine.sounds with that clip name at
			// the moment of printing.
			string line = "t=" + Time.time.ToString("f0") + " s: living green " + Living(s.game, 0) + ", red " + Living(s.game, 1)
				+ "; blows " + Sounds("attack") + ", blocked " + Sounds("hit shield") + ", arrows " + Sounds("shot bow") + " |";
			foreach (sc_bot b in bots)
			{
				sc_man m = b.GetComponent<sc_man>();
				// Each bot's entry gives the character at index 12 of its name and "bow" when its
				// current weapon type is 1. It then gives its health, and either the distance to
				// its enemy or, with no enemy, its position. "shield up" is added while defence is
				// set.
				line += " " + m.name[12] + (m.weapon_current.type == 1 ? " bow " : " ") + m.health + " hp"
					+ (b.enemy ? " " + Vector3.Distance(m.transform.position, b.enemy.position).ToString("f0") + " m from foe" : " at " + m.transform.position.ToString("f0")) + (m.defence ? " shield up" : "") + ",";
			}
			Console.WriteLine(line);
		}
		Console.WriteLine(Living(s.game, 1) == 0 ? "green wins" : Living(s.game, 0) == 0 ? "red wins" : "undecided");
	}

	static void Map()
	{
		PlayerPrefs.DeleteAll();
		MapScene s = Scenes.Map();
		// One second is run so the new campaign window is on screen before printing.
		Engine.Run(1);
		Print("map: the new campaign window");
		Console.WriteLine("money " + s.info.money);
		// MapCampaign continues on this scene. Every later call builds its own campaign through
		// NewCampaign, with cleared preferences. Engine.errors is printed at the end, so it covers
		// all of them.
		MapCampaign(s);
		Diplomacy();
		MapSave();
		MarketProfit();
		MapFight();
		Recruits();
		TownMenus();
		SoldierExchange();
		Console.WriteLine("script errors: " + string.Join("; ", Engine.errors));
	}

	static void Diplomacy()
	{
		MapScene s = NewCampaign();
		// Opens the Declare war list to print each listed clan with its colour, then backs out
		// twice to the map.
		Press("Diplomacy");
		Press("Declare war");
		PrintColours("diplomacy: clans at peace with PlayerClan");
		PressBack();
		Print("diplomacy: Back");
		PressBack();
		// War is declared on clans 1 and 3, then peace is made with each. Every step prints money
		// and respect afterwards.
		WarPeace(s, "Declare war", 1);
		WarPeace(s, "Declare war", 3);
		Press("Diplomacy");
		Press("Make peace");
		PrintColours("diplomacy: clans at war with PlayerClan");
		PressBack();
		PressBack();
		WarPeace(s, "Make peace", 1);
		WarPeace(s, "Make peace", 3);
		// Clicks (250, 750), which the printouts call the HUD's Back. The default point (480, 515)
		// is used for a window's own Back.
		PressBack(250, 750);
		Console.WriteLine("host: the campaign saved with 45000 money, continued");
		// The stored money is overwritten with 45000 after saving. The map is then rebuilt from
		// the save, so the last peace runs on a continued campaign.
		Save(45000);
		s = Continue();
		WarPeace(s, "Make peace", 3);
	}

	public static void Apply(string go, string clan)
	{
		Press("Diplomacy");
		// The war or peace label is pressed twice: once to open its clan list, and again after the
		// clan is chosen.
		Press(go);
		Press(clan);
		Press(go);
	}

	static void WarPeace(MapScene s, string go, int clan)
	{
		Apply(go, s.info.clan[clan].name);
		Print(go + ": " + s.info.clan[clan].name + " holds " + s.info.clan[clan].building.Count + " towns");
		// OK gets three frames. Afterwards either window 12 is active, which the printout calls
		// the help window and reports with its help_index, or the screen is printed as the
		// announcement.
		Press("OK", 3);
		PrintColours(s.windows.window[12].gameObject.activeSelf ? "OK: help window 12, help_index " + s.windows.help_index : "OK: the announcement");
		// Prints the respect array of clan 0, which the printouts call PlayerClan, and the respect
		// array of the chosen clan.
		Console.WriteLine("money " + s.info.money + ", respect " + s.info.respect + ", respect PlayerClan -> clans " + string.Join(" ", s.info.clan[0].respect) + ", " + s.info.clan[clan].name + " -> clans " + string.Join(" ", s.info.clan[clan].respect));
		PressBack();
	}

	/// <summary>
	/// Like Press, but clicks a fixed point, so no button text is needed. Two frames follow the
	/// click.
	/// </summary>
	public static void PressBack(float x = 480, float y = 515)
	{
		Engine.Click(x, y);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>
	/// Like Print, but lists each screen item on its own line with its colour.
	/// </summary>
	static void PrintColours(string title)
	{
		Console.WriteLine("--- " + title + " (t=" + Time.time.ToString("f1") + ")");
		foreach (ScreenItem item in Engine.screen)
		{
			Console.WriteLine(item + " " + item.color);
		}
	}

	static void PrintCampaign(MapScene s)
	{
		ClassTime t = s.game.time;
		// Prints the clock as day.month.year plus hour, and clan 1's respect toward clan 2, which
		// the label calls Red to Blue.
		Console.WriteLine("money " + s.info.money + ", clock " + t.day + "." + t.mounth + "." + t.year + " " + t.hour + "h, Red to Blue " + s.info.clan[1].respect[2]);
		// Reads only the first seven map units, so the campaign needs at least that many.
		// ColculateSolders is called on each unit before its unit_count is read.
		for (int i = 0; i < 7; i++)
		{
			ClassGlobalMapUnit u = s.info.global_unit[i];
			u.ColculateSolders();
			Console.WriteLine(u.name + ": " + s.info.clan[u.clan].name + " at " + s.info.global_unit_transform[i].position.ToString("f1") + ", " + u.unit_count + " soldiers in " + u.unit.Count + " stacks");
		}
	}

	static void MapSave()
	{
		MapScene s = NewCampaign();
		Console.WriteLine("new campaign: the player at " + MapUnit(s, 0).transform.position.ToString("f1"));
		// Clicks a screen point on the map and runs 6 s, then prints where the player ended up.
		Engine.Click(300, 500);
		Engine.Run(6);
		Console.WriteLine("the player walked to " + MapUnit(s, 0).transform.position.ToString("f1"));
		Press("Menu");
		Print("map: the game menu");
		Press("Return");
		// Reports whether window 0 is still active and whether the game is paused after Return.
		Console.WriteLine("Return: menu open " + s.windows.window[0].gameObject.activeSelf + ", paused " + s.game.pause);
		Press("Menu");
		Press("Save", 3);
		Print("map: Save pressed");
		Engine.Run(0.1f);
		// The check runs 0.1 s after Save, reading the "Saving..." label and the stored save and
		// money keys.
		Console.WriteLine("0.1 s later: label shown " + Shows("Saving...") + ", save " + PlayerPrefs.GetInt("save") + ", saved money " + PlayerPrefs.GetInt("money"));
		Press("Menu");
		Press("Exit");
		// Exit is checked through Application.quitRequested, so the run goes on after it.
		Console.WriteLine("Exit: quit asked " + Application.quitRequested + "; the campaign saved:");
		PrintCampaign(s);

		// The map scene is built again from the same preferences, so the two PrintCampaign outputs
		// can be compared.
		s = Scenes.Map();
		Engine.Frame();
		Console.WriteLine("the map scene built again, the campaign continued:");
		PrintCampaign(s);
		Engine.Run(0.5f);
		Print("map: the continued campaign");
		// A FightInfo object is created first, so the printout can show whether Exit to menu
		// leaves it in place.
		Obj("FightInfo");
		Press("Menu");
		Press("Exit to menu");
		Console.WriteLine("Exit to menu: FightInfo " + (GameObject.Find("FightInfo") != null) + ", LoadLevel " + PlayerPrefs.GetInt("LoadLevel") + ", level asked " + Application.requestedLevel);
	}

	/// <summary>
	/// Saves through the menu, then overwrites the stored money and the given inventory slots as
	/// "inventory0", "inventory1" and so on. Slots beyond the array keep what the save wrote. For
	/// example, Save(5000, 1, 10) stores money 5000, inventory0 1 and inventory1 10.
	/// </summary>
	public static void Save(int money = 5000, params int[] inventory)
	{
		Press("Menu");
		Press("Save");
		Engine.Run(0.1f);
		PlayerPrefs.SetInt("money", money);
		for (int i = 0; i < inventory.Length; i++)
		{
			PlayerPrefs.SetInt("inventory" + i, inventory[i]);
		}
	}

	public static MapScene Continue()
	{
		// The new map scene reads whatever the preferences hold at this point.
		MapScene s = Scenes.Map();
		Engine.Frame();
		return s;
	}

	public static void Market(MapScene s)
	{
		// Clicks map unit 1, which other methods name Redburg. It then waits 2 s for the town menu
		// and presses Market with three frames.
		ClickTown(MapUnit(s, 1));
		Engine.Run(2);
		Press("Market", 3);
	}

	static void MarketProfit()
	{
		Console.WriteLine("host: the campaign saved with 5000 money and the goods 1, 10, 11, 91, 92, continued");
		NewCampaign();
		Save(5000, 1, 10, 11, 91, 92);
		MapScene s = Continue();
		Market(s);
		Print("town menu: Market, window " + OpenWindow(s));
		Press("Sale");
		// The printed titles name what each step shows. "+" with "icon 1" leaves slot 0 locked so
		// Sell is refused, "icon 4" is the sword, and "Sell all" sells the unlocked items.
		Press("+");
		Press("icon 1");
		Press("Sell");
		Print("sale: slot 0 locked, Sell refused");
		Press("icon 4");
		Press("Sell");
		Print("sale: the sword sold");
		Press("Sell all");
		Print("sale: all unlocked items sold");
		// The sale window's Back is clicked at a fixed point, and 0.1 s is run before reading the
		// open window.
		Engine.Click(480, 665);
		Engine.Run(0.1f);
		Console.WriteLine("sale's Back: window " + OpenWindow(s));
		PressBack();
		Console.WriteLine("market's Back: window " + OpenWindow(s));
		PressBack();
		Engine.Run(0.1f);
		Console.WriteLine("town menu's Back: window " + OpenWindow(s) + ", map paused " + s.game.pause);
		Console.WriteLine("inventory [" + string.Join(",", s.info.inventory) + "], money " + s.info.money + ", not_sell_index " + PlayerPrefs.GetInt("not_sell_index"));

		// Money is captured before waiting for payday, so the change can be printed afterwards.
		int money = s.info.money;
		Payday(s);
		// Clicks a fixed point on the payday window and runs 0.5 s before reading money, the
		// stored keys and the pause flag.
		Engine.Click(480, 615);
		Engine.Run(0.5f);
		Console.WriteLine("money " + money + " -> " + s.info.money + ", saved money " + PlayerPrefs.GetInt("money") + ", save " + PlayerPrefs.GetInt("save") + ", map paused " + s.game.pause);
	}

	public static void Payday(MapScene s)
	{
		// Steps in 0.25 s frames, with no limit, until window 6 is active. One more frame follows
		// before the screen is printed.
		while (!s.windows.window[6].gameObject.activeSelf)
		{
			Engine.Frame(0.25f);
		}
		Engine.Frame();
		Print("profit: payday on day " + s.game.time.day + " of month " + s.game.time.mounth);
		foreach (ScreenItem row in Engine.screen)
		{
			// Only rows starting with "+" or "-" are listed. Yellow and red are named, and any
			// other colour is printed as its value.
			if (row.text.StartsWith("+") || row.text.StartsWith("-"))
			{
				Console.WriteLine(row.text + " in " + (row.color == Color.yellow ? "yellow" : row.color == Color.red ? "red" : row.color.ToString()));
			}
		}
	}

	public static MapScene NewCampaign()
	{
		// Clears preferences, builds the map, presses Start and then the HUD's Back. MapCampaign's
		// printout calls that Back the closing of window 24.
		PlayerPrefs.DeleteAll();
		MapScene s = Scenes.Map();
		Engine.Run(0.2f);
		Press("Start");
		PressBack(250, 750);
		return s;
	}

	public static void ClickTown(sc_global_unit town)
	{
		// Clicks the world point in front of the town along z, offset by its scale plus 2. For
		// example, a town at z 40 with scale 3 gives a click at z 35.
		Engine.ClickWorld(town.transform.position - new Vector3(0, 0, town.global_unit.scale + 2));
	}

	public static sc_global_unit MapUnit(MapScene s, int index)
	{
		// Index into the map's unit transforms. This code names index 0 the player, 1 Redburg, 2
		// Bluefort, 4 Roderic and 6 Aldric.
		return s.info.global_unit_transform[index].GetComponent<sc_global_unit>();
	}

	static string Army(sc_global_unit u)
	{
		string text = u.global_unit.name + ": clan " + u.global_unit.clan + ", " + u.global_unit.unit_count + " soldiers, at (" + u.transform.position.x.ToString("f0") + ", " + u.transform.position.z.ToString("f0") + ")";
		// Appends "stopped" when an sc_global_move exists but is disabled, and "walking" when its
		// move flag is set. Units without sc_global_move get neither.
		return text + (u.hide ? ", hidden" : "") + (u.fight ? ", fighting" : "") + (u.GetComponent<sc_global_move>() && !u.GetComponent<sc_global_move>().enabled ? ", stopped" : "")
			+ (u.GetComponent<sc_global_move>() && u.GetComponent<sc_global_move>().move ? ", walking" : "");
	}

	public static MapScene LordAlone()
	{
		NewCampaign();
		Save();
		// Saves a new campaign with 5000 money and sets gu_count0 to 1 before continuing.
		// MapFight's printout calls the result the player down to his lord.
		PlayerPrefs.SetInt("gu_count0", 1);
		return Continue();
	}

	public static void Join(sc_global_unit lord, sc_global_unit town)
	{
		// Clicks 3.9 units beyond the lord, on the side away from the town. For example, a lord at
		// (10, 0, 0) and a town at the origin give a click at (13.9, 0, 0).
		Engine.ClickWorld(lord.transform.position + (lord.transform.position - town.transform.position).normalized * 3.9f);
	}

	static void MapFight()
	{
		Console.WriteLine("host: the campaign saved with the player down to his lord, continued");
		MapScene s = LordAlone();
		sc_global_unit player = MapUnit(s, 0), redburg = MapUnit(s, 1), roderic = MapUnit(s, 4), aldric = MapUnit(s, 6);
		// War is declared on clan 1 before watching the map.
		WarPeace(s, "Declare war", 1);
		Console.WriteLine(Army(player) + " | " + Army(roderic) + " | " + Army(aldric));
		// Waits frame by frame until Aldric fights, then one more frame before printing.
		while (!aldric.fight)
		{
			Engine.Frame();
		}
		Engine.Frame();
		Print("map: a fight on the map");
		Join(aldric, redburg);
		// Prints every simulated second until Aldric's fight flag clears.
		while (aldric.fight)
		{
			Engine.Run(1);
			Console.WriteLine("t=" + Time.time.ToString("f0") + ": " + Army(player) + " | " + Army(roderic) + " | " + Army(aldric) + " | " + Army(redburg));
		}
		Console.WriteLine("fight object left: " + (GameObject.Find("GlobalFight(Clone)") != null) + "; the player's lord fell on the winning side: he stands at Redburg " + (player.transform.position == redburg.transform.position)
			+ ", lord_death " + player.global_unit.lord_death + ", stacks " + player.global_unit.unit.Count + " (lord " + player.global_unit.unit[0].lord + ")");
		Engine.Run(5);
		Console.WriteLine("5 s later: " + Army(player) + " | " + Army(roderic) + " | " + Army(aldric));
		Console.WriteLine("script errors: " + Engine.errors.Count);
	}

	/// <summary>
	/// Returns the lowest index of an active window, skipping null slots, or -1 when none is
	/// active. When several windows are open, only the first is reported.
	/// </summary>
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

	/// <summary>
	/// Unlike Press, this keeps the last matching button in Engine.screen. It then runs frames *
	/// 0.05 s instead of counting frames, so the default 2 gives 0.1 s.
	/// </summary>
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

	static void MenuButtons(MapScene s, params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Press(button);
			global_windows w = s.windows;
			// Adds help_index when window 12 is open. When window 2 is open, it adds the pool's
			// stack count, units_recruit and unit_price.
			Console.WriteLine(button + " -> window " + OpenWindow(s) + (OpenWindow(s) == 12 ? ", help_index " + w.help_index : "")
				+ (OpenWindow(s) == 2 ? ", pool of " + w.global_unit.unit.Count + " stacks, units_recruit " + w.units_recruit + ", unit_price " + w.unit_price : ""));
			// The HUD's Back is pressed after each button, so the next one starts from the town
			// menu again.
			PressBack(250, 750);
		}
	}

	static void TownMenus()
	{
		MapScene s = NewCampaign();
		sc_global_unit player = MapUnit(s, 0), redburg = MapUnit(s, 1);
		ClickTown(redburg);
		Engine.Run(2);
		Print("town menu: Redburg, a town of another clan");
		// Each button is pressed and backed out of on Redburg's menu before the oath steps.
		MenuButtons(s, "Market", "Attack");
		Press("Oath", 3);
		Print("Oath -> window " + OpenWindow(s) + ", help_index " + s.windows.help_index + ", apply_index " + s.windows.apply_index + ", back_level " + s.windows.back_level);
		// The first Oath is closed with Back, so the printed clan shows whether Back leaves it
		// unchanged.
		PressWindow("Back");
		Console.WriteLine("Back: window " + OpenWindow(s) + ", player clan " + player.global_unit.clan);
		Press("Oath", 3);
		Press("OK", 3);
		// Prints "My soldiers" when that button is on screen, otherwise "Attack".
		Console.WriteLine("OK: oath given: player clan " + player.global_unit.clan + ", king " + player.global_unit.king + ", window " + OpenWindow(s) + ", button \"" + (Shows("My soldiers") ? "My soldiers" : "Attack") + "\"");
		// A second Oath followed by OK is what the printed title calls founding the player's own
		// kingdom.
		Press("Oath", 3);
		Console.WriteLine("Oath -> window " + OpenWindow(s) + ", help_index " + s.windows.help_index);
		Press("OK");
		Print("OK: own kingdom founded: player clan " + player.global_unit.clan + ", king " + player.global_unit.king + ", Red Kingdom respect to him " + s.info.clan[1].respect[0] + ", window " + OpenWindow(s));
		PressWindow("Back");
		Console.WriteLine("Back -> window " + OpenWindow(s));
		// Conquest continues on this same scene and state.
		Conquest(s);
	}

	static void Recruits()
	{
		Console.WriteLine("host: the campaign saved with 110 money, continued");
		NewCampaign();
		// The stored money is 110.
		Save(110);
		MapScene s = Continue();
		sc_global_unit player = MapUnit(s, 0), bluefort = MapUnit(s, 2);
		string[] buttons = { "Recruit", "Mercenaries" };
		// Pairs with buttons by index: 2 hires from Recruit and 3 from Mercenaries.
		int[] hires = { 2, 3 };
		ClickTown(bluefort);
		// Waits until OpenWindow reports 8, then runs one frame before pressing.
		while (OpenWindow(s) != 8)
		{
			Engine.Frame();
		}
		Engine.Frame();
		for (int b = 0; b < buttons.Length; b++)
		{
			Press(buttons[b], 3);
			Print(buttons[b] + " at Bluefort: window " + OpenWindow(s) + ", unit_price " + s.windows.unit_price);
			for (int i = 0; i < hires[b]; i++)
			{
				// pool is the sum of count over the window's global_unit stacks. For example,
				// stacks of 3 and 2 give 5.
				int money = s.info.money, army = player.global_unit.unit_count, pool = s.windows.global_unit.unit.Sum(u => u.count);
				Press("Hire");
				Console.WriteLine("Hire: money " + money + " -> " + s.info.money + ", army " + army + " -> " + player.global_unit.unit_count
					+ ", pool " + pool + " -> " + s.windows.global_unit.unit.Sum(u => u.count) + ", window " + OpenWindow(s) + (OpenWindow(s) == 12 ? ", help_index " + s.windows.help_index : ""));
			}
			PressBack(250, 750);
			Console.WriteLine("HUD's Back -> window " + OpenWindow(s));
		}
	}

	static void Conquest(MapScene s)
	{
		sc_global_unit redburg = MapUnit(s, 1), aldric = MapUnit(s, 6);
		Console.WriteLine(Army(aldric) + " | " + Army(redburg) + ", owner " + redburg.global_unit.owner);
		int money = s.info.money;
		while (redburg.global_unit.clan != 0)
		{
			// money is refreshed before each step, so after the loop it holds the value from the
			// frame before the clan became 0. The final line therefore shows the change over that
			// last frame.
			money = s.info.money;
			bool fight = redburg.fight;
			Engine.Frame();
			// Prints only on the frame where Redburg's fight flag turns from false to true.
			if (redburg.fight && !fight)
			{
				Console.WriteLine("t=" + Time.time.ToString("f1") + " a fight at Redburg: " + Army(aldric) + " | " + Army(redburg));
			}
		}
		Console.WriteLine("t=" + Time.time.ToString("f1") + " Sir Aldric takes Redburg: " + Army(redburg) + ", owner " + redburg.global_unit.owner + ", money " + money + " -> " + s.info.money);
		// After the capture, the run waits for payday and prints its rows.
		Payday(s);
	}

	public static void Sworn(MapScene s)
	{
		// Same steps as the first sworn oath in TownMenus: open Redburg's menu, press Oath, then
		// OK.
		ClickTown(MapUnit(s, 1));
		Engine.Run(2);
		Press("Oath", 3);
		Press("OK");
	}

	static void SoldierExchange()
	{
		MapScene s = NewCampaign();
		sc_global_unit player = MapUnit(s, 0), redburg = MapUnit(s, 1);
		Sworn(s);
		PressWindow("Back");
		// The label and the save key are read one frame after Back and again 0.1 s later.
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
		// Buttons are matched by exact text, so the count in parentheses must match the screen.
		Press("Swordsman (5)");
		// Lists the children of "Body screen" under window 11, in order.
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
		// Reports whether the player is hidden and whether Redburg's friend list holds his
		// transform.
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

	static void MapCampaign(MapScene s)
	{
		foreach (ScreenItem item in Engine.screen)
		{
			// Prints only the items that are not white.
			if (item.color != Color.white)
			{
				Console.WriteLine(item.kind + " \"" + item.text + "\" in " + item.color);
			}
		}
		// Types text at two screen points, with a frame after each.
		Engine.Type(410, 210, "Arthur");
		Engine.Frame();
		Engine.Type(410, 250, "Lions");
		Engine.Frame();
		Press("Blue Kingdom");
		Press("Start");
		Engine.Frame();
		// Prints clan 0's name, so the text typed above can be checked against it.
		Console.WriteLine("window 24 open " + s.windows.window[24].gameObject.activeSelf + ", clan AIs " + s.info.clan_ai.Count + ", clan 0 \"" + s.info.clan[0].name + "\"");
		PressBack(250, 750);
		Engine.Run(0.5f);
		Print("map: window 24 closed with the HUD's Back");
		MapUnits(s);
		Transform player = s.player.player;
		// In game.unit, this code takes index 5 as Lady Maren and index 2 as Bluefort.
		Vector3 maren = s.game.unit[5].position, town = s.game.unit[2].position;
		// Clicks 3.5 units from Maren toward Bluefort, which the printout calls between the two.
		Engine.ClickWorld(maren + (town - maren).normalized * 3.5f);
		Engine.Frame();
		Print("click between Lady Maren and Bluefort: window " + OpenWindow(s) + ", paused " + s.game.pause);
		Vector3 start = player.position;
		Press("Bluefort");
		Press("OK");
		Engine.Frame();
		Print("OK: the player went from " + start + " to " + s.windows.global_unit_1.global_unit.name + " at " + town + ": window " + OpenWindow(s));
		PressWindow("Back");
		// The ground click is 20 units along -x and 10 along +z from the player.
		Engine.ClickWorld(player.position + new Vector3(-20, 0, 10));
		Engine.Run(0.5f);
		Console.WriteLine("ground click: player goes to " + s.player.script_move.target_position + ", marker " + s.player.target.gameObject.activeSelf + " at " + s.player.target.position + ", icon runs " + player.GetComponentInChildren<sc_global_anim>().run);
		Engine.Run(3);
		Console.WriteLine("3 s later the player stands at " + player.position + ", moving " + s.player.script_move.move);
		Transform lord = s.game.unit[6];
		// Clicks directly on unit 6's position to set a unit as the player's target.
		Engine.ClickWorld(lord.position);
		Engine.Run(0.5f);
		Console.WriteLine("click on " + lord.GetComponent<sc_global_unit>().global_unit.name + ": the player goes to " + s.player.script_move.target.GetComponent<sc_global_unit>().global_unit.name + ", marker at " + s.player.target.position);
		for (int i = 0; i < 2; i++)
		{
			Engine.Run(3);
			Console.WriteLine("--- the living map (t=" + Time.time.ToString("f1") + ")");
			MapUnits(s);
		}
		sc_global_unit roderic = MapUnit(s, 4);
		// Waits frame by frame for Roderic's fight to start and then to end, printing map unit 5
		// beside him.
		while (!roderic.fight)
		{
			Engine.Frame();
		}
		Console.WriteLine("t=" + Time.time.ToString("f1") + ": " + Army(roderic) + " | " + Army(MapUnit(s, 5)));
		while (roderic.fight)
		{
			Engine.Frame();
		}
		Console.WriteLine("t=" + Time.time.ToString("f1") + ", the fight is over: " + Army(roderic) + " | " + Army(MapUnit(s, 5)));
		Engine.Run(5);
		Console.WriteLine("--- the living map 5 s later (t=" + Time.time.ToString("f1") + ")");
		MapUnits(s);
		MapWindows(s);
	}

	static void MapWindows(MapScene s)
	{
		Press("Map");
		Print("map window");
		// The map window's camera is the first Camera among window 3's children.
		Camera map = s.windows.window[3].GetComponentInChildren<Camera>();
		Console.WriteLine("map camera at " + map.transform.position + " over the player at " + s.player.player.position + ", size " + map.orthographicSize);
		ScreenItem plus = Find("+");
		Engine.Hold(plus.rect.center.x, plus.rect.center.y);
		Engine.Run(3);
		Console.WriteLine("held Zoom +: size " + map.orthographicSize);
		ScreenItem minus = Find("-");
		Engine.Hold(minus.rect.center.x, minus.rect.center.y);
		Engine.Run(5);
		Engine.Release();
		Console.WriteLine("held Zoom -: size " + map.orthographicSize);
		// Drags by holding at (500, 400) with mouse axes 2 and -1 for 1 s. The axes are zeroed
		// afterwards so later steps do not keep moving.
		Engine.Hold(500, 400);
		Input.SetAxis("Mouse X", 2);
		Input.SetAxis("Mouse Y", -1);
		Engine.Run(1);
		Engine.Release();
		Input.SetAxis("Mouse X", 0);
		Input.SetAxis("Mouse Y", 0);
		Console.WriteLine("dragged: map camera at " + map.transform.position);
		Press("OK");
		Console.WriteLine("OK: map open " + s.windows.window[3].gameObject.activeSelf + ", paused " + s.game.pause + ", time scale " + Time.timeScale);
		Press("Diplomacy");
		Press("Map");
		// The HUD's Back is followed by a window Back, and the pause and window 4 state are read
		// after each step.
		PressBack(250, 750);
		Engine.Run(0.1f);
		Print("HUD Diplomacy, HUD Map, then HUD Back");
		PressBack();
		Engine.Run(0.1f);
		Console.WriteLine("Diplomacy's Back: window 4 open " + s.windows.window[4].gameObject.activeSelf + ", paused " + s.game.pause);
		Press("Diplomacy");
		Console.WriteLine("HUD Diplomacy again: window 4 open " + s.windows.window[4].gameObject.activeSelf);
		Press("Lordship");
		Console.WriteLine("HUD Lordship: window " + OpenWindow(s) + ", paused " + s.game.pause);
		PressBack();
		Engine.Run(0.1f);
		Console.WriteLine("Lordship's Back: window 20 open " + s.windows.window[20].gameObject.activeSelf + ", paused " + s.game.pause);
	}

	static void MapUnits(MapScene s)
	{
		foreach (ScreenItem item in Engine.screen)
		{
			// Lists the shown names, meaning items whose text contains "-" and that are not black.
			if (item.text.Contains("-") && item.color != Color.black)
			{
				Console.WriteLine("name \"" + item.text + "\" in " + item.color);
			}
		}
		foreach (Transform t in s.game.unit)
		{
			sc_global_unit u = t.GetComponent<sc_global_unit>();
			string text = u.global_unit.name + " clan " + u.global_unit.clan + " at " + t.position + " soldiers " + u.global_unit.unit_count + (u.hide ? " hidden" : "");
			sc_global_anim anim = t.GetComponentInChildren<sc_global_anim>();
			// Icon state is reported only for units with an sc_global_anim child. Targets are
			// reported only while moving: a unit's name when there is a target, otherwise the
			// target position.
			if (anim)
			{
				text += ", icon " + (anim.run ? "runs" : "idle") + (anim.GetComponent<MeshRenderer>().enabled ? " shown" : " hidden");
			}
			sc_global_move move = t.GetComponent<sc_global_move>();
			if (move && move.move)
			{
				text += ", going to " + (move.target ? move.target.GetComponent<sc_global_unit>().global_unit.name : move.target_position.ToString());
			}
			sc_global_build build = t.GetComponent<sc_global_build>();
			if (build)
			{
				// Recruit and mercenary stack counts are reported only for units with
				// sc_global_build.
				text += ", recruits " + build.recruit.unit.Count + ", mercenaries " + build.mercenary.unit.Count;
			}
			Console.WriteLine(text);
		}
	}

	static string Health(sc_game game, int team)
	{
		string text = "";
		foreach (Transform t in game.team_units[team]._transform)
		{
			// The result is space separated with a trailing space, and empty for an empty team.
			text += t.GetComponent<sc_man_new>().health + " ";
		}
		return text;
	}

	static string Engines(sc_game game)
	{
		string text = "";
		foreach (Transform t in game.siege)
		{
			sc_siege e = t.GetComponent<sc_siege>();
			// "archers ignore it" is printed when the engine's tower flag is set.
			text += t.name + " (health " + e.health + (e.dinamic ? ", dynamic" : "") + (e.tower ? ", archers ignore it" : "") + ") ";
		}
		return text;
	}

	public static BattleScene RangeWithBow()
	{
		// Each key is stored as a name, value pair before the range scene is built.
		Saved("save", 1, "accuracy", 100, "power", 100, "armor3", 11, "stamina", 10);
		BattleScene s = Scenes.Range();
		Engine.Frame();
		return s;
	}

	static void Range()
	{
		BattleScene s = RangeWithBow();
		sc_man_new man = s.game.player.GetComponent<sc_man_new>();
		Transform target = GameObject.Find("Target").transform;
		Console.WriteLine("range: the player (a bow, stamina " + s.player.stamina + ") stands " + Vector3.Distance(man.transform.position, target.position) + " m before a practice target");
		// Three shots, turned to yaw 90 and then to 0 twice. A shot counts as a hit when the
		// "arrow hit target" count grew during its 1.5 s hold.
		foreach (float yaw in new[] { 90f, 0f, 0f })
		{
			Turn(s.camera.transform, yaw);
			int hits = Sounds("arrow hit target");
			Key(KeyCode.Mouse0, 1.5f);
			// The last help_text entry is taken as the points text. It is printed only if a label
			// with exactly that text is on screen.
			string points = s.game.help_text.Count > 0 ? s.game.help_text[s.game.help_text.Count - 1] : "";
			Console.WriteLine("camera turned to " + s.camera.transform.eulerAngles.y.ToString("f0") + ", left click: " + (Sounds("arrow hit target") > hits
				? "the target is hit (sound), the screen shows " + (Find(points, "label") != null ? points : "no") + " points, experience " + s.info.experience
				: "the arrow flies past the target") + "; stamina " + s.player.stamina);
		}
		Transform tower = GameObject.Find("Tower(Clone)").transform;
		Console.WriteLine("castle tower at " + tower.position + ": body " + tower.renderer.material.name + ", roof '" + tower.FindChild("Roof 1").name + "' "
			+ (tower.FindChild("Roof 1").gameObject.activeSelf ? "on" : "off") + " in " + tower.FindChild("Roof 1").renderer.material.name + ", team " + tower.GetComponent<sc_tower>().team);
		Console.WriteLine("siege engines: " + Engines(s.game));
		// Six steps of 2 s each.
		for (int i = 1; i <= 6; i++)
		{
			Engine.Run(2);
			Console.WriteLine("t=" + Time.time.ToString("f0") + " s: red archers' health " + Health(s.game, 1) + "; siege engines: " + Engines(s.game)
				+ "; bow shots heard: " + Sounds("shot bow"));
		}
		// The player steps sideways by holding the Horizontal axis at 1 for 1 s.
		Input.SetAxis("Horizontal", 1);
		Engine.Run(1);
		Input.SetAxis("Horizontal", 0);
		// Picks the red man nearest the player, turns to LookRotation's yaw toward him and holds
		// the left button for 3 s.
		sc_man_new foe = s.game.team_units[1]._transform.OrderBy(t => Vector3.Distance(t.position, man.transform.position)).First().GetComponent<sc_man_new>();
		float away = Vector3.Distance(foe.transform.position, man.transform.position);
		Turn(s.camera.transform, Quaternion.LookRotation(foe.transform.position - man.transform.position).eulerAngles.y);
		Key(KeyCode.Mouse0, 3);
		Console.WriteLine("the player steps aside to x " + man.transform.position.x.ToString("f0") + ", turns the camera to the nearest red archer " + away.ToString("f0") + " m away, left click: his health " + foe.health
			+ (foe.death ? ", he falls" : "") + "; the player's experience " + s.info.experience + ", inventory [" + string.Join(", ", s.info.inventory) + "]");
	}

	static string Posts(BattleScene s, int team)
	{
		int posts = 0, holding = 0, living = 0;
		float x = 0;
		// Men without sc_bot_new are left out of every count.
		foreach (Transform t in s.game.team_units[team]._transform)
		{
			sc_bot_new bot = t.GetComponent<sc_bot_new>();
			if (bot)
			{
				// The tactic team's posts are the sworder points plus the archer points. The other
				// team uses the attack points.
				Vector3[] points = team == s.fight.tactic_team ? s.fight.points_sworder.Concat(s.fight.points_archer).ToArray() : s.fight.points_attack;
				// A man is at his post within 1.5 units of any post and within 6 degrees of the
				// facing. For example, yaw 265 against -90 gives DeltaAngle 5, which counts.
				posts += points.Any(p => Vector3.Distance(p, t.position) < 1.5f) && Mathf.Abs(Mathf.DeltaAngle(t.eulerAngles.y, team == s.fight.tactic_team ? -90 : 90)) < 6 ? 1 : 0;
				holding += bot.tactic_defence ? 1 : 0;
				living++;
				x += t.position.x;
			}
		}
		// Max(living, 1) keeps the mean at 0 when no men are counted.
		return living + " men, " + posts + " at their posts facing " + (team == s.fight.tactic_team ? "-90" : "90") + ", " + holding + " holding, mean x " + (x / Mathf.Max(living, 1)).ToString("f0");
	}

	public static BattleScene SiegeScene()
	{
		// Only stamina 10 is stored before the siege scene is built.
		Saved("stamina", 10);
		return Scenes.Siege();
	}

	public static sc_man_new WalkToGate(BattleScene s)
	{
		sc_man_new man = s.game.player.GetComponent<sc_man_new>();
		Input.SetAxis("Vertical", 1);
		// Holds Vertical forward, with no time limit, until the player's x reaches -3.
		while (man.transform.position.x < -3)
		{
			Engine.Frame();
		}
		Input.SetAxis("Vertical", 0);
		return man;
	}

	static void Siege()
	{
		BattleScene s = SiegeScene();
		Engine.Frame();
		Transform castle = GameObject.Find("Castle").transform;
		// The castle's type is read from the FightInfo object's sc_fight_info.
		Console.WriteLine("siege: the castle takes type " + GameObject.Find("FightInfo").GetComponent<sc_fight_info>().type_castle + " from FightInfo: walls "
			+ castle.FindChild("Walls").renderer.material.name + ", roof " + (castle.FindChild("Roof 1").gameObject.activeSelf ? "on" : "off"));
		foreach (GameObject g in Engine.SceneObjects().Where(g => g.GetComponent<sc_tower>()))
		{
			Console.WriteLine("tower at " + g.transform.position + ": body " + g.transform.renderer.material.name + ", roof " + (g.transform.FindChild("Roof 1").gameObject.activeSelf ? "on" : "off")
				+ ", team " + g.GetComponent<sc_tower>().team);
		}
		Engine.Run(30);
		Console.WriteLine("t=30 s, can_attack " + s.fight.can_attack + ": defenders " + Posts(s, 1) + "; attackers " + Posts(s, 0));
		sc_man_new man = WalkToGate(s);
		Console.WriteLine("t=" + Time.time.ToString("f0") + " s: the player walks (Vertical axis) to the gate, health " + man.health + ", stamina " + s.player.stamina);
		sc_gate gate = GameObject.Find("Gate").GetComponent<sc_gate>();
		// A destroyed sc_gate compares false, so the loop ends after the blow that breaks the
		// gate. That last line takes the breaking branch.
		while (gate)
		{
			Key(KeyCode.Mouse0, 1.1f);
			Console.Write("left click, stamina " + s.player.stamina + ", ");
			// The gate's bar is the blue "health" item. Its width is printed against that of the
			// "health back" item.
			ScreenItem bar = Engine.screen.Find(i => i.text == "health" && i.color == Color.blue);
			Console.WriteLine("blow: " + (gate ? "gate health " + gate.health + ", bar " + bar.rect.width.ToString("f0") + " px of " + Find("health back").rect.width + ", leaves pushed at "
				+ gate.gate_0.rigidbody.velocity.magnitude.ToString("f0") + " m/s" : "the gate breaks: " + string.Join(", ", Engine.sounds.ConvertAll(c => c.name).FindAll(n => n.StartsWith("gate")))
				+ ", broken model " + (GameObject.Find("Broken gate") ? "shown" : "absent") + ", blocker " + (GameObject.Find("Blocker") ? "on" : "off") + ", can_attack " + s.fight.can_attack));
		}
		for (int i = 0; i < 6; i++)
		{
			Engine.Run(5);
			Console.WriteLine("t=" + Time.time.ToString("f0") + " s: attackers " + Posts(s, 0) + "; defenders " + Posts(s, 1) + "; dead " + s.game.death_units.Count + " (the player's health " + man.health + ")"
				+ "; broken gate " + (GameObject.Find("Broken gate") ? "lies" : "gone"));
		}
		// The "default" model is captured before DestroyShield, so its parent and tag can be read
		// after the call but before the next frame.
		Transform model = GameObject.Find("default").transform;
		s.game.DestroyShield(GameObject.Find("Shield").transform);
		string smashed = "host: sc_game.DestroyShield(Shield): its model " + (model.parent ? "stays on the shield" : "comes off") + " tagged " + model.tag + " for the Exploder";
		Engine.Frame();
		Console.WriteLine(smashed + ", sound " + (Sounds("destroy shield") > 0) + ", shield " + (GameObject.Find("Shield") ? "stays" : "gone"));
	}

	static string Soldier(sc_man_new me, BattleScene s)
	{
		return "health " + me.health + ", stamina " + s.player.stamina + ", experience " + s.info.experience + ", level " + s.info.clan[0].units[0].level
			+ ", inventory [" + string.Join(", ", s.info.inventory) + "], red living " + Living(s.game, 1);
	}

	static void Soldier()
	{
		Saved("save", 1, "power", 100, "armor3", 10, "stamina", 3);
		BattleScene s = Scenes.Battle();
		Engine.Frame();
		sc_man_new me = s.game.player.GetComponent<sc_man_new>();
		Console.WriteLine("a new battle, the player's soldier: " + Soldier(me, s) + "; camera " + s.camera.transform.position + " behind the body " + me.transform.position);
		// clicks counts attack rounds. The loop ends when the player dies, red is empty, or game
		// time reaches 200 s.
		for (int clicks = 0; !me.death && Living(s.game, 1) > 0 && Time.time < 200;)
		{
			Transform foe = null;
			foreach (Transform t in s.game.team_units[1]._transform)
			{
				// Keeps the red man nearest the player.
				foe = !foe || Vector3.Distance(t.position, me.transform.position) < Vector3.Distance(foe.position, me.transform.position) ? t : foe;
			}
			Vector3 to = foe.position - me.transform.position;
			// Walks forward while more than 2 m away, otherwise sets the axis to 0.01 instead of
			// zero.
			Input.SetAxis("Vertical", to.magnitude > 2f ? 1f : 0.01f);
			Turn(s.camera.transform, Quaternion.LookRotation(to).eulerAngles.y);
			// Attacks only in the first five rounds, within 2.2 m and within 5 degrees of facing
			// the foe.
			if (clicks < 5 && to.magnitude <= 2.2f && Mathf.Abs(Mathf.DeltaAngle(me.transform.eulerAngles.y, Quaternion.LookRotation(to).eulerAngles.y)) < 5f)
			{
				Input.SetAxis("Vertical", 0);
				// In the second round, two 0.05 s left clicks come before the usual 1.1 s click.
				if (clicks == 1)
				{
					Key(KeyCode.Mouse0, 0.05f);
					Key(KeyCode.Mouse0, 0.05f);
				}
				// The first round holds the right button for 5 s. Later rounds hold the left
				// button for 1.1 s.
				Key(clicks > 0 ? KeyCode.Mouse0 : KeyCode.Mouse1, clicks > 0 ? 1.1f : 5f);
				// clicks++ prints its old value. After the increment clicks is one more, so clicks
				// - 1 gives the same number. For example, old value 1 prints "left click 1" with
				// the three-clicks note, because clicks is now 2.
				Console.WriteLine("t=" + Time.time.ToString("f1") + (clicks++ > 0 ? " left click " + (clicks - 1) + (clicks == 2 ? " (three clicks in three frames)" : "") : " 5 s behind the shield (right button), blows on it " + Sounds("hit shield"))
					+ ", a red man " + to.magnitude.ToString("f1") + " m ahead: " + Soldier(me, s)
					+ (Engine.screen.Exists(i => i.text.StartsWith("+ ")) ? "; help shows \"" + Engine.screen.Find(i => i.text.StartsWith("+ ")).text + "\"" : ""));
			}
		}
		Input.SetAxis("Vertical", 0);
		Engine.Frame();
		Print("the player falls");
		Console.WriteLine("horses on the field " + Active("Horse") + ", the dead " + string.Join(", ", s.game.death_units.ConvertAll(t => t.GetComponent<sc_man_new>().unit.name + (t.GetComponent<sc_man_new>().horse ? " (rider)" : ""))));
		Console.WriteLine("input object on " + s.game.input.gameObject.activeSelf);
		// Restart is pressed, then the units and the dead are counted straight away and again 4 s
		// later.
		Press("Restart");
		Console.WriteLine("field after restart: units " + s.game.units.Count + ", dead " + s.game.death_units.Count);
		Engine.Run(4);
		Console.WriteLine("4 s later: green " + Living(s.game, 0) + ", red " + Living(s.game, 1) + ", the player's body " + (s.player.player ? "back" : "gone") + ", game over shown " + s.game.lab_gameover.enabled
			+ ", horses " + Active("Horse") + " for riders " + s.game.units.Count(t => t.GetComponent<sc_man_new>().horse));
		Press("Exit");
		Console.WriteLine("Exit: level asked " + Application.requestedLevel + "; script errors: " + string.Join("; ", Engine.errors));
	}

	static int Active(string name)
	{
		int n = 0;
		foreach (GameObject g in Engine.SceneObjects())
		{
			// Matches by name prefix, so every active object whose name starts with the prefix
			// counts.
			n += g.name.StartsWith(name) && g.activeInHierarchy ? 1 : 0;
		}
		return n;
	}

	static void Options(string title, BattleScene s)
	{
		AudioSource music = s.game.GetComponent<AudioSource>();
		// The counts are printed against fixed totals of 2 for grass, 3 for trees and 2 for rocks.
		Console.WriteLine(title + ": grass " + Active("Grass") + "/2, trees " + Active("Tree") + "/3, interior " + Active("Interior(Clone)") + ", rocks " + Active("Rock") + "/2, shadows "
			+ GameObject.Find("Sun").GetComponent<Light>().shadows + ", music " + (music.clip ? music.clip.name : "none") + " at volume " + music.volume.ToString("f2") + ", saved label \"" + GameObject.Find("Saved label").GetComponent<gui_label>().text + "\"");
	}

	static string Paused(BattleScene s)
	{
		return "time scale " + Time.timeScale + ", rain muted " + s.weather.mute + ", camera shown " + s.camera.gameObject.activeSelf + ", player shown " + s.game.player.gameObject.activeSelf
			+ ", sc_player on " + s.player.enabled;
	}

	static void WalkIn(BattleScene s, string title)
	{
		// When the scene has no Door, the walk prints no door lines.
		sc_door door = GameObject.Find("Door") ? GameObject.Find("Door").GetComponent<sc_door>() : null;
		bool open = false;
		Input.SetAxis("Vertical", 1);
		// Walks forward until a Talk button appears, printing each change of the door's open flag.
		while (Find("Talk", "button") == null)
		{
			Engine.Frame();
			if (door && door.open != open)
			{
				open = door.open;
				Console.WriteLine("  the player at z " + s.game.player.position.z.ToString("f1") + ": the door " + (open ? "opens" : "closes"));
			}
		}
		Input.SetAxis("Vertical", 0);
		Print(title + " (z " + s.game.player.position.z.ToString("f1") + ")");
	}

	static void Armourer()
	{
		// Each option key is stored as a name, value pair before the armourer scene is built.
		Saved("grass", 5, "interior", 1, "quality", 1, "shadow", 1);
		BattleScene s = Scenes.Armourer();
		// 4.5 s is run before the options are read.
		Engine.Run(4.5f);
		Options("armourer scene, options grass 5, interior 1, quality 1, shadow 1", s);
		// units[1] is taken as the armourer.
		Console.WriteLine("the armourer: " + s.game.units[1].GetComponent<sc_man_new>().unit.name + " of clan 9; action button shown " + (Find("Talk", "button") != null));
		WalkIn(s, "the player in the armourer's area");
		Press("Talk");
		Console.WriteLine("pressed: window 16 open " + s.windows.window[16].gameObject.activeSelf + ", " + Paused(s) + ", action button shown " + (Find("Talk", "button") != null));
	}

	static void Doctor()
	{
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Doctor();
		Engine.Run(4.5f);
		Options("doctor scene at 22 o'clock, options off", s);
		sc_man_new me = s.game.player.GetComponent<sc_man_new>();
		Console.WriteLine("the player (team " + me.team + ") comes in: health " + me.health + "/" + me.health_max + "; health bars on screen " + Engine.screen.FindAll(i => i.text == "health back").Count);
		WalkIn(s, "the player in the doctor's area");
		Press("Talk");
		Print("Talk pressed: window 17 open " + s.windows.window[17].gameObject.activeSelf + ", " + Paused(s));
		// Back gets three frames before the window and pause state are read.
		Press("Back", 3);
		Console.WriteLine("Back pressed: window 17 open " + s.windows.window[17].gameObject.activeSelf + ", " + Paused(s) + ", action button shown " + (Find("Talk", "button") != null));
		Press("Talk");
		Press("OK");
		Console.WriteLine("Talk, then OK pressed: window 17 open " + s.windows.window[17].gameObject.activeSelf + ", time scale " + Time.timeScale + ", patient shown " + (GameObject.Find("Patient") != null)
			+ ", player shown " + me.gameObject.activeSelf + ", door open " + GameObject.Find("Door").GetComponent<sc_door>().open);
		// Three steps of 2.6 s, each reading the patient, the player, the door, health and the
		// stored medicament.
		for (int i = 0; i < 3; i++)
		{
			Engine.Run(2.6f);
			Console.WriteLine("t=" + Time.time.ToString("f1") + " s: patient shown " + (GameObject.Find("Patient") != null) + ", player shown " + me.gameObject.activeSelf + ", door open "
				+ GameObject.Find("Door").GetComponent<sc_door>().open + ", health " + me.health + ", medicament stored " + PlayerPrefs.GetInt("medicament"));
		}
		// Holding Vertical at -1 for 2 s walks the player back out.
		Input.SetAxis("Vertical", -1);
		Engine.Run(2);
		Input.SetAxis("Vertical", 0);
		Console.WriteLine("the player walks back out to z " + me.transform.position.z.ToString("f1") + ": door open " + GameObject.Find("Door").GetComponent<sc_door>().open + "; script errors: " + string.Join("; ", Engine.errors));
	}
}
