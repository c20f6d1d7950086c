/*
 * Sets up a new game. Activate fills the clan list and resets the stored player and clan names to
 * defaults. Confirming stores the chosen home clan and the typed names, creates the global units
 * and moves on to window 24.
 */
using UnityEngine;

public class gwn_player_menu : MonoBehaviour
{
	[SerializeField] private gui_button2 button_ok;
	[SerializeField] private gui_mobile_label lab_name;
	[SerializeField] private gui_mobile_label lab_clan_name;
	[SerializeField] private gui_label lab_0;
	[SerializeField] private gui_list list_clan;
	
	[SerializeField] private int[] clan;
	
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_info script_info;
	[SerializeField] private sc_language language;
	
	private void Start()
	{
		
	}
	
	private void Update()
	{
		button_ok.text = language.gwn_other.language[language.language].text[18];
		lab_0.text = language.gwn_other.language[language.language].text[0];
		
		if(button_ok.down_pressed)
		{
			// list_index_0 indexes the clan array, not the script_info.clan table directly.
			script_info.player_home = clan[script_windows.list_index_0];
			PlayerPrefs.SetString("player_name", lab_name.text);
			PlayerPrefs.SetString("clan_name", lab_clan_name.text);
			
			script_info.CreateGlobalUnits();
			
			script_windows.ActivateWindow(true, 24, 0, true);
			
			// Clearing after the window switch leaves the history empty, so Back cannot return to
			// this setup screen.
			script_windows.history.Clear();
		}
	}
	
	public void Activate()
	{
		list_clan.Reset();
		for(int i = 0; i < clan.Length; i++)
		{
			list_clan.names.Add(script_info.clan[clan[i]].name);
			list_clan.colors.Add(script_info.clan[clan[i]].color);
		}
		
		script_windows.SelectList(0, 0);
		
		// Overwrites any saved names with the defaults before the labels read them back.
		PlayerPrefs.SetString("player_name", "Player");
		PlayerPrefs.SetString("clan_name", "PlayerClan");
		lab_name.text = PlayerPrefs.GetString("player_name");
		lab_clan_name.text = PlayerPrefs.GetString("clan_name");
	}
}
