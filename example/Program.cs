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
		MapCampaign(s);
		Console.WriteLine("script errors: " + string.Join("; ", Engine.errors));
	}

	static void MapCampaign(MapScene s)
	{
		foreach (ScreenItem item in Engine.screen)
		{
			if (item.color != Color.white)
			{
				Console.WriteLine(item.kind + " \"" + item.text + "\" in " + item.color);
			}
		}
		Engine.Type(410, 210, "Arthur");
		Engine.Frame();
		Engine.Type(410, 250, "Lions");
		Engine.Frame();
		Press("Blue Kingdom");
		Press("Start");
		Engine.Frame();
		Console.WriteLine("window 24 open " + s.windows.window[24].gameObject.activeSelf + ", clan AIs " + s.info.clan_ai.Count + ", clan 0 \"" + s.info.clan[0].name + "\"");
		s.windows.ActivateWindow(false, 0, 0, true);
		Engine.Run(0.5f);
		Print("map: window 24 closed");
		MapUnits(s);
		Transform player = s.player.player;
		Vector3 maren = s.game.unit[5].position, town = s.game.unit[2].position;
		Engine.ClickWorld(maren + (town - maren).normalized * 3.5f);
		Engine.Frame();
		Console.WriteLine("click between Lady Maren and Bluefort: window 7 open " + s.windows.window[7].gameObject.activeSelf + ", paused " + s.game.pause + ", unit_0:");
		foreach (sc_global_unit u in s.windows.unit_0)
		{
			Console.WriteLine("  " + u.global_unit.name);
		}
		s.windows.ActivateWindow(false, 0, 0, true);
		Engine.ClickWorld(player.position + new Vector3(-20, 0, 10));
		Engine.Run(0.5f);
		Console.WriteLine("ground click: player goes to " + s.player.script_move.target_position + ", marker " + s.player.target.gameObject.activeSelf + " at " + s.player.target.position + ", icon runs " + player.GetComponentInChildren<sc_global_anim>().run);
		Engine.Run(3);
		Console.WriteLine("3 s later the player stands at " + player.position + ", moving " + s.player.script_move.move);
		Transform lord = s.game.unit[5];
		Engine.ClickWorld(lord.position);
		Engine.Run(0.5f);
		Console.WriteLine("click on " + lord.GetComponent<sc_global_unit>().global_unit.name + ": the player goes to " + s.player.script_move.target.GetComponent<sc_global_unit>().global_unit.name + ", marker at " + s.player.target.position);
		for (int i = 0; i < 3; i++)
		{
			Engine.Run(i < 2 ? 3 : 50);
			Console.WriteLine("--- the living map (t=" + Time.time.ToString("f1") + ")");
			MapUnits(s);
		}
		MapWindows(s);
	}

	static void MapWindows(MapScene s)
	{
		Press("Map");
		Print("map window");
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
		Engine.Click(250, 750);
		Engine.Run(0.1f);
		Print("HUD Diplomacy, HUD Map, then HUD Back");
		Engine.Click(480, 515);
		Engine.Run(0.1f);
		Console.WriteLine("Diplomacy's Back: window 4 open " + s.windows.window[4].gameObject.activeSelf + ", paused " + s.game.pause);
		Press("Diplomacy");
		Console.WriteLine("HUD Diplomacy again: window 4 open " + s.windows.window[4].gameObject.activeSelf);
		s.windows.ActivateWindow(true, 20, 0, true);
		Engine.Click(480, 515);
		Engine.Run(0.1f);
		Console.WriteLine("Self lord's Back: window 20 open " + s.windows.window[20].gameObject.activeSelf + ", paused " + s.game.pause);
	}

	static void MapUnits(MapScene s)
	{
		foreach (ScreenItem item in Engine.screen)
		{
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
				text += ", recruits " + build.recruit.unit.Count + ", mercenaries " + build.mercenary.unit.Count;
			}
			Console.WriteLine(text);
		}
	}
}
