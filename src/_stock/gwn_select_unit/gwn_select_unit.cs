using UnityEngine;

/// <summary>
/// Window for picking one of the windows script's unit_0 entries and sending the player there.
/// Activate fills the list with each unit's name in its clan color; Update relabels the buttons in
/// the current language and checks Back before OK, so Back wins if both fire.
/// </summary>
public class gwn_select_unit : MonoBehaviour
{
	[SerializeField] private gui_button2 button_ok;
	[SerializeField] private gui_button2 button_back;
	[SerializeField] private gui_list list;
	
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_global_game script_game;
	[SerializeField] private sc_global_player script_player;
	[SerializeField] private sc_info script_info;
	[SerializeField] private sc_language language;
	
	private void Update()
	{
		button_ok.text = language.menu_button.language[language.language].text[0];
		button_back.text = language.menu_button.language[language.language].text[2];
		
		if(button_back.down_pressed)
		{
			script_windows.ActivateWindow(false, 0, 0, true);
		}
		else if(button_ok.down_pressed)
		{
			script_windows.ActivateWindow(false, 0, 0, true);
			// The chosen row indexes unit_0 directly, since Activate added rows in unit_0 order.
			script_game.GoTo(script_player.transform, script_windows.unit_0[script_windows.list_index_0].transform);
		}
	}
	
	public void Activate()
	{
		list.Reset();
		foreach(sc_global_unit unit in script_windows.unit_0)
		{
			list.names.Add(unit.global_unit.name);
			list.colors.Add(script_info.clan[unit.global_unit.clan].color);
		}
		// Same call a click on the first row makes, so selection starts at row 0.
		script_windows.SelectList(0, 0);
	}
}
