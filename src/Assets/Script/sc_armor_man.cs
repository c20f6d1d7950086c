/*
 * Sets up a scene with the player and one other unit, and opens the window numbered by window when
 * the player uses the action button inside hit_area.
 */
using UnityEngine;
using System.Collections.Generic;

public class sc_armor_man : MonoBehaviour 
{ 	  
    [SerializeField] private int window; 
    //--(spawn)-------
    [SerializeField] private Transform spawn_player;
    [SerializeField] private Transform[] spawn_point;
    //--(script)------- 
	[SerializeField] private sc_game script_game; 	
    [SerializeField] private windows script_windows;
	[SerializeField] private sc_hitarea hit_area;
    [SerializeField] private gui_button2 button;
    [SerializeField] private sc_language language;

    public List<ClassListInt> objects = new List<ClassListInt>();
    
    void Start ()
	{  
         script_game.CreateUnit(null,0,0,spawn_player.position,spawn_player.eulerAngles,true,0);
         script_game._camera.eulerAngles = spawn_player.eulerAngles;

	     script_game.CreateUnit(null,9,1,spawn_point[0].position,spawn_point[0].eulerAngles,false,0);
    } 
    
    void Update () 
    { 
        button.text = language.other.language[language.language].text[6];

        // The button is offered only while the hit area reports contact and time runs at normal
        // speed (timeScale 1).
        if(hit_area.hit && Time.timeScale == 1)
            button.enabled = true;
        else
            button.enabled = false;

        if(button.down_pressed)
        {
            // Clearing hit keeps the button off until hit_area sets it again.
            hit_area.hit = false;
            button.EnabledFalse();
            script_windows.ActivateWindow(true, window, 0,false,true);
        }    
    }	
}
