using UnityEngine;

public class sc_man_new : MonoBehaviour {
	public sc_game script_game;
	public sc_info script_info;
	public ClassGlobalUnit unit;
	public int body_random;
	public int team;
	public int team_enemy;
	public int health;
	public int health_max;
	public int level;
	public int arrow;
	public bool player;
	public bool horse;
	public bool death;
	public bool wanted;
	public float wanted_timer;
	public Transform script_horse;
	public ClassWeapon weapon_current;
	public Vector3 target_position;

	public void Run( Vector3 _direction, float _angle, bool _run ){
	}

	public void RotateTo( float _angle ){
	}

	public void RotateVer( float _angle, float _angle_y ){
	}

	public void Kick(){
	}

	public void Shield( int _shield ){
	}

	public void Enemy( sc_man_new _enemy ){
	}
}
