/*
 * Walks the town menu of Redburg (map unit 1) in a fresh campaign for each test. It checks each
 * button's window, the oath chain that leads to a kingdom, moving soldiers, and hiring. OwnTown
 * swears fealty, backs out and returns to the town, so its owner menu opens.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class TownMenuTests
{
	MapScene s = Program.NewCampaign();

	sc_global_unit Town => Program.MapUnit(s, 1);

	void Back()
	{
		Program.PressBack(250, 750);
	}

	void OwnTown()
	{
		Program.Sworn(s);
		Program.PressWindow("Back");
		Program.ClickTown(Town);
		Engine.Run(1);
	}

	[Fact]
	public void TownMenuButtonsOpenTheirWindows()
	{
		Program.ClickTown(Town);
		Engine.Run(2);
		Assert.True(Shows("Recruit") && Shows("Mercenaries") && Shows("Market") && Shows("Attack") && Shows("Oath") && Shows("Wait"));
		sc_global_build build = Town.GetComponent<sc_global_build>();
		Press("Mercenaries");
		Assert.Equal(2, Program.OpenWindow(s));
		Assert.Same(build.mercenary, s.windows.global_unit);
		Assert.True(s.windows.units_recruit);
		// Mercenaries cost 50 each and recruits 5, and each window shows that town's pool.
		Assert.Equal(50, s.windows.unit_price);
		Back();
		Press("Recruit");
		Assert.Same(build.recruit, s.windows.global_unit);
		Assert.Equal(5, s.windows.unit_price);
		Back();
		Assert.Equal(8, Program.OpenWindow(s));
		Press("Attack");
		// Back from a pool returns to window 8, and Attack opens window 5.
		Assert.Equal(5, Program.OpenWindow(s));
	}

	[Fact]
	public void OwnTownMenuButtons()
	{
		OwnTown();
		// An owned town opens window 10. Control opens 33, and My soldiers opens 11, whose Back
		// goes to 10.
		Assert.Equal(10, Program.OpenWindow(s));
		Press("Control");
		Assert.Equal(33, Program.OpenWindow(s));
		Back();
		Press("My soldiers");
		Assert.Equal(11, Program.OpenWindow(s));
		Assert.Equal(10, s.windows.back_level);
		Program.PressWindow("Back");
		Press("Wait");
		Assert.Equal(-1, Program.OpenWindow(s));
		// Wait closes all windows and hides the player in the town.
		Assert.True(Program.MapUnit(s, 0).hide);
		Assert.Contains(Program.MapUnit(s, 0).transform, Town.friend);
		Program.ClickTown(Town);
		Engine.Run(1);
		Program.PressWindow("Back");
		Engine.Frame();
		Assert.Equal(-1, Program.OpenWindow(s));
		// Backing out of the revisited town saves, shown by the label for one frame.
		Assert.True(Shows("Saving..."));
		Engine.Run(0.1f);
		Assert.False(Shows("Saving..."));
		Assert.Equal(1, PlayerPrefs.GetInt("save"));
	}

	[Fact]
	public void OathJoinsTheClanThenFoundsAKingdom()
	{
		sc_global_unit player = Program.MapUnit(s, 0);
		Program.ClickTown(Town);
		Engine.Run(2);
		Press("Oath", 3);
		Assert.Equal(9, Program.OpenWindow(s));
		// The first oath only opens window 9 with help and apply index 1. Backing out leaves the
		// player in clan 0.
		Assert.Equal(new[] { 1, 1 }, new[] { s.windows.help_index, s.windows.apply_index });
		Assert.True(Shows("OK"));
		Program.PressWindow("Back");
		Assert.Equal(8, Program.OpenWindow(s));
		Assert.Equal(0, player.global_unit.clan);
		Press("Oath", 3);
		Press("OK", 3);
		// Oath then OK puts the player in clan 1.
		Assert.Equal(1, player.global_unit.clan);
		Assert.Equal(0, player.global_unit.king);
		Assert.True(Shows("My soldiers"));
		Press("Oath", 3);
		// A second oath shows help index 2. Confirming it makes the player king 1 of clan 0, at
		// war with clan 1 both ways, and window 15 announces it.
		Assert.Equal(2, s.windows.help_index);
		Press("OK", 3);
		Assert.Equal(0, player.global_unit.clan);
		Assert.Equal(1, player.global_unit.king);
		Assert.Equal(-1, s.info.clan[1].respect[0]);
		Assert.Equal(-1, s.info.clan[0].respect[1]);
		Assert.Equal(15, Program.OpenWindow(s));
		Assert.True(Shows("Red Kingdom") && Shows("declares war on") && Shows("PlayerClan"));
	}

	[Fact]
	public void OathFromAThirdClanOnlyHelps()
	{
		Program.Sworn(s);
		Program.PressWindow("Back");
		Program.ClickTown(Program.MapUnit(s, 2));
		for (int i = 0; i < 600 && Program.OpenWindow(s) != 8; i++)
		{
			Engine.Frame();
		}
		Press("Oath", 3);
		// A sworn player's oath at another clan's town (Bluefort) only opens window 12 with help
		// index 3.
		Assert.Equal(12, Program.OpenWindow(s));
		Assert.Equal(3, s.windows.help_index);
	}

	[Fact]
	public void SoldiersMoveBetweenArmyAndTown()
	{
		OwnTown();
		Press("My soldiers");
		Transform preview = s.windows.window[11].Find("Body screen");
		Assert.True(preview.gameObject.activeSelf);
		Press("Swordsman (5)");
		// Picking a stack shows its body model in the preview.
		Assert.Single(preview);
		Assert.Equal("Body(Clone)", preview.GetChild(0).name);
		Press("Give");
		// Give moves one soldier, so the army has 4 and the town 1. Take brings him back: the army
		// shows 6 and the town one less.
		Assert.True(Shows("Swordsman (4)") && Shows("Swordsman (1)"));
		int count = Town.global_unit.unit_count;
		Press("Swordsman (1)");
		Press("Take");
		Engine.Frame();
		Assert.True(Shows("Swordsman (5)") && Shows("Soldiers(6)") && Shows("Soldiers(" + (count - 1) + ")"));
		Program.PressWindow("Back");
		Assert.Equal(10, Program.OpenWindow(s));
	}

	[Fact]
	public void SoldiersCanBeGivenToAnEmptyGarrison()
	{
		Program.Sworn(s);
		Program.PressWindow("Back");
		Program.Save();
		// Sets the saved soldier count of unit 1 to 0, so the town starts with an empty garrison.
		PlayerPrefs.SetInt("gu_count1", 0);
		s = Program.Continue();
		Program.ClickTown(Town);
		Engine.Run(1);
		Press("My soldiers");
		Press("Swordsman (5)");
		Press("Give");
		Engine.Frame();
		Assert.True(Shows("Swordsman (4)") && Shows("Swordsman (1)"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LordStaysAndTheTownKeepsItsLastSoldier()
	{
		OwnTown();
		Press("My soldiers");
		Press("Give");
		// Give leaves a count of 1 in the first army stack.
		Assert.Equal(1, Program.MapUnit(s, 0).global_unit.unit[0].count);
		for (int i = 0; i < 40 && Program.OpenWindow(s) == 11; i++)
		{
			// Take stops being allowed when the town would drop below one soldier: window 12 opens
			// with help index 1 and the town keeps 1.
			Press("Take");
		}
		Assert.Equal(12, Program.OpenWindow(s));
		Assert.Equal(1, s.windows.help_index);
		Assert.Equal(1, Town.global_unit.unit_count);
	}

	[Fact]
	public void HiringPaysForEachSoldierUntilTheMoneyIsShort()
	{
		Program.Save(110);
		s = Program.Continue();
		sc_global_unit player = Program.MapUnit(s, 0), bluefort = Program.MapUnit(s, 2);
		Program.ClickTown(bluefort);
		for (int i = 0; i < 600 && Program.OpenWindow(s) != 8; i++)
		{
			Engine.Frame();
		}
		Engine.Frame();
		Press("Recruit", 3);
		ClassGlobalMapUnit pool = bluefort.GetComponent<sc_global_build>().recruit;
		int army = player.global_unit.unit_count, count = pool.unit[0].count;
		for (int i = 0; i < count; i++)
		{
			// With 110 money at 5 each, every recruit in the pool is hired, so the pool ends empty
			// and the money drops by 5 per soldier.
			Press("Hire");
		}
		Assert.Empty(pool.unit);
		Assert.Equal(army + count, player.global_unit.unit_count);
		Assert.Equal(110 - 5 * count, s.info.money);
		Back();
		Press("Mercenaries", 3);
		int money = s.info.money;
		army = player.global_unit.unit_count;
		count = s.windows.global_unit.unit.Sum(u => u.count);
		// Only the first mercenary at 50 is hired. The second press opens window 12 with help
		// index 0 and leaves money, army and pool as they were after the first.
		Press("Hire");
		Press("Hire");
		Assert.Equal(12, Program.OpenWindow(s));
		Assert.Equal(0, s.windows.help_index);
		Assert.Equal(new[] { money - 50, army + 1, count - 1 }, new[] { s.info.money, player.global_unit.unit_count, s.windows.global_unit.unit.Sum(u => u.count) });
	}
}
