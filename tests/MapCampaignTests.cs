/*
 * Plays whole map campaigns from a fresh or saved start and checks world behaviour frame by frame.
 * This covers the map layout, names near the camera, lord wandering, fleeing and attacking, pool
 * refills, the unit choice window, click movement, the map window and the launcher buttons. Begin
 * wipes PlayerPrefs so no save is loaded. Play also presses Start and dismisses the opening
 * window, leaving the game running.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MapCampaignTests
{
	static MapScene Begin()
	{
		PlayerPrefs.DeleteAll();
		MapScene s = Scenes.Map();
		Engine.Run(0.2f);
		return s;
	}

	static MapScene Play()
	{
		MapScene s = Begin();
		Press("Start");
		Program.PressBack(250, 750);
		Engine.Run(0.5f);
		return s;
	}

	/// <summary>
	/// G, U and Open index the map's unit transforms, their sc_global_unit, and the window list.
	/// </summary>
	static Transform G(MapScene s, int i) => s.game.unit[i];
	static sc_global_unit U(MapScene s, int i) => G(s, i).GetComponent<sc_global_unit>();
	static bool Open(MapScene s, int i) => s.windows.window[i].gameObject.activeSelf;

	[Fact]
	public void NewCampaignCreatesTheMap()
	{
		MapScene s = Begin();
		Assert.True(Find("Red Kingdom").color == Color.red && Find("Blue Kingdom").color == Color.blue);
		// Typing at this screen point gives the player the name that later shows as "Arthur-6".
		Engine.Type(410, 210, "Arthur");
		Engine.Frame();
		Press("Blue Kingdom");
		Press("Start");
		Engine.Frame();
		// After Start, window 24 is open. The map holds 12 units and only clans 1 and 2 get an AI
		// controller.
		Assert.True(Open(s, 24));
		Assert.Equal(12, s.game.unit.Count);
		Assert.Equal(new[] { 1, 2 }, s.info.clan_ai.Select(a => a.clan.index));
		Assert.True(U(s, 4).global_unit.unit[0].lord && U(s, 1).global_unit.unit_count > 0);
		Assert.True(Vector3.Distance(s.player.player.position, G(s, 2).position) < 15);
		Program.PressBack(250, 750);
		Assert.False(Open(s, 24));
		Engine.Run(0.5f);
		// Map labels read name, dash and unit count, so "Arthur-6" is the player with 6 soldiers.
		Assert.NotNull(Find("Arthur-6"));
		// With the save flag set, loading the map again restores the 12 units instead of opening
		// window 1.
		PlayerPrefs.SetInt("save", 1);
		s = Scenes.Map();
		Engine.Run(0.2f);
		Assert.True(s.game.unit.Count == 12 && !Open(s, 1));
	}

	[Fact]
	public void NamesAndIconsNearCamera()
	{
		MapScene s = Play();
		// Maren's label appears twice with the same text, once black and once blue.
		Assert.Equal(new[] { Color.black, Color.blue }, Engine.screen.Where(i => i.text == "Lady Maren-" + U(s, 5).global_unit.unit_count).Select(i => i.color));
		Assert.False(Shows("Sir Roderic"));
		// Maren's mesh renders near the start while Roderic's is switched off.
		Assert.True(G(s, 5).GetComponentInChildren<MeshRenderer>().enabled && !G(s, 4).GetComponentInChildren<MeshRenderer>().enabled);
	}

	[Fact]
	public void LordsWanderAndGoHome()
	{
		MapScene s = Play();
		// Clans 1 and 2 start at war (see MapFightTests). Setting both respects to 0 makes peace,
		// so lords 4 and 5 wander instead of fighting.
		s.info.clan[1].respect[2] = s.info.clan[2].respect[1] = 0;
		HashSet<Vector3> places = new HashSet<Vector3>();
		bool home = false;
		for (int f = 0; f < 800; f++)
		{
			Engine.Frame();
			foreach (int i in new[] { 4, 5 })
			{
				sc_global_move m = G(s, i).GetComponent<sc_global_move>();
				// Counts as going home when the move target is the transform of the lord's home
				// unit.
				home |= m.move && m.target == G(s, U(s, i).global_unit.home);
				// A move with no target transform heads to a loose point. Each distinct point is
				// collected to prove the lords pick more than one.
				if (m.move && !m.target)
				{
					places.Add(m.target_position);
				}
			}
		}
		Assert.True(home && places.Count > 1);
		// Each wander point must fall inside some target rectangle: |dx| within size.x and |dz|
		// within size.y of its centre.
		Assert.All(places, p => Assert.Contains(s.game.target, t => Mathf.Abs(p.x - t._position.x) <= t.size.x && Mathf.Abs(p.z - t._position.z) <= t.size.y));
	}

	[Fact]
	public void WeakerFleesStrongerAttacks()
	{
		MapScene s = Play();
		G(s, 4).position = new Vector3(20, 0, 0);
		G(s, 5).position = new Vector3(30, 0, 0);
		// The two lords are placed 10 apart, and Maren gets 30 extra soldiers so she is clearly
		// stronger.
		U(s, 5).AddSolders(new ClassGlobalTypeUnit { clan = 2, type = 4, count = 30 });
		bool flee = false, attack = false;
		for (int f = 0; f < 60; f++)
		{
			Engine.Frame();
			// Roderic, the weaker one, must at some frame head for unit 1, while Maren picks him
			// as her enemy.
			flee |= G(s, 4).GetComponent<sc_global_move>().target == G(s, 1);
			attack |= G(s, 5).GetComponent<sc_global_bot>().enemy == G(s, 4);
		}
		Assert.True(flee && attack);
	}

	[Fact]
	public void TownsRefillEmptyPools()
	{
		MapScene s = Play();
		sc_global_build[] towns = s.game.buildings.Select(b => b.GetComponent<sc_global_build>()).ToArray();
		foreach (sc_global_build b in towns)
		{
			// Empties every town's recruit and mercenary pools, so any stack seen later must have
			// been refilled.
			b.recruit.unit.Clear();
			b.mercenary.unit.Clear();
		}
		for (int i = 0; i < 80; i++)
		{
			Engine.Run(10, 0.5f);
			Program.PressBack(250, 750);
		}
		// At least one town ends with exactly one recruit stack and at least one has mercenaries
		// again.
		Assert.Contains(towns, b => b.recruit.unit.Count == 1);
		Assert.Contains(towns, b => b.mercenary.unit.Count > 0);
	}

	[Fact]
	public void ChoiceWindowSendsThePlayerToTheChosenUnit()
	{
		MapScene s = Play();
		// The click point lies 3.5 units from Maren toward Bluefort, so both are candidates and
		// window 7 asks which one is meant.
		Vector3 maren = G(s, 5).position, town = G(s, 2).position, point = maren + (town - maren).normalized * 3.5f;
		Engine.ClickWorld(point);
		Engine.Frame();
		Assert.True(Open(s, 7) && s.game.pause);
		Program.PressBack();
		// Backing out of the choice window leaves no window open and does not start the player
		// moving.
		Assert.Equal(-1, Program.OpenWindow(s));
		Assert.False(s.player.script_move.move);
		Engine.ClickWorld(point);
		Engine.Frame();
		Press("Lady Maren");
		Press("OK");
		Assert.Same(G(s, 5), s.player.script_move.target);
		Engine.ClickWorld(point);
		Engine.Frame();
		Press("Bluefort");
		Press("OK");
		Assert.Same(G(s, 2), s.player.script_move.target);
		Engine.Run(10);
		// Reaching the chosen town opens window 8, with that town as global_unit_1.
		Assert.Equal(8, Program.OpenWindow(s));
		Assert.Same(U(s, 2), s.windows.global_unit_1);
	}

	[Fact]
	public void ClicksMoveThePlayer()
	{
		MapScene s = Play();
		Transform p = s.player.player, lord = G(s, 6);
		Vector3 point = p.position + new Vector3(-20, 0, 10);
		Engine.ClickWorld(point);
		Engine.Frame();
		sc_global_anim icon = p.GetComponentInChildren<sc_global_anim>();
		// The click shows a target marker 1 unit above the point and starts the run animation.
		Assert.True(s.player.target.gameObject.activeSelf && icon.run && Vector3.Distance(s.player.target.position, point + Vector3.up) < 0.1f);
		Engine.Run(4);
		Assert.True(Vector3.Distance(p.position, point) < 0.1f && !icon.run);
		float d = Vector3.Distance(p.position, lord.position);
		// After U(6) joins U(1), the player's move retargets to that lord and the gap to him
		// shrinks.
		Program.Join(U(s, 6), U(s, 1));
		Engine.Run(0.3f);
		Assert.Same(lord, s.player.script_move.target);
		Assert.True(Vector3.Distance(p.position, lord.position) < d);
	}

	[Fact]
	public void MapWindowZoomsPansCloses()
	{
		MapScene s = Play();
		Press("Map");
		Camera cam = s.windows.window[3].GetComponentInChildren<Camera>();
		Assert.Equal(s.player.player.position.x, cam.transform.position.x);
		Assert.True(Shows("Bluefort-") && Shows("Redburg-"));
		Engine.Hold(30, 315);
		Engine.Run(3);
		// Holding at these two points zooms to the 20 and 100 sizes. Dragging with Mouse X moves
		// the camera to z = -100.
		Assert.Equal(20, cam.orthographicSize);
		Engine.Hold(30, 355);
		Engine.Run(5);
		Assert.Equal(100, cam.orthographicSize);
		Engine.Hold(500, 400);
		Input.SetAxis("Mouse X", 3);
		Engine.Run(1);
		Assert.Equal(-100, cam.transform.position.z);
		Press("OK");
		// OK closes window 3, unpauses, and puts timeScale back to 1.
		Assert.False(Open(s, 3) || s.game.pause || Time.timeScale != 1);
	}

	[Fact]
	public void LaunchersAndBack()
	{
		MapScene s = Play();
		Press("Diplomacy");
		// Opening the map from Diplomacy closes window 4. The click at 250, 750 goes back to it.
		Press("Map");
		Assert.False(Open(s, 4));
		Engine.Click(250, 750);
		Engine.Run(0.1f);
		Assert.True(Open(s, 4) && Shows("Declare war"));
		Engine.Click(480, 515);
		Engine.Run(0.1f);
		Assert.False(Open(s, 4) || s.game.pause);
		Press("Diplomacy");
		Assert.True(Open(s, 4));
		Press("Lordship");
		// Lordship opens window 20 and pauses. The click at 480, 515 closes it and unpauses, as it
		// does for Diplomacy.
		Assert.True(Open(s, 20) && s.game.pause);
		Engine.Click(480, 515);
		Engine.Run(0.1f);
		Assert.False(Open(s, 20) || s.game.pause);
	}
}
