/*
 * Drives a computer-controlled unit on the global map. Once a second it looks for a hostile unit
 * nearby to chase or flee from. While it holds no target, it sometimes picks a random place or a
 * home building to walk to. Start finds the game and info objects by name and takes the sibling
 * unit and move components, so all of these must exist. The choice to chase or flee compares the
 * summed power of friendly and hostile units within 30 units.
 */
using UnityEngine;

public class sc_global_bot : MonoBehaviour {
    private float move_timer;
    public Transform enemy;

    private sc_global_unit script_unit;
    private sc_global_unit script_enemy;
    private sc_global_move script_move;
    private sc_global_game script_game;
    private sc_info script_info;

    private float move_timer_max=1;

    void Start () {
        script_game = GameObject.Find("GlobalGame").GetComponent<sc_global_game>();
        script_info = GameObject.Find("Info").GetComponent<sc_info>();
        script_unit = GetComponent<sc_global_unit>();
        script_move = GetComponent<sc_global_move>();
        
        Invoke("FindEnemy", 1);
    }
    
    void Update () {
        // The wander timer runs only while no enemy is held. FindEnemy clears enemy at the start
        // of each full scan, which lets wandering resume.
        if (!script_game.pause && !enemy) {
            move_timer += Time.deltaTime;
            if (move_timer>move_timer_max) {
                MoveTimer();
            }
        }
    }
    
    void MoveTimer() {
        // A hidden unit below its minimum count, or one already moving, skips this turn. Resetting
        // the timer makes it wait the full interval again.
        if ((script_unit.hide && script_unit.global_unit.unit_count<script_unit.global_unit.min_units) || script_move.busy) {
            move_timer = 0;
            return;
        }

        // r is 0 to 3. With 1 it walks to a random place and waits 10–20 s. With 2 or 3 it heads
        // home if visible. With 0 it only sets a new wait of 5–10 s.
        int r = Random.Range(0,4);
        move_timer_max = Random.Range(5f,10f);
        if (r==1) {
            script_move.Go(script_game.GetRandomPlace(),null);
            move_timer_max = Random.Range(10f,20f);
        }

        if (r>=2 && !script_unit.hide) {
            GoToHome();
        }
        
        move_timer = 0;
    }
    
    /// <summary>
    /// Uses the unit's own home index first, then a random building of its clan, then any building
    /// in the game. If no transform results, it waits 10–20 s instead.
    /// </summary>
    public void GoToHome() {
        Transform h=null;
        if (script_unit.global_unit.home>=0) {
            h = script_game.unit[script_unit.global_unit.home].transform;
        } else if (script_info.clan[script_unit.global_unit.clan].building.Count>0) {
            h = script_game.unit[script_info.clan[script_unit.global_unit.clan].building[Random.Range(0,script_info.clan[script_unit.global_unit.clan].building.Count)]].transform;//buildings
        } else {
            h = script_game.buildings[Random.Range(0,script_game.buildings.Count)].transform;
        }
        if (h) {
            script_move.Go(Vector3.zero,h);
        } else {
            move_timer_max = Random.Range(10f,20f);
            move_timer = 0;
        }
    }

    /// <summary>
    /// Finds the closest building within 100 units whose owner this clan doesn't rate -1 in
    /// respect. The wait is reset even when no building qualifies.
    /// </summary>
    public void GoToNearHome() {
        float distance=0;
        float near_distance=100;
        Transform near=null;
        Transform home=null;
        for (int i=0;i<script_game.buildings.Count;i++) {
            if (script_info.clan[script_unit.global_unit.clan].respect[script_game.buildings[i].global_unit.clan]!=-1) {
                near = script_game.buildings[i].transform;
                distance = Vector3.Distance(near.position,transform.position);
                if (distance<near_distance) {
                    near_distance=distance;
                    home = near;
                }
            }
        }
        if (home) script_move.Go(Vector3.zero,home);
        move_timer_max = Random.Range(10f,20f);
        move_timer = 0;
    }

    /// <summary>
    /// Puts the next wander decision 20–30 s away.
    /// </summary>
    public void StopBusy() {
        move_timer_max = Random.Range(20f,30f);
        move_timer = 0;
    }
    
    void FindEnemy() {
        // The call is rescheduled before the early return, so the one-second scan keeps running
        // while the unit is hidden, fighting, paused or moving.
        Invoke("FindEnemy",1);
        if (script_unit.hide || script_unit.fight || script_game.pause || script_move.busy) return;
        Transform u=null;
        sc_global_unit script;
        Transform en=null;
        float d=0;
        float ed=30;
        int r1=0;
        int r2=0;
        enemy=null;
        for (int i=0;i<script_game.unit.Count;i++) {
            u = script_game.unit[i];
            if (!u) continue;
            script = u.GetComponent<sc_global_unit>();
            // A unit in a fight is passed over when this clan rates the clans of both sides' first
            // units at -1.
            if (script.fight) {
                sc_global_fight script_fight = script.fight.GetComponent<sc_global_fight>();
                sc_global_unit script_1 = script_fight.units_all_1[0].GetComponent<sc_global_unit>();
                sc_global_unit script_2 = script_fight.units_all_2[0].GetComponent<sc_global_unit>();
                if (script_info.clan[script_unit.global_unit.clan].respect[script_1.global_unit.clan]==-1 && script_info.clan[script_unit.global_unit.clan].respect[script_2.global_unit.clan]==-1) {
                    continue;
                }
            }
            d = Vector3.Distance(u.position,transform.position);
            // r1 sums the power of type-0 units whose clan rates this unit's clan at 1, and r2
            // sums those rated -1.
            if (u && !script.hide && script.global_unit.attack && d<30) {
                if (script.global_unit.type==0) {
                    if (script_info.clan[script.global_unit.clan].respect[script_unit.global_unit.clan]==1) {
                        r1+=script.power;
                    }
                    if (script_info.clan[script.global_unit.clan].respect[script_unit.global_unit.clan]==-1) {
                        r2+=script.power;
                    }
                }
                // Keeps the closest hostile other than itself, starting from the 30-unit limit.
                if (u!=transform && script_info.clan[script.global_unit.clan].respect[script_unit.global_unit.clan]==-1 && d<ed) {
                    ed = d;
                    en = u;
                }
            }
        }
        
        if (en) {
            sc_global_unit script_en = en.GetComponent<sc_global_unit>();
            if (script_en.global_unit.type==1) {
                r2+=script_en.power;
            }
            // Friends 10 and hostiles 20 give 10 < 14, so a type-0 target sends the bot to the
            // nearest home, while a too-strong type-1 target is just ignored. Otherwise it chases
            // the target.
            if (r1<r2*0.7f) {
                if (script_en.global_unit.type==0) GoToNearHome();
            } else {
                enemy=en;
                script_enemy = script_en;
                
                script_move.Go(Vector3.zero,enemy);
            }
        }    
    }
}
