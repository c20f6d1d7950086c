/*
 * Runs the world map. A repeating timer advances an in-game calendar and pays weekly income, and
 * HitUnit decides what happens when two map units meet. Fight objects hold two sides whose losses
 * GlobalFight trades until EndFight settles the result. Windows open through global_windows, which
 * pauses play; the timer keeps rescheduling while paused but does not advance. Money, respect and
 * clan relations live in sc_info, which is found at Start, and a respect value of -1 marks two
 * clans at war.
 */
using System.Collections.Generic;
using UnityEngine;

public class sc_global_game : MonoBehaviour
{
	public bool pause;
	public Transform _camera;
	public List<Transform> unit = new List<Transform>();
	public List<sc_global_unit> buildings = new List<sc_global_unit>();
	public Transform[] building_points;
	public List<ClassTarget> target = new List<ClassTarget>();
	public List<ClassPathPoint> path = new List<ClassPathPoint>();
	public List<ClassProfit> profit = new List<ClassProfit>();
	public sc_global_unit script_unit;
	public ClassTime time = new ClassTime();
	public gui_label lab_save;
	
	[SerializeField] private int window_player_menu;
	[SerializeField] private int window_war;
	[SerializeField] private int window_profit;
	[SerializeField] private GUIStyle gui_style_0;
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_global_player script_player;
	[SerializeField] private Transform fight_ob;
	
	private sc_info script_info;
	
	private void Start()
	{
		script_info = GameObject.Find("Info").GetComponent<sc_info>();
		// A save flag of 1 restores the calendar and map units; otherwise the player menu opens
		// for a new game.
		if(PlayerPrefs.GetInt("save") == 1)
		{
			time.hour = PlayerPrefs.GetInt("time_hour");
			time.day = PlayerPrefs.GetInt("time_day");
			time.day1 = PlayerPrefs.GetInt("time_day1");
			time.mounth = PlayerPrefs.GetInt("time_mounth");
			time.year = PlayerPrefs.GetInt("time_year");
			script_info.CreateGlobalUnits();
		}
		else
		{
			script_windows.ActivateWindow(true, window_player_menu, 0, true);
		}
		Invoke("TimerHour", 1);
	}
	
	/// <summary>
	/// Calendar of 24-hour days, 30-day months and 12-month years, one hour per call. For example,
	/// hour 23 of day 29 in month 11 rolls over to a new year. day1 counts on its own and triggers
	/// Profit every 7 days.
	/// </summary>
	private void TimerHour()
	{
		// Rescheduled before the pause check so the clock resumes after unpausing.
		Invoke("TimerHour", 1);
		if(pause)
		{
			return;
		}
		time.hour ++;
		if(time.hour < 24)
		{
			return;
		}
		time.hour = 0;
		time.day ++;
		time.day1 ++;
		if(time.day >= 30)
		{
			time.day = 0;
			time.mounth ++;
			if(time.mounth >= 12)
			{
				time.mounth = 0;
				time.year ++;
			}
		}
		if(time.day1 >= 7)
		{
			time.day1 = 0;
			Profit();
		}
	}
	
	/// <summary>
	/// Adds the profit of buildings owned by the player's unit index, then charges 5 per soldier.
	/// For example, buildings worth 20 and 30 with 8 soldiers net 10. Each line stays in profit for
	/// the window opened at the end.
	/// </summary>
	private void Profit()
	{
		profit.Clear();
		int money = 0;
		for(int i = 0; i < buildings.Count; i++)
		{
			if(buildings[i].global_unit.owner == script_unit.global_unit.index)
			{
				profit.Add(new ClassProfit { type = 0, money = buildings[i].global_unit.profit });
				money += buildings[i].global_unit.profit;
			}
		}
		int pay = -5 * script_unit.global_unit.unit_count;
		profit.Add(new ClassProfit { type = 1, money = pay });
		money += pay;
		
		script_info.AddMoney(money);
		script_info.PayDept();
		script_windows.ActivateWindow(true, window_profit, 0, true);
	}
	
	public void SetPlayer(Transform _player)
	{
		script_unit = _player.GetComponent<sc_global_unit>();
		script_player.player = _player;
		script_player.script_move = _player.GetComponent<sc_global_move>();
		script_player.script_unit = script_unit;
	}
	
	public void GoTo(Transform _who, Transform _target)
	{
		_who.GetComponent<sc_global_player>().script_move.Go(_target.position, _target);
	}
	
	/// <summary>
	/// Returns a random point in a random target area, up to ±size.x on X and ±size.y on Z from its
	/// centre.
	/// </summary>
	public Vector3 GetRandomPlace()
	{
		ClassTarget place = target[Random.Range(0, target.Count)];
		return place._position + new Vector3(Random.Range(-place.size.x, place.size.x), 0, Random.Range(-place.size.y, place.size.y));
	}
	
