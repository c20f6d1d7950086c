using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Host;

public class MarketProfitTests
{
	static MapScene Sale(int locked)
	{
		MapScene s = Program.NewCampaign();
		PlayerPrefs.SetInt("not_sell_index", locked);
		s.info.inventory.AddRange(new int[] { 1, 10, 11, 91, 92 });
		s.windows.ActivateWindow(true, 18, 0, true);
		Engine.Run(0.1f);
		return s;
	}

	[Fact]
	public void SaleShowsTheSelectedItemAndSellsIt()
	{
		MapScene s = Sale(0);
		Press("icon 4");
		Assert.True(Shows("Sword") && Shows("240") && Shows("40") && Shows("5000"));
		Assert.True(Shows("Damage - 20.       Reach - 1.5"));
		Press("Sell");
		Assert.Equal(new List<int> { 1, 11, 91, 92 }, s.info.inventory);
		Assert.Equal(5040, s.info.money);
		Assert.True(Shows("+40") && Shows("Bow"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LockedSlotsAreNotSoldAndBackKeepsTheLock()
	{
		MapScene s = Sale(1);
		Press("icon 1");
		Press("Sell");
		Assert.Equal(5, s.info.inventory.Count);
		Press("-");
		Press("-");
		Press("+");
		Press("+");
		Press("Sell all");
		Assert.Equal(new List<int> { 1, 10 }, s.info.inventory);
		Assert.Equal(5070, s.info.money);
		Assert.True(Shows("+70"));
		Engine.Click(480, 665);
		Engine.Run(0.1f);
		Assert.Equal(2, PlayerPrefs.GetInt("not_sell_index"));
		Assert.False(s.game.pause);
	}

	[Fact]
	public void QuickSaleSellsTheClickedSlot()
	{
		MapScene s = Sale(0);
		Engine.Click(730, 635);
		Engine.Run(0.1f);
		Press("icon 5");
		Assert.Equal(new List<int> { 1, 10, 91, 92 }, s.info.inventory);
		Assert.Equal(5030, s.info.money);
	}

	static MapScene EveOfPayday(int day1, MapScene s = null)
	{
		s = s ?? Program.NewCampaign();
		s.info.global_unit[3].owner = 0;
		s.game.time.day1 = day1;
		s.game.time.hour = 23;
		Engine.Run(1.1f);
		return s;
	}

	[Fact]
	public void PaydayShowsTheProfitWindowAndBackSaves()
	{
		MapScene s = EveOfPayday(6);
		Assert.Equal(0, s.game.time.day1);
		Assert.True(s.windows.window[6].gameObject.activeSelf);
		Assert.Equal(8000 - 30, s.info.money);
		Engine.Frame();
		Assert.Equal(Find("icon town", "texture").rect.y, Find("Income").rect.y);
		Assert.Equal(Color.yellow, Find("+3000").color);
		Assert.Equal(Color.red, Find("-30").color);
		Assert.NotNull(Find("Soldiers' pay"));
		Engine.Click(480, 615);
		Engine.Run(0.5f);
		Assert.False(s.game.pause);
		Assert.Equal(1, PlayerPrefs.GetInt("save"));
		Assert.Equal(7970, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void PayBeyondTheMoneyIsDebtPaidOnTheNextPayday()
	{
		MapScene s = Program.NewCampaign();
		s.info.money = 10;
		s.game.time.day1 = 6;
		s.game.time.hour = 23;
		Engine.Run(1.1f);
		Assert.Equal(0, s.info.money);
		Assert.Equal(-20, PlayerPrefs.GetInt("dept"));
		Engine.Click(480, 615);
		Engine.Run(0.5f);
		EveOfPayday(6, s);
		Assert.Equal(2970 - 20, s.info.money);
		Assert.Equal(0, s.info.dept);
		Assert.Equal(0, PlayerPrefs.GetInt("dept"));
		Assert.Equal(2950, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void ClockStopsWhilePausedAndPaysOnlyOnTheSeventhDay()
	{
		MapScene s = EveOfPayday(5);
		Assert.Equal(6, s.game.time.day1);
		Assert.Equal(1, s.game.time.day);
		Assert.Empty(s.game.profit);
		s.windows.ActivateWindow(true, 2, 1, false);
		Engine.Run(30);
		Assert.Equal(0, s.game.time.hour);
		s.windows.ActivateWindow(false, 0, 0, true);
		s.info.global_unit[3].owner = -1;
		Engine.Run(25);
		Assert.Single(s.game.profit);
		Assert.Equal(4970, s.info.money);
	}
}
