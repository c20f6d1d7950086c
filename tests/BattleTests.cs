using UnityEngine;
using Xunit;

public class BattleTests
{
	static BattleScene Start()
	{
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Battle();
		Engine.Frame();
		return s;
	}

	[Fact]
	public void ArmiesStartAndComeBackAfterRestart()
	{
		BattleScene s = Start();
		for (int i = 0; i < 2; i++)
		{
			Assert.Equal(new[] { 9, 8 }, new[] { s.game.team_units[0]._transform.Count, s.game.team_units[1]._transform.Count });
			Assert.Equal(17, s.game.units.Count);
			Assert.Equal(s.game.player, s.player.player);
			foreach (Transform t in s.game.units)
			{
				sc_bot_new bot = t.GetComponent<sc_bot_new>();
				Assert.Equal(t == s.game.player, bot == null);
				Assert.True(t == s.game.player || bot.script_fight == s.fight);
			}
			s.fight.sworder_num = 3;
			s.game.Restart();
			Engine.Run(4);
		}
		Assert.Equal(0, s.fight.sworder_num);
		Assert.Empty(Engine.errors);
	}
}
