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

	void Start(){
		health_max = health;
		level = unit.level;
		if( team == 0 ){
			team_enemy = 1;
		}else{
			team_enemy = 0;
		};
		script_game.units.Add(transform);
		if( team >= 0 ){
			script_game.team_units[team]._transform.Add(transform);
		};

		weapon_current = new ClassWeapon();
		weapon_current.info = script_info.objects[0];
		for( int i = 0; i < unit.armor.Length; i++ ){
			ClassObject o = script_info.objects[unit.armor[i].value[0]];
			if( o.type == 3 || o.type == 4 ){
				weapon_current.type = o.type - 3;
				weapon_current.info = o;
				break;
			};
		};
	}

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
