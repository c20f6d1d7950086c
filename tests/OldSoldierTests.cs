using System.Linq;
using UnityEngine;
using Xunit;

public class OldSoldierTests
{
	static BattleScene Start(bool siege)
	{
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Battle(true);
		foreach (sc_bot b in Bots())
		{
			Host.Set(b, "script_fight", s.fight, "castle", siege, "tactic_defence", siege);
		}
		Engine.Frame();
		return s;
	}

	static sc_bot[] Bots()
	{
		return Engine.SceneObjects().Select(g => g.GetComponent<sc_bot>()).Where(b => b).ToArray();
	}

	static int Sounds(string name)
	{
		return Engine.sounds.Count(c => c.name == name);
	}

	static int[] Living(BattleScene s)
	{
		return new[] { s.game.team_units[0]._transform.Count, s.game.team_units[1]._transform.Count };
	}

	[Fact]
	public void OldSoldiersCloseInBlockAndStrikeUntilOneSideIsDown()
	{
		BattleScene s = Start(false);
		Assert.Equal(new[] { 4, 3 }, Living(s));
		Engine.Run(8);
		Assert.All(Bots().Where(b => b.GetComponent<sc_man>().weapon_current.type == 0), b => Assert.True(Vector3.Distance(b.transform.position, b.enemy.position) < 20));
		for (int i = 0; i < 40 && !Living(s).Contains(0); i++)
		{
			Engine.Run(5);
		}
		Assert.Contains(0, Living(s));
		Assert.True(Sounds("attack") > 0 && Sounds("hit shield") > 0 && Sounds("shot bow") > 0);
		Assert.All(s.game.death_units, t => Assert.False(t.GetComponent<sc_man>().enabled || t.GetComponent<sc_bot>() && t.GetComponent<sc_bot>().enabled));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AttackersKeepTheirPostsUntilTheGateFalls()
	{
		BattleScene s = Start(true);
		sc_bot[] red = Bots().Where(b => b.GetComponent<sc_man>().team == 1).ToArray();
		Engine.Run(20);
		Assert.All(red, b => Assert.Contains(s.fight.points_attack, p => Vector3.Distance(p, b.transform.position) < 1));
		Assert.Equal(0, Sounds("attack") + Sounds("shot bow"));
		s.fight.can_attack = true;
		Engine.Run(30);
		Assert.All(red, b => Assert.False(b.tactic_defence));
		Assert.True(Sounds("attack") > 0);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WeaponsShieldBlowAndDeath()
	{
		BattleScene s = Start(false);
		s.game.pause = true;
		sc_man a = Bots()[0].GetComponent<sc_man>(), archer = Bots()[2].GetComponent<sc_man>(), b = Bots()[3].GetComponent<sc_man>();
		Engine.Run(1.1f);
		Assert.Same(archer.weapon[1], archer.weapon_current);
		Assert.Same(a.weapon[0], a.weapon_current);
		a.transform.position = new Vector3(50, 0, 0);
		b.transform.position = new Vector3(50, 0, 2.5f);
		a.transform.eulerAngles = Vector3.zero;
		b.transform.eulerAngles = new Vector3(0, 180, 0);
		b.Defence(true);
		a.Attack();
		Engine.Frame();
		Assert.True(a.can_attack && a.kick && b.defence);
		Engine.Run(0.6f);
		Assert.False(a.can_attack);
		Assert.Equal(b.health_max, b.health);
		Assert.Equal(1, Sounds("hit shield"));
		b.Attack();
		Assert.False(b.defence);
		Engine.Run(1);
		a.Attack();
		Engine.Run(0.6f);
		Assert.True(b.health < b.health_max);
		Vector3 start = a.transform.position;
		a.runing = true;
		for (int i = 0; i < 20; i++)
		{
			a.Run(Vector3.forward, 90);
			Engine.Frame();
		}
		Assert.Equal(5, a.transform.position.x - start.x, 0);
		b.Damage(1000, a.transform.position);
		Engine.Frame();
		Assert.False(b.enabled || b.GetComponent<sc_bot>().enabled);
		Assert.Empty(Engine.errors);
	}
}