	/// <summary>
	/// Call from OnGUI. A black copy drawn first and shifted up-left by 0.001 × (width + height),
	/// which is 3 pixels at 1920x1080, forms a shadow. y is flipped because GUI rows grow downward.
	/// </summary>
	public void DrawText(Vector3 _position, string _text, int _gui_style, Color _color)
	{
		float px = (Screen.width + Screen.height) * 0.01f;
		GUI.color = Color.black;
		GUI.Label(new Rect(_position.x - px / 10, Screen.height - _position.y - px / 10, 100, 100), _text, gui_style_0);
		GUI.color = _color;
		GUI.Label(new Rect(_position.x, Screen.height - _position.y, 100, 100), _text, gui_style_0);
	}
	
	public void DrawTextSimple(Vector3 _position, string _text, int _gui_style, Color _color)
	{
		GUI.color = _color;
		GUI.Label(new Rect(_position.x, Screen.height - _position.y, 100, 100), _text, gui_style_0);
	}
	
	/// <summary>
	/// Cases are tried in order. A player meeting a type 1 unit opens window 10 if they share a
	/// clan, else window 8. A target already in a fight is joined on the side opposite a clan at
	/// war with the attacker. A target at war starts a new fight halfway between the two. A
	/// peaceful type 1 target hides the unit inside it.
	/// </summary>
	public void HitUnit(sc_global_unit _unit, sc_global_unit _target)
	{
		if(_unit.player && _target.global_unit.type == 1)
		{
			script_windows.global_unit_0 = _unit;
			script_windows.global_unit_1 = _target;
			script_windows.unit_1 = new List<sc_global_unit> { _target };
			if(_target.global_unit.clan == _unit.global_unit.clan)
			{
				script_windows.ActivateWindow(true, 10, 0, true);
			}
			else
			{
				script_windows.ActivateWindow(true, 8, 0, true);
			}
		}
		else if(_target.fight)
		{
			sc_global_fight script_fight = _target.fight.GetComponent<sc_global_fight>();
			if(script_info.clan[_unit.global_unit.clan].respect[script_fight.units_all_1[0].global_unit.clan] == -1)
			{
				AddToFight(_unit, _target.fight, script_fight.units2, script_fight.units_all_2);
			}
			else if(script_info.clan[_unit.global_unit.clan].respect[script_fight.units_all_2[0].global_unit.clan] == -1)
			{
				AddToFight(_unit, _target.fight, script_fight.units1, script_fight.units_all_1);
			}
		}
		else if(script_info.clan[_unit.global_unit.clan].respect[_target.global_unit.clan] == -1)
		{
			Transform fight = Instantiate(fight_ob, (_unit.transform.position + _target.transform.position) / 2, Quaternion.identity) as Transform;
			sc_global_fight script_fight = fight.GetComponent<sc_global_fight>();
			AddToFight(_unit, fight, script_fight.units1, script_fight.units_all_1);
			AddToFight(_target, fight, script_fight.units2, script_fight.units_all_2);
		}
		else if(_target.global_unit.type == 1)
		{
			_unit.GetComponent<sc_global_move>().Stop();
			_unit.GetComponent<sc_global_move>().Hide(true, _target.transform);
		}
	}
	
	private void AddToFight(sc_global_unit _unit, Transform _fight, List<sc_global_unit> _units, List<sc_global_unit> _units_all)
	{
		_unit.fight = _fight;
		_unit.ActivateComponents(false);
		_units.Add(_unit);
		_units_all.Add(_unit);
	}
	
	/// <summary>
	/// Each side loses ceil(enemy power / 10) soldiers, so an enemy power of 25 costs 3. Both
	/// counts are taken before any soldiers are removed.
	/// </summary>
	public void GlobalFight(List<sc_global_unit> _units1, List<sc_global_unit> _units2)
	{
		int loss_1 = Mathf.CeilToInt(Power(_units2) / 10f);
		int loss_2 = Mathf.CeilToInt(Power(_units1) / 10f);
		RemoveSolders(_units1, loss_1);
		RemoveSolders(_units2, loss_2);
	}
	
	private int Power(List<sc_global_unit> _units)
	{
		int power = 0;
		for(int i = 0; i < _units.Count; i++)
		{
			power += _units[i].power;
		}
		return power;
	}
	
