/*
 * Lists the clans the player can declare war on or make peace with, depending on the war flag, and
 * passes the chosen clan to the confirmation window at index 32. Activate reads the player's clan
 * and fills the gui_list and the matching clan list in one pass over script_info.all_clans. war
 * must be set before Activate, since it decides which filter runs.
 */
using UnityEngine;

public class gwn_war_peace : MonoBehaviour
{
    //---(gui)-------------------------
    [SerializeField] private gui_button2 button_back;
    [SerializeField] private gui_button2 button_go;
    [SerializeField] private gui_list list;
    //---(script)----------------------
    [SerializeField] private global_windows script_windows; 
    [SerializeField] private sc_info script_info;
    [SerializeField] private sc_language language;
    [SerializeField] private sc_global_player script_player;
    
    public bool war;    
    private int player_clan;

    /// <summary>
    /// Clan ids in the same order as list.names, so a list index maps straight to a clan id.
    /// </summary>
    private System.Collections.Generic.List<int> clan = new System.Collections.Generic.List<int>();
            
    void Start()
    {
        
    }
    
    void Update()
    {
        //-----(language)------
        button_back.text = language.menu_button.language[language.language].text[2];
        //--(war))--------
        if(war)
            button_go.text = language.gwn_king.language[language.language].text[1];
        else
            button_go.text = language.gwn_king.language[language.language].text[2];


        if (button_back.down_pressed)
        {
            script_windows.Back();
        }

        if(button_go.down_pressed && clan.Count > 0)
        {
            button_go.down_pressed = false;

            // list_index_0 is the selection made through SelectList; the go button does nothing
            // while the list is empty.
            script_windows.clan_1 = clan[script_windows.list_index_0];

            // The war flag is copied to the confirmation window before it opens, so that window
            // builds the matching question and action.
            script_windows.window[32].GetComponent<gwn_wp_aply>().war = war;
            script_windows.ActivateWindow(true,32,0,true);
        }
    }

    public void Activate()
    {
        player_clan = script_player.script_unit.global_unit.clan;

        if(war)
            AddFriendClan();
        else
            AddEnemyClan();  
    }

    private void AddEnemyClan()
    {
        list.Reset();
        clan.Clear();

        for (int i = 0; i < script_info.all_clans.Length; i++)
        {            
            // Peace candidates are the clans whose respect entry in the player's clan equals -1.
            if( script_info.clan[player_clan].respect[script_info.all_clans[i]] == -1)
            {
                list.names.Add(script_info.clan[script_info.all_clans[i]].name);
                list.colors.Add(script_info.clan[script_info.all_clans[i]].color);
                clan.Add(script_info.all_clans[i]);
            }      
        }

        script_windows.SelectList(0,0);
    }   
    
    private void AddFriendClan()
    {
        list.Reset();
        clan.Clear();

        for (int i = 0; i < script_info.all_clans.Length; i++)
        {
            // War candidates are the clans whose entry equals 0; any other respect value appears
            // in neither list.
            if( script_info.clan[player_clan].respect[script_info.all_clans[i]] == 0)
            {
                list.names.Add(script_info.clan[script_info.all_clans[i]].name);
                list.colors.Add(script_info.clan[script_info.all_clans[i]].color);
                clan.Add(script_info.all_clans[i]);
            }
        }

        script_windows.SelectList(0,0);
    }
}
