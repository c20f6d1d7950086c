using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class BattleTests
{
	/// <summary>
	/// The castle flag is set before the first frame runs.
	/// </summary>
	static BattleScene Start(bool castle = false)
	{
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Battle();
		s.fight.castle = castle;
		Engine.Frame();
		return s;
	}

	static sc_man_new Man(BattleScene s, int team, int index)
	{
		return s.game.team_units[team]._transform[index].GetComponent<sc_man_new>();
	}

	[Fact]
	public void ArmiesStartWithTheirTactics()
	{
		BattleScene s = Start(true);
		Engine.Run(2);
		// 9 + 8 = 17 units, the player among them.
		Assert.Equal(new[] { 9, 8 }, new[] { s.game.team_units[0]._transform.Count, s.game.team_units[1]._transform.Count });
		Assert.Equal(17, s.game.units.Count);
		Assert.Same(s.game.player, s.player.player);
		foreach (Transform t in s.game.units)
		{
			sc_bot_new bot = t.GetComponent<sc_bot_new>();
			Assert.Equal(t == s.game.player, bot == null);
			Assert.True(t == s.game.player || bot.script_fight == s.fight && bot.castle && bot.tactic_defence);
		}
		// 6 sworder and 2 archer posts give 8, the same as attack_num.
		Assert.Equal(new[] { 6, 2, 8 }, new[] { s.fight.sworder_num, s.fight.archer_num, s.fight.attack_num });
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BotsFightUntilOneSideIsDown()
	{
		BattleScene s = Start();
		Engine.Run(2);
		// Team 0 lists nine units but shows only eight green bars.
		Assert.Equal(8, Engine.screen.Count(i => i.text == "health" && i.color == Color.green));
		Assert.Equal(8, Engine.screen.Count(i => i.text == "health" && i.color == Color.red));
		// At most 60 × 5 = 300 seconds of fighting.
		for (int i = 0; i < 60 && s.game.team_units[0]._transform.Count > 0 && s.game.team_units[1]._transform.Count > 0; i++)
		{
			Engine.Run(5);
		}
		Assert.Contains(0, new[] { s.game.team_units[0]._transform.Count, s.game.team_units[1]._transform.Count });
		// Every unit ends up either alive or dead, never dropped.
		Assert.Equal(17, s.game.units.Count + s.game.death_units.Count);
		foreach (Transform t in s.game.death_units)
		{
			Assert.True(t.GetComponent<sc_man_new>().death);
			Assert.False(t.GetComponent<sc_bot_new>() && t.GetComponent<sc_bot_new>().enabled);
		}
		Assert.Equal(s.game.death_units.Count, Sounds("death"));
		Assert.True(Sounds("shot bow") > 0);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BlowsArrowsArmourShieldAndDeath()
	{
		BattleScene s = Start();
		s.game.pause = true;
		sc_man_new sword = Man(s, 0, 1), enemy = Man(s, 1, 0), archer = Man(s, 0, 5), red_archer = Man(s, 1, 4);
		// Weapon type 0 is the sword and 1 the bow.
		Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { sword.team_enemy, enemy.team_enemy, sword.weapon_current.type, archer.weapon_current.type });
		sword.transform.position = new Vector3(50, 0, 0);
		sword.transform.eulerAngles = Vector3.zero;
		// Placed 2.5 ahead on z, inside sword reach.
		enemy.transform.position = new Vector3(50, 0, 2.5f);
		sword.Kick();
		sword.Kick();
		Engine.Run(0.6f);
		// The second Kick during the first swing lands no extra blow: one hit of 13 leaves 87.
		Assert.Equal(100 - (8 + 20 - 15), enemy.health);
		Assert.Equal(1, Sounds("attack"));
		Vector3 from = enemy.transform.position + new Vector3(0, 1.5f, 10);
		Vector3 aim = s.game.CalcArrow(from, enemy.transform.position, true);
		// Only the own-team archer and the team 0 tower hit, 5 each, giving 77; the red archer's
		// arrow does nothing to its teammate.
		s.game.AttackArcher(archer, from, aim, 20, 100);
		s.game.AttackArcher(red_archer, from, aim, 20, 100);
		s.game.AttackTowerArrow(0, from, aim, 20, 100);
		Engine.Run(0.5f);
		Assert.Equal(87 - 5 - 5, enemy.health);
		// Arrows are removed once they land.
		Assert.DoesNotContain(Engine.SceneObjects(), g => g.GetComponent<sc_arrow>());
		enemy.Shield(0);
		// At yaw 180 the enemy faces the sword and the shield blocks; at 0 the blow lands for 13,
		// leaving 64.
		for (int yaw = 180; yaw >= 0; yaw -= 180)
		{
			enemy.transform.eulerAngles = new Vector3(0, yaw, 0);
			sword.Kick();
			Engine.Run(1);
		}
		Assert.Equal(77 - 13, enemy.health);
		Assert.Equal(1, Sounds("hit shield"));

		sc_man_new npc = s.game.CreateUnit(null, 1, 0, from, aim, false, -1).GetComponent<sc_man_new>();
		Engine.Frame();
		// A unit made this way joins units and is in no team list.
		Assert.True(npc.team_enemy == 0 && s.game.units.Contains(npc.transform) && s.game.team_units.All(l => !l._transform.Contains(npc.transform)));

		enemy.Damage(1000, sword.transform.position);
		Man(s, 0, 0).Damage(1000, from);
		Engine.Frame();
		Assert.True(enemy.death && !enemy.GetComponent<sc_bot_new>().enabled && s.game.death_units.Contains(enemy.transform));
		Assert.False(s.game.team_units[1]._transform.Contains(enemy.transform));
		// Killing team 0's first unit hides the input object.
		Assert.False(s.game.input.gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void RidersRideTheirHorses()
	{
		BattleScene s = Start();
		s.game.pause = true;
		sc_man_new rider = Man(s, 0, 7), foot = Man(s, 0, 1);
		Transform horse = rider.script_horse;
		Assert.True(rider.horse && !foot.horse && !foot.script_horse && horse.rigidbody && !horse.parent && !rider.transform.parent);
		Vector3 start = horse.position;
		for (int i = 0; i < 40; i++)
		{
			// 40 frames of Run turn the horse to yaw 90 at speed 10, carrying the rider at its
			// position.
			rider.Run(Vector3.forward, 90, true);
			Engine.Frame();
		}
		Assert.Equal(90, horse.eulerAngles.y, 1);
		Assert.Equal(10, horse.rigidbody.velocity.magnitude, 1);
		Assert.True(horse.position.x > start.x + 5 && rider.transform.position == horse.position);
		Engine.Run(0.5f);
		Assert.Equal(7.5f, rider.rigidbody.velocity.magnitude, 1);
		Assert.Empty(Engine.errors);
	}
}
