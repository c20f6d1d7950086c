/*
 * Holds the player's economy, experience and inventory together with the world's clans and map
 * units, and moves all of them to and from PlayerPrefs. Awake loads player stats and clan respect.
 * CreateGlobalUnits then builds every map unit in a fixed order: names, lord commanders, clan
 * membership, armies and scene objects, and finally one clan AI per listed clan. The PlayerPrefs
 * flag "save" equal to 1 chooses saved state over freshly generated armies. Keys carry the
 * global_unit index as a suffix, so list order must stay stable between saving and loading.
 */
using UnityEngine;
using System.Collections.Generic;

public class sc_info : MonoBehaviour
{
	/// <summary>
	/// Debt, held at zero or below: AddMoney moves any shortfall here and PayDept subtracts it from
	/// money.
	/// </summary>
	public int dept;
	/// <summary>
	/// Number of "inventory" PlayerPrefs slots that Load reads and SavePlayer writes; any items
	/// past this count are not saved.
	/// </summary>
	public int max_inventory=100;
	public int money = 500;
	public int fame, respect, throne;
	[HideInInspector]
	public int experience;
	[HideInInspector]
	public int experience_max=100;
	[HideInInspector]
	public bool add_level;
	
	public Transform language;
	
	[HideInInspector]
	public List<int> inventory = new List<int>();
	
	/// <summary>
	/// Indices into clan; CreateClanAI makes one AI for each entry.
	/// </summary>
	public int [] clans;
	public int [] all_clans;
	/// <summary>
	/// Entry 0 is the player's clan, and its units[0] is the player.
	/// </summary>
	public List<ClassClan> clan = new List<ClassClan>();
	
	public Transform [] head;
	public Transform [] hand;
	
	public Transform [] hair;
	public Transform [] icon;
	public Color [] color_hair;
	
	public Transform global_unit_ob;
	/// <summary>
	/// Entry 0 is the player's map unit. Index a matches the PlayerPrefs key suffix a and
	/// global_unit_transform[a].
	/// </summary>
	public List<ClassGlobalMapUnit> global_unit = new List<ClassGlobalMapUnit>();
	
	/// <summary>
	/// Filled by CreateUnits in the same order as global_unit; Save reads positions from it by
	/// index.
	/// </summary>
	public List<Transform> global_unit_transform = new List<Transform>();
	
	public Transform clan_ai_ob;
	public List<sc_clan_ai> clan_ai = new List<sc_clan_ai>();
	
	public ClassObject [] objects;
	public ClassInt [] weapon_anim;
	public int[] weapon_horse_anim;
	
	public int player_home;
		
	/// <summary>
	/// Assigned only when a GlobalGame object exists. CreateUnits, CreateClanAI and Save use it.
	/// </summary>
	private sc_global_game script_global_game;
	
	void Awake ()
	{
		if (GameObject.Find ("GlobalGame"))
		{
			script_global_game = GameObject.Find ("GlobalGame").GetComponent<sc_global_game> ();
		}
		if (!GameObject.Find ("Language"))
		{
			// Created only when none exists, so later scenes reuse the first Language object.
			Transform temp = Instantiate (language) as Transform;
			temp.name = "Language";
		}
		Load ();
		LoadSave ();
	}
	
	/// <summary>
	/// The order matters. LoadLords sets commanders that CreateUnits adds to armies, and LoadUnits
	/// fills the clan building lists that CreateUnits uses to place units.
	/// </summary>
	public void CreateGlobalUnits ()
	{
		LoadPlayer ();
		LoadLords ();
		LoadUnits ();
		CreateUnits ();
		CreateClanAI ();
	}
	
	void LoadPlayer ()
	{
		ClassClan player_clan = clan[0];
		if (PlayerPrefs.HasKey ("player_name"))
		{
			player_clan.units[0].name = PlayerPrefs.GetString ("player_name");
			global_unit[0].name = PlayerPrefs.GetString ("player_name");
		}
		else
		{
			player_clan.units[0].name = "Player";			
			global_unit[0].name = "Player";
		}
		if (PlayerPrefs.HasKey ("clan_name"))
		{
			player_clan.name = PlayerPrefs.GetString ("clan_name");
		}
		else
		{
			player_clan.name = "PlayerClan";
		}
		// The player's friend field takes the configured home value.
		global_unit[0].friend = player_home;
	}
	
