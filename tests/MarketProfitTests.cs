using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Host;

/// <summary>
/// Covers the market's sale window and the weekly payday from saved or fresh campaigns. Sale saves
/// 5000 money with items 1, 10, 11, 91 and 92, sets the not_sell_index lock, continues, and opens
/// Sale. EveOfPayday sets the day counter and hour 23, then runs 1.1 seconds so the clock passes
/// midnight.
/// </summary>
public class MarketProfitTests
{
	static MapScene Sale(int locked)
	{
		Program.NewCampaign();
		Program.Save(5000, 1, 10, 11, 91, 92);
		PlayerPrefs.SetInt("not_sell_index", locked);
		MapScene s = Program.Continue();
		Program.Market(s);
		Press("Sale");
		Engine.Run(0.1f);
		return s;
	}

	[Fact]
	public void SaleShowsTheSelectedItemAndSellsIt()
	{
		MapScene s = Sale(0);
		Press("icon 4");
		// The item shown costs 240 and sells for 40, next to the 5000 money.
		Assert.True(Shows("Sword") && Shows("240") && Shows("40") && Shows("5000"));
		Assert.True(Shows("Damage - 20.       Reach - 1.5"));
		Press("Sell");
		// Selling removes item 10 and adds 40: 5000 + 40 = 5040.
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
		// With the lock at 1, selling the first slot does nothing.
		Assert.Equal(5, s.info.inventory.Count);
		Press("-");
		Press("-");
		Press("+");
		Press("+");
		Press("Sell all");
		// The lock ends at 2. That needs the second "-" to stop at 0 (1 -> 0 -> 0 -> 1 -> 2), so
		// Sell all keeps items 1 and 10 and sells the other three for 70.
		Assert.Equal(new List<int> { 1, 10 }, s.info.inventory);
		Assert.Equal(5070, s.info.money);
		Assert.True(Shows("+70"));
		Engine.Click(480, 665);
		Engine.Run(0.1f);
		// Leaving the window stores the lock, and window 16 is open again.
		Assert.Equal(2, PlayerPrefs.GetInt("not_sell_index"));
		Assert.Equal(16, Program.OpenWindow(s));
	}

	[Fact]
	public void QuickSaleSellsTheClickedSlot()
	{
		MapScene s = Sale(0);
		Engine.Click(730, 635);
		Engine.Run(0.1f);
		Press("icon 5");
		Assert.Equal(new List<int> { 1, 10, 91, 92 }, s.info.inventory);
		// The quick-sale click sells item 11 for 30: 5000 + 30 = 5030.
		Assert.Equal(5030, s.info.money);
	}

	static MapScene EveOfPayday(int day1, MapScene s = null)
	{
		s = s ?? Program.NewCampaign();
		s.game.time.day1 = day1;
		s.game.time.hour = 23;
		Engine.Run(1.1f);
		return s;
	}

	[Fact]
	public void PaydayShowsTheProfitWindowAndBackSaves()
	{
		MapScene s = EveOfPayday(6);
		// From day1 6 the counter wraps to 0, which triggers payday: window 6 opens and 30 is
		// paid.
		Assert.Equal(0, s.game.time.day1);
		Assert.True(s.windows.window[6].gameObject.activeSelf);
		Assert.Equal(5000 - 30, s.info.money);
		Engine.Frame();
		// The soldiers' pay label lines up with its icon, and the red "-30" shows the cost.
		Assert.Equal(Find("icon soldiers", "texture").rect.y, Find("Soldiers' pay").rect.y);
		Assert.Equal(Color.red, Find("-30").color);
		Engine.Click(480, 615);
		Engine.Run(0.5f);
		Assert.False(s.game.pause);
		Assert.Equal(1, PlayerPrefs.GetInt("save"));
		Assert.Equal(4970, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void PayBeyondTheMoneyIsDebt()
	{
		Program.NewCampaign();
		Program.Save(10);
		MapScene s = EveOfPayday(6, Program.Continue());
		Assert.Equal(0, s.info.money);
		// With 10 money a 30 wage empties the purse and stores the missing 20 as -20 under "dept".
		Assert.Equal(-20, PlayerPrefs.GetInt("dept"));
	}

	[Fact]
	public void ClockStopsWhilePausedAndPaysOnlyOnTheSeventhDay()
	{
		MapScene s = EveOfPayday(5);
		// From day1 5 the counter only reaches 6, so no profit entry is made.
		Assert.Equal(6, s.game.time.day1);
		Assert.Equal(1, s.game.time.day);
		Assert.Empty(s.game.profit);
		Program.ClickTown(Program.MapUnit(s, 1));
		Engine.Run(2);
		Press("Recruit");
		int hour = s.game.time.hour;
		Engine.Run(30);
		// While the recruit window pauses the game the hour does not advance.
		Assert.Equal(hour, s.game.time.hour);
		Program.PressBack(250, 750);
		Program.PressBack(250, 750);
		Engine.Run(25);
		// Once the game runs again the next midnight pays once: 5000 - 30 = 4970.
		Assert.Single(s.game.profit);
		Assert.Equal(4970, s.info.money);
	}
}
