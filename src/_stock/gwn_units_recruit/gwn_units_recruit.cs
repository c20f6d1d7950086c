using UnityEngine;

/// <summary>
/// Moves soldiers one at a time from a map unit's groups (global_unit) into another unit
/// (global_unit_0) for unit_price each. Activate points the unit list at global_unit; Update
/// relabels, keeps the selected index in range, and handles Take and Back.
/// </summary>
public class gwn_units_recruit : MonoBehaviour
{
	[SerializeField] private gui_button2 button_back;
	[SerializeField] private gui_button2 button_take;
	[SerializeField] private gui_units list;
	[SerializeField] private gui_label label_count;
	
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_info script_info;
	[SerializeField] private sc_language language;
	
	private void Update()
	{
		button_back.text = language.menu_button.language[language.language].text[2];
		button_take.text = language.gwn_town.language[language.language].text[7];
		label_count.text = language.gwn_other.language[language.language].text[13] + "(" + script_windows.global_unit_0.global_unit.unit_count + ")";
		
		// When groups were removed and the index is past the end, both the windows script's index
		// and the list's highlight return to 0.
		if(script_windows.list_index_0 >= script_windows.global_unit.unit.Count)
		{
			script_windows.list_index_0 = 0;
			list.select_num = 0;
		}
		
		if(button_take.down_pressed && script_windows.global_unit.unit.Count > 0)
		{
			if(script_info.money >= script_windows.unit_price)
			{
				ClassGlobalTypeUnit unit = script_windows.global_unit.unit[script_windows.list_index_0];
				script_windows.global_unit_0.AddSoldersSingle(unit);
				// One soldier moves per press; a group brought to 0 is removed, which can trigger
				// the index reset above on the next frame.
				unit.count--;
				if(unit.count == 0)
				{
					script_windows.global_unit.unit.Remove(unit);
				}
				script_info.AddMoney(-script_windows.unit_price);
			}
			else
			{
				// Too little money shows help message 0 and changes nothing.
				script_windows.Help(0);
			}
		}
		
		if(button_back.down_pressed)
		{
			script_windows.ActivateWindow(false, 0, 0, true);
			if(script_windows.back_level >= 0)
			{
				// Back reopens the stored return window, if any, and clears its index.
				script_windows.ActivateWindow(true, script_windows.back_level, 0, true);
				script_windows.back_level = -1;
			}
		}
	}
	
	public void Activate()
	{
		list.Reset();
		list.global_unit = script_windows.global_unit;
		script_windows.SelectList(0, 0);
	}
}
