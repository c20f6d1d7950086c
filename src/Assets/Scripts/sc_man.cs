using System.Collections.Generic;
using UnityEngine;

public class sc_man : sc_man_new {
	public List<ClassWeapon> weapon = new List<ClassWeapon>();
	public bool runing;
	public bool can_attack;
	public bool defence;
	public int defence_num;
	public bool kick;

	public void WeaponSelect( int _weapon ){
	}

	public void Defence( bool _defence ){
	}

	public void Attack(){
	}

	public void Run( Vector3 _direction, float _angle ){
	}
}
