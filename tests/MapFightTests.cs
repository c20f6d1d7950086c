using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Host;

public class MapFightTests
{
	MapScene s = Program.NewCampaign();

	sc_global_unit U(int index)
	{
		return Program.MapUnit(s, index);
	}

	void RunWhile(System.Func<bool> condition)
	{
		for (int i = 0; i < 1200 && condition(); i++)
		{
			Engine.Frame();
		}
	}

	[Fact]
	public void PlayerReachingATownOpensItsMenu()
	{
		Program.ClickTown(U(1));
		Engine.Run(2);
		Assert.True(s.windows.window[8].gameObject.activeSelf);
		Assert.True(Shows("Oath"));
		Assert.Same(U(0), s.windows.global_unit_0);
		Assert.Same(U(1), s.windows.global_unit_1);
		Assert.Equal(new[] { U(1) }, s.windows.unit_1);
	}

	[Fact]
	public void ArrivalActsOnTheTarget()
	{
		s.game.HitUnit(U(4), U(1));
		Assert.True(U(4).hide);
		Assert.Contains(U(4).transform, U(1).friend);
		s.game.HitUnit(U(0), U(5));
		Assert.False(U(0).fight || U(5).fight || s.game.pause);
		U(0).NewClan(1);
		s.game.HitUnit(U(0), U(1));
		Assert.True(s.windows.window[10].gameObject.activeSelf);
	}

	[Fact]
	public void LordsAtWarFightUntilOneLoses()
	{
		sc_global_unit roderic = U(4), maren = U(5);
		RunWhile(() => !roderic.fight);
		Engine.Frame();
		Assert.Same(roderic.fight, maren.fight);
		Assert.Equal((roderic.transform.position + maren.transform.position) / 2, roderic.fight.position);
		Assert.False(roderic.GetComponent<sc_global_move>().enabled || maren.GetComponent<sc_global_move>().enabled);
		Assert.True(Shows("Sir Roderic (12)") && Shows("Lady Maren (15)"));
		Engine.Run(2.1f);
		Assert.True(Shows("Sir Roderic (7)") && Shows("(11) VS (7)"));
		RunWhile(() => roderic.fight);
		Assert.Null(GameObject.Find("GlobalFight(Clone)"));
		Assert.Null(maren.fight);
		Assert.True(maren.GetComponent<sc_global_move>().enabled);
		Assert.Equal(U(1).transform.position, roderic.transform.position);
		Assert.Single(roderic.global_unit.unit);
		Assert.True(roderic.global_unit.unit[0].lord);
		Assert.Equal(0, roderic.global_unit.lord_death);
	}

	[Fact]
	public void LordsStackFallsLast()
	{
		sc_global_unit roderic = U(4);
		List<sc_global_unit> side = new List<sc_global_unit> { roderic };
		while (roderic.global_unit.unit_count > 0)
		{
			Assert.True(roderic.global_unit.unit[0].lord);
			Assert.Equal(0, roderic.global_unit.lord_death);
			s.game.GlobalFight(side, new List<sc_global_unit> { U(2) });
		}
		Assert.Equal(1, roderic.global_unit.lord_death);
	}

	[Fact]
	public void TownPassesToTheWinnerAndFightsAreJoined()
	{
		sc_global_unit maren = U(5), greenvale = U(3);
		U(0).NewClan(1);
		maren.AddSolders(new ClassGlobalTypeUnit { clan = 2, type = 4, count = 30 });
		s.game.HitUnit(maren, greenvale);
		s.game.HitUnit(U(0), maren);
		sc_global_fight fight = maren.fight.GetComponent<sc_global_fight>();
		Assert.Equal(new[] { maren }, fight.units_all_1);
		Assert.Equal(new[] { greenvale, U(0) }, fight.units_all_2);
		Assert.False(U(0).GetComponent<sc_global_move>().enabled);
		RunWhile(() => maren.fight);
		Assert.Equal(2, greenvale.global_unit.clan);
		Assert.Contains(3, s.info.clan[2].building);
		Assert.True(greenvale.global_unit.unit_count > 0);
		Assert.All(greenvale.global_unit.unit, u => Assert.Equal(1, u.clan));
		Assert.Null(U(0).fight);
	}

	[Fact]
	public void KingsTownIsHisAndPaidFor()
	{
		sc_global_unit redburg = U(1);
		U(0).global_unit.king = 1;
		redburg.AddUnits(false, new List<ClassGlobalTypeUnit>(redburg.global_unit.unit));
		redburg.Loss(U(0).global_unit);
		Assert.Equal(0, redburg.global_unit.clan);
		Assert.Equal(0, redburg.global_unit.owner);
		Assert.Equal(1, U(4).global_unit.clan);
		int count = redburg.global_unit.unit_count;
		Assert.Equal(5000 - 5 * count, s.info.money);
		s.info.money = 4;
		Engine.Run(12);
		Assert.Equal(count, redburg.global_unit.unit_count);
		s.info.money = 1000;
		Engine.Run(12);
		Assert.True(redburg.global_unit.unit_count > count);
		Assert.Equal(1000 - 5 * (redburg.global_unit.unit_count - count), s.info.money);
	}
}
