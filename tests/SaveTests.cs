/*
 * Checks the in-game menu and the PlayerPrefs round trip of a map campaign. Continue loads the map
 * over whatever prefs exist, and Unit reads a unit by its saved transform index. Saving shows a
 * label for one frame before writing. Exit and continue must bring back player stats, inventory,
 * positions, town works, stacks, respect and the clock.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Host;

public class SaveTests
{
	static MapScene Continue()
	{
		MapScene s = Scenes.Map();
		Engine.Frame();
		return s;
	}

	static sc_global_unit Unit(MapScene s, int index)
	{
		return s.info.global_unit_transform[index].GetComponent<sc_global_unit>();
	}

	[Fact]
	public void MenuShowsTextsReturnClosesAndReopens()
	{
		MapScene s = Program.NewCampaign();
		Press("Menu");
		// Menu pauses the game, and Return unpauses it and hides the menu buttons.
		Assert.True(s.game.pause);
		foreach (string text in new string[] { "Return", "Save", "Exit to menu", "Exit" })
		{
			Assert.NotNull(Find(text, "button"));
		}
		Press("Return");
		Assert.False(s.game.pause);
		Assert.Null(Find("Exit to menu"));
		Press("Menu");
		Assert.NotNull(Find("Exit to menu", "button"));
	}

	[Fact]
	public void SaveShowsLabelThenStoresTheCampaign()
	{
		MapScene s = Program.NewCampaign();
		Press("Menu");
		Press("Save", 3);
		Assert.True(Shows("Saving..."));
		// The save flag is still 0 while "Saving..." is shown and becomes 1 on the next frame.
		Assert.Equal(0, PlayerPrefs.GetInt("save"));
		Engine.Frame();
		Assert.False(Shows("Saving..."));
		Assert.Equal(1, PlayerPrefs.GetInt("save"));
		Assert.Equal(5000, PlayerPrefs.GetInt("money"));
		Assert.Equal(Unit(s, 0).transform.position.x, PlayerPrefs.GetFloat("gu_pos_x0"));
	}

	[Fact]
	public void ExitToMenuLeavesForLoading()
	{
		Program.NewCampaign();
		Obj("FightInfo");
		Press("Menu");
		Press("Exit to menu");
		Assert.Null(GameObject.Find("FightInfo"));
		// Leaving for the menu removes FightInfo, stores -1 as LoadLevel, requests "Loading" and
		// sets timeScale back to 1.
		Assert.Equal(-1, PlayerPrefs.GetInt("LoadLevel"));
		Assert.Equal("Loading", Application.requestedLevel);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ExitSavesAndContinueRestoresTheCampaign()
	{
		MapScene s = Program.NewCampaign();
		ClassGlobalUnit player = s.info.clan[0].units[0];
		s.info.experience = 40;
		s.info.fame = 7;
		s.info.respect = -50;
		s.info.throne = 2;
		player.level = 3;
		player.power = 9;
		player.accuracy = 11;
		player.health = 130;
		player.armor[4].value[0] = 12;
		s.info.AddInventory(91);
		s.info.global_unit[3].gate = 0;
		s.info.global_unit[3].tower[2] = 1;
		// Clans 1 and 2 start at war. Setting 0 checks that the change survives saving.
		s.info.clan[1].respect[2] = 0;
		int stacks = s.info.global_unit[4].unit.Count;
		Press("Menu");
		Vector3 position = Unit(s, 0).transform.position;
		s.game.time.hour = 14;
		s.game.time.day = 3;
		s.game.time.mounth = 2;
		s.game.time.year = 1;
		Press("Exit");
		Assert.True(Application.quitRequested);

		s = Continue();
		player = s.info.clan[0].units[0];
		Assert.Equal(new int[] { 40, 7, -50, 2 }, new int[] { s.info.experience, s.info.fame, s.info.respect, s.info.throne });
		Assert.Equal(new int[] { 3, 9, 11, 130, 12 }, new int[] { player.level, player.power, player.accuracy, player.health, player.armor[4].value[0] });
		Assert.Equal(new List<int> { 91 }, s.info.inventory);
		Assert.Equal(position, Unit(s, 0).transform.position);
		Assert.Equal(0, s.info.global_unit[3].gate);
		Assert.Equal(1, s.info.global_unit[3].tower[2]);
		Assert.Equal(stacks, s.info.global_unit[4].unit.Count);
		ClassGlobalTypeUnit stack = s.info.global_unit[4].unit[1];
		// A stack's experience_max is worked out again on load as its unit's level times 100.
		Assert.Equal(s.info.clan[stack.clan].units[stack.type].level * 100, stack.experience_max);
		Assert.Equal(0, s.info.clan[1].respect[2]);
		// A clan's respect toward itself stays 1.
		Assert.Equal(1, s.info.clan[1].respect[1]);
		Assert.Equal(new int[] { 14, 3, 2, 1 }, new int[] { s.game.time.hour, s.game.time.day, s.game.time.mounth, s.game.time.year });
		// No Start button means the campaign was continued, not begun again.
		Assert.Null(Find("Start", "button"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SaveUnitsIsReadBackByContinue()
	{
		Program.NewCampaign();
		Program.Save();
		MapScene s = Program.Continue();
		Engine.Run(20);
		int count = s.info.global_unit[4].unit_count;
		// Saving only unit 4 is enough for its count to survive the next Continue.
		s.info.SaveUnits(new List<ClassGlobalMapUnit> { s.info.global_unit[4] });
		s = Continue();
		Assert.Equal(count, s.info.global_unit[4].unit_count);
	}

	[Fact]
	public void SavingFewerItemsClearsTheOldSlots()
	{
		Program.NewCampaign();
		Program.Save(5000, 91, 92);
		MapScene s = Program.Continue();
		Program.Market(s);
		Press("Sale");
		// Selling item 91 and leaving the windows saves a single item.
		Press("icon 7");
		Press("Sell");
		Engine.Click(480, 665);
		Engine.Run(0.1f);
		Program.PressBack();
		Program.PressBack();
		Engine.Run(0.1f);
		s = Continue();
		// Only 92 comes back, so the earlier second slot was cleared and not kept from the longer
		// save.
		Assert.Equal(new List<int> { 92 }, s.info.inventory);
	}
}
