/*
 * Controls a computer soldier built on sc_man_new, including mounted riders and archers shooting
 * at siege objects. Start configures an optional NavMeshAgent used only for planning and schedules
 * three repeating jobs: FindEnemy every 2 seconds, FindTarget every 5 seconds, and a one-off
 * TacticDefence. Update fights while the chosen enemy is alive or a siege object is set. Otherwise
 * it moves toward target_position, which comes from a target enemy, a squad transform or a defence
 * slot, by following the agent's desired velocity, turning a horse before running, or running
 * straight. FindEnemy picks the nearest visible enemy in range. Archers with no such enemy fall
 * back to FindSiege.
 */
using UnityEngine;

public class sc_bot_new : MonoBehaviour {
    public bool target;
    public bool can_command = true;
    public bool other_doing;
    public bool castle;
    public bool tactic_defence;

    public int tactic_team;

    /// <summary>
    /// Arrival radius; FindTarget sets it to 10 for open-field hunts, and defence mode uses 0.5
    /// while moving and 1 once arrived.
    /// </summary>
    public float stop_distance = 0.5f;

    /// <summary>
    /// Mounted behaviour mode: melee uses 0 to 2 and mounted archers use 2 to 6, where 0 and 1 call
    /// no Run in the archer block.
    /// </summary>
    public int horse_doing = 1;

    Transform enemy;
    Vector3 direction;
    Vector3 direction_temp;
    Vector3 angle;
    Vector3 angle_run;
    public Vector3 target_position;

    bool nma_go = false;

    float distance;
    float dir_timer = 0;
    float dir_timer_max = 0;
    float kick_timer = 0;
    float kick_timer_max = 1;
    float defence_angle;
    float nma_timer;
    float hit_timer;
    float angle_diff;

    sc_man_new script_man;
    sc_man_new script_man_enemy;
    public sc_man_new script_man_target;
    public sc_siege script_siege;
    public sc_game script_game;
    NavMeshAgent script_nma;
    [HideInInspector]
    public sc_fight script_fight;

    public Transform squad_target;
    public Transform target_enemy;

	void Start () {
        script_man = GetComponent<sc_man_new>();
        
        
        // A game reference assigned beforehand is kept; otherwise it is looked up on the object
        // named Game.
        if (!script_game) {
            script_game = GameObject.Find("Game").GetComponent<sc_game>();
        }
        dir_timer_max = Random.Range(5f, 10f);

        direction_temp = Vector3.forward;

        //NavMeshAgent
        if (script_game.navmesh)
        {
            script_nma = gameObject.AddComponent(typeof(NavMeshAgent)) as NavMeshAgent;
            script_nma.updatePosition = false;
            script_nma.updateRotation = false;
            // Planning-only agent, since position and rotation updates are off, with a small
            // radius and height and a very high angular speed.
            script_nma.radius = 0.04f;
            script_nma.height = 0.18f;
            script_nma.stoppingDistance = 1f;
            script_nma.angularSpeed = 50000f;
        }
        script_man.Shield(-1);
        // FindEnemy and FindTarget reschedule themselves, so these calls start repeating loops;
        // TacticDefence runs once after a second.
        Invoke("FindEnemy", 2f);
        Invoke("FindTarget", Random.Range(3f, 5f));

        if (tactic_defence) {
            Invoke("TacticDefence", 1f);
        }
	}
	
