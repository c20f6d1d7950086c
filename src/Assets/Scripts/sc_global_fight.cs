/*
 * Stands for a battle between two groups of units on the global map. Every two seconds it asks the
 * game to resolve a round, recounts troops and lets the game decide whether the fight ends. units1
 * and units2 hold the sides still fighting, while the units_all lists keep everyone who took part,
 * so End can restore them. Each frame it computes screen rectangles, and OnGUI draws a roster
 * panel from them when the camera is within 100 units.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class sc_global_fight : MonoBehaviour {
    [SerializeField]
    private Texture2D back_round;
    [SerializeField]
    private Texture2D fon;
    [SerializeField]
    private GUIStyle gui_style;
    private Rect rect;
    private Rect rect_fon;
    private float size;
    
    public List<sc_global_unit> units1 = new List<sc_global_unit>();
    public List<sc_global_unit> units2 = new List<sc_global_unit>();
    
    public List<sc_global_unit> units_all_1 = new List<sc_global_unit>();
    public List<sc_global_unit> units_all_2 = new List<sc_global_unit>();
    
    int units_count_1=0;
    int units_count_2=0;
    
    private bool draw_name;
    
    private sc_global_game script_game;
    private sc_info script_info;
    
    void Start () {
        script_game = GameObject.Find("GlobalGame").GetComponent<sc_global_game>();
        script_info = GameObject.Find("Info").GetComponent<sc_info>();
        // The first round comes two seconds after spawning, and Fight reschedules itself every
        // time, even while paused.
        Invoke("Fight",2);
        InCamera();
    }
    
    void Update () {
        if (!script_game.pause) {
            Vector3 p = Camera.main.WorldToScreenPoint(transform.position+new Vector3(0,0,0));
            // Screen.width and Screen.height are integers, so 1920+1080 gives size 30 pixels.
            size = (Screen.width+Screen.height)/100;
            // GUI y runs downward, so the screen point's y is flipped against Screen.height.
            rect = new Rect(p.x-size/2,Screen.height-(p.y+size/2),size,size);
            // The panel rises above the point with the roster. Six listed units give
            // (6+2)*size*1.4 in height.
            rect_fon = new Rect(p.x-(size*10)/2,Screen.height-(p.y)-(units1.Count+units2.Count+2)*size*1.4f,size*10,(units1.Count+units2.Count+2)*size*1.4f);
        }
    }
    
    void Fight() {
        Invoke("Fight",2);
        if (script_game.pause) return;
        InCamera();
        script_game.GlobalFight(units1,units2);
        ColculateUnits();
        script_game.EndFight(units1,units2,units_all_1,units_all_2,transform,false);
    }
    
    /// <summary>
    /// Sums unit_count per side for the VS line drawn in OnGUI.
    /// </summary>
    public void ColculateUnits() {
        units_count_1 = 0;
        units_count_2 = 0;
        for (int i=0;i<units1.Count;i++) {
            units_count_1 += units1[i].global_unit.unit_count;
        }
        for (int i=0;i<units2.Count;i++) {
            units_count_2 += units2[i].global_unit.unit_count;
        }
    }
    
    /// <summary>
    /// Re-enables components and clears the fight state on every unit that ever joined, not only
    /// the survivors, then removes the fight object.
    /// </summary>
    public void End() {
        for (int i=0;i<units_all_1.Count;i++) {
            units_all_1[i].ActivateComponents(true);
            units_all_1[i].FightFalse();
        }
        for (int i=0;i<units_all_2.Count;i++) {
            units_all_2[i].ActivateComponents(true);
            units_all_2[i].FightFalse();
        }
        Destroy(gameObject);
    }
    
    void InCamera() {
        // Checked only at spawn and on each round, so the label can appear or vanish up to two
        // seconds late.
        float d = Vector3.Distance(transform.position,script_game._camera.position);
        if (d<100) draw_name=true;else draw_name=false;
    }
    
    void OnGUI() {
        if (!script_game.pause && draw_name) {
            Vector3 sp = Camera.main.transform.InverseTransformPoint(transform.position+new Vector3(0,0,0));
        
            gui_style.fontSize = (int)(size/1.5f);
            // A positive z in camera space means the point is in front of the camera; behind it
            // nothing is drawn.
            if (sp.z>0) {
                if (back_round) GUI.DrawTexture(rect,back_round);
                if (fon) GUI.DrawTexture(rect_fon,fon);
                
                for (int i=0;i<units1.Count;i++) {
                    gui_style.normal.textColor = new Color(units1[i].color.r,units1[i].color.g,units1[i].color.b);
                    DrawText(new Vector2(rect.center.x,rect.center.y-size*2-i*size),units1[i].global_unit.name+" ("+units1[i].global_unit.unit_count+")");
                }
                gui_style.normal.textColor = new Color(0,250,0);
                // Side 2's total comes first here, and side 1's names are listed below this line.
                DrawText(new Vector2(rect.center.x,rect.center.y-size*2-units1.Count*size),"("+units_count_2+") VS ("+units_count_1+")");
                for (int i=0;i<units2.Count;i++) {
                    gui_style.normal.textColor = new Color(units2[i].color.r,units2[i].color.g,units2[i].color.b);
                    // Side 2's rows start one row above the VS line and continue upward.
                    DrawText(new Vector2(rect.center.x,rect.center.y-size*3-units1.Count*size-i*size),units2[i].global_unit.name+" ("+units2[i].global_unit.unit_count+")");
                }
            }
        }
    }
    
    /// <summary>
    /// The black copy, drawn 2 pixels up and left first, gives the white text a shadow.
    /// </summary>
    void DrawText(Vector2 _position, string _text) {
        GUI.color = Color.black;
        GUI.Label(new Rect(_position.x-2, _position.y-2, 0, 0), _text, gui_style);
        GUI.color = Color.white;
        GUI.Label(new Rect(_position.x, _position.y, 0, 0), _text, gui_style);
    }
}
