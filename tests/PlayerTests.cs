/*
 * Checks the player soldier in the battle scene: stamina-limited strikes, shielding and camera
 * follow, experience and levels, game over and restart, loot and saving. Start saves 2 stamina,
 * pauses the game, and puts the first enemy 2 units in front of the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class PlayerTests
{
	static BattleScene Start(out sc_man_new me, out sc_man_new foe)
	{
		Saved("stamina", 2);
		BattleScene s = Scenes.Battle();
		Engine.Frame();
		s.game.pause = true;
		me = s.game.player.GetComponent<sc_man_new>();
		foe = s.game.team_units[1]._transform[0].GetComponent<sc_man_new>();
		foe.transform.position = me.transform.position + new Vector3(0, 0, 2);
		return s;
	}

	[Fact]
	public void SoldierMovesStrikesWhileStaminaLastsAndShields()
	{
		BattleScene s = Start(out sc_man_new me, out sc_man_new foe);
		for (int i = 0; i < 3; i++)
		{
			// Three quick clicks spend only 1 of the 2 stamina.
			Key(KeyCode.Mouse0, 0.05f);
		}
		Assert.Equal(1, s.player.stamina);
		for (int i = 0; i < 3; i++)
		{
			Key(KeyCode.Mouse0, 1.1f);
		}
		// Subtracting 5 from what is left stops at 0, and the 0 is written to the "stamina" pref.
		s.player.AddStamina(-5);
		// The enemy ends at 80 health after the strikes.
		Assert.Equal(new[] { 80, 0, 0 }, new[] { foe.health, s.player.stamina, PlayerPrefs.GetInt("stamina") });
		Input.PressKey(KeyCode.Mouse1);
		Input.SetAxis("Mouse X", 30);
		Engine.Frame();
		// With the right button held the 50 damage is blocked, and the player keeps 100 health.
		me.Damage(50, foe.transform.position);
		Input.SetAxis("Mouse X", 0);
		Input.SetAxis("Vertical", 1);
		Engine.Run(1);
		Transform cam = s.camera.transform;
		Assert.True(me.health == 100 && me.transform.position.x > 4 && Mathf.Abs(me.transform.eulerAngles.y - 90) < 1);
		// The camera stays about 2 up and 4 behind the player along its forward axis.
		Assert.True(Vector3.Distance(cam.position, me.transform.position + new Vector3(0, 2, 0) - cam.forward * 4) < 0.5f);
	}

	[Fact]
	public void KillsAndTargetHitsGiveExperienceAndLevels()
	{
		BattleScene s = Start(out sc_man_new me, out sc_man_new foe);
		foe.health = 5;
		Key(KeyCode.Mouse0, 1.1f);
		Transform target = Obj("Target", null, new Vector3(0, 0, -10)).transform, point = Obj("point", target, target.position).transform;
		// Hits on the target by the enemy and then by the player come before the experience grant.
		s.game.HitTarget(foe.transform, point, target);
		s.game.HitTarget(me.transform, point, target);
		ClassGlobalUnit u = s.info.clan[0].units[0];
		s.player.AddExperience(90);
		// The kill, the target hits and 90 more experience leave level 2, 110 health, 6 power, 10
		// left over and a score of 18.
		Assert.Equal(new[] { 2, 110, 6, 10, 18 }, new[] { u.level, u.health, u.power, s.info.experience, PlayerPrefs.GetInt("score") });
		u.level = 25;
		// At level 25 even 500 experience raises nothing, and the leftover stays 10.
		s.player.AddExperience(500);
		Assert.True(u.level == 25 && s.info.experience == 10);
	}

	[Fact]
	public void DeathGameOverRestartAndExit()
	{
		BattleScene s = Start(out sc_man_new me, out sc_man_new foe);
		me.Damage(1000, foe.transform.position);
		// Killing the player and team unit 7 shows "Game over" and hides the input object.
		s.game.team_units[0]._transform[7].GetComponent<sc_man_new>().Damage(1000, foe.transform.position);
		Engine.Frame();
		Assert.True(Shows("Game over") && !s.game.input.gameObject.activeSelf);
		Press("Restart");
		Engine.Run(4);
		// Restart rebuilds 17 units with a new player body and 4 horses. Exit requests the
		// "Loading" level.
		Assert.True(s.game.units.Count == 17 && s.player.player && !me && s.game.input.gameObject.activeSelf && !Shows("Game over"));
		Assert.Equal(4, Engine.SceneObjects().Count(g => g.name == "Horse"));
		Press("Exit");
		Assert.Equal("Loading", Application.requestedLevel);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LootHelpNewBodyAndSave()
	{
		BattleScene s = Start(out sc_man_new me, out sc_man_new foe);
		for (int i = 0; i < 30; i++)
		{
			// Thirty kills each offer loot 0 and 10. Only item 10 ends up stored, between 4 and 17
			// copies, with one help line per item.
			s.game.AddToInventoryDeath(0);
			s.game.AddToInventoryDeath(10);
		}
		int n = s.info.inventory.Count;
		Assert.True(n > 3 && n < 18 && s.info.inventory.TrueForAll(o => o == 10) && s.game.help_text.Count == n);
		s.game.pause = false;
		Engine.Run(3.1f);
		s.info.max_inventory = n;
		// With the inventory capped at its current size, adding item 11 shows "+ Sword" but the
		// count stays n. One help line has also gone by then.
		s.game.AddToInventory(new[] { 11 });
		Assert.True(Shows("+ Sword") && s.info.inventory.Count == n && s.game.help_text.Count == n - 1);
		me.wanted = true;
		// CreatePlayer replaces the body, keeps the wanted flag, and leaves team 0 with 9 living
		// units.
		s.game.CreatePlayer(s.info.clan[0].units[0]);
		Engine.Frame();
		Assert.True(!me && s.game.player.GetComponent<sc_man>().wanted);
		Assert.True(s.game.team_units[0]._transform.Count == 9 && s.game.team_units[0]._transform.TrueForAll(t => t));
		s.game.ResetSave();
		s.game.Save();
		// ResetSave then Save writes 1000 stamina and 100 health_max.
		Assert.Equal(new[] { 1000, 100 }, new[] { PlayerPrefs.GetInt("stamina"), PlayerPrefs.GetInt("health_max") });
	}
}
