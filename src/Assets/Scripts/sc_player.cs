/*
 * Controls the bound character each frame: restart button, slow healing from a saved medicament
 * pool, keyboard movement, mouse attack aiming and shield. Until SetPlayer binds a character, or
 * after ResetPlayer clears it, Update only polls the restart button. Stamina and the medicament
 * pool persist in PlayerPrefs.
 */
using UnityEngine;

public class sc_player : MonoBehaviour {
	public Transform player;
	public int stamina;
	[SerializeField]
	private sc_info script_info;
	[SerializeField]
	private gui_button but_restart;
	private sc_game script_game;
	private sc_man_new man;
	private float medicament_timer;

	void Awake(){
		script_game = GetComponent<sc_game>();
		stamina = PlayerPrefs.GetInt("stamina");
	}

	void Update(){
		if( but_restart.enabled && but_restart.pressed ){
			but_restart.enabled = false;
			script_game.Restart();
		};
		if( !man ){
			return;
		};
		medicament_timer += Time.deltaTime;
		// Every 0.2 s one point moves from the pool to health while the man is alive and hurt, so
		// 10 stored points heal over 2 s.
		if( medicament_timer >= 0.2f ){
			medicament_timer = 0;
			if( PlayerPrefs.GetInt("medicament") > 0 && man.health < man.health_max && !man.death ){
				man.health++;
				PlayerPrefs.SetInt("medicament", PlayerPrefs.GetInt("medicament") - 1);
			};
		};
		if( man.death || !player.gameObject.activeSelf ){
			return;
		};
		Vector3 dir = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		if( dir != Vector3.zero ){
			man.Run(dir, script_game._camera.eulerAngles.y, true);
		};
		if( Input.GetMouseButtonDown(0) && man.CanKick() && script_game.PlayerAttack() ){
			// Aim starts 1.5 units above the man; a ray hit within 100 units replaces the far
			// default point, and CalcArrow's result has the offset taken off again.
			Vector3 eye = man.transform.position + new Vector3(0, 1.5f, 0);
			Vector3 look = eye + script_game._camera.forward * 100;
			RaycastHit hit;
			if( Physics.Raycast(eye, script_game._camera.forward, out hit, 100) ){
				look = hit.point;
			};
			man.target_position = script_game.CalcArrow(eye, look) - new Vector3(0, 1.5f, 0);
			man.Kick();
		};
		if( Input.GetMouseButton(1) ){
			man.Shield(0);
		}else{
			man.Shield(-1);
		};
	}

	public void SetPlayer( Transform _player ){
		player = _player;
		man = player.GetComponent<sc_man_new>();
		script_game.input.gameObject.SetActive(true);
		script_game.lab_gameover.enabled = false;
		but_restart.enabled = false;
	}

	public void AddStamina( int _stamina ){
		// Clamped at zero before saving: 3 plus -5 stores 0.
		stamina = Mathf.Max(0, stamina + _stamina);
		PlayerPrefs.SetInt("stamina", stamina);
	}

	public void AddExperience( int _num ){
		script_info.AddExperience(_num);
	}

	public void PlayerDeath(){
		script_game.lab_gameover.enabled = true;
		but_restart.enabled = true;
	}

	public void ResetPlayer(){
		player = null;
		man = null;
	}

	public void AddMedicament( int _percent, bool _at_once ){
		// Integer share of max health, e.g. 25 percent of 120 gives 30; instant use caps at max,
		// otherwise it goes to the pool Update drains.
		int h = man.health_max * _percent / 100;
		if( _at_once ){
			man.health = Mathf.Min(man.health_max, man.health + h);
		}else{
			PlayerPrefs.SetInt("medicament", PlayerPrefs.GetInt("medicament") + h);
		};
	}
}