	/// <summary>
	/// Skips index 0, the player. For each lord (type 0) it picks a commander unit type. With clan
	/// types it takes the last unit of the lord's type. Without them it takes the last or
	/// second-to-last infantry entry, or for mounted lords the unit index units.Length-1 or -2.
	/// Random.Range(0, 2) gives 0 or 1.
	/// </summary>
	void LoadLords ()
	{
		for (int a=1;a<global_unit.Count;a++)
		{
			ClassGlobalMapUnit u = global_unit[a];
			if (u.type == 0)
			{
				if (u.horses == 0)
				{
					// Gives 0 or 1, so a lord can stay on foot.
					u.horses = Random.Range (0, 2);
				}
				int type;
				if (clan[u.clan].type.Length > 0)
				{
					type = clan[u.clan].type[u.type_clan].unit[clan[u.clan].type[u.type_clan].unit.Length-1];
				}
				else
				{
					if (u.horses == 0)
					{
						type = clan[u.clan].infantryman[clan[u.clan].infantryman.Length-1 - Random.Range (0, 2)];
					}
					else
					{
						type = clan[u.clan].units.Length-1 - Random.Range (0, 2);
					}
				}
				u.commander.clan = u.clan;
				u.commander.type = type;
				u.commander.lord = true;
			}
		}
	}
	
	/// <summary>
	/// Records the starting clan, halves the army limits and registers index a with its clan.
	/// Example: max 30 and min 10 become 15 and 5. Calling this twice would halve them again.
	/// </summary>
	void LoadUnits ()
	{
		for (int a=0;a<global_unit.Count;a++)
		{
			global_unit[a].old_clan = global_unit[a].clan;
			
			global_unit[a].max_units /= 2;
			global_unit[a].min_units /= 2;
			
			if (PlayerPrefs.GetInt ("save") == 1)
			{
				// The saved owner is applied before registration, so the clan lists match the
				// saved map.
				global_unit[a].clan = PlayerPrefs.GetInt ("gu_clan"+a);
			}
			if (global_unit[a].type == 0)
			{
				clan[global_unit[a].clan].global_unit.Add (a);
			}
			else if (global_unit[a].type == 1)
			{
				clan[global_unit[a].clan].building.Add (a);
			}
		}
	}
	
