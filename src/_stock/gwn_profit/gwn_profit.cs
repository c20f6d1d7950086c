/*
 * Shows the profit report. Activate plays this object's sound and rebuilds the list from
 * script_game.profit. Back closes the window and saves, as the menus do.
 */
using UnityEngine;

public class gwn_profit : MonoBehaviour
{
	[SerializeField] private gui_button2 button_back;
	[SerializeField] private gui_list2 list;
	
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_global_game script_game;
	[SerializeField] private sc_info script_info;
	[SerializeField] private sc_language language;
	
	private void Start()
	{
	}
	
	private void Update()
	{
		button_back.text = language.menu_button.language[language.language].text[2];
		
		if(button_back.down_pressed)
		{
			button_back.down_pressed = false;
			script_windows.ActivateWindow(false, 0, 0, true);
			script_game.VisualSave();
			script_info.Invoke("Save", 0.1f);
		}
	}
	
	public void Activate()
	{
		audio.Play();
		// Each entry appends to four parallel lists (colors, icon, label and amount), one element
		// each, so the indices stay aligned.
		list.Reset();
		for(int i = 0; i < script_game.profit.Count; i++)
		{
			ClassProfit profit = script_game.profit[i];
			var money = string.Empty;
			// Positive amounts get a "+" and yellow. Zero and negative amounts show as they are in
			// red, for example "0" or "-15".
			if(profit.money > 0)
			{
				money = "+" + profit.money.ToString();
				list.colors.Add(Color.yellow);
			}
			else
			{
				money = profit.money.ToString();
				list.colors.Add(Color.red);
			}
			
			// profit.type indexes both the icon table and the profit label table.
			list.texture_icon.Add(script_windows.icons_profit[profit.type]);
			list.text_0.Add(language.gwn_profit.language[language.language].text[profit.type]);
			list.text_1.Add(money);
		}
	}
}
