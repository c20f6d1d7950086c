/*
 * Fighting character. Start registers it with sc_game, picks its weapon from armor, and adds a
 * physics horse if its unit is a clan horse unit. Controllers call Run, RotateTo, RotateVer and
 * Kick, and LateUpdate applies the requested move and then clears it. Kick schedules a delayed
 * Blow or Shot, and Damage handles shields, armor and death bookkeeping.
 */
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
	public float speed = 2f;
	public float speed_run = 5f;
	public float speed_rotate = 360f;
	private sc_man_new enemy;
	private Vector3 move;
	private Vector3 aim;
	private int shield = -1;
	private float kick_time;
	private float speed_horse;

	void Start(){
		health_max = health;
		level = unit.level;
		// Any team other than 0 treats team 0 as the enemy.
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
		// The first armor slot whose object is type 3 or 4 sets the weapon. Type 3 gives kind 0
		// (Blow) and type 4 gives kind 1 (Shot); if none match, object 0 stays.
		for( int i = 0; i < unit.armor.Length; i++ ){
			ClassObject o = script_info.objects[unit.armor[i].value[0]];
			if( o.type == 3 || o.type == 4 ){
				weapon_current.type = o.type - 3;
				weapon_current.info = o;
				break;
			};
		};

		foreach( ClassClan c in script_info.clan ){
			foreach( int h in c.horses ){
				// Reference match: the unit is mounted when it is the same object as a horse entry
				// of any clan.
				if( c.units[h] == unit ){
					horse = true;
				};
			};
		};
		if( horse ){
			script_horse = new GameObject("Horse").transform;
			script_horse.gameObject.AddComponent<Rigidbody>();
			script_horse.position = transform.position;
			script_horse.rotation = transform.rotation;
		};
	}

	void LateUpdate(){
		if( death ){
			return;
		};
		if( horse ){
			// Horse speed eases toward the requested speed by speed_run per second, for example
			// from 0 to 12.5 in 2.5 s. The rider then snaps to the horse.
			speed_horse = Mathf.MoveTowards(speed_horse, move.magnitude, speed_run * Time.deltaTime);
			script_horse.rigidbody.velocity = script_horse.forward * speed_horse;
			script_horse.position += script_horse.rigidbody.velocity * Time.deltaTime;
			transform.position = script_horse.position;
			transform.rotation = script_horse.rotation;
			move = script_horse.rigidbody.velocity;
		}else{
			transform.position += move * Time.deltaTime;
		};
		// Cleared every frame, so a unit stops unless Run is called again.
		rigidbody.velocity = move;
		move = Vector3.zero;
	}

	public void Run( Vector3 _direction, float _angle, bool _run ){
		RotateTo(_angle);
		float sp = speed;
		if( _run ){
			sp = speed_run;
		};
		// The direction is capped at length 1 and turned by _angle. When mounted, only its length
		// counts and it is multiplied by 2.5, so a running rider asks for 12.5 at default speeds.
		move = Quaternion.Euler(0, _angle, 0) * Vector3.ClampMagnitude(_direction, 1) * sp;
		if( horse ){
			move = script_horse.forward * Mathf.Clamp01(_direction.magnitude) * sp * 2.5f;
		};
	}

	public void RotateTo( float _angle ){
		if( horse ){
			// Mounted units turn at a quarter of the rate, which is 90 degrees per second by
			// default.
			script_horse.eulerAngles = new Vector3(0, Mathf.MoveTowardsAngle(script_horse.eulerAngles.y, _angle, speed_rotate / 4 * Time.deltaTime), 0);
			return;
		};
		transform.eulerAngles = new Vector3(0, Mathf.MoveTowardsAngle(transform.eulerAngles.y, _angle, speed_rotate * Time.deltaTime), 0);
	}

	public void RotateVer( float _angle, float _angle_y ){
		aim = new Vector3(_angle, _angle_y, 0);
	}

	public bool CanKick(){
		return !death && Time.time >= kick_time;
	}

	public void Kick(){
		if( !CanKick() ){
			return;
		};
		// Melee has a 1 s cooldown and hits after 0.5 s. Ranged has a 1.5 s cooldown and shoots
		// after 1 s.
		if( weapon_current.type == 0 ){
			kick_time = Time.time + 1f;
			script_game.Attack(transform.position);
			Invoke("Blow", 0.5f);
		}else{
			kick_time = Time.time + 1.5f;
			Invoke("Shot", 1f);
		};
	}

	void Blow(){
		Vector3 dir = transform.forward;
		// Turns toward the enemy only when it is alive and within 90 degrees of facing, flattened
		// to horizontal.
		if( enemy && !enemy.death && Vector3.Angle(dir, enemy.transform.position - transform.position) < 90 ){
			dir = enemy.transform.position - transform.position;
			dir.y = 0;
		};
		RaycastHit hit;
		// Reach is the weapon's info[1] plus 1.5, and damage is unit power plus info[0].
		if( Physics.Raycast(transform.position + new Vector3(0, 1.5f, 0), dir, out hit, weapon_current.info.info[1] + 1.5f, script_game.layer_mask_kick) ){
			sc_man_new man = hit.transform.root.GetComponent<sc_man_new>();
			if( man && man.team != team ){
				man.Damage(unit.power + (int)weapon_current.info.info[0], transform.position, this);
			}else if( hit.transform.GetComponent<sc_gate>() ){
				hit.transform.GetComponent<sc_gate>().Damage(unit.power + (int)weapon_current.info.info[0], dir.normalized);
			};
		};
	}

	void Shot(){
		// The arrow starts 1.5 up and 0.6 ahead along the RotateVer aim, pointed at
		// target_position.
		Vector3 pos = transform.position + new Vector3(0, 1.5f, 0) + Quaternion.Euler(aim.x, transform.eulerAngles.y + aim.y, 0) * Vector3.forward * 0.6f;
		script_game.AttackArcher(this, pos, Quaternion.LookRotation(target_position - pos).eulerAngles, unit.power + (int)weapon_current.info.info[0], unit.accuracy, arrow);
		AudioSource.PlayClipAtPoint(script_game.sound_shot_bow[Random.Range(0, script_game.sound_shot_bow.Length)], pos, 1);
	}

	public void Damage( int _power, Vector3 _from, sc_man_new _man = null ){
		if( death ){
			return;
		};
		// A raised shield blocks any hit that comes from within 90 degrees of facing.
		if( shield >= 0 && Vector3.Angle(transform.forward, _from - transform.position) < 90 ){
			script_game.HitShield(transform.position);
			return;
		};
		// Armor can cut damage to zero but never heals, so power 25 against armor 10 costs 15.
		health -= Mathf.Max(0, _power - script_game.CalculateArmor(unit, false));
		if( health > 0 ){
			return;
		};
		health = 0;
		death = true;
		CancelInvoke();
		collider.enabled = false;
		rigidbody.velocity = Vector3.zero;
		if( horse ){
			script_horse.rigidbody.velocity = Vector3.zero;
		};
		script_game.Death(transform.position);
		script_game.units.Remove(transform);
		if( team >= 0 ){
			script_game.team_units[team]._transform.Remove(transform);
		};
		script_game.death_units.Add(transform);
		sc_bot_new bot = GetComponent<sc_bot_new>();
		if( bot ){
			bot.enabled = false;
			bot.CancelInvoke();
		};
		if( player ){
			script_game.PlayerDeath();
		};
		// A player kill gives level × 10 experience and adds the weapon's object index to the
		// inventory.
		if( _man && _man.player ){
			script_game.AddExperience(level * 10);
			script_game.AddToInventoryDeath(System.Array.IndexOf(script_info.objects, weapon_current.info));
		};
	}

	void OnDestroy(){
		// Repeating Remove after death does no harm. The separate horse object is destroyed here.
		if( team >= 0 ){
			script_game.team_units[team]._transform.Remove(transform);
		};
		if( script_horse ){
			Destroy(script_horse.gameObject);
		};
	}

	public void Shield( int _shield ){
		shield = _shield;
	}

	public void Enemy( sc_man_new _enemy ){
		enemy = _enemy;
	}
}
