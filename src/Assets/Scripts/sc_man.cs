/*
 * Character built on sc_man_new that keeps a weapon list and maps defence and attack to Shield and
 * Kick. Each frame it mirrors a pending Blow or Shot into can_attack and kick.
 */
using System.Collections.Generic;
using UnityEngine;

public class sc_man : sc_man_new {
	public List<ClassWeapon> weapon = new List<ClassWeapon>();
	public bool runing;
	public bool can_attack;
	public bool defence;
	public int defence_num;
	public bool kick;

	void Update(){
		// A dead man switches off both itself and its sc_bot.
		if( death ){
			enabled = false;
			sc_bot bot = GetComponent<sc_bot>();
			if( bot ){
				bot.enabled = false;
				bot.CancelInvoke();
			};
			return;
		};
		can_attack = IsInvoking("Blow");
		kick = can_attack || IsInvoking("Shot");
	}

	public void WeaponSelect( int _weapon ){
		weapon_current = weapon[_weapon];
		script_game.WeaponSelect(transform.position);
	}

	public void Defence( bool _defence ){
		defence = true;
		Shield(0);
	}

	public void Attack(){
		defence = false;
		Shield(-1);
		Kick();
	}

	public void Run( Vector3 _direction, float _angle ){
		Run(_direction, _angle, runing);
	}
}
