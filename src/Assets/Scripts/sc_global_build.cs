/*
 * Keeps two offer lists for a building, recruits and mercenaries, and refills each on its own
 * repeating timer of 300–600 seconds. A refill happens only when the list is empty, and then with
 * a two-in-three chance. Recruits get one entry of 1–4 units of the building's old clan.
 * Mercenaries get 1–4 units of each of that clan's unit types that wins a coin flip.
 */
using UnityEngine;

public class sc_global_build : MonoBehaviour {
    public ClassGlobalMapUnit recruit;
    public ClassGlobalMapUnit mercenary;
    private sc_global_unit script_unit;
    private sc_info script_info;

    void Start () {
        script_info = GameObject.Find("Info").GetComponent<sc_info>();
        script_unit = GetComponent<sc_global_unit>();
        
        // These replace whatever the inspector had set.
        recruit = new ClassGlobalMapUnit();
        mercenary = new ClassGlobalMapUnit();
        
        AddRecruit();
        AddMercenary();
    }
    
    void Update () {
        
    }
    
    void AddRecruit() {
        Invoke("AddRecruit",Random.Range(300,600));
        int r = Random.Range(0,3);
        
        if (r==0 || recruit.unit.Count>0) return;
        // The integer Random.Range excludes its upper bound, so c is 1 to 4.
        int c = Random.Range(1,5);
            
        ClassGlobalTypeUnit u = new ClassGlobalTypeUnit();
        u.clan = script_unit.global_unit.old_clan;
        u.count = c;
        recruit.unit.Add(u);
    }
    
    void AddMercenary() {
        Invoke("AddMercenary",Random.Range(300,600));
        int r = Random.Range(0,3);
        
        if (r==0 || mercenary.unit.Count>0) return;
        
        for (int i=0;i<script_info.clan[script_unit.global_unit.old_clan].units.Length;i++) {
            int h = Random.Range(0,2);
            
            if (h==0) {
                int c = Random.Range(1,5);
                
                ClassGlobalTypeUnit u = new ClassGlobalTypeUnit();
                u.clan = script_unit.global_unit.old_clan;
                u.type = i;
                u.count = c;
                mercenary.unit.Add(u);
            }
        }
    }
}
