using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class ArmourerDoctorTests
{
	static BattleScene Walk(BattleScene s, int type)
	{
		// Walks the player forward for at most 100 frames until Talk appears, then talks. The
		// caller must leave units[1] as clan 9's unit of the given type, out of talk range.
		Assert.True(s.game.units[1].GetComponent<sc_man_new>().unit == s.info.clan[9].units[type] && Find("Talk", "button") == null);
		Input.SetAxis("Vertical", 1);
		for (int i = 0; i < 100 && Find("Talk", "button") == null; i++)
		{
			Engine.Frame();
		}
		// The axis is released before talking so the player stops at the speaker.
		Input.SetAxis("Vertical", 0);
		Press("Talk");
		// Talking pauses the game and hides the button.
		Assert.True(Time.timeScale == 0 && Find("Talk", "button") == null);
		return s;
	}

	[Fact]
	public void ArmourerButtonOpensHisWindowPaused()
	{
		// Saved options from earlier tests would change what the scene builds.
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Armourer();
		Engine.Run(1);
		Assert.True(Walk(s, 1).windows.window[16].gameObject.activeSelf);
	}

	[Fact]
	public void DoctorTreatsThePlayerBehindTheDoor()
	{
		PlayerPrefs.DeleteAll();
		BattleScene s = Scenes.Doctor();
		Engine.Run(1);
		sc_man_new me = s.game.player.GetComponent<sc_man_new>();
		Assert.True(me.team == 1 && s.game.units[1].GetComponent<sc_man_new>().team == -1 && !Shows("health"));
		// At 20 health the doctor has 80 to restore.
		me.health = 20;
		Walk(s, 2);
		Assert.True(s.windows.window[17].gameObject.activeSelf && s.weather.mute && me.gameObject.activeSelf && !s.player.enabled && !s.camera.GetComponent<sc_camera2>().enabled);
		// Closing the window undoes everything the talk switched off: time scale, weather mute,
		// player and camera control.
		Press("Back", 3);
		Assert.True(!s.windows.window[17].gameObject.activeSelf && Time.timeScale == 1 && !s.weather.mute && s.player.enabled && s.camera.GetComponent<sc_camera2>().enabled);
		Press("Talk");
		sc_door door = GameObject.Find("Door").GetComponent<sc_door>();
		Press("OK");
		// The patient stays for about five seconds: still there at 4.9 s, gone by 5.1 s.
		Engine.Run(4.9f);
		Assert.True(!s.windows.window[17].gameObject.activeSelf && GameObject.Find("Patient") && !me.gameObject.activeSelf && door.open);
		Engine.Run(0.2f);
		// Health and medicament stay at 120 together; the end state below is 100 + 20.
		Assert.True(!GameObject.Find("Patient") && me.gameObject.activeSelf && me.health + PlayerPrefs.GetInt("medicament") == 120);
		Input.SetAxis("Vertical", -1);
		Engine.Run(4.5f);
		Assert.True(me.health == 100 && PlayerPrefs.GetInt("medicament") == 20 && !door.open);
	}

	[Fact]
	public void SceneOptionsAndDayNightMusic()
	{
		BattleScene s = null;
		foreach (int grass in new[] { 0, 2, 5 })
		{
			PlayerPrefs.DeleteAll();
			// Grass 0 turns every option off; 2 and 5 turn them all on.
			int on = grass > 0 ? 1 : 0;
			PlayerPrefs.SetInt("interior", on);
			PlayerPrefs.SetInt("quality", on);
			PlayerPrefs.SetInt("shadow", on);
			PlayerPrefs.SetInt("grass", grass);
			s = Scenes.Armourer();
			Engine.Run(4.5f);
			System.Func<string, int> count = n => Engine.SceneObjects().Count(g => g.name.StartsWith(n) && g.activeInHierarchy);
			// Trees follow the grass setting up to 3. LightShadows.None is 0 and Hard is 1.
			Assert.Equal(new[] { on * 2, grass == 5 ? 3 : grass, on, on * 2, on }, new[] { count("Grass"), count("Tree"), count("Interior"), count("Rock"), (int)GameObject.Find("Sun").GetComponent<Light>().shadows });
		}
		// s is the last scene built, with grass 5.
		AudioSource music = s.game.GetComponent<AudioSource>();
		Assert.True(music.clip.name == "day music" && music.volume == 1 && GameObject.Find("Saved label").GetComponent<gui_label>().text == "Saved");
		s = Scenes.Doctor();
		Engine.Run(4.5f);
		music = s.game.GetComponent<AudioSource>();
		Assert.True(music.clip.name == "night music" && music.volume == 1);
	}
}
