/*
 * Runs the in-game pause menu. Each button's text comes from the game_menu language entry with the
 * same index, so the order of the button array fixes both its label and its action: return, save,
 * exit to the main menu, or quit.
 */
using UnityEngine;

public class gwn_menu : MonoBehaviour
{
	[SerializeField] private gui_text label;
	[SerializeField] private gui_button2[] button;

	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_language language;
	[SerializeField] private sc_global_game script_game;
	[SerializeField] private sc_info script_info;
	
	private void Start()
	{
	}
	
	private void Update()
	{
		for(int i = 0; i < button.Length; i++)
		{
			button[i].text = language.game_menu.language[language.language].text[i];
			if(button[i].down_pressed)
			{
				if(i == 0) // return
				{
					script_windows.ActivateWindow(false, 0, 0, true);
				}
				
				if(i == 1) // save
				{
					script_windows.ActivateWindow(false, 0, 0, true);
					script_game.VisualSave();
					// The save is delayed by 0.1 s, after VisualSave and the window close.
					script_info.Invoke("Save", 0.1f);
				}
				
				if(i == 2) // exit in menu
				{
					GameObject fight_info = GameObject.Find("FightInfo");
					Destroy(fight_info);
					// Time is unpaused before the scene load, so the next scene does not start
					// frozen.
					Time.timeScale = 1;
					PlayerPrefs.SetInt("LoadLevel", -1);
					Application.LoadLevel("Loading");
				}
				
				if(i == 3) // exit
				{
					// Saves synchronously before quitting, because a delayed Invoke would never
					// run.
					script_info.Save();
					Application.Quit();
				}
			}
		}
	}
}