	/// <summary>
	/// Draws from a copy, so the caller's list keeps its members. Each loss hits a random unit and
	/// a random stack, skipping stack 0 when it is the lord. A unit with only its lord loses stack
	/// 0 instead, and with no stacks left it gets lord_death. Emptied units leave the draw, and the
	/// loop ends early when none remain.
	/// </summary>
	private void RemoveSolders(List<sc_global_unit> _units, int _loss)
	{
		List<sc_global_unit> alive = new List<sc_global_unit>(_units);
		RemoveEmpty(alive);
		for(int i = 0; i < _loss && alive.Count > 0; i++)
		{
			sc_global_unit u = alive[Random.Range(0, alive.Count)];
			List<ClassGlobalTypeUnit> stacks = u.global_unit.unit;
			int first = stacks[0].lord ? 1 : 0;
			if(stacks.Count > first)
			{
				u.RemoveSolders(Random.Range(first, stacks.Count));
			}
			else
			{
				u.RemoveSolders(0);
				if(stacks.Count == 0)
				{
					u.global_unit.lord_death = 1;
				}
			}
			if(u.global_unit.unit_count <= 0)
			{
				alive.Remove(u);
			}
		}
	}
	
	/// <summary>
	/// Returns while both sides still have soldiers. The winner's data comes from side 1's first
	/// survivor, else side 2's, else side 2's first unit when both are wiped out. Side 1 counts as
	/// lost when it is empty, otherwise side 2 does. Every unit on the losing side gets Loss, and
	/// on the other side only emptied type 0 units do.
	/// </summary>
	public void EndFight(List<sc_global_unit> _units1, List<sc_global_unit> _units2, List<sc_global_unit> _units_all_1, List<sc_global_unit> _units_all_2, Transform _fight, bool _end)
	{
		RemoveEmpty(_units1);
		RemoveEmpty(_units2);
		if(_units1.Count > 0 && _units2.Count > 0)
		{
			return;
		}
		sc_global_unit winner = _units1.Count > 0 ? _units1[0] : _units2.Count > 0 ? _units2[0] : _units_all_2[0];
		foreach(sc_global_unit u in _units_all_1)
		{
			u.fight = null;
		}
		foreach(sc_global_unit u in _units_all_2)
		{
			u.fight = null;
		}
		Loss(_units_all_1, _units1.Count == 0, winner.global_unit);
		Loss(_units_all_2, _units1.Count > 0, winner.global_unit);
		_fight.GetComponent<sc_global_fight>().End();
	}
	
	private void Loss(List<sc_global_unit> _units, bool _lost, ClassGlobalMapUnit _winner)
	{
		foreach(sc_global_unit u in _units)
		{
			if(_lost || (u.global_unit.type == 0 && u.global_unit.unit_count <= 0))
			{
				u.Loss(_winner);
			}
		}
	}
	
	private void RemoveEmpty(List<sc_global_unit> _units)
	{
		for(int i = _units.Count - 1; i >= 0; i--)
		{
			if(_units[i].global_unit.unit_count <= 0)
			{
				_units.RemoveAt(i);
			}
		}
	}
	
	public void TownLoss(sc_global_unit _town)
	{
		_town.global_unit.owner = script_unit.global_unit.index;
	}
	
	/// <summary>
	/// Costs 5 per soldier, so 12 soldiers cost 60. If money is short, nothing is charged and false
	/// is returned.
	/// </summary>
	public bool AddSoldersOldClan(ClassGlobalTypeUnit _solders)
	{
		int price = _solders.count * 5;
		if(script_info.money < price)
		{
			return false;
		}
		script_info.AddMoney(-price);
		return true;
	}
	
	public void AddRespect(int _respect)
	{
		script_info.respect += _respect;
	}
	
	public void AddMoney(int _money, bool _add)
	{
		script_info.AddMoney(_money);
	}
	
	public void DeclareWarSingle(int _clan, int _clan2)
	{
		SetClanRespect(_clan, _clan2, -1, 0);
	}
	
	public void MakesPeaceSingle(int _clan, int _clan2)
	{
		SetClanRespect(_clan, _clan2, 0, 1);
	}
	
	/// <summary>
	/// Both clans are updated so the relation stays symmetric. war_index 0 reports war and 1
	/// reports peace.
	/// </summary>
	private void SetClanRespect(int _clan, int _clan2, int _respect, int _war_index)
	{
		script_info.clan[_clan].respect[_clan2] = _respect;
		script_info.clan[_clan2].respect[_clan] = _respect;
		script_windows.clan_0 = _clan;
		script_windows.clan_1 = _clan2;
		script_windows.war_index = _war_index;
		script_windows.ActivateWindow(true, window_war, 0, true);
	}
	
	public void AddDeclareWar(int _clan, int _clan2)
	{
		DeclareWarSingle(_clan, _clan2);
	}
	
	public void VisualSave()
	{
		lab_save.enabled = true;
	}
}