	/// <summary>
	/// For each map unit, rebuilds its army from the save or generates one, then creates its scene
	/// object, components and starting position.
	/// </summary>
	void CreateUnits ()
	{
		for (int a=0;a<global_unit.Count;a++)
		{
			ClassGlobalMapUnit u = global_unit[a];
			if (PlayerPrefs.GetInt ("save") == 1)
			{
				u.unit.Clear ();
				u.clan = PlayerPrefs.GetInt ("gu_clan"+a);
				u.king = PlayerPrefs.GetInt ("gu_king"+a);
				u.recruit = PlayerPrefs.GetInt ("gu_recruit"+a);
				u.lord_death = PlayerPrefs.GetInt ("gu_lord_death"+a);
				
				// gu_count limits the read; stale keys from a larger old army are ignored.
				for (int b=0;b<PlayerPrefs.GetInt ("gu_count"+a);b++)
				{
					ClassGlobalTypeUnit unit = new ClassGlobalTypeUnit ();
					unit.clan = PlayerPrefs.GetInt ("gu_unit_clan"+a+"_"+b);
					unit.type = PlayerPrefs.GetInt ("gu_unit_type"+a+"_"+b);
					unit.count = PlayerPrefs.GetInt ("gu_unit_count"+a+"_"+b);
					unit.experience = PlayerPrefs.GetInt ("gu_unit_experience"+a+"_"+b);
					// The experience cap is the unit level times 100, e.g. level 3 gives 300.
					unit.experience_max = clan[unit.clan].units[unit.type].level * 100;
					
					u.unit.Add (unit);
				}
				if (u.type == 0)
				{
					// The commander follows the first saved stack, except for the player or a lord
					// marked dead.
					if (a>0 && u.lord_death == 0 && u.unit.Count > 0)
					{
						u.commander.clan = u.unit[0].clan;
						u.commander.type = u.unit[0].type;
					}
				}
				else if (u.type == 1)
				{
					// Building fields are read only when their keys exist; otherwise the inspector
					// defaults stay.
					if (PlayerPrefs.HasKey ("gu_gate"+a))
					{
						u.gate = PlayerPrefs.GetInt ("gu_gate"+a);
					}
					for (int b=0;b<4;b++)
					{
						if (PlayerPrefs.HasKey ("gu_tower"+a + "_"+b))
						{
							u.tower [b] = PlayerPrefs.GetInt ("gu_tower"+a + "_"+b);
						}
					}
				}
			}
			else
			{
				// The player and units with attack off keep their inspector armies.
				if (a>0 && u.attack)
				{
					u.unit.Clear ();
					
					if (u.type == 0)
					{
						u.unit.Add (u.commander);
					}
					if (clan[u.clan].type.Length > 0)
					{
						ClassClanType type = clan[u.clan].type[u.type_clan];
						
						int types = type.unit.Length;
						// Example: max_units 30 is halved to 15; with 3 types, count is 5, and
						// Random.Range(2, 5) gives 2 to 4 soldiers per stack.
						int count = u.max_units / types;
						
						for (int i=0;i<types;i++)
						{
							ClassGlobalTypeUnit unit = new ClassGlobalTypeUnit ();
							
							unit.clan = u.clan;
							unit.type = type.unit[i];
							unit.count = Random.Range (count/2, count);
							u.unit.Add (unit);
						}
					}
					else
					{
						int types = 0;
						if (u.type == 0)
						{
							if (u.horses == 0)
							{
								types = clan[u.clan].infantryman.Length;
							}
							else if (u.horses == 1)
							{
								types = clan[u.clan].units.Length;
							}
							else if (u.horses == 2)
							{
								types = clan[u.clan].horses.Length;
							}
						}
						else if (u.type == 1)
						{
							types = clan[u.clan].archers.Length;
						}
						int count = u.max_units / types;
						for (int i=0;i<types;i++)
						{
							ClassGlobalTypeUnit unit = new ClassGlobalTypeUnit ();
							
							unit.clan = u.clan;
							if (u.type == 0)
							{
								if (u.horses == 0)
								{
									unit.type = clan[u.clan].infantryman[i];
								}
								else if (u.horses == 1)
								{
									// Mounted lords use the loop index directly as the clan unit
									// type.
									unit.type = i;
								}
								else if (u.horses == 2)
								{
									unit.type = clan[u.clan].horses[i];
								}
							}
							else if (u.type == 1)
							{
								unit.type = clan[u.clan].archers[i];
							}
							unit.count = Random.Range (count/2, count);
							u.unit.Add (unit);
						}
					}
				}
				// Recomputes the cap for every stack, including inspector-defined ones.
				for (int i=0;i<u.unit.Count;i++)
				{
					ClassGlobalTypeUnit unit = u.unit[i];
					unit.experience_max = clan[unit.clan].units[unit.type].level * 100;
				}
			}
			Transform temp = Instantiate (global_unit_ob) as Transform;
			global_unit_transform.Add (temp);
			
			sc_global_unit unit_temp = temp.GetComponent<sc_global_unit> ();
			
			Vector3 pos = Vector3.zero;
			if (u.type == 0)
			{
				temp.gameObject.AddComponent (typeof(sc_global_move));
				
				temp.GetComponent<sc_global_move> ().CreateIcon (icon [u.icon]);
				
				// The agent neither moves nor rotates the transform by itself.
				NavMeshAgent nav = temp.gameObject.AddComponent (typeof(NavMeshAgent)) as NavMeshAgent;
				nav.updatePosition = false;
				nav.updateRotation = false;
				
				// Placement: first the home building's point, then a random building of the unit's
				// clan, then one of the friend clan's, otherwise the origin. A random offset of
				// ±10 on x and z follows.
				if (PlayerPrefs.GetInt ("save") == 0)
				{
					if (u.home >= 0)
					{
						pos = script_global_game.building_points [global_unit [u.home].point].position;
					}
					else
					{
						if (clan [u.clan].building.Count > 0)
						{
							pos = script_global_game.building_points [global_unit [clan [u.clan].building [Random.Range (0, clan[u.clan].building.Count)]].point].position;
						}
						else
						{
							if (clan [u.friend].building.Count > 0)
							{
								pos = script_global_game.building_points [global_unit [clan [u.friend].building [Random.Range (0, clan[u.friend].building.Count)]].point].position;
							}
						}
					}
					temp.position = pos + new Vector3 (Random.Range (-10f, 10f), 0, Random.Range (-10f, 10f));
				}
				else
				{
					temp.position = new Vector3 (PlayerPrefs.GetFloat ("gu_pos_x" + a), PlayerPrefs.GetFloat ("gu_pos_y" + a), PlayerPrefs.GetFloat ("gu_pos_z" + a));
				}
				
				// An empty army gets its commander, so unit[0] below exists.
				if (u.unit.Count <= 0)
					u.unit.Add (u.commander);
				
				if (u.lord_death == 0)
					u.unit [0].lord = true;
					
				// Units other than the player and clan 15 get 2 to 4 items of id 91 or 92 with a
				// one-in-three chance.
				if (a > 0 && u.clan != 15)
				{
					int i = Random.Range (0, 3);
					if (i == 0)
					{
						int num = Random.Range (2, 5);
						for (int j = 0; j < num; j++)
						{
							unit_temp.inventory.Add (91 + Random.Range (0, 2));
						}
					}
				}
			}
			else if (u.type == 1)
			{
				temp.gameObject.AddComponent (typeof(sc_global_build));
				
				script_global_game.buildings.Add (unit_temp);
				
				temp.position = script_global_game.building_points [u.point].position;
				temp.eulerAngles = script_global_game.building_points [u.point].eulerAngles;
				// The point's radius is cast to int, so a radius of 7.9 gives a scale of 7.
				u.scale = (int)script_global_game.building_points [u.point].GetComponent<sc_point_radius> ().radius;
				
				unit_temp.power_index = 3;
			}
			
			// Index 0 becomes the player; other mobile units get bot control, and buildings get
			// neither.
			if (a == 0)
			{
				unit_temp.player = true;
				script_global_game.SetPlayer (temp);
			}	
			else if (u.type == 0)
			{
				temp.gameObject.AddComponent (typeof(sc_global_bot));	
			}
			
			unit_temp.global_unit = u;
			// index lets SaveUnit and SaveUnits write the keys that CreateUnits reads back.
			unit_temp.global_unit.index = a;
		}
	}
	
