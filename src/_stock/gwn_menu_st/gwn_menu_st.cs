/*
 * Shows the action menu for a stationary location. Button labels are refreshed from the language
 * tables every frame. An else-if chain handles at most one press per frame, with Back taking
 * priority. Every branch except Back clears its own down_pressed flag, so the action does not
 * repeat on the next frame. Recruiting and hiring mercenaries set up shared fields on
 * global_windows before opening window 2, and that window reads them from there.
 */
using UnityEngine;

public class gwn_menu_st : MonoBehaviour
{
	[SerializeField] private gui_button2 button_back;
	[SerializeField] private gui_button2 button_recruit;
	[SerializeField] private gui_button2 button_mercenary;
	[SerializeField] private gui_button2 button_market;
	[SerializeField] private gui_button2 button_solders;
	[SerializeField] private gui_button2 button_control;
	[SerializeField] private gui_button2 button_wait;
		
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_info script_info;
	[SerializeField] private sc_language language;
	[SerializeField] private sc_global_game script_game;
	
	private void Start()
	{
	}
	
	private void Update()
	{
		button_back.text = language.menu_button.language[language.language].text[2];
		
		button_recruit.text = language.gwn_town.language[language.language].text[0];
		button_mercenary.text = language.gwn_town.language[language.language].text[1];
		button_market.text = language.gwn_town.language[language.language].text[2];
		button_solders.text = language.global_menu.language[language.language].text[2];
		button_control.text = language.gwn_town.language[language.language].text[6];
		button_wait.text = language.gwn_town.language[language.language].text[5];
		
		// Closes the menu and then saves, first visually and then through a save invoked 0.1 s
		// later.
		if(button_back.down_pressed)
		{
			script_windows.ActivateWindow(false, 0, 0, true);
			script_game.VisualSave();
			script_info.Invoke("Save", 0.1f);
		}
		else if(button_recruit.down_pressed) // recruit
		{
			button_recruit.down_pressed = false;
			// Needs a first unit in unit_1 that has an sc_global_build component and a non-empty
			// recruit list. Otherwise help entry 0 is shown in window 12.
			if(script_windows.unit_1.Count > 0 && script_windows.unit_1[0].GetComponent<sc_global_build>() && script_windows.unit_1[0].GetComponent<sc_global_build>().recruit.unit.Count > 0)
			{
				script_windows.global_unit = script_windows.unit_1[0].GetComponent<sc_global_build>().recruit;
				script_windows.units_recruit = true;
				// Recruits cost 5 each, against 50 for mercenaries below.
				script_windows.unit_price = 5;
				script_windows.ActivateWindow(true, 2, 1, false);
			}
			else
			{
				script_windows.help_index = 0;
				script_windows.ActivateWindow(true, 12, 0, true);
			}
		}
		else if(button_mercenary.down_pressed) // mercenary
		{
			button_mercenary.down_pressed = false;
			if(script_windows.unit_1.Count > 0 && script_windows.unit_1[0].GetComponent<sc_global_build>() && script_windows.unit_1[0].GetComponent<sc_global_build>().mercenary.unit.Count > 0)
			{
				script_windows.global_unit = script_windows.unit_1[0].GetComponent<sc_global_build>().mercenary;
				script_windows.unit_price = 50;
				script_windows.units_recruit = true;
				script_windows.ActivateWindow(true, 2, 1, false);
			}
			else
			{
				script_windows.help_index = 0;
				script_windows.ActivateWindow(true, 12, 0, true);
			}
		}
		else if(button_solders.down_pressed) // my solders
		{
			button_solders.down_pressed = false;
			// Records level 10 as the place to return to from the soldiers window.
			script_windows.back_level = 10;
			script_windows.ActivateWindow(true, 11, 1, false);
		}
		else if(button_market.down_pressed) // inventory market open
		{
			button_market.down_pressed = false;
			script_windows.ActivateWindow(true, 16, 0, true);
		}
		else if(button_control.down_pressed) // control
		{
			button_control.down_pressed = false;
			script_windows.ActivateWindow(true, 33, 0, true);
		}
		else if(button_wait.down_pressed) // wait
		{
			button_wait.down_pressed = false;
			// Waiting hides the party mover at the location's transform and closes every window.
			script_windows.global_unit_0.GetComponent<sc_global_move>().Hide(true, script_windows.global_unit_1.transform);
			script_windows.ActivateWindow(false, 0, 0, true);
		}
	}
}
