/*
 * Central scene controller. Start reads language and PlayerPrefs settings to enable grass, trees,
 * interior props (one second later), other objects, ambient audio and shadows. Update runs the
 * per-frame timers: help message expiry, the saved label, the day/night ambient crossfade, the
 * death-effect fade, the on-screen timer, and the restart teardown that ends in RestartClear.
 * CreateUnit spawns players and bots, caching prefabs loaded from Resources in
 * script_info.objects. Small helpers play random clips at world positions and fire arrows, and
 * OnGUI draws the timer, team health bars and help text while not paused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class sc_game : MonoBehaviour {
	public List<Transform> units = new List<Transform>();
	public List<Transform> siege = new List<Transform>();
	public List<Transform> death_units = new List<Transform>();
	public List<Transform> bandits = new List<Transform>();
	public List<Transform> animals = new List<Transform>();
	/// <summary>
	/// RestartClear clears entries 0 and 1, so this needs at least two elements.
	/// </summary>
	public ClassTransformList[] team_units;
	public ClassTransformList[] team_siege;
	public AudioClip[] sound_step_default;
	public AudioClip[] sound_step_metal;
	public AudioClip[] sound_step_wood;
	public AudioClip[] sound_step_water;
	public AudioClip[] sound_man_attack;
	public AudioClip[] sound_woman_attack;
	public AudioClip[] sound_man_death;
	public AudioClip[] sound_woman_death;
	public AudioClip[] sound_horse_death;
	public AudioClip[] sound_man_damage;
	public AudioClip[] sound_woman_damage;
	public AudioClip[] sound_hit_shield;
	public AudioClip[] sound_destroy_shield;
	/// <summary>
	/// Queue of on-screen messages; OnGUI draws all of them and Update drops the oldest every 3
	/// seconds.
	/// </summary>
	public List<string> help_text = new List<string>();
	public AudioClip[] sound_weapon_select;
	public AudioClip[] sound_release_bow;
	public AudioClip[] sound_shot_bow;
	public AudioClip[] sound_arrow_hit_target;
	public AudioClip[] sound_catapult_shoot;
	public AudioClip[] sound_stone_impact;
	public ClassAudioClip[] sound_shield_damage;
	public ClassAudioClip[] sound_damage;
	public Transform[] destroy_shields;
	public Transform[] arrow;
	public Transform[] grass;
	public Transform[] trees;
	public Transform[] interior;
	public Transform[] other_objects;
	/// <summary>
	/// OnGUI uses entry 0 as the health bar background and entry 1 as its tinted fill.
	/// </summary>
	public Texture2D[] textures;
	public Color[] color_hair;
	private AudioSource audio_source;
	/// <summary>
	/// Target ambient clip chosen by SetSoundTime; Update fades the playing clip out before
	/// switching to it.
	/// </summary>
	private AudioClip temp_sound;
	[SerializeField]
	private AudioClip sound_day;
	[SerializeField]
	private AudioClip sound_night;
	[SerializeField]
	private RuntimeAnimatorController controller;
	[SerializeField]
	private Light light;
	[SerializeField]
	private AudioSource sound;
	[HideInInspector]
	public sc_player script_player;
	[SerializeField]
	private sc_info script_info;
	[SerializeField]
	private sc_language language;
	[SerializeField]
	private sc_weather script_weather;
	[SerializeField]
	private windows script_windows;
	[SerializeField]
	private gui_label label_saved;
	private gui_label lab_death_effect;
	public bool pause;
	public bool navmesh;
	public int team_player;
	public Transform man;
	public Transform player;
	public Transform _camera;
	public Transform input;
	public Transform target_point;
	public Transform gate;
	public gui_button but_exit;
	public gui_label lab_gameover;
	public int health_distance = 10;
	public LayerMask layer_mask_kick;
	public sc_fight_info script_fight;
	public sc_fight scrip_fight;
	[SerializeField]
	private GUIStyle gui_style_0;
	public bool draw_health;
	public bool draw_timer;
	public bool add_money_kill;
	public bool restart;
	/// <summary>
	/// time.x is compared against 4 and 20 by SetSoundTime to pick the day or night clip.
	/// </summary>
	public Vector3 time;
	bool saved;
	bool death_effect;
	float help_timer;
	float saved_timer;
	float timer;
	/// <summary>
	/// Incremented and reset in the same frame, so the restart teardown runs one step every frame.
	/// </summary>
	int restart_timer;
	
	/// <summary>
	/// Invoke cannot pass arguments, so Attack stores the position here for InvokeAttack; a second
	/// Attack within 0.5 s overwrites it.
	/// </summary>
	private Vector3 invoke_pos_0;
	private int player_team;

	// Use this for initialization
	void Start () {

		// If no "Language" object exists, the serialized reference is kept; label_saved below
		// needs language to be set either way.
		if( GameObject.Find("Language") ){
			language = GameObject.Find("Language").GetComponent<sc_language>();
		};

		lab_death_effect =  transform.FindChild("death_effect").GetComponent<gui_label>();

		if( label_saved ){
			label_saved.text = language.other.language[language.language].text[17];
		};

		script_player = GetComponent<sc_player>();
		ActivateGrass();
		ActivateTrees();
		// Interior props are spawned one second after Start rather than immediately.
		Invoke("ActivateInterior", 1f);
		ActivateOtherObjects();
		AddAudioSource();
		LoadLight();
		
	}

	// Update is called once per frame
	void Update () {

		// Marks the next load as level 0 and goes through the "Loading" scene.
		if( but_exit && but_exit.pressed ){
			PlayerPrefs.SetInt("LoadLevel", 0);
			Application.LoadLevel("Loading");
		};

		if( help_text.Count > 0 ){
			help_timer += Time.deltaTime;
			if( help_timer > 3 ){
				help_text.RemoveAt(0);
				help_timer = 0;
			};
		};

		if( saved ){
			saved_timer += Time.deltaTime;
			if( saved_timer > 3 ){
				label_saved.enabled = false;
				saved = false;
				saved_timer = 0;
			}; 
		};

		// Crossfade at 0.5 per second: when the target differs, volume falls from 1 to 0 in about
		// 2 s, then the new clip starts and the else branch raises it back to 1 over about 2 s.
		if( audio_source ){
			if( temp_sound != audio_source.clip ){
				audio_source.volume -= 0.5f * Time.deltaTime;
				
				if( audio_source.volume <= 0 ){
					audio_source.volume =0;
					
					audio_source.clip = temp_sound;
					audio_source.Play();
				};
			}else{
				if( audio_source.volume < 1 ){
					audio_source.volume += 0.5f * Time.deltaTime;
					
					if( audio_source.volume >= 1 ){
						audio_source.volume = 1;
					};
				};
			};
		};

		// Uses scaled deltaTime, so at timeScale 0.5 the fade to full alpha takes about two real
		// seconds, and at timeScale 0 it stays still.
		if( death_effect && lab_death_effect.alpha < 1 && Time.timeScale != 1 ){
			lab_death_effect.alpha += 1 * Time.deltaTime;
		};

		if( draw_timer ){
			timer += Time.deltaTime;
		};
		
		if( restart ){
			restart_timer += 1;
			if( restart_timer >= 1 ){
				if( units.Count > 0 ){
					// Destroy is deferred to the end of the frame, so the horse lookup on the next
					// line still works. On the following frame the destroyed entry tests false and
					// is removed, so each unit takes two frames.
					if( units[0] ){
						Destroy(units[0].gameObject);
						if( units[0].GetComponent<sc_man_new>().script_horse ){
							Destroy(units[0].GetComponent<sc_man_new>().script_horse.gameObject);
						};
					}else{
						units.RemoveAt(0);
					};
				};

				if( death_units.Count > 0 ){
					if( death_units[0] ){
						Destroy(death_units[0].gameObject);
					}else{
						death_units.RemoveAt(0);
					};
				};

				// Once both lists are empty, RestartClear clears the restart flag and schedules
				// new units.
				if( units.Count <= 0 && death_units.Count <= 0 ){  
					RestartClear();
				};
		
				restart_timer = 0;
			};
		};

	}

	public Transform CreateUnit( ClassGlobalUnit _unit, int _clan, int _type, Vector3 _pos, Vector3 _rot, bool _player, int _team ){

		Transform u = null;

		if( _unit == null ){
			// A null definition falls back to the clan's unit of the given type.
			_unit = script_info.clan[_clan].units[_type];
		};

		// Picks a random body object index from armor slot 1. A value of 0 maps to object 100, so
		// {0, 7} yields 100 or 7.
		int i = _unit.armor[1].value[ Random.Range(0, _unit.armor[1].value.Length) ];
		if( i == 0 ){
			i = 100;
		};

		// Uses the cached prefab if present. Otherwise it loads the prefab by name from Resources,
		// instantiates it and stores it, so later spawns of the same body skip the load.
		if( script_info.objects[i].objects[0] ){
			u = Instantiate(script_info.objects[i].objects[0], _pos, Quaternion.Euler(_rot)) as Transform;
		}else{
			Transform load = Resources.Load(script_info.objects[i].objects_name[0], typeof(Transform)) as Transform;
			u = Instantiate(load) as Transform;
			script_info.objects[i].objects[0] = load;
			u.position = _pos;
			u.eulerAngles = _rot;
		};

		sc_man_new new_man;
		// Reuses an sc_man_new already on the prefab, or adds one.
		if( u.GetComponent<sc_man_new>() ){
			new_man = u.GetComponent<sc_man_new>();
		}else{
			new_man = u.gameObject.AddComponent<sc_man_new>();
		};
		new_man.script_game = this;
		new_man.script_info = script_info;
		new_man.body_random = i;
		
		if( _unit != null ){
			new_man.unit = _unit;
		}else{
			new_man.unit = script_info.clan[_clan].units[_type];
		};

		new_man.team = _team;
		new_man.health = new_man.unit.health;
	
		if( _player ){
			player = u;
			new_man.player = true;
			// The player unit always starts with at least 5 health.
			if( new_man.health < 5 ){
				new_man.health = 5;
			};

			script_player.SetPlayer(u);
			player_team = new_man.team;
			_camera.eulerAngles = _rot;
		}else{
			// Every non-player unit gets a bot controller.
			sc_bot_new bt = u.gameObject.AddComponent<sc_bot_new>();
			bt.script_game = this;
		};

		return u;

	}

	public void DeleteUnit( Transform _unit ){
		units.Remove(_unit);
		Destroy(_unit.gameObject);
	}

	/// <summary>
	/// Replaces the current player with a new unit at the same position and rotation and carries
	/// over its wanted state. The old player must still exist, because it is read before DeleteUnit
	/// removes it.
	/// </summary>
	public void CreatePlayer( ClassGlobalUnit _player ){

		Transform temp_player = player;
		Transform new_player = CreateUnit(_player, 0, 0, player.position, player.eulerAngles, true, team_player);

		sc_man cr_man = temp_player.GetComponent<sc_man>();
		sc_man pl_man = new_player.GetComponent<sc_man>();
		pl_man.wanted = cr_man.wanted;
		pl_man.wanted_timer = cr_man.wanted_timer;

		DeleteUnit(temp_player);

	}
	
	private void TargetAdd( Transform _man ){

	}
	
	public void DrawText( Vector2 _position, string _text, int _gui_style, float _font_size ){

		// px is 1% of width plus height; at 1920x1080, px is 30, so _font_size 2 gives font size
		// 60. A black copy offset px/10 up-left acts as a shadow under the white text.
		float px = (Screen.width+Screen.height) * 0.01f;
		GUIStyle st = null;
		if( _gui_style == 0 ){
			st = gui_style_0;
		};
		
		st.fontSize = (int)(_font_size * px);
		GUI.color = Color.black;
		GUI.Label( new Rect(_position.x - px/10, _position.y - px/10, 100, 100), _text, st );
		GUI.color = Color.white;
		GUI.Label( new Rect(_position.x, _position.y, 100, 100), _text, st );
		
	}

	public void Attack( Vector3 _position ){
		invoke_pos_0 = _position;
		Invoke("InvokeAttack", 0.5f);
	}

	public void InvokeAttack(){
		Debug.Log( "attack" );
		AudioSource.PlayClipAtPoint(sound_man_attack[Random.Range(0, sound_man_attack.Length)], invoke_pos_0, 0.8f);
	}

	/// <summary>
	/// Returns false without cost when stamina is 0 or below; otherwise spends one point and
	/// returns true.
	/// </summary>
	public bool PlayerAttack(){

		bool at = true;

		if( script_player.stamina <= 0 ){
			at = false;
		}else{
			script_player.AddStamina(-1);
		};

		return at;

	}

	public void Death( Vector3 _position ){
		AudioSource.PlayClipAtPoint(sound_man_death[Random.Range(0, sound_man_death.Length)], _position, 1);
	}

	public void HitShield( Vector3 _position ){
		AudioSource.PlayClipAtPoint(sound_hit_shield[Random.Range(0, sound_hit_shield.Length)], _position, 1);
	}

	public void WeaponSelect( Vector3 _position ){
		AudioSource.PlayClipAtPoint(sound_weapon_select[Random.Range(0, sound_weapon_select.Length)], _position, 1);
	}
	
	public void AttackArcher( sc_man_new _man, Vector3 _position, Vector3 _rotation, int _power, int _accuracy, int _arrow = 0 ){
		// Random spread in degrees: accuracy 0 gives ±2, 50 gives ±1 and 100 gives none.
		float fl = 2 - _accuracy*0.02f;
		sc_arrow sc = null;
		Transform tr = Instantiate(arrow[_arrow], _position, Quaternion.Euler(_rotation)) as Transform;
		sc = tr.GetComponent<sc_arrow>();
		sc.root = _man;
		sc.power = _power;
		tr.localEulerAngles += new Vector3(Random.Range(-fl, fl), Random.Range(-fl, fl), 0);
	}

	public void AttackTowerArrow( int _arrow, Vector3 _position, Vector3 _rotation, int _power, int _accuracy ){
		float fl = 2 - _accuracy*0.02f;
		sc_arrow sc = null;
		Transform tr = Instantiate(arrow[_arrow], _position, Quaternion.Euler(_rotation)) as Transform;
		sc = tr.GetComponent<sc_arrow>();
		sc.power = _power;
		tr.localEulerAngles += new Vector3(Random.Range(-fl, fl), Random.Range(-fl, fl), 0);
		// The bow sound plays at this controller's position, not at the arrow's.
		AudioSource.PlayClipAtPoint(sound_shot_bow[Random.Range(0, sound_shot_bow.Length)], transform.position, 1);
	}

	/// <summary>
	/// Returns an aim point raised above the target to allow for arrow drop, or its Euler angles
	/// from _position1 when _angle is set.
	/// </summary>
	public Vector3 CalcArrow( Vector3 _position1, Vector3 _position2, bool _angle = false ){
		Vector3 t = Vector3.zero;
		float dist = Vector3.Distance(_position1, _position2);
		float v = _position2.y - _position1.y;
		
		// The drop term grows with the square of distance: 30 units gives 900/870 ≈ 1.03. For a
		// target 20 higher it becomes 1.03 × (1 + 20/410) ≈ 1.09, so the aim point is about 2.59
		// above the target.
		float ty = (dist*dist)/870f;
		
		if( v > 15 ){
			ty *= 1 + (Mathf.Abs(v)/410);
		}else if( v < -5 ){
			ty = ty / (1 + (Mathf.Abs(v)/450));
		};
		
		t = _position2 + new Vector3(0, 1.5f + ty, 0 );
		if( _angle ){
			t = Quaternion.LookRotation(t - _position1).eulerAngles;
		};
		return t;
	}

	public void DestroyShield( Transform _shield ){
		AudioSource.PlayClipAtPoint(sound_destroy_shield[Random.Range(0, sound_destroy_shield.Length)], _shield.position, 1);
		// The shield mesh is detached before the shield is destroyed so it survives to be handed
		// to the Exploder object.
		Transform dm = _shield.FindChild("root").FindChild("root").FindChild("default");
		dm.parent = null;
		dm.tag = "Exploder";
		Destroy(_shield.gameObject);
		GameObject.Find("Exploder").GetComponent<Exploder.ExploderObject>().DestroyObject( dm.gameObject, Vector3.zero );
	}

	public void HitTarget( Transform _man, Transform _bullet, Transform _hit ){
		// Only hits by the player's arrows are scored and sounded.
		if( _man.GetComponent<sc_man>().player ){
			Transform hit = _hit.FindChild("point");
			float dist = Vector3.Distance(_man.position, _hit.position);
			if( hit ){
				float dist2 = Vector3.Distance(hit.position, _bullet.position);
				if( dist2 < 0.7f ){
					// 14.285714 is 1/0.07, so a hit at the point scores 10, one 0.35 away scores 5
					// and one 0.69 away scores 1.
					int help = 10 - (int)(dist2*14.285714f);
					// Experience grows with shot distance and shrinks with miss distance: dist 20
					// and dist2 0.2 give 20/1.6/2 = 6.
					AddExperience((int)(((dist / (1 + (dist2 * 3))) / 2)));
					AddHelp(help.ToString());	
				};
			};
			AudioSource.PlayClipAtPoint(sound_arrow_hit_target[Random.Range(0, sound_arrow_hit_target.Length)], _bullet.position, 1);
		};
	}

	/// <summary>
	/// Sums info[0] of each armor slot's first object; without _weapon only slots 0 to 2 count.
	/// </summary>
	public int CalculateArmor( ClassGlobalUnit _unit, bool _weapon ){
		float f = 0;
		for( int i = 0; i < _unit.armor.Length; i++ ){
			if( _weapon ){
				f += script_info.objects[_unit.armor[i].value[0]].info[0];
			}else{
				if( i < 3 ){
					f += script_info.objects[_unit.armor[i].value[0]].info[0];
				};
			};
		};
		return (int)f;
	}

	public void AddExperience( int _num ){
		script_player.AddExperience(_num);
	}

	public void AddToInventory( int[] _objects ){
		if( !script_windows ){
			return;
		};
		script_windows.AddToInventory(_objects);
	}
	
	public void AddToInventoryDeath( int _object ){
		// The integer Random.Range returns 0, 1 or 2, so a nonzero object is added with a
		// one-in-three chance.
		int d = Random.Range(0, 3);
		if( _object == 0 || d != 0 ){
			return;
		};
		int[] o = new int[1];
		o[0] = _object;
		AddToInventory(o);
	}

	public void PlayerDeath(){
		script_player.PlayerDeath();
		input.gameObject.SetActive(false);
	}

	public void RestartGame(){
		// timeScale persists across scene loads, so it is reset before loading.
		Time.timeScale = 1;
		PlayerPrefs.SetInt("LoadLevel", 0);
		PlayerPrefs.SetInt("player_point", 0);
		Application.LoadLevel("Loading");
	}
	
	public void AddHelp( string _text ){
		help_text.Add(_text);
	}

	/// <summary>
	/// When pausing, the time scale is set, weather sound is stopped unless _weather is set, and
	/// the camera and player stay active only if __camera is set. Unpausing restores all of these
	/// at timeScale 1. The camera script and input are toggled in both cases.
	/// </summary>
	public void Pause( bool _active, int _time_scale, bool _weather, bool __camera ){
		pause = _active;
		if( sound ){
			sound.enabled = !_active;
		};
		if( _active ){
			Time.timeScale = _time_scale;
			if( script_weather ){
				script_weather.StopSound(!_weather);
			};
			_camera.gameObject.SetActive(__camera);
			if( player ){
				player.gameObject.SetActive(__camera);
			};
			script_player.enabled = false;
		}else{
			if( script_weather ){
				script_weather.StopSound(false);
			};
			_camera.gameObject.SetActive(true);
			if( player ){
				player.gameObject.SetActive(true);
			};
			script_player.enabled = true;
			Time.timeScale = 1;
		};
		_camera.GetComponent<sc_camera2>().enabled = !_active;
		input.gameObject.SetActive(!_active);
	}
	
	public void ResetSave() {
		PlayerPrefs.SetInt("help", 0);
		PlayerPrefs.SetInt("help_index", 0);
        PlayerPrefs.SetInt("open_level", 0);
        PlayerPrefs.SetInt("time_x", 9);
        PlayerPrefs.SetInt("time_y", 0);
        PlayerPrefs.SetInt("time_z", 0);
        PlayerPrefs.SetInt("money", 1000);
        PlayerPrefs.SetInt("health", 50);
        PlayerPrefs.SetInt("experience", 0);
		PlayerPrefs.SetInt("experience_max", 100);
        PlayerPrefs.SetInt("satiety", 1000);
        PlayerPrefs.SetInt("stamina", 1000);
		PlayerPrefs.SetInt("health_add", 0);
		PlayerPrefs.SetInt("medicament", 0);
        PlayerPrefs.SetInt("level", 1);
        PlayerPrefs.SetInt("power", 5);
        PlayerPrefs.SetInt("accuracy", 5);
        PlayerPrefs.SetInt("health_max", 50);
        PlayerPrefs.SetInt("score", 9);

        // 18 inventory slots, 45 second-inventory slots and 6 armor slots are zeroed.
        for( int i = 0; i < 18; i++ ) {
			PlayerPrefs.SetInt("inventory" + i, 0);
		};

        for( int i = 0; i < 45; i++ ) {
			PlayerPrefs.SetInt("2inventory" + i, 0);
		};

        for( int i = 0; i < 6; i++ ) {
			PlayerPrefs.SetInt("armor" + i, 0);
		};

		// Slot 4 is set after the zeroing loop, so it is the only armor slot left nonzero.
		PlayerPrefs.SetInt("armor" + 4, 402);
		
    }

    public void Save() {
		// Values are read from the clan 0, type 0 unit definition and the experience in
		// script_info.
		ClassGlobalUnit unit = script_info.clan[0].units[0];

		PlayerPrefs.SetInt("health", unit.health);
		PlayerPrefs.SetInt("experience", script_info.experience);
		PlayerPrefs.SetInt("experience_max", script_info.experience_max);
		PlayerPrefs.SetInt("level", unit.level);
		PlayerPrefs.SetInt("power", unit.power);
		PlayerPrefs.SetInt("accuracy", unit.accuracy);
		PlayerPrefs.SetInt("health_max", unit.health);
		
	}

	void ActivateGrass(){
		// A missing key reads as 0 and leaves every grass object untouched; otherwise the first
		// num objects are enabled.
		int num = PlayerPrefs.GetInt("grass");
		if( num <= 0 ){
			return;
		};

		for( int i = 0; i < grass.Length; i++ ){
			if( i < num ){
				grass[i].gameObject.SetActive(true);
			};
		};
	}
	
	void ActivateTrees(){
		int num = PlayerPrefs.GetInt("grass");
		if( num <= 0 ){
			return;
		};
		
		for( int i = 0; i < trees.Length; i++ ){
			// Shares the "grass" setting: num 3 enables trees 0 to 2, and num 5 enables every
			// tree.
			if( i < num || num == 5 ){
				trees[i].gameObject.SetActive(true);
			};
		};
	}

	void ActivateInterior(){
		for( int i = 0; i < interior.Length; i++ ){
			if( PlayerPrefs.GetInt("interior") == 1 && interior[i] ){
				Instantiate(interior[i], Vector3.zero, Quaternion.identity);
			};
		};
	}
	
	void ActivateOtherObjects(){
		if( PlayerPrefs.GetInt("quality") == 0 ){
			for( int i = 0; i < other_objects.Length; i++ ){
				other_objects[i].gameObject.SetActive(false);
			};
		};
	}
	
	void AddAudioSource(){
		if( sound_day && sound_night ){
			audio_source = gameObject.AddComponent<AudioSource>();
			// The created source also becomes the one Pause mutes, when none was assigned.
			if( !sound ){
				sound = audio_source;
			};
			SetSoundTime();
		};
	}
	
	void SetSoundTime(){
		if( time.x > 4 && time.x < 20 ){
			temp_sound = sound_day;
		}else{
			temp_sound = sound_night;
		};
		// Re-schedules itself, so the ambient target is rechecked every 5 seconds.
		Invoke("SetSoundTime", 5f);
	}

	/// <summary>
	/// Sets the restart flag so Update tears units down step by step.
	/// </summary>
	public void Restart(){
		player = null;
		script_player.ResetPlayer();
		restart = true;	
		for( int i = 0; i < siege.Count; i++ ){
			if( siege[i] && siege[i].GetComponent<sc_siege>().dinamic ){
				siege[i].GetComponent<sc_siege>().Destroy();
				// Setting i to -1 restarts the scan at index 0 after each destroyed entry, so the
				// loop ends only after a full pass finds no live dynamic siege.
				i = -1;
			};
		};
	}

	public void RestartClear(){
		units.Clear();
		death_units.Clear();
		team_units[0]._transform.Clear();
		team_units[1]._transform.Clear();
		restart = false;
		// New units are added one second later through the fight script.
		scrip_fight.Invoke("AddUnits", 1f);
		UnloaderStart();
	}

	public void UnloaderStart() {
		System.GC.Collect();
		// The coroutine waits on one unload operation, and the next line starts another without
		// waiting.
		StartCoroutine(Unloader());
		Resources.UnloadUnusedAssets();
	}

	IEnumerator Unloader(){
 		AsyncOperation aop = Resources.UnloadUnusedAssets();
		while( !aop.isDone ) {
			yield return null;
		};
	}
	
	void OnGUI(){
		if( !pause ){
			if( draw_timer ){
				DrawText(new Vector2(Screen.width/2, Screen.height/3), timer.ToString("f1"), 0, 2);
			};
			//Health
			if( draw_health ){
				foreach( Transform t in units ){
					if( t != player ){
						float dist = Vector3.Distance(_camera.position, t.position);
						// Bars appear only for units within health_distance of the camera, and
						// only while the player script has a player.
						if( dist < health_distance && t.GetComponent<sc_man_new>() && script_player.player ){
							sc_man_new man = t.GetComponent<sc_man_new>();
							if( man.team >= 0 ){
								Vector3 pos = Camera.main.WorldToScreenPoint(t.position + new Vector3(0, 2f, 0));
								Vector3 dist_cam = Camera.main.transform.InverseTransformPoint(t.position + new Vector3(0, 2f, 0));
								// Integer division: 1920 + 1080 = 3000 gives px 100. A unit at 25
								// of 50 health then gets a fill 50 wide. A positive z means the
								// point is in front of the camera.
								float px = (Screen.width+Screen.height) / 30;
								if( dist_cam.z > 0 ){
									GUI.color = Color.white;
									GUI.DrawTexture( new Rect(pos.x - px/2, Screen.height - pos.y - px/5, px, px/5), textures[0] );
									if( man.team == 0 ){
										GUI.color = Color.green;
									}else if( man.team == 1 ){
										GUI.color = Color.red;
									}else if( man.team == 2 ){
										GUI.color = Color.blue;
									};
									GUI.DrawTexture( new Rect(pos.x - px/2, Screen.height - pos.y - px/5, px/man.health_max*man.health, px/5), textures[1] );
								};
							};
						};
					};
				};
			};
			//Help
			if( help_text.Count > 0 ){
				for( int i = 0; i < help_text.Count; i++ ){
					// Help lines start at 30% of the screen height and are spaced a tenth of the
					// height apart.
					DrawText( new Vector2(Screen.width*0.6f, (Screen.height*0.3f) + ((Screen.height/10)*i)), help_text[i], 0, 2 );
				};
			};
		};
	}

	void LoadLight() {
		if(PlayerPrefs.GetInt("shadow") == 1 && light) {
			light.shadows = LightShadows.Hard;
		};
	}

}