	//------------------------------- Load --------------------------------------
	void Load ()
	{
		ClassGlobalUnit player = clan[0].units[0];
		
		if (PlayerPrefs.GetInt ("save") == 1)
		{
			if (PlayerPrefs.HasKey ("experience"))
			{
				experience = PlayerPrefs.GetInt ("experience");
			}
			if (PlayerPrefs.HasKey ("experience_max"))
			{
				experience_max = PlayerPrefs.GetInt ("experience_max");
			}
			if (PlayerPrefs.HasKey ("fame"))
			{
				fame = PlayerPrefs.GetInt ("fame");
			}
			if (PlayerPrefs.HasKey ("respect"))
			{
				respect = PlayerPrefs.GetInt ("respect");
			}
			if (PlayerPrefs.HasKey ("throne"))
			{
				throne = PlayerPrefs.GetInt ("throne");
			}
			// A save without money or dept keys is given 5000 and 0, and these are also written
			// back.
			if (!PlayerPrefs.HasKey ("money"))
			{
				PlayerPrefs.SetInt ("money", 5000);
			}
			money = PlayerPrefs.GetInt ("money");
			
			if (!PlayerPrefs.HasKey ("dept"))
			{
				PlayerPrefs.SetInt ("dept", 0);
			}
			dept = PlayerPrefs.GetInt ("dept");

			if (PlayerPrefs.HasKey ("health_max"))
			{
				// The stored maximum health becomes the current health.
				player.health = PlayerPrefs.GetInt ("health_max");
			}
			if (PlayerPrefs.HasKey ("level"))
			{
				player.level = PlayerPrefs.GetInt ("level");
			}
			if (PlayerPrefs.HasKey ("power"))
			{
				player.power = PlayerPrefs.GetInt ("power");
			}
			if (PlayerPrefs.HasKey ("accuracy"))
			{
				player.accuracy = PlayerPrefs.GetInt ("accuracy");
			}
			
			// Reads exactly seven armor slots into value[0].
			for (int a=0;a<7;a++)
			{
				player.armor [a].value [0] = PlayerPrefs.GetInt ("armor"+a);
			}
		}
		else
		{
			// A new game starts with 5000 money and a score of 9. All slots are zeroed, so the
			// loop below adds nothing.
			money = 5000;
			PlayerPrefs.SetInt ("score", 9);
			for (int a=0;a<max_inventory;a++)
			{
				PlayerPrefs.SetInt ("inventory"+a, 0);
			}
		}
		
		for (int a=0;a<max_inventory;a++)
		{
			if (PlayerPrefs.GetInt ("inventory"+a) != 0)
			{
				inventory.Add (PlayerPrefs.GetInt ("inventory"+a));
			}
		}
	}
	
