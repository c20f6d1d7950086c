/*
 * Holds a map unit's army as stacks of soldiers and keeps its count, power, clan membership and
 * colour consistent. Start registers the transform in the game's unit list, marks the home
 * building's owner, restores a dead lord and schedules recurring timers: bots refill stacks every
 * 5 to 10 seconds, and every 5 seconds camera distance decides whether the name is drawn. The Add
 * and Remove methods change stacks, then ColculateSolders recomputes totals. Loss and NewClan
 * handle defeat: armies (type 0) respawn at a building, while buildings (type 1) switch to the
 * winner's clan, possibly deferred through new_clan until a fight ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class sc_global_unit : MonoBehaviour
{
    public ClassGlobalMapUnit global_unit;

    public Transform fight;
    public List<int> inventory = new List<int>();
    public int power;
    public int place;
    /// <summary>
    /// Multiplier applied to power in ColculateSolders: 1 normally, 3 while hidden, as set by
    /// sc_global_move.Hide.
    /// </summary>
    public int power_index = 1;
    public int d_throne;
    /// <summary>
    /// Clan change queued while fighting and applied by FightFalse; -1 means none.
    /// </summary>
    public int new_clan = -1;

    public bool player;
    public bool hide;
    public bool siege;

    public bool draw_name;
    public Color color;

    /// <summary>
    /// Transforms currently hidden inside this unit, maintained by sc_global_move.Hide.
    /// </summary>
    public List<Transform> friend = new List<Transform>();

    private Transform game_ob;
    private sc_global_game script_game;
    private sc_global_move script_move;
    private sc_info script_info;

    private void Awake()
    {
        // Game and info are found in Awake, before any Start runs, so Start and calls from other
        // scripts can use them.
        game_ob = GameObject.Find("GlobalGame").transform;
        script_game = game_ob.GetComponent<sc_global_game>();
        script_info = GameObject.Find("Info").GetComponent<sc_info>();
    }

    // Use this for initialization
    void Start()
    {
        script_move = GetComponent<sc_global_move>();

        // Position in script_game.unit follows registration order; home and owner index into this
        // list, so the entry at home must already be registered.
        script_game.unit.Add(transform);
        if (global_unit.home > 0)
        {
            script_game.unit[global_unit.home].GetComponent<sc_global_unit>().global_unit.owner = global_unit.index;
        }

        if (global_unit.lord_death == 1)
        {
            RestoreLord();
        }

        SetColor();

        ColculateSolders();

        Invoke("StartLoss", 0.001f);
        Invoke("InCamera", 0.1f);
        // Random first delays: refill after 5 to 10 seconds, camera check within the first second
        // and then every 5 seconds.
        Invoke("TimerFrom5To10", Random.Range(5f, 10f));
        Invoke("Timer5", Random.Range(0f, 1f));
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void TimerFrom5To10()
    {
        // Rescheduled before the pause check, so the cycle keeps running through pauses.
        Invoke("TimerFrom5To10", Random.Range(5f, 10f));
        if (script_game.pause)
        {
            return;
        }
        // Only non-player units that can attack, are not fighting, and are hidden or type 1
        // recruit.
        if (!player && global_unit.attack && !fight)
        {
            if (hide || global_unit.type == 1)
            {
                // Integer Random.Range excludes the maximum: below min_units 2 to 4 are added;
                // below max_units type 0 gets 0 to 2, and type 1 has a 1-in-5 chance of 0 or 1. A
                // count of 0 adds nothing.
                if (global_unit.unit_count < global_unit.min_units)
                {
                    AddSoldersBot(2, 5);
                }
                else if (global_unit.unit_count < global_unit.max_units)
                {
                    if (global_unit.type == 0)
                    {
                        AddSoldersBot(0, 3);
                    }
                    else
                    {
                        int chance = Random.Range(0, 5);
                        if (chance == 0)
                        {
                            AddSoldersBot(0, 2);
                        }
                    }
                }
            }
        }
    }

    private void Timer5()
    {
        Invoke("Timer5", 5);
        if (script_game.pause)
        {
            return;
        }
        InCamera();
    }

    private void InCamera()
    {
        float dist = Vector3.Distance(transform.position, script_game._camera.position);
        // Within 100 units of the game camera the name is drawn and HideIcon receives true;
        // farther away both are reversed.
        if (dist < 100)
        {
            if (script_move)
            {
                script_move.HideIcon(true);
            }
            draw_name = true;
        }
        else
        {
            if (script_move)
            {
                script_move.HideIcon(false);
            }
            draw_name = false;
        }
    }

    /// <summary>
    /// Recomputes unit_count and power from the stacks: power sums each stack's count times its
    /// type's level in the clan table, then multiplies by power_index. Stacks of 3 at level 2 and 1
    /// at level 5 give 11, or 33 while hidden.
    /// </summary>
    public void ColculateSolders()
    {
        global_unit.unit_count = 0;
        power = 0;
        for (int n = 0; n < global_unit.unit.Count; n++)
        {
            global_unit.unit_count += global_unit.unit[n].count;
            power += script_info.clan[global_unit.unit[n].clan].units[global_unit.unit[n].type].level * global_unit.unit[n].count;
        }
        power *= power_index;
    }

    /// <summary>
    /// Adds or removes whole stack objects, removal dropping the first equal entry; totals are
    /// recomputed only once Awake has found script_info.
    /// </summary>
    public void AddUnits(bool _add, List<ClassGlobalTypeUnit> _units)
    {
        for (int n = 0; n < _units.Count; n++)
        {
            if (_add)
            {
                global_unit.unit.Add(_units[n]);
            }
            else
            {
                global_unit.unit.Remove(_units[n]);
            }
        }
        if (script_info)
        {
            ColculateSolders();
        }
    }

    /// <summary>
    /// Merges into a stack with the same clan, type and lord; otherwise the passed object itself
    /// becomes a new stack. Non-positive counts are ignored.
    /// </summary>
    public void AddSolders(ClassGlobalTypeUnit _solders)
    {
        if (_solders.count <= 0)
        {
            return;
        }
        for (int n = 0; n < global_unit.unit.Count; n++)
        {
            if (global_unit.unit[n].clan == _solders.clan && global_unit.unit[n].type == _solders.type && global_unit.unit[n].lord == _solders.lord)
            {
                global_unit.unit[n].count += _solders.count;
                ColculateSolders();
                return;
            }
        }
        global_unit.unit.Add(_solders);
        ColculateSolders();
    }
    /// <summary>
    /// Adds exactly one soldier of the given kind using a fresh object, so _solders is never
    /// stored; with _insert a new stack goes to the front, which RestoreLord uses to keep the lord
    /// first.
    /// </summary>
    public void AddSoldersSingle(ClassGlobalTypeUnit _solders, bool _insert = false)
    {
        ClassGlobalTypeUnit local_solders = new ClassGlobalTypeUnit();
        local_solders.clan = _solders.clan;
        local_solders.type = _solders.type;
        local_solders.lord = _solders.lord;
        local_solders.count = 1;
        for (int n = 0; n < global_unit.unit.Count; n++)
        {
            if (global_unit.unit[n].clan == local_solders.clan && global_unit.unit[n].type == local_solders.type && global_unit.unit[n].lord == _solders.lord)
            {
                global_unit.unit[n].count++;
                ColculateSolders();
                return;
            }
        }
        if (_insert)
        {
            global_unit.unit.Insert(0, local_solders);
        }
        else
        {
            global_unit.unit.Add(local_solders);
        }
        ColculateSolders();
    }

    public void AddSoldersClan(int _min, int _max)
    {
        ClassGlobalTypeUnit local_solders = new ClassGlobalTypeUnit();
        local_solders.clan = global_unit.clan;
        local_solders.type = 1;
        // Upper bound exclusive: (1, 4) gives 1 to 3 soldiers.
        local_solders.count = Random.Range(_min, _max);
        AddSolders(local_solders);
    }

    public void AddSoldersOldClan(int _min, int _max, int _type = 0)
    {
        // A clan-0 unit with recruit 2 never receives these soldiers.
        if (global_unit.clan == 0 && global_unit.recruit == 2)
        {
            return;
        }
        ClassGlobalTypeUnit local_solders = new ClassGlobalTypeUnit();
        local_solders.clan = global_unit.old_clan;
        // A clan with type groups picks from the group at type_clan and ignores _type; otherwise
        // _type selects the pool: 0 any unit, 1 swordsmans, 2 archers, 3 infantryman, 4 horses.
        if (script_info.clan[global_unit.old_clan].type.Length > 0)
        {
            local_solders.type = script_info.clan[global_unit.old_clan].type[global_unit.type_clan].unit[Random.Range(0, script_info.clan[global_unit.old_clan].type[global_unit.type_clan].unit.Length)];
        }
        else if (_type == 0)
        {
            local_solders.type = Random.Range(0, script_info.clan[global_unit.old_clan].units.Length);
        }
        else if (_type == 1)
        {
            local_solders.type = script_info.clan[global_unit.old_clan].swordsmans[Random.Range(0, script_info.clan[global_unit.old_clan].swordsmans.Length)];
        }
        else if (_type == 2)
        {
            local_solders.type = script_info.clan[global_unit.old_clan].archers[Random.Range(0, script_info.clan[global_unit.old_clan].archers.Length)];
        }
        else if (_type == 3)
        {
            local_solders.type = script_info.clan[global_unit.old_clan].infantryman[Random.Range(0, script_info.clan[global_unit.old_clan].infantryman.Length)];
        }
        else if (_type == 4)
        {
            local_solders.type = script_info.clan[global_unit.old_clan].horses[Random.Range(0, script_info.clan[global_unit.old_clan].horses.Length)];
        }
        local_solders.count = Random.Range(_min, _max);
        // When the game's player unit is king, this unit belongs to the king's clan and recruit is
        // 1, the game's AddSoldersOldClan can veto the addition.
        if (script_game.script_unit.global_unit.king == 1 && global_unit.clan == script_game.script_unit.global_unit.clan && global_unit.recruit == 1 && !script_game.AddSoldersOldClan(local_solders))
        {
            return;
        }
        AddSolders(local_solders);
    }
    /// <summary>
    /// Bot recruitment pools: type 0 chooses by horses (0 uses pool 3, 1 any unit, 2 pool 4); type
    /// 1 uses pool 2.
    /// </summary>
    private void AddSoldersBot(int _min, int _max)
    {
        if (global_unit.type == 0)
        {
            if (global_unit.horses == 0)
            {
                AddSoldersOldClan(_min, _max, 3);
            }
            else if (global_unit.horses == 1)
            {
                AddSoldersOldClan(_min, _max , 0);
            }
            else if (global_unit.horses == 2)
            {
                AddSoldersOldClan(_min, _max, 4);
            }
        }
        else if (global_unit.type == 1)
        {
            AddSoldersOldClan(_min, _max, 2);
        }
    }

    /// <summary>
    /// Takes one soldier from the stack at _solder and deletes the stack once empty; _solder must
    /// be a valid index.
    /// </summary>
    public void RemoveSolders(int _solder)
    {
        if (global_unit.unit[_solder].count > 0)
        {
            global_unit.unit[_solder].count--;
        }
        if (global_unit.unit[_solder].count <= 0)
        {
            global_unit.unit.RemoveAt(_solder);
        }
        ColculateSolders();
    }

    public void HitUnit(Transform _unit)
    {
        script_game.HitUnit(this, _unit.GetComponent<sc_global_unit>());
    }

    public void ActivateComponents(bool _index)
    {
        if (GetComponent<sc_global_move>())
        {
            GetComponent<sc_global_move>().enabled = _index;
        }
        if (GetComponent<sc_global_bot>())
        {
            GetComponent<sc_global_bot>().enabled = _index;
        }
    }

    /// <summary>
    /// Clears the bot's enemy and applies any clan change queued in new_clan.
    /// </summary>
    public void FightFalse()
    {
        if (GetComponent<sc_global_bot>())
        {
            GetComponent<sc_global_bot>().enemy = null;
        }
        if (new_clan >= 0)
        {
            NewClan(new_clan);
        }
    }

    /// <summary>
    /// Moves this unit's index from the old clan's list to the new clan's (global_unit for type 0,
    /// building for type 1), recolours and clears the pending change.
    /// </summary>
    public void NewClan(int _clan)
    {
        if (global_unit.type == 0)
        {
            script_info.clan[global_unit.clan].global_unit.Remove(global_unit.index);
        }
        else if (global_unit.type == 1)
        {
            script_info.clan[global_unit.clan].building.Remove(global_unit.index);
        }
        global_unit.clan = _clan;
        SetColor();
        new_clan = -1;
        if (global_unit.type == 0)
        {
            script_info.clan[global_unit.clan].global_unit.Add(global_unit.index);
        }
        else if (global_unit.type == 1)
        {
            script_info.clan[global_unit.clan].building.Add(global_unit.index);
        }
    }

    public void Loss(ClassGlobalMapUnit _unit)
    {
        if (global_unit.type == 0)
        {
            // Respawn choice for armies: the home building, else a random building of its own
            // clan, else the first building whose clan's respect toward this clan is not 1.
            Transform target = null;
            sc_global_unit script_target = null;
            if (global_unit.home > 0)
            {
                target = script_game.unit[global_unit.home];
            }
            if (!target && script_info.clan[global_unit.clan].building.Count > 0)
            {
                target = script_game.unit[script_info.clan[global_unit.clan].building[Random.Range(0, script_info.clan[global_unit.clan].building.Count)]];
            }
            if (!target)
            {
                for (int n = 0; n < script_game.buildings.Count; n++)
                {
                    if (script_info.clan[script_game.buildings[n].global_unit.clan].respect[global_unit.clan] != 1)
                    {
                        target = script_game.buildings[n].transform;
                        break;
                    }
                }
            }
            script_target = target.GetComponent<sc_global_unit>();
            transform.position = target.position;
            // A bot re-engages the building at once unless its clan's respect toward the
            // building's clan is -1; the lord is then restored.
            if (!player && script_info.clan[global_unit.clan].respect[script_target.global_unit.clan] != -1)
            {
                HitUnit(target);
            }
            RestoreLord();
        }
        else
        {
            NewClan(_unit.clan);
            // A captured building gets a garrison from pool 2 sized min_units/3 up to min_units -
            // 1, e.g. min_units 9 gives 3 to 8.
            AddSoldersOldClan(global_unit.min_units / 3, global_unit.min_units, 2);
            if (script_game.script_unit.global_unit.king == 1 && _unit.clan == script_game.script_unit.global_unit.clan)
            {
                script_game.TownLoss(this);
            } 
            // The owner follows the building into the new clan, deferred through new_clan while it
            // is fighting.
            if (global_unit.owner >= 0)
            {
                sc_global_unit script_target = script_game.unit[global_unit.owner].GetComponent<sc_global_unit>();
                if (script_target.fight)
                {
                    script_target.new_clan = _unit.clan;
                }
                else
                {
                    script_target.NewClan(_unit.clan);
                }
            }
        }
    }
    /// <summary>
    /// Does nothing unless the lord is marked dead, the commander is a lord and the first stack is
    /// not already a lord; otherwise revives one commander at the front of the army.
    /// </summary>
    public void RestoreLord()
    {
        if (global_unit.lord_death == 0 || !global_unit.commander.lord || (global_unit.unit.Count > 0 && global_unit.unit[0].lord))
        {
            return;
        }

        global_unit.commander.count = 1;
        global_unit.lord_death = 0;
        if (global_unit.unit.Count <= 0)
        {
            AddSoldersSingle(global_unit.commander);
        }
        else
        {
            AddSoldersSingle(global_unit.commander, true);
        }
    }

    /// <summary>
    /// A saved key start_loss plus the unit index holds the index of the winning unit in
    /// script_info.global_unit; the loss is applied once, the key removed and the unit saved.
    /// </summary>
    private void StartLoss()
    {
        if (PlayerPrefs.HasKey("start_loss" + global_unit.index))
        {
            Loss(script_info.global_unit[PlayerPrefs.GetInt("start_loss" + global_unit.index)]);
            PlayerPrefs.DeleteKey("start_loss" + global_unit.index);
            script_info.SaveUnit(global_unit);
        }
    }

    private void SetColor()
    {
        color = script_info.clan[global_unit.clan].color;
    }

    void OnGUI()
    {
        // Labels are drawn only for attack-capable units outside fights, while unpaused and near
        // the camera.
        if (global_unit.attack && !script_game.pause && !fight)
        {
            if (draw_name)
            {
                Vector3 temp = transform.position;
                GUI.depth = 50;
                if (fight)
                {
                    temp = fight.position;

                }
                // The label sits 3 + scale/2 above the unit using integer division, e.g. scale 5
                // gives 5, and shows name-count only when that point is in front of the camera.
                Vector3 screen_pos = Camera.main.WorldToScreenPoint(temp + new Vector3(0, 3 + global_unit.scale / 2, 0));
                Vector3 camera_pos = Camera.main.transform.InverseTransformPoint(temp + new Vector3(0, 3 + global_unit.scale / 2, 0));
                if (camera_pos.z > 0)
                {
                    string text = global_unit.name + "-" + global_unit.unit_count;
                    script_game.DrawText(screen_pos + new Vector3(0, 0, 0), text, 0, new Color(color.r, color.g, color.b));
                }
            }
        }
    }
}
