/*
 * Shows the self-lord window, whose only control is Back; Back closes every window.
 */
using UnityEngine;

public class gwn_self_lord : MonoBehaviour
{
	[SerializeField] private gui_button2 button_back;
	
	[SerializeField] private global_windows script_windows;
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
			script_windows.ActivateWindow(false, 0, 0, true);
		}
	}
}