	/// <summary>
	/// Links each AI to its clan both ways: the AI gets the clan object, and the clan stores the
	/// AI's position in clan_ai.
	/// </summary>
	void CreateClanAI ()
	{
		for (int a=0;a<clans.Length;a++)
		{
			Transform temp = Instantiate (clan_ai_ob) as Transform;
			sc_clan_ai script = temp.GetComponent<sc_clan_ai> ();
			
			clan_ai.Add (script);
			
			script.clan = clan [clans [a]];
			script.script_game = script_global_game;
			script.script_info = this;
			
			clan [clans [a]].clan_ai = a;
		}
	}
	
	//------------------------------- Save --------------------------------------
	public void Save ()
	{
		SavePlayer ();
		
		PlayerPrefs.SetInt ("save", 1);
		PlayerPrefs.SetInt ("save_index", 1);
		
		PlayerPrefs.SetInt ("time_hour", script_global_game.time.hour);
		PlayerPrefs.SetInt ("time_day", script_global_game.time.day);
		PlayerPrefs.SetInt ("time_day1", script_global_game.time.day1);
		PlayerPrefs.SetInt ("time_mounth", script_global_game.time.mounth);
		PlayerPrefs.SetInt ("time_year", script_global_game.time.year);
		
		for (int a=0;a<global_unit.Count;a++)
		{
			ClassGlobalMapUnit u = global_unit[a];
			
			PlayerPrefs.SetFloat ("gu_pos_x"+a, global_unit_transform [a].position.x);
			PlayerPrefs.SetFloat ("gu_pos_y"+a, global_unit_transform [a].position.y);
			PlayerPrefs.SetFloat ("gu_pos_z"+a, global_unit_transform [a].position.z);
			
			PlayerPrefs.SetInt ("gu_clan"+a, u.clan);
			PlayerPrefs.SetInt ("gu_king"+a, u.king);			
			PlayerPrefs.SetInt ("gu_count"+a, u.unit.Count);
			
			PlayerPrefs.SetInt ("gu_recruit"+a, u.recruit);
			PlayerPrefs.SetInt ("gu_lord_death"+a, u.lord_death);
			
			for (int b=0;b<u.unit.Count;b++)
			{
				PlayerPrefs.SetInt ("gu_unit_clan"+a+"_"+b, u.unit[b].clan);
				PlayerPrefs.SetInt ("gu_unit_type"+a+"_"+b, u.unit[b].type);
				PlayerPrefs.SetInt ("gu_unit_count"+a+"_"+b, u.unit[b].count);
				PlayerPrefs.SetInt ("gu_unit_experience"+a+"_"+b, u.unit[b].experience);
			}
			
			// Only buildings store gate and tower values.
			if (u.type == 1)
			{
				PlayerPrefs.SetInt ("gu_gate"+a, u.gate);
				for (int b=0;b<u.tower.Length;b++)
				{
					PlayerPrefs.SetInt ("gu_tower"+a+"_"+ b, u.tower[b]);				
				}
			}
		}
		
		for (int a=0;a<clan.Count;a++)
		{
			for (int b=0;b<clan[a].respect.Length;b++)
			{
				PlayerPrefs.SetInt ("clan_respect"+a+"_" + b, clan[a].respect[b]);
			}
		}
		
		script_global_game.lab_save.enabled = false;
	}
	
