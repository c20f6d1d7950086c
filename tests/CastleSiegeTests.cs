using System.Linq;
using UnityEngine;
using Xunit;

public class CastleSiegeTests
{
	/// <summary>
	/// FightInfo must be switched before the first frame reads it.
	/// </summary>
	static BattleScene Start(bool fight_info = true)
	{
		BattleScene s = Program.SiegeScene();
		GameObject.Find("FightInfo").SetActive(fight_info);
		Engine.Frame();
		return s;
	}

	/// <summary>
	/// Position, wall material, and roof material, or "-" for a hidden roof.
	/// </summary>
	static string Look(Transform t)
	{
		Transform roof = t.FindChild("Roof 1");
		return t.position + " " + t.renderer.material.name + " " + (roof.gameObject.activeSelf ? roof.renderer.material.name : "-");
	}

	[Fact]
	public void CastleTakesItsTypeAndTowersFromFightInfo()
	{
		foreach (bool info in new[] { true, false })
		{
			Start(info);
			Transform castle = GameObject.Find("Castle").transform;
			// With FightInfo: a roofless wooden castle with two towers; without: stone and slate
			// with four.
			Assert.Equal(info ? "wood -" : "stone slate", castle.FindChild("Walls").renderer.material.name + " " + (castle.FindChild("Roof 1").gameObject.activeSelf ? castle.FindChild("Roof 1").renderer.material.name : "-"));
			sc_tower[] towers = Engine.SceneObjects().Select(g => g.GetComponent<sc_tower>()).Where(t => t).ToArray();
			Assert.Equal(info ? new[] { "(0.0, 0.0, -15.0) wood -", "(20.0, 0.0, -15.0) wood -" }
				: new[] { "(0.0, 0.0, -15.0) stone slate", "(0.0, 0.0, 15.0) stone slate", "(20.0, 0.0, -15.0) stone slate", "(20.0, 0.0, 15.0) stone slate" },
				towers.Select(t => Look(t.transform)));
			Assert.All(towers, t => Assert.Equal(1, t.team));
		}
	}

	[Fact]
	public void DefendersTakeTheirPostsAndAttackersWait()
	{
		BattleScene s = Start();
		// 30 seconds lets every unit reach its post; attackers hold until the gate falls.
		Engine.Run(30);
		Assert.False(s.fight.can_attack);
		foreach (Transform t in s.game.units.Where(t => t != s.game.player))
		{
			bool defender = t.GetComponent<sc_man_new>().team == 1;
			Vector3[] posts = defender ? (t.GetComponent<sc_man_new>().weapon_current.type == 0 ? s.fight.points_sworder : s.fight.points_archer) : s.fight.points_attack;
			Assert.Contains(posts, p => Vector3.Distance(p, t.position) < 1.5f);
			// Defenders face 270 and attackers 90, within 5.5 degrees.
			Assert.Equal(defender ? 270 : 90, t.eulerAngles.y, 5.5f);
			Assert.True(t.GetComponent<sc_bot_new>().tactic_defence);
		}
	}

	[Fact]
	public void GateFallsToBlowsAndAttackersStorm()
	{
		BattleScene s = Start();
		Engine.Run(30);
		Program.WalkToGate(s);
		sc_gate gate = GameObject.Find("Gate").GetComponent<sc_gate>();
		Host.Key(KeyCode.Mouse0, 1);
		// One blow takes 25: the bar is 59 wide at full health, 44.25 at 75.
		Assert.Equal(75, gate.health);
		Assert.Equal(59 * 0.75f, Engine.screen.Single(i => i.text == "health" && i.color == Color.blue).rect.width, 1);
		Assert.True(gate.gate_0.rigidbody.velocity.x > 0 && gate.gate_1.rigidbody.velocity.x > 0);
		// Three more blows bring 75 to 0 and destroy the gate.
		for (int i = 0; i < 3; i++)
		{
			Host.Key(KeyCode.Mouse0, 1.1f);
		}
		Assert.False(gate);
		Assert.True(s.fight.can_attack && !s.game.gate && GameObject.Find("Broken gate") && !GameObject.Find("Blocker") && !GameObject.Find("Gate model"));
		Assert.Contains(Engine.sounds, c => c.name == "gate crush");
		Engine.Run(5);
		// The broken gate is removed within five seconds.
		Assert.Null(GameObject.Find("Broken gate"));
		Engine.Run(10);
		Assert.All(s.game.team_units[0]._transform.Where(t => t != s.game.player), t => Assert.True(!t.GetComponent<sc_bot_new>().tactic_defence && t.position.x > -60));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ShieldIsBrokenApart()
	{
		BattleScene s = Start();
		Transform model = GameObject.Find("default").transform;
		s.game.DestroyShield(GameObject.Find("Shield").transform);
		// The model is detached and tagged before its Shield parent is destroyed the next frame.
		Assert.True(!model.parent && model.tag == "Exploder");
		Engine.Frame();
		Assert.Null(GameObject.Find("Shield"));
		Assert.Contains(Engine.sounds, c => c.name == "destroy shield");
	}
}
