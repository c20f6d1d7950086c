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
	
	private sc_info script_info;
	
	private void Start()
	{
		script_info = GameObject.Find("Info").GetComponent<sc_info>();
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
	
	private void TimerHour()
	{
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
		_who.GetComponent<sc_global_move>().Go(_target.position, _target);
	}
	
	public Vector3 GetRandomPlace()
	{
		ClassTarget place = target[Random.Range(0, target.Count)];
		return place._position + new Vector3(Random.Range(-place.size.x, place.size.x), 0, Random.Range(-place.size.y, place.size.y));
	}
	
	public void DrawText(Vector3 _position, string _text, int _gui_style, Color _color)
	{
		GUI.color = Color.black;
		GUI.Label(new Rect(_position.x - 1, Screen.height - _position.y - 1, 100, 100), _text, gui_style_0);
		GUI.color = _color;
		GUI.Label(new Rect(_position.x, Screen.height - _position.y, 100, 100), _text, gui_style_0);
	}
	
	public void DrawTextSimple(Vector3 _position, string _text, int _gui_style, Color _color)
	{
		GUI.color = _color;
		GUI.Label(new Rect(_position.x, Screen.height - _position.y, 100, 100), _text, gui_style_0);
	}
	
	public void HitUnit(sc_global_unit _unit, sc_global_unit _target)
	{
	}
	
	public void GlobalFight(List<sc_global_unit> _units1, List<sc_global_unit> _units2)
	{
	}
	
	public void EndFight(List<sc_global_unit> _units1, List<sc_global_unit> _units2, List<sc_global_unit> _units_all_1, List<sc_global_unit> _units_all_2, Transform _fight, bool _end)
	{
	}
	
	public void TownLoss(sc_global_unit _town)
	{
	}
	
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
	}
	
	public void VisualSave()
	{
		lab_save.enabled = true;
	}
}
