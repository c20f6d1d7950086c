/*
 * Drives a computer-controlled soldier through an sc_man component. Start caches components,
 * optionally adds a NavMeshAgent that only plans paths, and schedules AfterStart and the
 * self-repeating FindTargetPosition. Each frame, Update fights when an enemy is set, with melee
 * dodging and attack timing or archer aiming. Otherwise it walks toward point_position, which is
 * either a squad transform or the next corner copied from the agent's path. FindTargetPosition
 * picks a random enemy and either sets the point directly or asks the agent for a path. CreatePath
 * then consumes that path in a later Update, and NextNMAPoint walks its corners.
 */
using UnityEngine;
using System.Collections.Generic;

public class sc_bot : MonoBehaviour {
    public Transform enemy;
    public Transform enemy_target;
    public Transform enemy_target2;
    public Transform squad_target;

    public bool can_attack;
    public bool tactic_defence;
    public bool walk;
    public bool other_doing;
    public bool castle;
    public bool target;
    public bool can_command = true;
	public bool create_path;
    
    public int weapon_current;
    public int team_enemy;
    
	public List<Vector3> points = new List<Vector3>();
    public Vector3[] corners;

    sc_game script_game;
    sc_man script_man;
    public sc_man script_man_enemy;
    NavMeshAgent script_nma;
    [HideInInspector]
    public sc_fight script_fight;

    /// <summary>
    /// Stays 0 until AfterStart sets it to 1, and the walking branch of Update only calls Run when
    /// it is non-zero, so the bot does not walk toward a point during its first second.
    /// </summary>
    public int doing = 0;//Стоит
    public int point_num = 0;
    public int tactic_team;

    /// <summary>
    /// timer and timer_max pace random dodge changes, rate_timer and rate_timer_max pace attacks,
    /// and magnitude_timer measures how long the bot has been stuck.
    /// </summary>
    float timer = 0;
    float rate_timer = 0;
    float magnitude_timer = 0;
    float bot_timer = 0;
    float timer_max = 1;
    float rate_timer_max = 1;
    float bot_timer_max = 5;

    /// <summary>
    /// Desired melee move direction relative to facing; Update smooths it into direction_temp,
    /// which is what Run receives.
    /// </summary>
    Vector3 direction = Vector3.forward;
    Vector3 direction_temp;
    public Vector3 target_position;
    public Vector3 point_position;

    //Defence
    bool defence;

    bool have_point;

    Transform _transform;
    Rigidbody _rigidbody;

    void Start () {
        _transform = transform;
        _rigidbody = rigidbody;
        
        script_game = GameObject.Find("Game").GetComponent<sc_game>();
        script_fight = script_game.scrip_fight;
        script_man = GetComponent<sc_man>();
        
        //NavMeshAgent
        if (script_game.navmesh) {
            // The agent is added only to plan routes: with position and rotation updates off it
            // never moves the body, so it must be re-synced with Warp before each query in GoNMA.
            script_nma = gameObject.AddComponent(typeof(NavMeshAgent)) as NavMeshAgent;
            script_nma.updatePosition = false;
            script_nma.updateRotation = false;
            script_nma.radius = 0.25f;
        }

        // Two-team mapping, for example team 0 gives |0-1| = 1 and team 1 gives |1-1| = 0.
        team_enemy = Mathf.Abs(script_man.team - 1);

        Invoke("AfterStart", 1f);

        // Bots in a castle battle that are not on tactic_team wait 10 to 15 seconds before the
        // first search; all others wait 1 to 5 seconds.
        if (castle && tactic_team != script_man.team) {
            Invoke("FindTargetPosition", Random.Range(10f, 15f));
        } else {
            Invoke("FindTargetPosition", Random.Range(1f, 5f));
        }
	}

    void AfterStart()
    {
        // With more than one weapon the bot starts on index 1, otherwise on index 0.
        if (script_man.weapon.Count > 1) {
            weapon_current = 1;
        }
        script_man.WeaponSelect(weapon_current);
        if (script_man.weapon_current.type == 0) {
            script_man.Defence(false);
        }
        if (tactic_defence) {
            TacticDefence();
        }
        doing = 1;
        bot_timer_max = Random.Range(5f, 20f);
    }
	
