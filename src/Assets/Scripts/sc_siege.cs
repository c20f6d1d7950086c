/*
 * Keeps siege objects in the game's siege list and their team's list: added on Start, removed by
 * Destroy before the object goes.
 */
using UnityEngine;

public class sc_siege : MonoBehaviour {
	public bool dinamic;
	public bool tower;
	public int team;
	public int health = 100;
	private sc_game script_game;

	void Start(){
		script_game = GameObject.Find("Game").GetComponent<sc_game>();
		script_game.siege.Add(transform);
		script_game.team_siege[team]._transform.Add(transform);
	}

	public void Destroy(){
		script_game.siege.Remove(transform);
		script_game.team_siege[team]._transform.Remove(transform);
		Destroy(gameObject);
	}
}
