/*
 * Lets the player move soldiers between two unit groups held by script_windows (global_unit_0 and
 * global_unit_1), each shown in its own gui_units list. Activate binds the lists to those groups,
 * resets both selections to entry 0 and previews the first unit of group 0 on body_screen. Update
 * then runs every frame. It refreshes the localized texts, keeps the selected indices in range,
 * previews whichever list was just selected, and handles the two give buttons and the back button.
 * Selection state lives in script_windows (list_index_0/1, select_list_0/1), not in this
 * component.
 */
using UnityEngine;

public class gwn_units_town : MonoBehaviour
{
    //---(gui)----------------------------------- 
    [SerializeField] private gui_button2 button_back;
    [SerializeField] private gui_button2 button_give_0;
    [SerializeField] private gui_button2 button_give_1;

    [SerializeField] private gui_units list_0;
    [SerializeField] private gui_units list_1;

    [SerializeField] private gui_label label_count_0;
    [SerializeField] private gui_label label_count_1;     

    //---(scripts)--------------------------------        
    [SerializeField] private global_windows script_windows;     
    [SerializeField] private sc_info script_info;
    [SerializeField] private sc_language language; 
    [SerializeField] private sc_body_screen body_screen;
    [SerializeField] private sc_global_player script_player;
    //------------------------------------
    private ClassGlobalUnit unit_0;
    private ClassGlobalUnit unit_1;
 
    void Start()
    {
            
    }    
    void Update()
    {       
        //--(language)-------------------       
        button_back.text = language.menu_button.language[language.language].text[2];
        button_give_0.text = language.gwn_other.language[language.language].text[11];
        button_give_1.text = language.gwn_other.language[language.language].text[12];
        // Each caption ends with the group's unit_count in parentheses, e.g. the shared caption
        // followed by (12).
        label_count_0.text = language.gwn_other.language[language.language].text[13] + "(" + script_windows.global_unit_0.global_unit.unit_count + ")";
        label_count_1.text = language.gwn_other.language[language.language].text[13] + "(" + script_windows.global_unit_1.global_unit.unit_count + ")";

        //--(list)-----------------------
        if(script_windows.list_index_0 >= script_windows.global_unit_0.global_unit.unit.Count)
            script_windows.list_index_0 = script_windows.global_unit_0.global_unit.unit.Count -1;

        // Pulls a selection that fell past the end, for example after a removal, back to the last
        // entry; Mathf.Max keeps it at 0 when group 1 is empty, so Count 0 gives index 0 rather
        // than -1.
        if (script_windows.list_index_1 >= script_windows.global_unit_1.global_unit.unit.Count)
            script_windows.list_index_1 = Mathf.Max(script_windows.global_unit_1.global_unit.unit.Count - 1, 0);

        // Group 0 is indexed without a count check, so it must hold an entry here; group 1 is only
        // read when it is non-empty, and otherwise unit_1 keeps its previous value.
        unit_0 = script_info.clan[script_windows.global_unit_0.global_unit.unit[script_windows.list_index_0].clan].units[script_windows.global_unit_0.global_unit.unit[script_windows.list_index_0].type];        
        if (script_windows.global_unit_1.global_unit.unit.Count > 0)
            unit_1 = script_info.clan[script_windows.global_unit_1.global_unit.unit[script_windows.list_index_1].clan].units[script_windows.global_unit_1.global_unit.unit[script_windows.list_index_1].type];
       
        // The select_list flags act once: the preview is rebuilt and the flag cleared, so the
        // model is not recreated every frame.
        if(script_windows.select_list_0)
        {
            body_screen.CreateUnit(unit_0,true,true,true,false,false);
            script_windows.select_list_0 = false;
        }
        if(script_windows.select_list_1 && script_windows.global_unit_1.global_unit.unit.Count > 0)
        {
            body_screen.CreateUnit(unit_1,true,true,true,false,false);
            script_windows.select_list_1 = false;
        }
        //--(button)---------------------
        if(button_give_0.down_pressed && script_windows.list_index_0 > 0)
        {            
            //--(add solder)-----------------            
            script_windows.global_unit_1.AddSoldersSingle(script_windows.global_unit_0.global_unit.unit[script_windows.list_index_0],false);            
            //--(remove solder)---------------
            script_windows.global_unit_0.RemoveSolders(script_windows.list_index_0);

            // Entry 0 of group 0 is never given, because the press is ignored while list_index_0
            // is 0. After the move, SelectList runs again for both lists with their current
            // indices, and the gui_units highlights are then set to the same indices.
            script_windows.SelectList(script_windows.list_index_0,0);
            script_windows.SelectList(script_windows.list_index_1,1);

            list_0.select_num = script_windows.list_index_0;
            list_1.select_num = script_windows.list_index_1;
        }
        if(button_give_1.down_pressed)
        {
            // Giving from group 1 needs a non-zero recruit value and a non-empty group; otherwise
            // Help(1) is shown.
            if(script_windows.global_unit_1.global_unit.recruit != 0 && script_windows.global_unit_1.global_unit.unit.Count > 0)
            {
                // Group 1 must keep at least one soldier. A single entry may give only while its
                // count is above 1, so one entry of count 1 falls through to Help(1).
                if((script_windows.global_unit_1.global_unit.unit.Count == 1 && script_windows.global_unit_1.global_unit.unit[0].count > 1) || script_windows.global_unit_1.global_unit.unit.Count > 1)
                {
                    //--(add solder)--------------
                    script_windows.global_unit_0.AddSoldersSingle(script_windows.global_unit_1.global_unit.unit[script_windows.list_index_1],false);
                    //--(remove solder)----------
                    script_windows.global_unit_1.RemoveSolders(script_windows.list_index_1);
                    //---(activate)---------------
                    script_windows.SelectList(script_windows.list_index_0,0);
                    script_windows.SelectList(script_windows.list_index_1,1);
                }
                else
                    script_windows.Help(1);
            }
            else
                script_windows.Help(1);
        }
        //--(back)----------------------
        if(button_back.down_pressed)
        {
            // Back hides the preview and closes this window. When back_level holds a window index
            // (>= 0), it reopens that window and sets back_level to -1, so the return happens only
            // once.
            body_screen.gameObject.SetActive(false);            
            script_windows.ActivateWindow(false,0,0,true);

            if(script_windows.back_level >= 0)
            {
                script_windows.ActivateWindow(true,script_windows.back_level,0,true);
                script_windows.back_level = -1;  
            }
        }
    }
       
    public void Activate()
    {
        var temp = script_windows.global_unit_0.global_unit;

        // The preview appears only when group 0 has units; the lists are reset and rebound whether
        // or not it is empty.
        if(temp.unit.Count > 0)
        {
            unit_0 = script_info.clan[temp.unit[0].clan].units[temp.unit[0].type];
            body_screen.gameObject.SetActive(true);
            body_screen.CreateUnit(unit_0,true,true,true,false,false);
        }

        // Both selections restart at entry 0, matching the freshly reset lists.
        script_windows.SelectList(0,0);
        script_windows.SelectList(0,1);

        list_0.Reset();
        list_1.Reset();

        list_0.global_unit = script_windows.global_unit_0.global_unit;
        list_1.global_unit = script_windows.global_unit_1.global_unit;
    }
}
