/*
 * Checks archery and fortifications in the range scene. This covers bow aim from the camera, arrow
 * kills, scoring on a target, a castle tower, and siege engines destroyed by archers and reset by
 * Restart. Start clears prefs before loading the scene. Get finds an object by name and returns
 * one component of it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class RangeTowerSiegeTests
{
	static BattleScene Start()
	{
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Range();
		Engine.Frame();
		return s;
	}

	static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void TheBowShootsWhereTheCameraLooks()
	{
		BattleScene s = Program.RangeWithBow();
		foreach (float yaw in new[] { 90f, 0f })
		{
			// Only one of the two yaws faces the target, so one hit gives the single "9" label and
			// one hit sound.
			Turn(s.camera.transform, yaw);
			Key(KeyCode.Mouse0, 1.5f);
		}
		Assert.Equal(new[] { "9" }, s.game.help_text);
		Assert.NotNull(Find("9", "label"));
		Assert.Equal(1, Sounds("arrow hit target"));
	}

	[Fact]
	public void ArrowKillGivesExperience()
	{
		BattleScene s = Program.RangeWithBow();
		s.game.pause = true;
		sc_man_new foe = s.game.team_units[1]._transform[0].GetComponent<sc_man_new>();
		foe.transform.position = s.game.player.position + new Vector3(3, 0, 5);
		Turn(s.camera.transform, Quaternion.LookRotation(foe.transform.position - s.game.player.position).eulerAngles.y);
		Key(KeyCode.Mouse0, 1.5f);
		// One arrow kills the enemy placed in the camera's line and gives 20 experience.
		Assert.True(foe.death && s.info.experience == 20);
	}

	[Fact]
	public void TargetScoresOnlyThePlayerByDistanceToThePoint()
	{
		BattleScene s = Start();
		s.game.pause = true;
		sc_man_new player = s.game.player.GetComponent<sc_man_new>();
		Vector3 from = new Vector3(0, 1.5f, -20);
		foreach (float x in new[] { 0.38f, 0.75f })
		{
			// Two player arrows land 0.38 and 0.75 from the point. An enemy arrow and a tower
			// arrow follow.
			s.game.AttackArcher(player, from, s.game.CalcArrow(from, new Vector3(x, 0, -10), true), 10, 100);
		}
		s.game.AttackArcher(s.game.team_units[1]._transform[0].GetComponent<sc_man_new>(), from, s.game.CalcArrow(from, new Vector3(0, 0, -10), true), 10, 100);
		s.game.AttackTowerArrow(0, from, s.game.CalcArrow(from, new Vector3(0, 0, -10), true), 10, 100);
		Engine.Run(1);
		// Of the four arrows, the result is a single "5" score and two hit sounds.
		Assert.Equal(new[] { "5" }, s.game.help_text);
		Assert.Equal(2, Sounds("arrow hit target"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CastleTowerShootsTheNearestEnemy()
	{
		BattleScene s = Start();
		sc_tower tower = Get<sc_tower>("Tower(Clone)");
		Transform roof = tower.transform.FindChild("Roof 1");
		// The tower has a slate roof and stone walls and belongs to team 0.
		Assert.True(roof.gameObject.activeSelf && roof.renderer.material.name == "slate" && tower.renderer.material.name == "stone");
		Assert.Equal(0, tower.team);
		Engine.Run(6.5f);
		// After 6.5 seconds the tower has hurt both enemies, to 80 and 35, and left the player at
		// 100.
		Assert.Equal(new[] { 80, 35 }, s.game.team_units[1]._transform.Select(t => t.GetComponent<sc_man_new>().health));
		Assert.Equal(100, s.game.player.GetComponent<sc_man_new>().health);
	}

	[Fact]
	public void ArchersDestroyASiegeEngineAndRestartRemovesDynamicOnes()
	{
		BattleScene s = Start();
		sc_siege catapult = Get<sc_siege>("Catapult"), belfry = Get<sc_siege>("Siege tower"), ram = Get<sc_siege>("Ram");
		// The three engines are listed for team 0 in this order.
		Assert.Equal(new[] { catapult.transform, belfry.transform, ram.transform }, s.game.team_siege[0]._transform);
		Engine.Run(5);
		// After 5 seconds the enemy archer has 2 arrows left.
		Assert.Equal(2, s.game.team_units[1]._transform[0].GetComponent<sc_man_new>().arrow);
		Engine.Run(5);
		Assert.False(catapult);
		// The catapult is gone and has been dropped from both siege and team_siege.
		Assert.Equal(new[] { belfry.transform, ram.transform }, s.game.siege);
		Assert.Equal(s.game.siege, s.game.team_siege[0]._transform);
		Assert.Equal(100, belfry.health);
		s.game.Restart();
		// Restart leaves only the belfry in the siege list. Two seconds later the ram object is
		// destroyed.
		Assert.Equal(new[] { belfry.transform }, s.game.siege);
		Engine.Run(2);
		Assert.False(ram);
		Assert.Empty(Engine.errors);
	}
}
