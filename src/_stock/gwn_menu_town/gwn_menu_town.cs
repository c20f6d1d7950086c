/*
 * Shows the action menu for a town. It works like the stationary menu and adds a fight-or-soldiers
 * button and an oath button. The oath button picks a dialog from the player's clan and the town's
 * clan, and arms apply_index 1. When global_windows later sets apply, the clan change is made in
 * the apply block at the end of Update. The clan conditions are checked again at that point,
 * because the state may have changed since the dialog opened.
 */
using UnityEngine;

public class gwn_menu_town : MonoBehaviour
{
	[SerializeField] private gui_button2 button_back;
	[SerializeField] private gui_button2 button_recruit;
	[SerializeField] private gui_button2 button_mercenary;
	[SerializeField] private gui_button2 button_market;
	[SerializeField] private gui_button2 button_fight;
	[SerializeField] private gui_button2 button_oath;
	[SerializeField] private gui_button2 button_wait;
		
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_info script_info;
	[SerializeField] private sc_language language;
	[SerializeField] private sc_global_player script_player;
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
		button_oath.text = language.gwn_town.language[language.language].text[3];
		
		// Inside the player's own clan the button shows the soldiers label; for any other clan it
		// shows the fight label.
		if(script_player.player.GetComponent<sc_global_unit>().global_unit.clan == script_windows.global_unit_1.global_unit.clan)
		{
			button_fight.text = language.global_menu.language[language.language].text[2];
		}
		else
		{
			button_fight.text = language.gwn_town.language[language.language].text[4];
		}
		
		button_wait.text = language.gwn_town.language[language.language].text[5];
		
		if(button_back.down_pressed)
		{
			script_windows.ActivateWindow(false, 0, 0, true);
			script_game.VisualSave();
			script_info.Invoke("Save", 0.1f);
		}
		else if(button_recruit.down_pressed) // recruit
		{
			button_recruit.down_pressed = false;
			if(script_windows.unit_1.Count > 0 && script_windows.unit_1[0].GetComponent<sc_global_build>() && script_windows.unit_1[0].GetComponent<sc_global_build>().recruit.unit.Count > 0)
			{
				script_windows.global_unit = script_windows.unit_1[0].GetComponent<sc_global_build>().recruit;
				script_windows.units_recruit = true;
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
		else if(button_fight.down_pressed) // fight with player
		{
			button_fight.down_pressed = false;
			script_windows.ActivateWindow(true, 5, 0, true);
		}
		else if(button_oath.down_pressed) // oath to player
		{
			sc_global_unit player_unit = script_player.player.GetComponent<sc_global_unit>();
			// Player in a different non-zero clan: help 3 in window 12. Player without a clan (0)
			// and town in a clan: help 1 in window 9. Same clan, including both being 0: help 2 in
			// window 9.
			if(player_unit.global_unit.clan != 0 && player_unit.global_unit.clan != script_windows.global_unit_1.global_unit.clan)
			{
				script_windows.help_index = 3; // change kingdom
				script_windows.ActivateWindow(true, 12, 0, true);
			}
			else if(player_unit.global_unit.clan == 0 && player_unit.global_unit.clan != script_windows.global_unit_1.global_unit.clan)
			{
				script_windows.help_index = 1; // make kingdom
				script_windows.ActivateWindow(true, 9, 0, true);
			}
			else if(player_unit.global_unit.clan == script_windows.global_unit_1.global_unit.clan)
			{
				script_windows.help_index = 2; // make lord
				script_windows.ActivateWindow(true, 9, 0, true);
			}
			
			// These are set on every oath press, whichever branch ran, so any later apply is read
			// as a clan change.
			script_windows.apply_index = 1;
			script_windows.back_level = 8;
		}
		else if(button_market.down_pressed) // inventory market open
		{
			button_market.down_pressed = false;
			script_windows.ActivateWindow(true, 16, 0, true);
		}
		else if(button_wait.down_pressed) // wait
		{
			button_wait.down_pressed = false;
			script_windows.global_unit_0.GetComponent<sc_global_move>().Hide(true, script_windows.global_unit_1.transform);
			script_windows.ActivateWindow(false, 0, 0, true);
		}
		
		if(script_windows.apply)
		{
			if(script_windows.apply_index == 1) // change clan
			{
				sc_global_unit player_unit = script_player.player.GetComponent<sc_global_unit>();
				// Joining: a clanless player takes the town's clan, with the throne and its save
				// reset and king set to 0.
				if(player_unit.global_unit.clan == 0 && player_unit.global_unit.clan != script_windows.global_unit_1.global_unit.clan)
				{
					script_info.throne = 0;
					script_info.ResetThroneSave();
					player_unit.global_unit.king = 0;
					player_unit.NewClan(script_windows.global_unit_1.global_unit.clan);
				}
				else if(player_unit.global_unit.clan == script_windows.global_unit_1.global_unit.clan)
				{
					script_info.throne = 0;
					script_info.ResetThroneSave();
					player_unit.global_unit.king = 1;
					player_unit.NewClan(0);
					script_game.AddDeclareWar(script_windows.global_unit_1.global_unit.clan, 0);
				}
			}
			
			// Clears apply and its index after every apply, even when no branch matched, such as a
			// player in another clan.
			script_windows.apply = false;
			script_windows.apply_index = 0;
		}
	}
}