	void Update () {
        //Battle
        if (!script_game.pause) {
            // Fights either when no fixed enemy_target exists and the chosen enemy's sc_man is
            // present and enabled, or when enemy_target is set together with enemy.
            if ((!enemy_target && enemy && script_man_enemy && script_man_enemy.enabled) || (enemy_target && enemy)) {
                Vector3 angle = Quaternion.LookRotation(enemy.position - _transform.position).eulerAngles;
                float distance = Vector3.Distance(enemy.position, _transform.position);

                //Вблизи человек
                if (script_man.weapon_current.type == 0 && script_man_enemy) {
                    script_man.target_position = enemy.position + new Vector3(0, 1.5f, 0);

                    //Уклонения от атак
                    if (distance < 10f && enemy.rigidbody.velocity.magnitude <= 4.5f) {
                        if (script_man.runing) {
                            script_man.runing = false;
                        }
                        // Inside weapon reach (info[1]) the bot backs off unless it is already
                        // sidestepping or retreating.
                        if (distance < script_man.weapon_current.info.info[1] && direction != Vector3.back && direction != Vector3.left && direction != Vector3.right) {
                            direction = Vector3.back;
                        }

                        // If it tries to move but stays below speed 1 for over a second, timer is
                        // forced to 1000 so the next check immediately picks a new direction.
                        if (_rigidbody.velocity.magnitude < 1f && direction.magnitude > 0.1f) {
                            magnitude_timer += Time.deltaTime;
                        } else {
                            magnitude_timer = 0;
                        }
                        if (magnitude_timer > 1f) {
                            timer = 1000;
                            magnitude_timer = 0;
                        }
                        timer += Time.deltaTime;
                        if (timer >= timer_max) {
                            // num is 0 to 11: values 0 to 4 each give a dodge direction (1/12
                            // chance each), and 5 to 11 (7/12) go forward and hold that for a
                            // longer 2 to 5 seconds.
                            int num = Random.Range(0, 12);
                            timer_max = Random.Range(1f, 2f);
                            if (num == 0) {
                                direction = Vector3.back;
                            } else if (num == 1) {
                                direction = Vector3.left;
                            } else if (num == 2) {
                                direction = Vector3.right;
                            } else if (num == 3) {
                                direction = new Vector3(1, 0, 1);
                            } else if (num == 4) {
                                direction = new Vector3(-1, 0, 1);
                            } else {
                                direction = Vector3.forward;
                                timer_max = Random.Range(2f, 5f);
                            }
                            timer = 0;
                        }
                    } else {
                        //Бег на максимальной скорости
                        if (!script_man.runing && !other_doing) {
                            script_man.runing = true;
                        }
                        direction = Vector3.forward;
                    }

                    // Lerp factor 5·deltaTime, for example about 0.083 per frame at 60 fps, so
                    // direction changes ease in over several frames.
                    direction_temp = Vector3.Lerp(direction_temp, direction, 5f * Time.deltaTime);

                    //Задержка для атаки
                    rate_timer += Time.deltaTime;
                    if (rate_timer >= rate_timer_max) {
                        can_attack = true;
                        defence = false;
                        rate_timer = 0f;
                        rate_timer_max = Random.Range(0.5f, 1f);
                    }

                    //Человек атакует
                    if (script_man_enemy.can_attack && distance < script_man_enemy.weapon_current.info.info[1]+1.5f && Vector3.Angle(enemy.TransformDirection(Vector3.forward), (_transform.position - enemy.position)) < 20) {
                        if (!script_man.defence && !defence) {
                            // num is 0 to 99, so for example defence_num 30 reacts on 31 out of
                            // 100 threats; defence is set regardless, so only one roll is made per
                            // attack window.
                            int num = Random.Range(0, 100);
                            defence = true;
                            if (num <= script_man.defence_num) {
                                script_man.Defence(false);
                                can_attack = true;
                            }
                        }
                    } else if (can_attack && distance < script_man.weapon_current.info.info[1] + 1.2f) {
                        script_man.Attack();
                        can_attack = false;
                    }
                    // Movement stops only when within reach plus 0.8 and moving forward; dodge
                    // directions keep running even at close range.
                    if (distance > script_man.weapon_current.info.info[1] + 0.8f || direction != Vector3.forward) {
                        script_man.Run(direction_temp, angle.y);
                    }
                //Лучник
                } else if (script_man.weapon_current.type == 1) {
                    // Archer aim is raised by distance²/870, for example 29 units gives 841/870 ≈
                    // 0.97; targets over 15 above raise it further and targets over 5 below lower
                    // it.
                    float cha_height = enemy.position.y - _transform.position.y;

                    float pre_height = distance * distance / 870f;

                    if (cha_height > 15) {
                        pre_height *= 1f + Mathf.Abs(cha_height) / 410f;
                    } else if (cha_height < -5) {
                        pre_height /= 1f + Mathf.Abs(cha_height) / 450f;
                    }

                    script_man.target_position = enemy.position + new Vector3(0, pre_height, 0);
                    script_man.Attack();

                    // Castle attackers drop their target after a shot so they return to walking
                    // toward their point.
                    if (script_man.kick && castle && !tactic_defence && script_man.team != tactic_team) {
                        enemy = null;
                    }
                }
                
            //Двигаться к выбранной/следующей точке
            } else if (target) {
                if (squad_target) {
                    point_position = squad_target.position;
                }

                //Поворот к точке
                Vector3 angle = Quaternion.LookRotation(point_position - _transform.position).eulerAngles;

                //Растояние от точки
                float distance = Vector3.Distance(new Vector3(point_position.x, 0, point_position.z), new Vector3(_transform.position.x, 0, _transform.position.z));
                
                //Если достигнута
                if (distance < 0.5f) {
                    // With a path, the next corner is taken; a bot without a path but with a squad
                    // turns to the squad's heading.
                    if (have_point) {
                        NextNMAPoint();
                    } else if (squad_target) {
                        script_man.RotateTo(squad_target.eulerAngles.y);
                    }
                //Если нет
                } else if (doing != 0) {
                    script_man.Run(Vector3.forward, angle.y);
                }
            }

            //Создание NMA пути
            if (create_path && script_nma.hasPath && script_nma.path.corners.Length > 1) {
                CreatePath();
            }
            
            // Castle attackers leave defence mode once script_fight allows the attack.
            if (castle && tactic_defence && tactic_team != script_man.team && script_fight.can_attack) {
                tactic_defence = false;
            }
        }
	}

