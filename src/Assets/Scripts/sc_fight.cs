using UnityEngine;

public class sc_fight : MonoBehaviour {
	public bool can_attack;
	public int tactic_team;
	public Vector3[] points_sworder;
	public Vector3[] points_archer;
	public Vector3[] points_attack;
	public int sworder_num;
	public int archer_num;
	public int attack_num;

	void AddUnits(){
	}
}
