/*
 * A reusable launcher menu. Each button i takes its label from language entry
 * gwn_open_windows[index] and opens window[i]. Back returns through the window history.
 */
using UnityEngine;

public class gwn_open_window : MonoBehaviour
{
	[SerializeField] private gui_button2 button_back;
	[SerializeField] private gui_button2[] button;
	[SerializeField] private int[] window;
	[SerializeField] private int index;

	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_language language;
	[SerializeField] private sc_info script_info;
	
	private void Start()
	{
	}
	
	private void Update()
	{
		button_back.text = language.menu_button.language[language.language].text[2];
		
		if(button_back.down_pressed)
		{
			script_windows.Back();
		}
		
		for(int i = 0; i < button.Length; i++)
		{
			button[i].text = language.gwn_open_windows[index].language[language.language].text[i];
			
			// Buttons beyond the end of window are labelled but do nothing. The press flag is
			// cleared so the window opens once.
			if(button[i].down_pressed && i < window.Length)
			{
				script_windows.ActivateWindow(true, window[i], 0, true);
				button[i].down_pressed = false;
			}
		}
	}
}
