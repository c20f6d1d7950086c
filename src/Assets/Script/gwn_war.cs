/*
 * Shows a war notice. Each frame it sets the localized message chosen by script_windows.war_index
 * and writes the names of clans clan_0 and clan_1, each in its own clan color. The back button
 * closes the window.
 */
using UnityEngine;

public class gwn_war : MonoBehaviour
{
     //---(gui)----------------------- 
    [SerializeField] private gui_button2 button_back;      
    [SerializeField] private gui_label lab_0;   
    [SerializeField] private gui_label lab_fra_0;   
    [SerializeField] private gui_label lab_fra_1; 
    //---(script)---------------- 
    [SerializeField] private global_windows script_windows;
    [SerializeField] private sc_language language;
    [SerializeField] private sc_info script_info;

    void Start()
    {
    
    }
    
    void Update()
    {
        button_back.text = language.menu_button.language[language.language].text[2];
        lab_0.text = language.gwn_war.language[language.language].text[script_windows.war_index];

        if(button_back.down_pressed)
        {
            // Cleared here so the same press is not handled again on the next frame.
            button_back.down_pressed = false;
            script_windows.ActivateWindow(false,0,0,true);
        }            

        lab_fra_0.gui_style.normal.textColor = script_info.clan[script_windows.clan_0].color;
        lab_fra_1.gui_style.normal.textColor = script_info.clan[script_windows.clan_1].color;

        lab_fra_0.text = script_info.clan[script_windows.clan_0].name;
        lab_fra_1.text = script_info.clan[script_windows.clan_1].name;
    }
}
