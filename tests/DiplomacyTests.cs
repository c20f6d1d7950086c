using UnityEngine;
using Xunit;
using static Host;

public class DiplomacyTests
{
	static void Apply(string go, string clan)
	{
		Press("Diplomacy");
		Press(go);
		Press(clan);
		Press(go);
	}

	static void PressBack()
	{
		Engine.Click(480, 515);
		Engine.Frame();
		Engine.Frame();
	}

	static void Towns(MapScene s, int clan, int count)
	{
		while (s.info.clan[clan].building.Count < count)
		{
			s.info.clan[clan].building.Add(s.info.clan[clan].building[0]);
		}
	}

	[Fact]
	public void DiplomacyListsClansInTheirColoursAndGoesOnWithTheSelectedOne()
	{
		MapScene s = Program.NewCampaign();
		Press("Diplomacy");
		Press("Declare war");
		Assert.Equal(Color.red, Find("Red Kingdom", "button").color);
		Assert.Equal(Color.blue, Find("Blue Kingdom", "button").color);
		Assert.Null(Find("PlayerClan", "button"));
		PressBack();
		Assert.True(s.windows.window[4].gameObject.activeSelf);
		Assert.NotNull(Find("Make peace", "button"));
		Press("Declare war");
		Assert.True(s.windows.window[13].gameObject.activeSelf);
		Press("Blue Kingdom");
		Press("Declare war");
		Assert.True(s.windows.window[32].gameObject.activeSelf);
		Assert.Equal(2, s.windows.clan_1);
		Assert.True(Shows("Declare war?"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DeclaringWarCostsRespectAndAnnouncesTheWar()
	{
		MapScene s = Program.NewCampaign();
		Apply("Declare war", "Red Kingdom");
		Press("OK", 3);
		Assert.Equal(-50, s.info.respect);
		Assert.Equal(-1, s.info.clan[0].respect[1]);
		Assert.Equal(-1, s.info.clan[1].respect[0]);
		Assert.Equal(0, s.info.clan[0].respect[2]);
		Assert.Equal(-1, s.info.clan[1].respect[2]);
		Assert.True(Shows("declares war on"));
		Assert.Equal(Color.white, Find("PlayerClan", "label").color);
		Assert.Equal(Color.red, Find("Red Kingdom", "label").color);
		PressBack();
		Assert.False(s.game.pause);
		Press("Diplomacy");
		Press("Declare war");
		Assert.Null(Find("Red Kingdom", "button"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PeaceWithASmallClanIsFree()
	{
		MapScene s = Program.NewCampaign();
		Apply("Declare war", "Blue Kingdom");
		Press("OK", 3);
		PressBack();
		Apply("Make peace", "Blue Kingdom");
		Assert.True(Shows("Make peace?"));
		Assert.False(s.windows.window[32].FindChild("Price").gameObject.activeSelf);
		Press("OK", 3);
		Assert.Equal(5000, s.info.money);
		Assert.Equal(-50, s.info.respect);
		Assert.Equal(0, s.info.clan[0].respect[2]);
		Assert.Equal(0, s.info.clan[2].respect[0]);
		Assert.True(Shows("makes peace with"));
		Assert.Equal(Color.blue, Find("Blue Kingdom", "label").color);
	}

	[Fact]
	public void PeaceWithABigClanCostsAThirdOfTheMoneyOrShowsTheHelp()
	{
		MapScene s = Program.NewCampaign();
		Apply("Declare war", "Red Kingdom");
		Press("OK", 3);
		PressBack();
		Towns(s, 1, 6);
		Apply("Make peace", "Red Kingdom");
		Assert.True(Shows("Pay and Make peace?"));
		Assert.NotNull(Find("10000", "label"));
		Press("OK", 3);
		Assert.True(s.windows.window[12].gameObject.activeSelf);
		Assert.Equal(0, s.windows.help_index);
		Assert.Equal(5000, s.info.money);
		Assert.Equal(-1, s.info.clan[0].respect[1]);
		s.windows.ActivateWindow(false, 0, 0, true);
		s.info.AddMoney(40000);
		Apply("Make peace", "Red Kingdom");
		Assert.NotNull(Find("15000", "label"));
		Press("OK", 3);
		Assert.Equal(30000, s.info.money);
		Assert.Equal(-20, s.info.respect);
		Assert.Equal(0, s.info.clan[0].respect[1]);
		Assert.Equal(0, s.info.clan[1].respect[0]);
		Assert.True(Shows("makes peace with"));
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(5, 600000, 0)]
	[InlineData(6, 600000, 100000)]
	public void PeacePriceNeedsMoreThanFiveTownsAndStopsAtTheCap(int towns, int money, int price)
	{
		MapScene s = Program.NewCampaign();
		Apply("Declare war", "Red Kingdom");
		Press("OK", 3);
		PressBack();
		Towns(s, 1, towns);
		s.info.AddMoney(money - s.info.money);
		Apply("Make peace", "Red Kingdom");
		Press("OK", 3);
		Assert.Equal(money - price, s.info.money);
	}
}
