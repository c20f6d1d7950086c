/*
 * Confirms a war declaration or a peace offer against script_windows.clan_1. Activate records the
 * player's clan and sets a tribute when the offer is peace and the clan owns more than five
 * buildings. Update shows the question, and on OK it closes the window and applies the result
 * through script_game.
 */
using UnityEngine;

public class gwn_wp_aply : MonoBehaviour 
{
    //---(gui)----------------
    [SerializeField] private gui_button2 button_back;
    [SerializeField] private gui_button2 button_ok;
    [SerializeField] private gui_label label;
    [SerializeField] private gui_label lab_money;
    //---(script)---------------    
    [SerializeField] private global_windows script_windows; 
    [SerializeField] private sc_global_game script_game; 
    [SerializeField] private sc_info script_info;
    [SerializeField] private sc_language language;

    //----------------
    public bool war; 
    public int money;  
    private int player_clan;

    void Start()
    {
     
    }
    
    void Update()
    {
        button_back.text = language.menu_button.language[language.language].text[2];
        button_ok.text = language.menu_button.language[language.language].text[0];
        lab_money.text = money.ToString();

        if(war)
            label.text = language.gwn_king.language[language.language].text[1] + "?";
        else
        {
            if(money != 0)
                label.text = language.gwn_other.language[language.language].text[25] + " " +  language.gwn_king.language[language.language].text[2] + "?"; 
            else
                label.text = language.gwn_king.language[language.language].text[2] + "?";            
        }

        //--(back button)
        if(button_back && button_back.down_pressed)
        {
            button_back.down_pressed = false;
            script_windows.Back();
        }

        if(button_ok.down_pressed)
        {
            button_ok.down_pressed = false;
            script_windows.ActivateWindow(false,0,0,true);

            if(war)
            {                
                // Declaring war costs 50 respect, a paid peace gains 30, and a free peace leaves
                // respect unchanged.
                script_game.AddRespect(-50);
                script_game.DeclareWarSingle(player_clan,script_windows.clan_1);
            }
            else if(money != 0)
            {
                // If the treasury cannot cover the tribute, nothing changes and Help(0) is shown,
                // after the window has already closed.
                if(script_info.money >= money)
                {
                    script_game.AddRespect(30);
                    script_game.AddMoney(-money,true);
                    script_game.MakesPeaceSingle(player_clan,script_windows.clan_1);
                }
                else
                    script_windows.Help(0);
            }
            else
                script_game.MakesPeaceSingle(player_clan,script_windows.clan_1);
        }   
    }

    public void Activate()
    {
        player_clan = script_game.script_unit.global_unit.clan;
        // Reset on each activation so a tribute from an earlier offer does not carry over; the
        // money label stays hidden when no tribute applies.
        money = 0;
        lab_money.active = false;

        if(!war && script_info.clan[script_windows.clan_1].building.Count > 5)
        {
            // The tribute is a third of the treasury, clamped to 10000..100000: 45000 gives 15000,
            // 9000 gives 10000, and 600000 gives 100000.
            money = Mathf.Clamp((script_info.money / 3),10000,100000);
            lab_money.active = true; 
        }
    }
}
