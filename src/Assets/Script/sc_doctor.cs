/*
 * Sets up a scene with the player and one other unit, and opens window 17 when the action button
 * is used inside hit_area. ActivateBody closes that window, swaps the player for body and stops
 * the door from closing. Five seconds later DeActivateBody undoes this and adds medicament twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class sc_doctor : MonoBehaviour 
{ 		
    [SerializeField] private Transform[] spawn_pints; 
    [SerializeField] private Transform[] spawn_player;
    [SerializeField] private Transform body;
    //------------
	[SerializeField] private sc_game script_game; 
    [SerializeField] private sc_player script_player;
    [SerializeField] private sc_language language;
    [SerializeField] private windows script_windows;
    [SerializeField] private sc_door door;
    //--(gui)--------
    [SerializeField] private sc_hitarea hit_area;
	[SerializeField] private gui_button2 button;

    public List<int> objects = new List<int>();

	void Start () 
    {		
		script_game.CreateUnit(null,0,0,spawn_player[0].position,spawn_player[0].eulerAngles,true,1);
        script_game.CreateUnit(null,9,2,spawn_pints[0].position,spawn_pints[0].eulerAngles,false,-1);       
    } 
    
    void Update () 
    { 
        button.text = language.other.language[language.language].text[6];

        if(button.down_pressed)
        {    
            hit_area.hit = false;
            button.EnabledFalse();        
            script_windows.ActivateWindow(true, 17, 0,false,true);               
        }

        if(hit_area.hit && Time.timeScale == 1)
            button.enabled = true;
        else
            button.enabled = false;
    }

    public void ActivateBody()
    {
        // can_closed stays false for the whole five seconds and is restored in DeActivateBody.
        door.can_closed = false;
        body.gameObject.SetActive(true);
        script_windows.ActivateWindow(false, 17, 0,false,true);
        script_player.player.gameObject.SetActive(false);

        // Invoke looks the method up by this name string, so the string must match the method name
        // DeActivateBody.
        Invoke("DeActivateBody",5);
    } 

    private void DeActivateBody()
    {
        door.can_closed = true;
        body.gameObject.SetActive(false);
        script_player.player.gameObject.SetActive(true);

        script_player.AddMedicament(60, true);
        script_player.AddMedicament(40, false);
    }
}