    void Stop() {
    }

    //Находит для себя новую точку
    public void FindTargetPosition() {
        Invoke("FindTargetPosition", Random.Range(5f, 10f));
        if ((tactic_defence || script_game.team_units[team_enemy]._transform.Count > 0) && !other_doing) {
            //Выбирает одного из вражеских юнитов для перемещения к нему
            if (!tactic_defence && !(enemy_target2 && script_man_enemy.enabled)) {
                enemy_target2 = script_game.team_units[team_enemy]._transform[Random.Range(0, script_game.team_units[team_enemy]._transform.Count)];
                script_man_enemy = enemy_target2.GetComponent<sc_man>();
            }
            // In defence mode no enemy is picked, so target_position keeps the slot set by
            // TacticDefence.
            if (enemy_target2) {
                target_position = enemy_target2.position;
                enemy = enemy_target2;
            }
            //If for NavMeshAgent or not
            if (script_game.navmesh) {
                GoNMA();
            } else {
                //Если это просто GoTo то выдает позицию и позволяет двигаться
                point_position = target_position;
                target = true;
            }
        }
    }

    //Получает высоту для точки
    Vector3 PositionNormal(Vector3 _position)
    {
        Vector3 position = _position;
        RaycastHit hit;
        if (Physics.Raycast(_position, Vector3.down, out hit, 10f)) {
            position = hit.point;
        }
        return position;
    }

    /// <summary>
    /// Advances along points; after the last corner have_point turns false and the bot stops
    /// requesting corners.
    /// </summary>
    void NextNMAPoint()
    {
        if (point_num < points.Count - 1) {
            point_num++;
            point_position = PositionNormal(points[point_num]);
        } else {
            have_point = false;
        }
    }

    //NMA - Навигация по путям
    void GoNMA()
    {
        // Warp first because updatePosition is off, so the agent would otherwise plan from a stale
        // position.
        script_nma.Warp(_transform.position);
        script_nma.SetDestination(target_position);
        create_path = true;
    }

    void CreatePath()
    {
        // If the first two corners lie within 0.5 of each other, the path is ignored and
        // create_path stays true, so Update retries next frame.
        if ((script_nma.path.corners[0] - script_nma.path.corners[1]).magnitude < 0.5f) {
            return;
        }
        points.Clear();
        point_num = 0;
        //Добавление точек во входной массив точек
        for (int i = 0; i < script_nma.path.corners.Length; i++) {
            points.Add(script_nma.path.corners[i]);
        }
        // point_num restarts at 0 and the first corner becomes the walking point, grounded by
        // PositionNormal.
        point_position = PositionNormal(points[0]);
        have_point = true;
        target = true;
        create_path = false;
    }

	/// <summary>
	/// Takes the next slot from counters shared on script_fight, so each call hands out a different
	/// point and the order in which bots call it decides their slots.
	/// </summary>
	void TacticDefence() {
        if (script_man.team == tactic_team) {
            if (script_man.weapon_current.type == 0) {
                target_position = script_fight.points_sworder[script_fight.sworder_num];
                script_fight.sworder_num++;
            } else {
                target_position = script_fight.points_archer[script_fight.archer_num];
                script_fight.archer_num++;
            }
        } else {
            target_position = script_fight.points_attack[script_fight.attack_num];
            script_fight.attack_num++;
        }
    }
}
