/*
 * Runs map encounters in a fresh campaign for each test, since xUnit builds a new instance and so
 * a new s every time. The tests cover entering a town, lord against lord battles, hiding in a
 * friendly town, stack losses and a king's town. RunWhile steps frames while a condition holds,
 * capped at 1200 so a condition that never changes still ends the loop.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Host;

public class MapFightTests
{
	MapScene s = Program.NewCampaign();

	sc_global_unit U(int index) => Program.MapUnit(s, index);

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
		// Clicking unit 1 walks the player there. On arrival window 8 lists the player as
		// global_unit_0 and the town as global_unit_1.
		Program.ClickTown(U(1));
		Engine.Run(2);
		Assert.True(s.windows.window[8].gameObject.activeSelf);
		Assert.True(Shows("Oath"));
		Assert.Same(U(0), s.windows.global_unit_0);
		Assert.Same(U(1), s.windows.global_unit_1);
		Assert.Equal(new[] { U(1) }, s.windows.unit_1);
	}

	[Fact]
	public void LordsAtWarFightUntilOneLoses()
	{
		sc_global_unit roderic = U(4), maren = U(5);
		// Roderic and Maren start at war, so they meet without any setup. One more frame lets the
		// shared fight object settle.
		RunWhile(() => !roderic.fight);
		Engine.Frame();
		Assert.Same(roderic.fight, maren.fight);
		// The fight object sits at the midpoint of the two lords, and both lose their movement
		// while it lasts.
		Assert.Equal((roderic.transform.position + maren.transform.position) / 2, roderic.fight.position);
		Assert.False(roderic.GetComponent<sc_global_move>().enabled || maren.GetComponent<sc_global_move>().enabled);
		int r = roderic.global_unit.unit_count, m = maren.global_unit.unit_count;
		Assert.True(Shows("Sir Roderic (" + r + ")") && Shows("Lady Maren (" + m + ")"));
		Engine.Run(2.1f);
		Assert.True(roderic.global_unit.unit_count < r && maren.global_unit.unit_count < m);
		// The battle label lists Maren's count first and Roderic's second.
		Assert.True(Shows("(" + maren.global_unit.unit_count + ") VS (" + roderic.global_unit.unit_count + ")"));
		RunWhile(() => roderic.fight);
		Assert.Null(GameObject.Find("GlobalFight(Clone)"));
		Assert.Null(maren.fight);
		Assert.True(maren.GetComponent<sc_global_move>().enabled);
		// Roderic loses. He is sent to unit 1's position with only his lord stack, and lord_death
		// stays 0.
		Assert.Equal(U(1).transform.position, roderic.transform.position);
		Assert.Single(roderic.global_unit.unit);
		Assert.True(roderic.global_unit.unit[0].lord);
		Assert.Equal(0, roderic.global_unit.lord_death);
		Engine.Run(12);
		// After 12 more seconds he is hidden in that town and has more than one soldier again.
		Assert.True(roderic.hide && roderic.global_unit.unit_count > 1);
		Assert.Equal(U(1).transform.position, roderic.transform.position);
	}

	[Fact]
	public void LordHiddenInAFriendlyTownStopsThere()
	{
		sc_global_move move = U(4).GetComponent<sc_global_move>();
		move.Go(U(2).transform.position, null);
		Engine.Frame();
		// Hitting friendly unit 1 while moving hides Roderic and stops him where he stands, and
		// adds him to the town's friend list.
		s.game.HitUnit(U(4), U(1));
		Vector3 at = U(4).transform.position;
		Engine.Run(1);
		Assert.True(U(4).hide && !move.move);
		Assert.Contains(U(4).transform, U(1).friend);
		Assert.Equal(at, U(4).transform.position);
		// The player and Maren are not at war at the start, so hitting her starts no fight and no
		// pause.
		s.game.HitUnit(U(0), U(5));
		Assert.False(U(0).fight || U(5).fight || s.game.pause);
	}

	[Fact]
	public void EmptiedLordOfTheWinningSideGoesHomeWithHisLord()
	{
		s = Program.LordAlone();
		sc_global_unit player = U(0), aldric = U(6);
		Program.Apply("Declare war", "Red Kingdom");
		Press("OK", 3);
		Program.PressBack();
		RunWhile(() => !aldric.fight);
		// The player joins Aldric's fight and shares the same fight object.
		Program.Join(aldric, U(1));
		RunWhile(() => !player.fight);
		Assert.Same(aldric.fight, player.fight);
		Assert.False(player.GetComponent<sc_global_move>().enabled);
		RunWhile(() => aldric.fight);
		Assert.Null(GameObject.Find("GlobalFight(Clone)"));
		// After winning, unit 1 belongs to clan 0. The player, left with only his lord stack and
		// no lord death, stands at its position.
		Assert.Equal(0, U(1).global_unit.clan);
		Assert.Equal(U(1).transform.position, player.transform.position);
		Assert.Single(player.global_unit.unit);
		Assert.True(player.global_unit.unit[0].lord);
		Assert.Equal(0, player.global_unit.lord_death);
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
			// Each GlobalFight against unit 2 removes soldiers. The lord stack stays first and
			// alive until the count hits 0, which gives exactly one lord death.
			s.game.GlobalFight(side, new List<sc_global_unit> { U(2) });
		}
		Assert.Equal(1, roderic.global_unit.lord_death);
	}

	[Fact]
	public void KingsTownIsHisAndPaidFor()
	{
		sc_global_unit redburg = U(1);
		Program.ClickTown(redburg);
		Engine.Run(2);
		for (int i = 0; i < 2; i++)
		{
			// Two oaths and OKs make the player king 1 (see OathJoinsTheClanThenFoundsAKingdom).
			Press("Oath", 3);
			Press("OK", 3);
		}
		Program.PressWindow("Back");
		Assert.Equal(1, U(0).global_unit.king);
		int money = 0;
		// The money is read inside the condition, so it holds the value before the frame in which
		// the town changes hands.
		RunWhile(() => redburg.global_unit.clan != 0 && (money = s.info.money) > 0);
		Assert.Equal(0, redburg.global_unit.owner);
		Assert.True(redburg.global_unit.unit_count > 0);
		// Taking the town costs 5 per soldier it holds, counted from that earlier money.
		Assert.Equal(money - 5 * redburg.global_unit.unit_count, s.info.money);
		Program.Payday(s);
		Assert.Equal(Color.yellow, Find("+1000").color);
	}
}