	/// <summary>
	/// Inventory is padded with zeros up to max_inventory. Both "health" and "health_max" store the
	/// current health.
	/// </summary>
	public void SavePlayer ()
	{
		ClassGlobalUnit player = clan[0].units[0];
		
		PlayerPrefs.SetInt ("money", money);
		PlayerPrefs.SetInt ("health", player.health);
		PlayerPrefs.SetInt ("experience", experience);
		PlayerPrefs.SetInt ("experience_max", experience_max);
		PlayerPrefs.SetInt ("fame", fame);
		PlayerPrefs.SetInt ("respect", respect);
		PlayerPrefs.SetInt ("throne", throne);
		
		PlayerPrefs.SetInt ("level", player.level);
		PlayerPrefs.SetInt ("power", player.power);
		PlayerPrefs.SetInt ("accuracy", player.accuracy);
		
		PlayerPrefs.SetInt ("health_max", player.health);
		
		PlayerPrefs.SetInt ("inventory_max", inventory.Count);
		for (int a=0;a<max_inventory;a++)
		{
			if (a < inventory.Count)
			{
				PlayerPrefs.SetInt ("inventory"+a, inventory [a]);
			}
			else
			{
				PlayerPrefs.SetInt ("inventory"+a, 0);
			}
		}
		
		for (int a=0;a<player.armor.Length;a++)
		{
			PlayerPrefs.SetInt ("armor"+a, player.armor[a].value[0]);
		}
	}
	
	/// <summary>
	/// Writes only the army stacks of the given units, keyed by each unit's index, and not position
	/// or ownership.
	/// </summary>
	public void SaveUnits (List<ClassGlobalMapUnit> _units)
	{
		for (int a=0;a<_units.Count;a++)
		{
			ClassGlobalMapUnit u = _units[a];
			
			PlayerPrefs.SetInt ("gu_count"+u.index, u.unit.Count);
			for (int b=0;b<u.unit.Count;b++)
			{
				PlayerPrefs.SetInt ("gu_unit_clan"+u.index+"_"+b, u.unit[b].clan);
				PlayerPrefs.SetInt ("gu_unit_type"+u.index+"_"+b, u.unit[b].type);
				PlayerPrefs.SetInt ("gu_unit_count"+u.index+"_"+b, u.unit[b].count);
				PlayerPrefs.SetInt ("gu_unit_experience"+u.index+"_"+b, u.unit[b].experience);
			}
		}
	}
	
	/// <summary>
	/// Writes ownership, king, recruit, lord death and army stacks, but not position or building
	/// state.
	/// </summary>
	public void SaveUnit (ClassGlobalMapUnit _unit)
	{
		PlayerPrefs.SetInt ("gu_clan"+_unit.index, _unit.clan);
		PlayerPrefs.SetInt ("gu_king"+_unit.index, _unit.king);			
		PlayerPrefs.SetInt ("gu_count"+_unit.index, _unit.unit.Count);
		
		PlayerPrefs.SetInt ("gu_recruit"+_unit.index, _unit.recruit);
		PlayerPrefs.SetInt ("gu_lord_death"+_unit.index, _unit.lord_death);
		
		for (int b=0;b<_unit.unit.Count;b++)
		{
			PlayerPrefs.SetInt ("gu_unit_clan"+_unit.index+"_"+b, _unit.unit[b].clan);
			PlayerPrefs.SetInt ("gu_unit_type"+_unit.index+"_"+b, _unit.unit[b].type);
			PlayerPrefs.SetInt ("gu_unit_count"+_unit.index+"_"+b, _unit.unit[b].count);
			PlayerPrefs.SetInt ("gu_unit_experience"+_unit.index+"_"+b, _unit.unit[b].experience);
		}
	}
	
