using UnityEngine;

/// <summary>
/// Confirmation window: either button stores whether OK was chosen in the windows script's apply
/// flag, closes this window and, when a return window index is stored, reopens that window and
/// clears the index. Labels follow the current language each frame.
/// </summary>
public class gwn_apply : MonoBehaviour
{
	[SerializeField] private gui_button2 button_ok;
	[SerializeField] private gui_button2 button_back;
	
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_language language;
	
	private void Update()
	{
		button_ok.text = language.menu_button.language[language.language].text[0];
		button_back.text = language.menu_button.language[language.language].text[2];
		
		if(button_ok.down_pressed || button_back.down_pressed)
		{
			script_windows.apply = button_ok.down_pressed;
			script_windows.ActivateWindow(false, 0, 0, true);
			if(script_windows.back_level >= 0)
			{
				script_windows.ActivateWindow(true, script_windows.back_level, 0, true);
				script_windows.back_level = -1;
			}
		}
	}
}
