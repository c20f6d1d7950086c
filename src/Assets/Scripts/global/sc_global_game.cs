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
	[SerializeField] private GUIStyle gui_style_0;
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_global_player script_player;
	
	private sc_info script_info;
	
	private void Start()
	{
		script_info = GameObject.Find("Info").GetComponent<sc_info>();
		if(PlayerPrefs.GetInt("save") == 1)
		{
			script_info.CreateGlobalUnits();
		}
		else
		{
			script_windows.ActivateWindow(true, window_player_menu, 0, true);
		}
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
	}
	
	public void AddMoney(int _money, bool _add)
	{
	}
	
	public void DeclareWarSingle(int _clan, int _clan2)
	{
	}
	
	public void MakesPeaceSingle(int _clan, int _clan2)
	{
	}
	
	public void AddDeclareWar(int _clan, int _clan2)
	{
	}
	
	public void VisualSave()
	{
	}
}