	void Update () {
        if (!script_game.pause)
        {
            if (enemy && (script_man_enemy || script_siege))
            {
                // A dead enemy sc_man pauses fighting and target movement alike until the next
                // FindEnemy replaces the enemy; a siege object is always fought.
                if ((script_man_enemy && !script_man_enemy.death) || script_siege)
                {
                float horse_add = 0;
                float range_arrow = 10f;
                distance = Vector3.Distance(transform.position, enemy.position);
                // angle points straight at the enemy; angle_run is the same unless a rider
                // overrides it below.
                angle = angle_run = Quaternion.LookRotation(enemy.position - transform.position).eulerAngles;

                angle_diff = Functions.AngleSingle180Abs(angle.y - transform.eulerAngles.y);
                // direction eases toward direction_temp at 5·deltaTime per frame, and direction is
                // what Run receives.
                direction = Vector3.Lerp(direction, direction_temp, 5f * Time.deltaTime);

                //CloseTo-man
                if (script_man.weapon_current.type == 0 && script_man_enemy)
                {
                    //horse
                    if (script_man.horse)
                    {
                        range_arrow = 20f;
                        if (script_man_enemy.script_horse) {
                            // Relative horse speed widens the melee approach threshold, for
                            // example a 10-unit speed difference adds 10/2.5 = 4.
                            horse_add = (script_man.script_horse.rigidbody.velocity - script_man_enemy.script_horse.rigidbody.velocity).magnitude / 2.5f;
                        } else {
                            horse_add = (script_man.script_horse.rigidbody.velocity - enemy.rigidbody.velocity).magnitude / 2.5f;
                        }
                        // Riders steer at a point one unit to their own left of the enemy, so they
                        // pass beside it instead of into it.
                        angle_run = Quaternion.LookRotation(enemy.position + transform.TransformDirection(Vector3.left * 1f) - transform.position).eulerAngles;
                        
                        // && binds tighter than ||, so mode 1 always charges while mode 0 charges
                        // only beyond reach plus 0.5; mode 2 rides directly away.
                        if (horse_doing == 1 || horse_doing == 0 && distance > script_man.weapon_current.info.info[1] + 0.5f)
                        {
                            script_man.Run(direction, angle_run.y, true);
                        } else if (horse_doing == 2) {
                            script_man.Run(direction, angle.y + 180f, true);
                        }
                    }
                    
                    //Distance check
                    if (distance < range_arrow)
                    {
                        dir_timer += Time.deltaTime;
                        if (dir_timer > dir_timer_max)
                        {
                            // num is 0 to 5; a rider gets mode 0 on 0 or 1, mode 2 on 2 to 4 only
                            // when facing more than 80 degrees off, otherwise mode 1. A foot
                            // soldier stands on 0, steps back on 1 or 2, and steps forward on 3 to
                            // 5.
                            int num = Random.Range(0, 6);
                            if (script_man.horse)
                            {
                                if (num <= 1)
                                {
                                    horse_doing = 0;
                                }
                                else if (num > 1 && num <= 4 && angle_diff > 80f)
                                {
                                    horse_doing = 2;
                                }
                                else
                                {
                                    horse_doing = 1;
                                }
                            }
                            else if (num == 0)
                            {
                                direction_temp = Vector3.zero;
                            }
                            else if (num >= 1 && num < 3)
                            {
                                direction_temp = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, -0.5f));
                            }
                            else if (num >= 3)
                            {
                                direction_temp = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(0.5f, 1f));
                            }
                            dir_timer = 0;
                            dir_timer_max = Random.Range(5f, 10f);
                        }
                    }
                    else
                    {
                        direction_temp = Vector3.forward;
                        horse_doing = 1;
                    }
                    //Direction
                    if (distance > script_man.weapon_current.info.info[1] + 1.5f + horse_add)
                    {
                        if (!script_man.horse)
                        {
                            script_man.Run(direction, angle.y, true);
                        }
                    }
                    else if (!script_man.horse && distance < script_man.weapon_current.info.info[1] + 0.5f)
                    {
                        script_man.Run(Vector3.back * 0.5f, angle.y, true);
                    }
                    else
                    {
                        if (!script_man.horse || (script_man.horse && horse_doing == 0)) {
                            script_man.RotateTo(angle.y);
                        }
                        // Riders push kick_timer past its maximum every frame, so mounted strikes
                        // depend only on facing within 45 degrees.
                        kick_timer += Time.deltaTime;
                        if (script_man.horse) {
                            kick_timer = kick_timer_max + 1f;
                        }
                        if (angle_diff < 45f && kick_timer > kick_timer_max)
                        { 
                            script_man.Kick();
                            kick_timer = 0;
                            // Higher level means shorter pauses: level 5 gives 2.0, so the next
                            // delay is 1.0 to 2.0 seconds; level 25 or more gives 0.
                            float numb = Mathf.Clamp(2.5f - script_man.level * 0.1f, 0f, 2.5f);
                            kick_timer_max = Random.Range(numb / 2, numb);
                        }
                    }
                    
                }
                //Archer
                else if (script_man.weapon_current.type == 1)
                {
                    float cha_height = enemy.position.y - transform.position.y;
                    float pre_height = distance * distance / 870f;

                    if (cha_height > 15) {
                        pre_height *= 1f + Mathf.Abs(cha_height) / 410f;
                    } else if (cha_height < -5) {
                        pre_height /= 1f + Mathf.Abs(cha_height) / 450f;
                    }

                    // Aim lifts 1.5 plus the distance-based drop, for example 29 units gives
                    // 841/870 ≈ 0.97; large height differences scale the drop up or down.
                    script_man.target_position = enemy.position + new Vector3(0, 1.5f + pre_height, 0);

                    if (script_man.horse) {
                        if (horse_doing == 2) {
                            script_man.Run(direction, angle.y, true);
                        } else if (horse_doing == 3) {
                            script_man.Run(direction, angle.y + 90f, true);
                        } else if (horse_doing == 4) {
                            script_man.Run(direction, angle.y - 90f, true);
                        } else if (horse_doing == 5) {
                            script_man.Run(direction, angle.y + 45f, true);
                        } else if (horse_doing == 6) {
                            script_man.Run(direction, angle.y - 45f, true);
                        }

                        dir_timer += Time.deltaTime;
                        if (dir_timer > dir_timer_max)
                        {
                            // Random.Range over ints gives 0 to 6, so two in seven picks (0 and 1)
                            // call no Run and the rider only aims.
                            horse_doing = Random.Range(0, 7);
                            dir_timer = 0;
                            dir_timer_max = Random.Range(5f, 10f);
                        }
                    } else {
                        script_man.RotateTo(angle.y);
                    }

                    // Aim is passed as pitch toward the enemy and yaw relative to the current
                    // heading, and Kick is then called every frame.
                    script_man.RotateVer(Functions.AngleSingle180(angle.x), Functions.AngleSingle180(angle.y - transform.eulerAngles.y));
                    script_man.Kick();
                }
                }
            }
            //Target
            else if (target)
            {
                if (target_enemy)
                {
                    if (script_man_target && !script_man_target.death)
                    {
                        target_position = target_enemy.position;
                    }
                    else if (target_enemy != script_game.target_point)
                    {
                        target_enemy = null;
                        if (distance < 10f) {
                            target_position = transform.position;
                            target = false;
                        }
                    }
                }
                else if (squad_target)
                {
                    target_position = squad_target.position;
                }

                // Arrival is judged on the horizontal plane only.
                distance = Vector3.Distance(new Vector3(target_position.x, 0, target_position.z), new Vector3(transform.position.x, 0, transform.position.z));
                Vector3 distVector = target_position - transform.position;
                // LookRotation is skipped for a zero vector, which keeps the previous angle.
                if (distVector != Vector3.zero) {
                    angle = Quaternion.LookRotation(distVector).eulerAngles;
                }

                //Stop distance
                if (distance > stop_distance)
                {
                    if (tactic_defence) {
                        stop_distance = 0.5f;
                    }
                    //Navigation by NavMeshAgent
                    if (script_nma && !squad_target) {
                        if (script_nma.hasPath && !script_nma.pathPending) {
                            nma_timer += Time.deltaTime;
                            float angle_y = 0;
                            // A zero desired velocity falls back to the direct bearing to
                            // target_position.
                            if (script_nma.desiredVelocity.normalized != Vector3.zero)
                            {
                                angle_y = Quaternion.LookRotation(script_nma.desiredVelocity.normalized).eulerAngles.y;
                            }
                            else {
                                angle_y = angle.y;
                            }
                            script_man.Run(Vector3.forward, angle_y, true);
                        }
                    }
                    else if (script_man.horse)
                    {
                        // Riders turn in place until within 5 degrees, then run, which avoids wide
                        // circles around the point.
                        if (Functions.AngleSingle180Abs(angle.y - transform.eulerAngles.y) < 5f)
                        {
                            script_man.Run(Vector3.forward, angle.y, true);
                        }
                        else
                        {
                            script_man.RotateTo(angle.y);
                        }
                    }
                    else
                    {
                        script_man.Run(Vector3.forward, angle.y, true);
                    }
                }
                else
                {
                    // On arrival a squad member matches the squad's heading, while a defender
                    // widens its stop radius and turns to defence_angle.
                    if (squad_target && Functions.AngleSingle180Abs(transform.eulerAngles.y - squad_target.eulerAngles.y) > 5f) {
                        script_man.RotateTo(squad_target.eulerAngles.y);
                    }
                    //In defence, look at angle
                    else if (tactic_defence) {
                        if (!other_doing) {
                            stop_distance = 1f;
                        }
                        if (Functions.AngleSingle180Abs(transform.eulerAngles.y - defence_angle) > 5f) {
                            script_man.RotateTo(defence_angle);
                        }
                        
                    }
                }
            }

            if (castle && tactic_defence && tactic_team != script_man.team && script_fight.can_attack)
            {
                tactic_defence = false;
            }
        }
	}

    /// <summary>
    /// Rescheduled first, so it repeats every 5 seconds. A new target is chosen only when the bot
    /// is idle, not defending and without a target enemy: a random living entry from the enemy
    /// team, or else the game target point.
    /// </summary>
    void FindTarget(){
        Invoke("FindTarget", 5f);
        if (!other_doing && !tactic_defence && !target_enemy) {
            if (script_game.team_units[script_man.team_enemy]._transform.Count > 0)
            {
                target_enemy = script_game.team_units[script_man.team_enemy]._transform[Random.Range(0, script_game.team_units[script_man.team_enemy]._transform.Count)];
                script_man_target = target_enemy.GetComponent<sc_man_new>();
                target_position = target_enemy.position;
                if (!castle)
                {
                    // Outside castle battles the bot heads to a spot up to 10 units off the enemy
                    // on each axis and stops within 10 of it.
                    stop_distance = 10f;
                    target_position += new Vector3(Random.Range(-10f, 10f), 0f, Random.Range(-10f, 10f));
                }
                target = true;
            }
            else if (script_game.target_point) {
                target_enemy = script_game.target_point;
                target_position = target_enemy.position + new Vector3(Random.Range(-5f, 5f), 0, Random.Range(-5f, 5f));
                target = true;
            }
        }
        // Defenders always keep moving toward the slot from TacticDefence.
        if (tactic_defence) {
            target = true;
        }
        if (script_nma && target) {
            GoNMA();
        }
    }

    void TacticDefence() {
        if (script_man.team == tactic_team)
        {
            if (script_man.weapon_current.type == 0)
            {
                target_position = script_fight.points_sworder[script_fight.sworder_num];
                script_fight.sworder_num++;
            } else {
                target_position = script_fight.points_archer[script_fight.archer_num];
                script_fight.archer_num++;
            }
            // Defenders face -90 and attackers face 90 once they reach their slot; the angle is
            // applied in Update's arrival branch.
            defence_angle = -90f;
        } else {
            target_position = script_fight.points_attack[script_fight.attack_num];
            script_fight.attack_num++;
            defence_angle = 90f;
        }
    }

    void GoNMA()
    {
        // Re-planning is skipped when the current path already ends within 1 unit of
        // target_position, so the five-second calls do not reset a valid route.
        if (script_nma.hasPath) {
            if ((script_nma.pathEndPosition - target_position).magnitude < 1f) {
                return;
            } 
        }
        script_nma.Warp(transform.position);
        script_nma.SetDestination(target_position);
    }

    void FindEnemy() {
        Invoke("FindEnemy", 2f);

        // Castle attackers drop an enemy farther than 10 units away and skip the search for this
        // cycle.
        if (castle && !tactic_defence && script_man.team != tactic_team && enemy && distance > 10f) {
            enemy = null;
            return;
        }
        RaycastHit hit;
        Transform min_enemy = null;
        Transform enemy_current = null;
        float range = 0;
        float range_max = 20f;
        // Search radius is 20, or 10 for busy bots and castle battles; archers use 30 plus unit
        // accuracy instead.
        if (other_doing || castle)
        {
            range_max = 10;
        }
        if (script_man.weapon_current.type == 1) {
            range_max = 30 + script_man.unit.accuracy;
        }
        // enemy is cleared before the scan, so a foot soldier that finds nobody ends up with no
        // enemy.
        enemy = null;
        for (int i = 0; i < script_game.team_units[script_man.team_enemy]._transform.Count; i++) {
            enemy_current = script_game.team_units[script_man.team_enemy]._transform[i];
            sc_man_new new_man = enemy_current.GetComponent<sc_man_new>();

            if (enemy_current && enemy_current != transform && !new_man.death && new_man.team != script_man.team) {
                range = Vector3.Distance(enemy_current.position, transform.position);
                if (range < range_max) {
                    // A candidate counts only if the line from 2 units above this bot first hits
                    // that candidate's hierarchy. range_max then shrinks to its distance, so the
                    // nearest visible enemy wins.
                    bool line = Physics.Linecast(transform.position + new Vector3(0, 2f, 0), enemy_current.position + new Vector3(0, 1.5f, 0), out hit);
                    if (line && hit.transform.root == enemy_current) {
                        range_max = range;
                        min_enemy = enemy_current;
                    }
                }
            }
        }

        if (min_enemy) {
            enemy = min_enemy;
            script_man_enemy = min_enemy.GetComponent<sc_man_new>();
            // A found enemy replaces any siege object, and arrow is reset to 0 on sc_man_new.
            script_man.Enemy(script_man_enemy);
            script_man.arrow = 0;

            script_siege = null;
        }
        else if (script_man.weapon_current.type == 1)
        {
            FindSiege();
        }
    }

    void FindSiege() {
        RaycastHit hit;
        Transform siege_transform = null;
        Transform enemy_current = null;
        float range = 0;
        float range_max = 90f;
        
        // The current siege object is kept while it stays within 90 units and in line of sight;
        // otherwise the scan below runs.
        if (script_siege) {
            enemy = script_siege.transform;
        }
        if (enemy && script_siege) {
            range = Vector3.Distance(enemy.position, transform.position);
            if (range < range_max) {
                bool line = Physics.Linecast(transform.position + new Vector3(0, 1.5f, 0), enemy.position + new Vector3(0, 1, 0), out hit);
                if (line && hit.transform.root == enemy) {
                    script_man.arrow = 2;
                    return;
                }
            }
        }
        
        enemy = null;
        for (int i = 0; i < script_game.team_siege[script_man.team_enemy]._transform.Count; i++) {
            enemy_current = script_game.team_siege[script_man.team_enemy]._transform[i];
            sc_siege siege_script = enemy_current.GetComponent<sc_siege>();

            // Only siege objects whose tower flag is false are candidates; the same visibility and
            // shrinking-range rule as FindEnemy picks the nearest.
            if (enemy_current && siege_script && !siege_script.tower) {
                range = Vector3.Distance(enemy_current.position, transform.position);
                if (range < range_max) {
                    bool line = Physics.Linecast(transform.position + new Vector3(0, 1.5f, 0), enemy_current.position + new Vector3(0, 1, 0), out hit);
                    if (line && hit.transform.root == enemy_current) {
                        range_max = range;
                        siege_transform = enemy_current;
                    }
                }
            }
        }
        if (siege_transform) {
            enemy = siege_transform;
            script_siege = siege_transform.GetComponent<sc_siege>();
            script_man.arrow = 2;
            // script_man_enemy is cleared so Update treats this as a siege fight and skips the
            // melee branch.
            script_man_enemy = null;
        }
        
    }
}
