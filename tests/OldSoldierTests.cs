/*
 * Runs the battle scene built with Scenes.Battle(true), with prefs cleared first. It checks that
 * bots engage, take turns, and stop when killed. Bots collects every sc_bot in the scene, in scene
 * order. Living reads the live counts of both teams.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class OldSoldierTests
{
	static BattleScene Start()
	{
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Battle(true);
		Engine.Frame();
		return s;
	}

	static sc_bot[] Bots()
	{
		return Engine.SceneObjects().Select(g => g.GetComponent<sc_bot>()).Where(b => b).ToArray();
	}

	static int[] Living(BattleScene s)
	{
		return new[] { s.game.team_units[0]._transform.Count, s.game.team_units[1]._transform.Count };
	}

	[Fact]
	public void OldSoldiersCloseInBlockAndStrikeUntilOneSideIsDown()
	{
		BattleScene s = Start();
		// The scene starts with 4 units against 3, and every bot shares the scene's fight.
		Assert.Equal(new[] { 4, 3 }, Living(s));
		Assert.All(Bots(), b => Assert.Same(s.fight, b.script_fight));
		Engine.Run(8);
		// After 8 seconds every melee bot (weapon type 0) is within 20 units of its enemy.
		Assert.All(Bots().Where(b => b.GetComponent<sc_man>().weapon_current.type == 0), b => Assert.True(Vector3.Distance(b.transform.position, b.enemy.position) < 20));
		// Up to 40 steps of 5 seconds are allowed for one side to be wiped out.
		for (int i = 0; i < 40 && !Living(s).Contains(0); i++)
		{
			Engine.Run(5);
		}
		Assert.Contains(0, Living(s));
		Assert.True(Sounds("attack") > 0 && Sounds("hit shield") > 0 && Sounds("shot bow") > 0);
		// Dead units have both sc_man and sc_bot switched off.
		Assert.All(s.game.death_units, t => Assert.False(t.GetComponent<sc_man>().enabled || t.GetComponent<sc_bot>() && t.GetComponent<sc_bot>().enabled));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WeaponsShieldBlowAndDeath()
	{
		BattleScene s = Start();
		// With the game paused the bots neither move nor fight, so the test drives unit a by hand.
		s.game.pause = true;
		sc_man a = Bots()[0].GetComponent<sc_man>(), archer = Bots()[2].GetComponent<sc_man>(), b = Bots()[3].GetComponent<sc_man>();
		Engine.Run(1.1f);
		Assert.Same(archer.weapon[1], archer.weapon_current);
		Assert.Same(a.weapon[0], a.weapon_current);
		// Bot 2 carries the archer's weapon 1. Bot 0 holds weapon 0 and shields, the archer does
		// not.
		Assert.True(a.defence && !archer.defence);
		a.Attack();
		Engine.Frame();
		// Attack raises can_attack and kick and drops the shield. After 0.6 seconds can_attack is
		// cleared.
		Assert.True(a.can_attack && a.kick && !a.defence);
		Engine.Run(0.6f);
		Assert.False(a.can_attack);
		Vector3 start = a.transform.position;
		a.runing = true;
		for (int i = 0; i < 20; i++)
		{
			a.Run(Vector3.forward, 90);
			Engine.Frame();
		}
		// Twenty running frames turned by 90 degrees move the unit exactly 5 along x.
		Assert.Equal(5, a.transform.position.x - start.x, 0);
		// A 1000 hit from behind disables both sc_man and sc_bot.
		b.Damage(1000, b.transform.position - b.transform.forward);
		Engine.Frame();
		Assert.False(b.enabled || b.GetComponent<sc_bot>().enabled);
		Assert.Empty(Engine.errors);
	}
}