	/// <summary>
	/// Restores the clan-to-clan respect table, with each clan's respect for itself forced to 1.
	/// </summary>
	void LoadSave ()
	{
		if (PlayerPrefs.GetInt ("save") == 0)
		{
			return;
		}
		for (int a=0;a<clan.Count;a++)
		{
			for (int b=0;b<clan[a].respect.Length;b++)
			{
				if (a == b)
				{
					clan[a].respect[b] = 1;
				}
				else
				{
					clan[a].respect[b] = PlayerPrefs.GetInt ("clan_respect"+a+"_" + b);
				}
			}
		}
	}
	
	/// <summary>
	/// Removes the "lord_throne" key for each map-unit index that has one.
	/// </summary>
	public void ResetThroneSave ()
	{
		for (int a=0;a<global_unit.Count;a++)
		{
			if (PlayerPrefs.HasKey ("lord_throne"+a))
			{
				PlayerPrefs.DeleteKey ("lord_throne"+a);
			}
		}
	}
	
	/// <summary>
	/// Sums info[0] of the object each armor slot points to. When _weapon is false only slots 0 to
	/// 2 count; e.g. values 5, 10, 8, 20 give 23 without the weapon and 43 with it.
	/// </summary>
	public int CalculateArmor (ClassGlobalUnit _unit, bool _weapon)
	{
		float health=0;
		
		for (int d=0;d<_unit.armor.Length;d++)
		{
			if (_weapon || d < 3)
			{
				health += objects[_unit.armor[d].value[0]].info[0];
			}
		}
		return (int)health;
	}
	
	/// <summary>
	/// Example: with money 100, adding -300 gives -200, so dept falls by 200 and money becomes 0.
	/// Both values are stored at once.
	/// </summary>
	public void AddMoney (int _money)
	{
		money += _money;
		if (money < 0)
		{
			dept += money;
			money = 0;
		}
		PlayerPrefs.SetInt ("money", money);
		PlayerPrefs.SetInt ("dept", dept);
	}
	
	/// <summary>
	/// Example: money 150 and dept -200 give -50, so dept becomes -50 and money 0. With money 300,
	/// money becomes 100 and dept 0.
	/// </summary>
	public void PayDept ()
	{
		if (money > 0 && dept != 0)
		{
			money += dept;
			if (money < 0)
			{
				dept = money;
				money = 0;
			}
			else
			{
				dept = 0;
			}
			PlayerPrefs.SetInt ("money", money);
			PlayerPrefs.SetInt ("dept", dept);
		}
	}
	
	public void AddInventory (int _object)
	{
		inventory.Add (_object);
	}
	
	/// <summary>
	/// Stops at level 25 and gains at most one level per call. Example: max 100 and experience 90,
	/// plus 30, give 20 carried over, a new max of 120 and one AddLevel. On reaching 25, experience
	/// is pinned to the max.
	/// </summary>
	public void AddExperience (int _num)
	{
		ClassGlobalUnit player = clan[0].units[0];	
		if (player.level >= 25)
		{
			return;
		}
		experience += _num;
		if (experience >= experience_max)
		{
			experience = experience - experience_max;
			experience_max = (int)(experience_max * 1.2f);
			AddLevel ();
			if (player.level >= 25)
			{
				experience = experience_max;
			}
		}
	}
	
	/// <summary>
	/// Score gains 9 per level up to 23, 6 on reaching 24, and nothing after that. Health rises by
	/// 10 and power and accuracy by 1 while below their caps.
	/// </summary>
	public void AddLevel ()
	{
		ClassGlobalUnit player = clan[0].units[0];
		player.level ++;
		if (player.level < 24)
		{
			PlayerPrefs.SetInt ("score", PlayerPrefs.GetInt ("score") + 9);
		}
		else if (player.level == 24)
		{
			PlayerPrefs.SetInt ("score", PlayerPrefs.GetInt ("score") + 6);
		}
		if (player.health < 1000)
		{
			player.health += 10;
		}
		if (player.power < 100)
		{
			player.power ++;
		}
		if (player.accuracy < 100)
		{
			player.accuracy ++;
		}
		add_level = true;
	}
	
	public void AddFame (int _num)
	{
	}
}
