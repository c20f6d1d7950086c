/*
 * Sets up a battle at Start. It spawns the player at spawn_player, then one bot per soldier of
 * each team's unit stacks, set up for castle and tactic.
 */
using UnityEngine;
using System.Collections.Generic;

public class sc_fight : MonoBehaviour {
	public bool can_attack;
	public bool castle;
	public int tactic_team;
	public Vector3[] points_sworder;
	public Vector3[] points_archer;
	public Vector3[] points_attack;
	public int sworder_num;
	public int archer_num;
	public int attack_num;
	public Transform spawn_player;
	public ClassFightTeam[] team;
	private sc_game script_game;

	void Start(){
		script_game = GetComponent<sc_game>();
		AddUnits();
	}

	void AddUnits(){
		sworder_num = 0;
		archer_num = 0;
		attack_num = 0;

		script_game.CreateUnit(null, 0, 0, spawn_player.position, spawn_player.eulerAngles, true, script_game.team_player);

		for( int t = 0; t < team.Length; t++ ){
			int n = 0;
			foreach( ClassGlobalTypeUnit u in team[t].unit ){
				for( int c = 0; c < u.count; c++ ){
					// Bots cycle through the spawn points, and each full pass moves 2 units
					// further back. With 3 points, bot n = 4 uses point 1 one row behind.
					Transform point = team[t].spawn[n % team[t].spawn.Length];
					Vector3 pos = point.position - point.forward * (n / team[t].spawn.Length) * 2f;
					sc_bot_new bot = script_game.CreateUnit(null, u.clan, u.type, pos, point.eulerAngles, false, t).GetComponent<sc_bot_new>();
					bot.script_fight = this;
					bot.castle = castle;
					bot.tactic_defence = castle;
					bot.tactic_team = tactic_team;
					n++;
				}
			}
		}
	}
}

/// <summary>
/// One side's unit stacks and spawn points. spawn must not be empty when any stack has soldiers.
/// </summary>
[System.Serializable]
public class ClassFightTeam
{
	public List<ClassGlobalTypeUnit> unit = new List<ClassGlobalTypeUnit>();
	public Transform[] spawn;
}
