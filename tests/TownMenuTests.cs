using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Host;

public class TownMenuTests
{
	MapScene s = Program.NewCampaign();

	sc_global_unit U(int index)
	{
		return Program.MapUnit(s, index);
	}

	void Back()
	{
		s.windows.Back();
		Engine.Frame();
	}

	void OpenTown(int clan)
	{
		if (clan != 0)
		{
			U(0).NewClan(clan);
		}
		Program.ClickTown(U(1));
		Engine.Run(2);
	}

	[Fact]
	public void TownMenuButtonsOpenTheirWindows()
	{
		OpenTown(0);
		Assert.True(Shows("Recruit") && Shows("Mercenaries") && Shows("Market") && Shows("Attack") && Shows("Oath") && Shows("Wait"));
		sc_global_build build = U(1).GetComponent<sc_global_build>();
		Press("Mercenaries");
		Assert.Equal(2, Program.OpenWindow(s));
		Assert.Same(build.mercenary, s.windows.global_unit);
		Assert.True(s.windows.units_recruit);
		Assert.Equal(50, s.windows.unit_price);
		Back();
		Press("Recruit");
		Assert.Same(build.recruit, s.windows.global_unit);
		Assert.Equal(5, s.windows.unit_price);
		Back();
		build.recruit.unit.Clear();
		Press("Recruit");
		Assert.Equal(12, Program.OpenWindow(s));
		Assert.Equal(0, s.windows.help_index);
		Back();
		Press("Market");
		Assert.Equal(16, Program.OpenWindow(s));
		Back();
		Press("Attack");
		Assert.Equal(5, Program.OpenWindow(s));
	}

	[Fact]
	public void OwnTownMenuButtons()
	{
		OpenTown(1);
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
		Assert.True(U(0).hide);
		Assert.Contains(U(0).transform, U(1).friend);
		OpenTown(0);
		Program.PressWindow("Back");
		Engine.Frame();
		Assert.Equal(-1, Program.OpenWindow(s));
		Assert.True(Shows("Saving..."));
		Assert.Equal(0, PlayerPrefs.GetInt("save"));
		Engine.Run(0.1f);
		Assert.False(Shows("Saving..."));
		Assert.Equal(1, PlayerPrefs.GetInt("save"));
	}

	[Fact]
	public void OathJoinsTheClanThenFoundsAKingdom()
	{
		s.info.throne = 3;
		OpenTown(0);
		Press("Oath");
		Assert.Equal(9, Program.OpenWindow(s));
		Assert.Equal(1, s.windows.help_index);
		Assert.Equal(1, s.windows.apply_index);
		Program.Confirm(s);
		Assert.Equal(1, U(0).global_unit.clan);
		Assert.Equal(0, U(0).global_unit.king);
		Assert.Equal(0, s.info.throne);
		Assert.True(Shows("My soldiers"));
		Press("Oath");
		Assert.Equal(2, s.windows.help_index);
		Program.Confirm(s);
		Assert.Equal(0, U(0).global_unit.clan);
		Assert.Equal(1, U(0).global_unit.king);
		Assert.Equal(-1, s.info.clan[1].respect[0]);
		Assert.Equal(-1, s.info.clan[0].respect[1]);
		Assert.Equal(15, Program.OpenWindow(s));
		Assert.True(Shows("Red Kingdom") && Shows("declares war on") && Shows("PlayerClan"));
	}

	[Fact]
	public void OathFromAThirdClanOnlyHelps()
	{
		OpenTown(2);
		Press("Oath");
		Assert.Equal(12, Program.OpenWindow(s));
		Assert.Equal(3, s.windows.help_index);
	}

	[Fact]
	public void SoldiersMoveBetweenArmyAndTown()
	{
		OpenTown(1);
		Press("My soldiers");
		Transform preview = s.windows.window[11].Find("Body screen");
		Assert.True(preview.gameObject.activeSelf);
		Press("Swordsman (5)");
		Assert.Single(preview);
		Assert.Equal("Body(Clone)", preview.GetChild(0).name);
		Press("Give");
		Assert.True(Shows("Swordsman (4)") && Shows("Swordsman (1)"));
		Assert.Equal(11, U(1).global_unit.unit_count);
		Press("Swordsman (1)");
		Press("Take");
		Engine.Frame();
		Assert.True(Shows("Swordsman (5)") && Shows("Soldiers(6)") && Shows("Soldiers(10)"));
		Program.PressWindow("Back");
		Assert.Equal(10, Program.OpenWindow(s));
	}

	[Fact]
	public void LordStaysAndTheTownKeepsItsLastSoldier()
	{
		OpenTown(1);
		Press("My soldiers");
		Press("Give");
		Assert.Equal(1, U(0).global_unit.unit[0].count);
		Assert.Equal(10, U(1).global_unit.unit_count);
		U(1).global_unit.unit[0].count = 1;
		Press("Take");
		Assert.Equal(12, Program.OpenWindow(s));
		Assert.Equal(1, s.windows.help_index);
		Back();
		U(1).global_unit.unit[0].count = 5;
		U(1).global_unit.recruit = 0;
		Press("Take");
		Assert.Equal(12, Program.OpenWindow(s));
	}
}
