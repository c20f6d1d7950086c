/*
 * Drives the diplomacy screens through button presses and checks what the campaign state and
 * on-screen labels show afterwards. The first test walks the menus. The second checks the cost in
 * respect of declaring war. The third checks peace with a clan of each size, including a save and
 * continue with more money. The clan order used throughout (Red Kingdom, Blue Kingdom, Gold
 * Empire) matches respect indices 1, 2 and 3, with the player clan at 0.
 */
using UnityEngine;
using Xunit;
using static Host;

public class DiplomacyTests
{
	[Fact]
	public void DiplomacyListsClansInTheirColoursAndGoesOnWithTheSelectedOne()
	{
		MapScene s = Program.NewCampaign();
		Press("Diplomacy");
		Press("Make peace");
		Press("Make peace");
		// Pressing "Make peace" twice with no war yet lands on window 14, not on the clan list.
		Assert.True(s.windows.window[14].gameObject.activeSelf);
		Program.PressBack();
		Press("Declare war");
		Assert.Equal(Color.red, Find("Red Kingdom", "button").color);
		Assert.Equal(Color.blue, Find("Blue Kingdom", "button").color);
		// The war list offers the other clans as buttons in their own colours but never the player
		// clan.
		Assert.Null(Find("PlayerClan", "button"));
		Program.PressBack();
		Assert.True(s.windows.window[4].gameObject.activeSelf);
		Assert.NotNull(Find("Make peace", "button"));
		Press("Declare war");
		Assert.True(s.windows.window[13].gameObject.activeSelf);
		Press("Blue Kingdom");
		Press("Declare war");
		// After a clan is picked, the index of the chosen clan is kept in clan_1 (2 for Blue
		// Kingdom) while window 32 asks "Declare war?".
		Assert.True(s.windows.window[32].gameObject.activeSelf);
		Assert.Equal(2, s.windows.clan_1);
		Assert.True(Shows("Declare war?"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DeclaringWarCostsRespectAndAnnouncesTheWar()
	{
		MapScene s = Program.NewCampaign();
		Program.Apply("Declare war", "Red Kingdom");
		Press("OK", 3);
		// One declaration takes the player's respect from 0 to -50.
		Assert.Equal(-50, s.info.respect);
		// War is set on both sides: Red toward the player and the player toward Red both become
		// -1. Blue (index 2) stays at 0.
		Assert.Equal(new[] { -1, -1, 0 }, new[] { s.info.clan[0].respect[1], s.info.clan[1].respect[0], s.info.clan[0].respect[2] });
		Assert.True(Shows("declares war on"));
		Assert.Equal(Color.white, Find("PlayerClan", "label").color);
		Assert.Equal(Color.red, Find("Red Kingdom", "label").color);
		Program.PressBack();
		Assert.False(s.game.pause);
		Press("Diplomacy");
		Press("Declare war");
		// A clan already at war no longer appears in the war list.
		Assert.Null(Find("Red Kingdom", "button"));
	}

	[Fact]
	public void PeaceIsFreeWithASmallClanAndCostsAThirdOfTheMoneyWithABigOne()
	{
		MapScene s = Program.NewCampaign();
		// Puts the player at war with Blue and Gold first, so each peace below has a war to end.
		foreach (string clan in new[] { "Blue Kingdom", "Gold Empire" })
		{
			Program.Apply("Declare war", clan);
			Press("OK", 3);
			Program.PressBack();
		}
		Program.Apply("Make peace", "Blue Kingdom");
		// Peace with the smaller Blue Kingdom hides the price row, and the money stays at 5000.
		Assert.False(s.windows.window[32].FindChild("Price").gameObject.activeSelf);
		Press("OK", 3);
		// Respect stays at -100 after the two wars, so free peace gives none back. Only the Blue
		// entries, in both directions, return to 0.
		Assert.Equal(new[] { 5000, -100, 0, 0 }, new[] { s.info.money, s.info.respect, s.info.clan[0].respect[2], s.info.clan[2].respect[0] });
		Assert.True(Shows("makes peace with") && Find("Blue Kingdom", "label").color == Color.blue);
		Program.PressBack();
		Program.Apply("Make peace", "Gold Empire");
		Assert.True(Shows("Pay and Make peace?") && Shows("10000"));
		Press("OK", 3);
		// With 5000 money against a price of 10000 the deal fails. Window 12 opens with help index
		// 0 and Gold stays at war (-1).
		Assert.Equal(12, Program.OpenWindow(s));
		Assert.Equal(0, s.windows.help_index);
		Assert.Equal(-1, s.info.clan[0].respect[3]);
		Program.PressBack(250, 750);
		Program.Save(45000);
		s = Program.Continue();
		Program.Apply("Make peace", "Gold Empire");
		// After continuing a save with 45000, the price shown is 15000, a third: 45000 - 15000 =
		// 30000 left. Respect rises from -100 to -70.
		Assert.NotNull(Find("15000", "label"));
		Press("OK", 3);
		Assert.Equal(new[] { 30000, -70, 0, 0 }, new[] { s.info.money, s.info.respect, s.info.clan[0].respect[3], s.info.clan[3].respect[0] });
		Assert.Empty(Engine.errors);
	}
}
