/*
 * Runs a two-button window. Each frame it relabels the back and ok buttons from the current
 * language's menu texts. On back it calls ActivateWindow for window 17 with active false, and on
 * ok it calls ActivateBody on the doctor script.
 */
using UnityEngine;

public class gwn_doctor : MonoBehaviour
{
    //---(gui)----------------
    [SerializeField] private gui_button2 button_back;
    [SerializeField] private gui_button2 button_ok;
    //---(script)---------------
    [SerializeField] private windows script_windows;
    [SerializeField] private sc_doctor script_doctor;
    [SerializeField] private sc_language language;

    void Update()
    {
        button_back.text = language.menu_button.language[language.language].text[2];
        button_ok.text = language.menu_button.language[language.language].text[0];

        if(button_back.down_pressed)
        {
            // Clearing the flag first makes each press act only once.
            button_back.down_pressed = false;
            script_windows.ActivateWindow(false, 17, 0, false, true);
        }

        if(button_ok.down_pressed)
        {
            button_ok.down_pressed = false;
            script_doctor.ActivateBody();
        }
    }
}
