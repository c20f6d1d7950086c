// The scenes as Unity would load them: objects, components, their serialized data and references.
using System.Collections.Generic;
using UnityEngine;
using static Host;

/// <summary>
/// Holds the components Map builds, so a caller can reach the info, game, windows, player, language
/// and camera objects without searching the scene.
/// </summary>
public class MapScene
{
	public sc_info info;
	public sc_global_game game;
	public global_windows windows;
	public sc_global_player player;
	public sc_language language;
	public Camera camera;
}

/// <summary>
/// Field fills every member except fight. Battle, and Range and Siege through it, then set fight.
/// Scenes built through Town (Armourer and Doctor) leave fight null.
/// </summary>
public class BattleScene
{
	public sc_info info;
	public sc_game game;
	public sc_fight fight;
	public sc_player player;
	public Camera camera;
	public windows windows;
	public AudioSource weather;
	public sc_language language;
}

public static class Scenes
{
	/// <summary>
	/// Puts all the strings into one ClassString and wraps it as the only entry of a ClassLanguage.
	/// For example, Text("OK", "Cancel", "Back") gives language[0].text = OK, Cancel, Back.
	/// </summary>
	public static ClassLanguage Text(params string[] text)
	{
		ClassString s = new ClassString();
		s.text.AddRange(text);
		ClassLanguage l = new ClassLanguage();
		l.language = new List<ClassString> { s };
		return l;
	}

	/// <summary>
	/// Fills every slot with the placeholder "text i", then overwrites chosen slots. The set
	/// arguments alternate an int index and a string. For example, Filler(20, 4, "Price") gives
	/// t[4] = "Price" and t[0] = "text 0". An odd count of set arguments, a non-int index or an
	/// index of count or more throws.
	/// </summary>
	static string[] Filler(int count, params object[] set)
	{
		string[] t = new string[count];
		for (int i = 0; i < count; i++)
		{
			t[i] = "text " + i;
		}
		for (int i = 0; i < set.Length; i += 2)
		{
			t[(int)set[i]] = (string)set[i + 1];
		}
		return t;
	}

	public static sc_language Language()
	{
		GameObject go = Prefab(Obj("Language"));
		// The arguments after go alternate a field name and its value. The last entry holds three
		// ClassLanguage values. The launchers built in Map and Launcher pass index 0, 1 and 2,
		// which line up with these three entries in order.
		return Add<sc_language>(go,
			"menu_button", Text("OK", "Cancel", "Back"),
			"other", Text(Filler(20, 4, "Price", 6, "Talk", 7, "Sell", 8, "Sale price", 9, "Empty", 17, "Saved")),
			"gwn_king", Text("Kingdom", "Declare war", "Make peace"),
			"gwn_other", Text(Filler(26, 0, "New game", 11, "Give", 12, "Take", 13, "Soldiers", 15, "Sell all", 16, "Quick sale", 18, "Start", 25, "Pay and")),
			"gwn_town", Text("Recruit", "Mercenaries", "Market", "Oath", "Attack", "Wait", "Control", "Hire"),
			"global_menu", Text("Map", "Kingdom", "My soldiers"),
			"game_menu", Text("Return", "Save", "Exit to menu", "Exit"),
			"gwn_war", Text("declares war on", "makes peace with"),
			"gwn_profit", Text("Income", "Soldiers' pay"),
			"object_info", Text("Armour", "Damage", "Range", "Damage", "Reach", "arrows", "bolts", "Food", "Heals", "at once", "over time"),
			"object_name", Text("Nothing", "Helmet", "Mail", "Boots", "Sword", "Bow", "Shield", "Silver cup", "Fur", "Body", "Horse"),
			"gwn_open_windows", new ClassLanguage[] { Text("Menu", "Map", "Diplomacy", "Lordship"), Text("Declare war", "Make peace"), Text("Sale") });
	}

	/// <summary>
	/// name_index is used for the item name, the icon name and the name_index field alike. The
	/// objects, objects_name and value arrays each get exactly one slot, and info always has two
	/// numbers.
	/// </summary>
	static ClassObject Item(int name_index, int type, int price, float info0, float info1)
	{
		ClassObject o = new ClassObject();
		o.name = "item " + name_index;
		o.name_index = name_index;
		o.type = type;
		o.price = price;
		o.image = new Texture2D { name = "icon " + name_index };
		o.objects = new Transform[1];
		o.objects_name = new string[1];
		o.info = new float[] { info0, info1 };
		o.value = new bool[1];
		return o;
	}

	/// <summary>
	/// Every one of the 403 slots first gets a zero placeholder, so any index in range is non-null.
	/// Only the listed indices get real prices and stats. The array index and name_index differ:
	/// o[10] carries name_index 4, which is "Sword" in the object_name list of Language.
	/// </summary>
	public static ClassObject[] Objects()
	{
		ClassObject[] o = new ClassObject[403];
		for (int i = 0; i < o.Length; i++)
		{
			o[i] = Item(0, 0, 0, 0, 0);
		}
		o[1] = Item(1, 0, 120, 5, 0);
		o[2] = Item(2, 1, 300, 10, 0);
		o[3] = Item(3, 2, 60, 3, 0);
		o[10] = Item(4, 3, 240, 20, 1.5f);
		o[11] = Item(5, 4, 180, 15, 40);
		o[12] = Item(6, 5, 90, 10, 0);
		o[91] = Item(7, 10, 90, 1, 0);
		o[92] = Item(8, 10, 150, 1, 0);
		o[100] = Item(9, 8, 0, 0, 0);
		// Each call makes its own Body prefab. Field later replaces this reference with its own
		// Body that has a collider and sc_man.
		o[100].objects[0] = Prefab(Obj("Body")).transform;
		return o;
	}

	static ClassInt Slot(params int[] value)
	{
		// The params array itself becomes value, so Slot(11) yields value = {11}.
		return new ClassInt { value = value };
	}

	public static ClassGlobalUnit UnitType(string name, int health, int level, int power, int accuracy, int weapon)
	{
		ClassGlobalUnit u = new ClassGlobalUnit();
		u.name = name;
		u.health = health;
		u.level = level;
		u.power = power;
		u.accuracy = accuracy;
		// Seven armour slots. Slots 0 to 2 hold ids 1, 100 and 2, and slot 3 holds the weapon id.
		// Each of these ids has a filled entry in Objects. Range later swaps slot 3 of one unit
		// type to 11.
		u.armor = new ClassInt[] { Slot(1), Slot(100), Slot(2), Slot(weapon), Slot(0), Slot(0), Slot(0) };
		return u;
	}

	/// <summary>
	/// The respect array is kept by reference, not copied, so the Array.Resize in Map swaps in a
	/// new array on the clan.
	/// </summary>
	public static ClassClan Clan(string name, Color color, int index, int[] respect)
	{
		ClassClan c = new ClassClan();
		c.name = name;
		c.color = color;
		c.index = index;
		// Only clan index 0 names its first unit type "Player"; the other clans call it
		// "Spearman".
		c.units = new ClassGlobalUnit[] {
			UnitType(index == 0 ? "Player" : "Spearman", 100, 1, 5, 5, 10),
			UnitType("Swordsman", 120, 2, 8, 5, 10),
			UnitType("Archer", 80, 2, 5, 30, 11),
			UnitType("Rider", 150, 3, 10, 10, 10),
			UnitType("Knight", 200, 5, 15, 10, 10) };
		// These arrays hold positions in units. 1 is Swordsman, 2 is Archer and 3 is Rider, and
		// infantryman covers Spearman/Player, Swordsman and Knight.
		c.swordsmans = new int[] { 1 };
		c.archers = new int[] { 2 };
		c.horses = new int[] { 3 };
		c.infantryman = new int[] { 0, 1, 4 };
		c.respect = respect;
		c.booty = new ClassInt[0];
		c.type = new ClassClanType[0];
		return c;
	}

	/// <summary>
	/// Builds fresh clan objects on each call. Each respect array has one entry per clan, with 1 at
	/// the clan's own index. Red and Blue hold -1 toward each other.
	/// </summary>
	public static List<ClassClan> Clans()
	{
		return new List<ClassClan> {
			Clan("PlayerClan", Color.white, 0, new int[] { 1, 0, 0 }),
			Clan("Red Kingdom", Color.red, 1, new int[] { 0, 1, -1 }),
			Clan("Blue Kingdom", Color.blue, 2, new int[] { 0, -1, 1 }) };
	}

	/// <summary>
	/// min_units is a third of max_units using integer division. So 30 gives 10, 20 gives 6, 40
	/// gives 13 and 0 gives 0.
	/// </summary>
	static ClassGlobalMapUnit MapUnit(string name, int type, int clan, int home, int point, int max_units)
	{
		ClassGlobalMapUnit u = new ClassGlobalMapUnit();
		u.name = name;
		u.type = type;
		u.clan = clan;
		u.home = home;
		u.point = point;
		u.max_units = max_units;
		u.min_units = max_units / 3;
		// The commander is not placed in the unit list here; MapUnits does that only for the
		// player.
		u.commander = new ClassGlobalTypeUnit { clan = clan, count = 1 };
		return u;
	}

	/// <summary>
	/// Towns use type 1, and the player and lords use type 0. Town point values 0 to 7 cover each
	/// of the eight building points Map creates. Redburg, Bluefort and Greenvale take 0 to 2, and
	/// the loop takes 3 to 7.
	/// </summary>
	static List<ClassGlobalMapUnit> MapUnits()
	{
		ClassGlobalMapUnit player = MapUnit("Player", 0, 0, -1, 0, 0);
		player.commander.lord = true;
		player.unit.Add(player.commander);
		player.unit.Add(new ClassGlobalTypeUnit { clan = 0, type = 1, count = 5 });
		ClassGlobalMapUnit redburg = MapUnit("Redburg", 1, 1, -1, 0, 30);
		redburg.recruit = 1;
		redburg.profit = 1000;
		ClassGlobalMapUnit bluefort = MapUnit("Bluefort", 1, 2, -1, 1, 30);
		bluefort.recruit = 1;
		// Clan 3 is the Gold Empire, which only Map's clan list contains.
		ClassGlobalMapUnit greenvale = MapUnit("Greenvale", 1, 3, -1, 2, 20);
		greenvale.owner = -1;
		greenvale.recruit = 1;
		greenvale.profit = 3000;
		// The home values 1 and 2 match the list positions of Redburg and Bluefort in units.
		ClassGlobalMapUnit roderic = MapUnit("Sir Roderic", 0, 1, 1, 0, 40);
		roderic.horses = 1;
		ClassGlobalMapUnit maren = MapUnit("Lady Maren", 0, 2, 2, 0, 40);
		maren.horses = 1;
		ClassGlobalMapUnit aldric = MapUnit("Sir Aldric", 0, 0, 1, 0, 60);
		aldric.horses = 2;
		List<ClassGlobalMapUnit> units = new List<ClassGlobalMapUnit> { player, redburg, bluefort, greenvale, roderic, maren, aldric };
		// Adds five towns, i = 3 to 7, all ownerless (owner -1) and in clan 3.
		for (int i = 3; i < 8; i++)
		{
			ClassGlobalMapUnit town = MapUnit("Gold town " + i, 1, 3, -1, i, 20);
			town.owner = -1;
			units.Add(town);
		}
		return units;
	}

	static GameObject Icon()
	{
		GameObject go = Prefab(Obj("Icon"));
		MeshFilter filter = Add<MeshFilter>(go);
		MeshRenderer renderer = Add<MeshRenderer>(go);
		// The mesh filter and renderer are created first so sc_global_anim can be given references
		// to them, along with one idle mesh and two run meshes.
		Add<sc_global_anim>(go, "mesh_filter", filter, "mesh_renderer", renderer,
			"idle_mesh", new Mesh { name = "idle" }, "run_mesh", new Mesh[] { new Mesh { name = "run 0" }, new Mesh { name = "run 1" } });
		return go;
	}

	/// <summary>
	/// Creates a child of the windows object and stores its transform at window[index]. The window
	/// array must already be long enough for index. Reusing an index replaces the stored transform
	/// but leaves the older object in the scene.
	/// </summary>
	static T Window<T>(global_windows windows, int index, string name) where T : Component
	{
		GameObject go = Obj(name, windows.transform);
		windows.window[index] = go.transform;
		return go.AddComponent<T>();
	}

	static gui_button2 Button(Transform parent, string name, float x, float y)
	{
		// Every Button is 160 by 30 and every Label is 300 by 30. Only the position varies.
		return Widget<gui_button2>(parent, name, x, y, 160, 30);
	}

	static gui_label Label(Transform parent, string name, float x, float y)
	{
		return Widget<gui_label>(parent, name, x, y, 300, 30);
	}

	public static MapScene Map()
	{
		// The scene is reset, the random seed is fixed at 1 so random calls during setup repeat
		// from run to run, and loading is opened. Engine.EndLoad at the end closes it.
		Engine.NewScene();
		Random.seed = 1;
		Engine.BeginLoad();
		MapScene s = new MapScene();

		// The language object must exist before sc_info, which stores its transform.
		s.language = Language();
		GameObject ground = Obj("Ground");
		ground.tag = "ground";
		Add<BoxCollider>(ground, "center", new Vector3(0, -0.5f, 0), "size", new Vector3(1000, 1, 1000));

		GameObject cam = Obj("Camera", null, new Vector3(40, 50, -70));
		cam.tag = "MainCamera";
		cam.transform.eulerAngles = new Vector3(45, 0, 0);
		s.camera = Add<Camera>(cam);

		GameObject unit_ob = Prefab(Obj("GlobalUnit"));
		Add<sc_global_unit>(unit_ob);
		GameObject fight_ob = Prefab(Obj("GlobalFight"));
		Add<sc_global_fight>(fight_ob, "gui_style", new GUIStyle());
		GameObject clan_ai_ob = Prefab(Obj("ClanAI"));
		Add<sc_clan_ai>(clan_ai_ob);

		List<ClassClan> clans = Clans();
		// Adding a fourth clan means each respect array needs four entries. The loop pads the
		// three base clans from length 3 to 4, and Array.Resize fills the new slot with 0.
		clans.Add(Clan("Gold Empire", Color.yellow, 3, new int[] { 0, 0, 0, 1 }));
		foreach (ClassClan c in clans)
		{
			System.Array.Resize(ref c.respect, 4);
		}
		s.info = Add<sc_info>(Obj("Info"),
			"language", s.language.transform,
			"clans", new int[] { 1, 2 },
			"all_clans", new int[] { 0, 1, 2, 3 },
			"clan", clans,
			"icon", new Transform[] { Icon().transform },
			"global_unit_ob", unit_ob.transform,
			"global_unit", MapUnits(),
			"clan_ai_ob", clan_ai_ob.transform,
			"objects", Objects());

		GameObject global = Obj("GlobalGame");
		s.game = Add<sc_global_game>(global);
		// Eight building points. The first three use point_pos, and the rest line up along z = 300
		// at x = 300 + i * 40. For example, i = 3 gives (420, 0, 300) and i = 7 gives (580, 0,
		// 300).
		Transform[] points = new Transform[8];
		Vector3[] point_pos = { new Vector3(0, 0, 40), new Vector3(80, 0, -20), new Vector3(-60, 0, -30) };
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = Obj("Point " + i, global.transform, i < 3 ? point_pos[i] : new Vector3(300 + i * 40, 0, 300)).transform;
			Add<sc_point_radius>(points[i].gameObject, "radius", 5f);
		}
		Add<sc_global_place>(Obj("Place 0", global.transform, new Vector3(0, 0, 0)), "size", new Vector2(30, 30), "target", new ClassTarget());
		Add<sc_global_place>(Obj("Place 1", global.transform, new Vector3(40, 0, -10)), "size", new Vector2(20, 20), "target", new ClassTarget());

		// The saving label starts disabled with its text preset.
		Transform hud = Obj("HUD").transform;
		gui_label lab_money = Label(hud, "Money", 10, 10);
		gui_label lab_save = Label(hud, "Saving", 10, 40);
		lab_save.text = "Saving...";
		lab_save.enabled = false;

		GameObject target = Obj("Target");
		// Thirty-four window slots, so indices 0 to 33 are valid. Windows fills only some of them,
		// and the others stay null.
		s.windows = Add<global_windows>(Obj("Windows"), "window", new Transform[34]);
		s.player = Add<sc_global_player>(Obj("MapPlayer"),
			"lab_money", lab_money, "main_camera", s.camera, "target", target.transform,
			"script_windows", s.windows, "script_info", s.info);
		// The window indices 1 and 15 match the "New player" and "War news" windows that Windows
		// registers. The game and windows reference each other, so the second link is set after
		// both exist.
		Set(s.game, "_camera", cam.transform, "building_points", points, "lab_save", lab_save,
			"window_player_menu", 1, "window_war", 15, "gui_style_0", new GUIStyle(), "script_windows", s.windows, "script_player", s.player, "fight_ob", fight_ob.transform);
		Set(s.windows, "script_game", s.game);

		// Four HUD buttons in a row 170 apart. They target windows 0, 3, 4 and 20, which are the
		// game menu, map, diplomacy and self lord windows registered in Windows. Index 0 selects
		// the first gwn_open_windows entry.
		gwn_open_window launcher = Add<gwn_open_window>(hud.gameObject,
			"button_back", Button(hud, "HUD back", 170, 735),
			"button", new gui_button2[] { Button(hud, "HUD menu", 340, 735), Button(hud, "HUD map", 510, 735), Button(hud, "HUD diplomacy", 680, 735), Button(hud, "HUD lord", 850, 735) },
			"window", new int[] { 0, 3, 4, 20 }, "index", 0);
		// Windows runs only after s.game and s.player exist, because Common copies those
		// references into each window.
		Windows(s);
		Set(launcher, "script_windows", s.windows, "language", s.language, "script_info", s.info);

		// Hides every registered window. The null check skips slots that Windows never filled.
		foreach (Transform w in s.windows.window)
		{
			if (w)
			{
				w.gameObject.SetActive(false);
			}
		}
		target.SetActive(false);
		Engine.EndLoad();
		return s;
	}

	/// <summary>
	/// For each of the five shared field names, reflection checks whether the window's actual type
	/// declares an instance field of that name, public or not. Only then does it set the matching
	/// scene object. Fields the type lacks are skipped instead of being passed to Set. Any other
	/// name falls through to s.player, which is why script_player needs no test.
	/// </summary>
	static void Common(Component window, MapScene s)
	{
		foreach (string field in new string[] { "script_windows", "script_info", "language", "script_game", "script_player" })
		{
			if (window.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public) != null)
			{
				object value = field == "script_windows" ? s.windows : field == "script_info" ? s.info : field == "language" ? s.language : field == "script_game" ? (object)s.game : s.player;
				Set(window, field, value);
			}
		}
	}

	/// <summary>
	/// Builds a window with a back button at y 500. The params list alternates a field name and a
	/// button name. Because i steps by two, y = 200 + 20 * i puts buttons 40 apart. For example,
	/// the town menu's six buttons sit at 200, 240 and so on up to 400. An odd-length list throws
	/// at buttons[i + 1].
	/// </summary>
	static T Menu<T>(MapScene s, int index, string name, params string[] buttons) where T : Component
	{
		T menu = Window<T>(s.windows, index, name);
		Set(menu, "button_back", Button(menu.transform, "Back", 400, 500));
		for (int i = 0; i < buttons.Length; i += 2)
		{
			Set(menu, buttons[i], Button(menu.transform, buttons[i + 1], 400, 200 + 20 * i));
		}
		Common(menu, s);
		return menu;
	}

	/// <summary>
	/// The text argument picks the gwn_open_windows entry. windows lists the target window for each
	/// button in order; for example, Diplomacy's buttons open 13 (War) and 14 (Peace). Buttons are
	/// spaced 40 apart from y 200.
	/// </summary>
	static void Launcher(MapScene s, int index, string name, int text, int[] windows, params string[] buttons)
	{
		gwn_open_window launcher = Window<gwn_open_window>(s.windows, index, name);
		gui_button2[] button = new gui_button2[buttons.Length];
		for (int i = 0; i < buttons.Length; i++)
		{
			button[i] = Button(launcher.transform, buttons[i], 400, 200 + 40 * i);
		}
		Set(launcher, "button_back", Button(launcher.transform, "Back", 400, 500), "button", button, "window", windows, "index", text);
		Common(launcher, s);
	}

	static void Windows(MapScene s)
	{
		global_windows w = s.windows;
		// These slots get bare objects with no component, so they count as windows for the hide
		// loop in Map.
		foreach (int empty in new int[] { 5, 12, 17, 24, 33 })
		{
			w.window[empty] = Obj("Window " + empty, w.transform).transform;
		}

		gwn_menu menu = Window<gwn_menu>(w, 0, "Game menu");
		Transform t = menu.transform;
		Set(menu, "label", Add<gui_text>(Obj("Title", t)),
			"button", new gui_button2[] { Button(t, "Return", 400, 200), Button(t, "Save", 400, 240), Button(t, "Exit to menu", 400, 280), Button(t, "Exit", 400, 320) });
		Common(menu, s);

		gwn_player_menu player_menu = Window<gwn_player_menu>(w, 1, "New player");
		t = player_menu.transform;
		Set(player_menu, "button_ok", Button(t, "OK", 400, 500),
			"lab_name", Widget<gui_mobile_label>(t, "Name", 400, 200, 200, 30),
			"lab_clan_name", Widget<gui_mobile_label>(t, "Clan name", 400, 240, 200, 30),
			"lab_0", Label(t, "Title", 400, 150),
			"list_clan", Widget<gui_list>(t, "Clans", 400, 300, 200, 30, "script_windows", w),
			"clan", new int[] { 1, 2 });
		Common(player_menu, s);

		gwn_map map = Window<gwn_map>(w, 3, "Map");
		t = map.transform;
		// A camera 100 up with pitch 90 looks straight down. Orthographic size 60 sets the
		// half-height of the view.
		GameObject map_cam = Obj("Map camera", t, new Vector3(0, 100, 0));
		map_cam.transform.eulerAngles = new Vector3(90, 0, 0);
		Camera map_camera = Add<Camera>(map_cam, "orthographic", true, "orthographicSize", 60f);
		Set(map, "button_ok", Widget<gui_button2>(t, "Map OK", 400, 700, 160, 30, "text", "OK"), "button_zoom_plus", Widget<gui_button2>(t, "Zoom +", 10, 300, 40, 30, "text", "+"),
			"button_zoom_minus", Widget<gui_button2>(t, "Zoom -", 10, 340, 40, 30, "text", "-"), "size_x_max", new Vector2(100, -100), "size_y_max", new Vector2(100, -100),
			"_camera", map_camera, "gui_style", new GUIStyle());
		Common(map, s);

		Launcher(s, 4, "Diplomacy", 1, new int[] { 13, 14 }, "Declare war", "Make peace");
		Launcher(s, 16, "Market", 2, new int[] { 18 }, "Sale");

		Menu<gwn_apply>(s, 9, "Confirm", "button_ok", "OK");
		gwn_select_unit select = Menu<gwn_select_unit>(s, 7, "Choice", "button_ok", "OK");
		Set(select, "list", Widget<gui_list>(select.transform, "Units", 400, 100, 200, 30, "script_windows", w));
		gwn_units_recruit recruit = Menu<gwn_units_recruit>(s, 2, "Recruits", "button_take", "Hire");
		Set(recruit, "list", Widget<gui_units>(recruit.transform, "Pool", 100, 200, 250, 30, "list", 0, "script_windows", w, "script_info", s.info),
			"label_count", Label(recruit.transform, "Army count", 100, 160));

		// The profit window's slot number is also written to the game as window_profit, so the two
		// must stay equal.
		gwn_profit profit = Window<gwn_profit>(w, 6, "Profit");
		t = profit.transform;
		Add<AudioSource>(profit.gameObject, "clip", new AudioClip { name = "coins" });
		Set(profit, "button_back", Button(t, "Back", 400, 600), "list", Widget<gui_list2>(t, "Rows", 300, 200, 400, 30));
		Common(profit, s);
		Set(w, "icons_profit", new Texture2D[] { new Texture2D { name = "icon town" }, new Texture2D { name = "icon soldiers" } });
		Set(s.game, "window_profit", 6);

		Menu<gwn_menu_town>(s, 8, "Town menu", "button_recruit", "Recruit", "button_mercenary", "Mercenaries", "button_market", "Market",
			"button_fight", "Attack", "button_oath", "Oath", "button_wait", "Wait");
		Menu<gwn_menu_st>(s, 10, "Own town menu", "button_recruit", "Recruit", "button_mercenary", "Mercenaries", "button_market", "Market",
			"button_solders", "My soldiers", "button_control", "Control", "button_wait", "Wait");

		gwn_units_town units_town = Window<gwn_units_town>(w, 11, "Soldiers");
		t = units_town.transform;
		// The body screen is deactivated only after sc_body_screen is added and wired, so the
		// component exists while the object starts hidden.
		GameObject body_screen = Obj("Body screen", t);
		Set(units_town, "button_back", Button(t, "Back", 400, 600), "button_give_0", Button(t, "Give", 400, 200), "button_give_1", Button(t, "Take", 400, 240),
			"list_0", Widget<gui_units>(t, "Army", 100, 200, 250, 30, "list", 0, "script_windows", w, "script_info", s.info),
			"list_1", Widget<gui_units>(t, "Garrison", 650, 200, 250, 30, "list", 1, "script_windows", w, "script_info", s.info),
			"label_count_0", Label(t, "Army count", 100, 160), "label_count_1", Label(t, "Garrison count", 650, 160),
			"body_screen", Add<sc_body_screen>(body_screen, "script_info", s.info));
		Common(units_town, s);
		body_screen.SetActive(false);

		// i = 0 registers slot 13 with war = true, and i = 1 registers slot 14 with war = false.
		// These are the two slots the Diplomacy launcher opens.
		for (int i = 0; i < 2; i++)
		{
			gwn_war_peace war_peace = Window<gwn_war_peace>(w, 13 + i, i == 0 ? "War" : "Peace");
			t = war_peace.transform;
			Set(war_peace, "button_back", Button(t, "Back", 400, 500), "button_go", Button(t, "Go", 400, 460),
				"list", Widget<gui_list>(t, "Clans", 400, 200, 200, 30, "script_windows", w), "war", i == 0);
			Common(war_peace, s);
		}

		gwn_war war = Window<gwn_war>(w, 15, "War news");
		t = war.transform;
		Set(war, "button_back", Button(t, "Back", 400, 500), "lab_0", Label(t, "Sentence", 400, 240),
			"lab_fra_0", Label(t, "Clan 0", 400, 200), "lab_fra_1", Label(t, "Clan 1", 400, 280));
		Common(war, s);

		gwn_sale sale = Window<gwn_sale>(w, 18, "Sale");
		t = sale.transform;
		Add<AudioSource>(sale.gameObject, "clip", new AudioClip { name = "coins" });
		// Eight labels at y 200 to 480 in steps of 40, passed as the label array.
		gui_label[] labels = new gui_label[8];
		for (int i = 0; i < labels.Length; i++)
		{
			labels[i] = Label(t, "Label " + i, 650, 200 + 40 * i);
		}
		Set(sale, "button_back", Button(t, "Back", 400, 650), "button_lock_plus", Widget<gui_button2>(t, "Lock +", 100, 600, 40, 30, "text", "+"),
			"button_lock_minus", Widget<gui_button2>(t, "Lock -", 100, 640, 40, 30, "text", "-"), "button_sale", Button(t, "Sell", 650, 540),
			"button_sale_all", Button(t, "Sell all", 650, 580), "button_sale_mode", Widget<gui_tumbler>(t, "Quick sale", 650, 620, 160, 30),
			"inventory", Widget<gui_inventory>(t, "Inventory", 100, 100, 50, 50, "scale", new Vector2(10, 10), "script_windows", w, "script_info", s.info),
			"info", Label(t, "Info", 650, 160), "label", labels);
		Common(sale, s);

		// No button pairs are given, so this window gets only a back button.
		Menu<gwn_self_lord>(s, 20, "Self lord");

		// The sale window at slot 18 is what the Market launcher opens. Slot 32 here is the last
		// window this method registers.
		gwn_wp_aply aply = Window<gwn_wp_aply>(w, 32, "War or peace");
		t = aply.transform;
		Set(aply, "button_back", Button(t, "Back", 400, 500), "button_ok", Button(t, "OK", 400, 460),
			"label", Label(t, "Question", 400, 200), "lab_money", Label(t, "Price", 400, 240));
		Common(aply, s);
	}

	static AudioClip[] Sound(string name)
	{
		return new AudioClip[] { new AudioClip { name = name } };
	}

	/// <summary>
	/// Four spawn points spaced 3 apart and centred on x = 0: i * 3 - 4.5 gives -4.5, -1.5, 1.5 and
	/// 4.5. Each is turned by yaw. stacks alternates a unit type and a count. For example, 1, 4, 2,
	/// 2, 3, 2 gives 4 Swordsmen, 2 Archers and 2 Riders. With no stacks the army has no units, and
	/// an odd count throws.
	/// </summary>
	static ClassFightTeam Army(Transform parent, int team, int clan, float z, float yaw, params int[] stacks)
	{
		ClassFightTeam army = new ClassFightTeam();
		army.spawn = new Transform[4];
		for (int i = 0; i < army.spawn.Length; i++)
		{
			army.spawn[i] = Obj("Spawn " + team + "." + i, parent, new Vector3(i * 3 - 4.5f, 0, z)).transform;
			army.spawn[i].eulerAngles = new Vector3(0, yaw, 0);
		}
		for (int i = 0; i < stacks.Length; i += 2)
		{
			army.unit.Add(new ClassGlobalTypeUnit { clan = clan, type = stacks[i], count = stacks[i + 1] });
		}
		return army;
	}

	/// <summary>
	/// Points along x at a fixed z, using x = i * 2 - count. For example, count 6 gives -6, -4, -2,
	/// 0, 2 and 4.
	/// </summary>
	static Vector3[] Row(int count, float z)
	{
		Vector3[] points = new Vector3[count];
		for (int i = 0; i < count; i++)
		{
			points[i] = new Vector3(i * 2 - count, 0, z);
		}
		return points;
	}

	static Transform[] Things(string name, int count, bool active)
	{
		Transform[] t = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			t[i] = Obj(name + " " + i).transform;
			t[i].gameObject.SetActive(active);
		}
		return t;
	}

	static GameObject Man(string name, Vector3 position)
	{
		GameObject go = Obj(name, null, position);
		// Layer 8 is the bit that layer_mask_kick (1 << 8) selects in Field. The 1.8-high box
		// centred at 0.9 rests its bottom on y = 0.
		go.layer = 8;
		Add<BoxCollider>(go, "center", new Vector3(0, 0.9f, 0), "size", new Vector3(0.6f, 1.8f, 0.6f));
		Add<Rigidbody>(go);
		return go;
	}

	/// <summary>
	/// Called for i = 0 to 5. team = i / 3 gives 0, 0, 0, 1, 1, 1, and i % 3 == 2 picks the Archer
	/// type for i = 2 and 5; the rest are Swordsmen. Each team's unit stacks are emptied, so only
	/// these hand-placed soldiers come from the setup. x = i % 3 * 3 - 3 gives -3, 0 or 3, z is -20
	/// or 20, and team 1 is turned 180 degrees.
	/// </summary>
	static void OldSoldier(BattleScene s, int i)
	{
		int team = i / 3, type = i % 3 == 2 ? 2 : 1;
		s.fight.team[team].unit.Clear();
		GameObject go = Man("Old soldier " + (char)('A' + i), new Vector3(i % 3 * 3 - 3, 0, team * 40 - 20));
		go.transform.eulerAngles = new Vector3(0, team * 180, 0);
		// Every soldier carries objects[10] as weapon type 0. Archers also get objects[11] as type
		// 1.
		List<ClassWeapon> weapon = new List<ClassWeapon> { new ClassWeapon { type = 0, info = s.info.objects[10] } };
		if (type == 2)
		{
			weapon.Add(new ClassWeapon { type = 1, info = s.info.objects[11] });
		}
		ClassGlobalUnit unit = s.info.clan[team].units[type];
		Add<sc_man>(go, "script_game", s.game, "script_info", s.info, "unit", unit, "health", unit.health, "team", team, "weapon", weapon, "defence_num", 50);
		Add<sc_bot>(go);
	}

	/// <summary>
	/// Builds everything the battle-style scenes share but leaves loading open. Each caller adds
	/// its own objects and then calls Engine.EndLoad.
	/// </summary>
	static BattleScene Field(List<ClassClan> clans)
	{
		Engine.NewScene();
		Random.seed = 1;
		Engine.BeginLoad();
		BattleScene s = new BattleScene();

		GameObject ground = Obj("Ground");
		Add<BoxCollider>(ground, "center", new Vector3(0, -0.5f, 0), "size", new Vector3(1000, 1, 1000));

		GameObject cam = Obj("Camera", null, new Vector3(0, 12, -36));
		cam.tag = "MainCamera";
		cam.transform.eulerAngles = new Vector3(20, 0, 0);
		s.camera = Add<Camera>(cam);

		// This Body replaces the one Objects made for entry 100, so the body item points at a man
		// with a collider and sc_man.
		GameObject body = Prefab(Man("Body", Vector3.zero));
		Add<sc_man>(body);
		ClassObject[] objects = Objects();
		objects[100].objects[0] = body.transform;

		s.language = Language();
		// all_clans stays 0 to 2 even when Town passes a longer clan list.
		s.info = Add<sc_info>(Obj("Info"), "language", s.language.transform, "clans", new int[] { 1, 2 }, "all_clans", new int[] { 0, 1, 2 },
			"clan", clans, "objects", objects);

		Transform[] arrows = new Transform[3];
		for (int i = 0; i < arrows.Length; i++)
		{
			arrows[i] = Add<sc_arrow>(Prefab(Obj("Arrow " + i))).transform;
		}

		GameObject go = Obj("Game");
		Widget<gui_label>(go.transform, "death_effect", 0, 0, 1024, 768, "alpha", 0f);
		gui_label gameover = Label(go.transform, "Game over", 400, 300), saved = Label(go.transform, "Saved label", 10, 40);
		gameover.text = "Game over";
		gameover.enabled = saved.enabled = false;
		GameObject weather = Obj("Weather");
		s.weather = Add<AudioSource>(weather, "clip", new AudioClip { name = "rain" }, "loop", true);
		GameObject wins = Obj("Windows");
		// Eighteen bare window slots, 0 to 17, all starting hidden. Armourer refers to slot 16,
		// and Doctor puts its window component on slot 17.
		Transform[] window = new Transform[18];
		for (int i = 0; i < window.Length; i++)
		{
			window[i] = Obj("Window " + i, wins.transform).transform;
			window[i].gameObject.SetActive(false);
		}
		// The windows component is created inside the argument list and assigned to s.windows
		// there, so it exists for the Set call that follows. The three team lists give one entry
		// per team index 0 to 2.
		s.game = Add<sc_game>(go, "team_units", new ClassTransformList[] { new ClassTransformList(), new ClassTransformList(), new ClassTransformList() },
			"team_siege", new ClassTransformList[] { new ClassTransformList(), new ClassTransformList(), new ClassTransformList() },
			"sound_man_attack", Sound("attack"), "sound_man_death", Sound("death"), "sound_hit_shield", Sound("hit shield"),
			"sound_weapon_select", Sound("weapon select"), "sound_shot_bow", Sound("shot bow"), "sound_destroy_shield", Sound("destroy shield"),
			"sound_arrow_hit_target", Sound("arrow hit target"), "arrow", arrows,
			"grass", Things("Grass", 2, false), "trees", Things("Tree", 3, false), "interior", new Transform[] { Prefab(Obj("Interior")).transform },
			"other_objects", Things("Rock", 2, true), "light", Add<Light>(Obj("Sun")), "sound_day", new AudioClip { name = "day music" }, "sound_night", new AudioClip { name = "night music" },
			"time", new Vector3(12, 0, 0), "label_saved", saved,
			"textures", new Texture2D[] { new Texture2D { name = "health back" }, new Texture2D { name = "health" } },
			"script_info", s.info, "_camera", cam.transform, "input", Obj("Input").transform,
			"layer_mask_kick", (LayerMask)(1 << 8), "draw_health", true, "health_distance", 60, "gui_style_0", new GUIStyle(),
			"lab_gameover", gameover, "but_exit", Widget<gui_button>(go.transform, "Exit", 900, 10, 100, 30, "text", "Exit"),
			"script_weather", Add<sc_weather>(weather), "script_windows", s.windows = Add<windows>(wins, "window", window, "language", s.language, "script_info", s.info));
		Set(s.windows, "script_game", s.game);
		Add<sc_camera2>(cam, "script_game", s.game);
		gui_button restart = Widget<gui_button>(go.transform, "Restart", 400, 340, 160, 30, "text", "Restart");
		restart.enabled = false;
		s.player = Add<sc_player>(go, "script_info", s.info, "but_restart", restart);
		return s;
	}

	/// <summary>
	/// With old_soldiers false the loop never runs. With true, it places six soldiers after
	/// sc_fight has set up both teams, because OldSoldier clears those teams' stacks.
	/// </summary>
	public static BattleScene Battle(bool old_soldiers = false)
	{
		BattleScene s = Field(Clans());
		Transform spawns = Obj("Spawns").transform;
		// The player spawn and both armies sit under one Spawns object. Range later reuses it
		// through spawn_player.parent. Team 0 is clan 0 at z -20 facing +z, and team 1 is clan 1
		// at z 20 turned 180 degrees.
		s.fight = Add<sc_fight>(s.game.gameObject, "spawn_player", Obj("Spawn player", spawns, new Vector3(0, 0, -30)).transform,
			"points_sworder", Row(6, -10), "points_archer", Row(2, -14), "points_attack", Row(8, 10),
			"team", new ClassFightTeam[] { Army(spawns, 0, 0, -20, 0, 1, 4, 2, 2, 3, 2), Army(spawns, 1, 1, 20, 180, 0, 4, 2, 2, 3, 2) });
		Set(s.game, "scrip_fight", s.fight);
		for (int i = 0; old_soldiers && i < 6; i++)
		{
			OldSoldier(s, i);
		}

		Engine.EndLoad();
		return s;
	}

	/// <summary>
	/// Adds clans 3 to 9 on top of the three base clans, all grey with three-entry zero respect
	/// arrays. Index 9 is named Townsfolk. Loading is left open for the caller.
	/// </summary>
	static BattleScene Town(out Transform town)
	{
		List<ClassClan> clans = Clans();
		for (int i = 3; i < 10; i++)
		{
			clans.Add(Clan(i == 9 ? "Townsfolk" : "Clan " + i, Color.gray, i, new int[3]));
		}
		BattleScene s = Field(clans);
		town = Obj("Town").transform;
		return s;
	}

	static Transform Spawn(Transform town, string name, float z, float yaw)
	{
		Transform t = Obj(name, town, new Vector3(0, 0, z)).transform;
		t.eulerAngles = new Vector3(0, yaw, 0);
		return t;
	}

	public static BattleScene Armourer()
	{
		BattleScene s = Town(out Transform town);
		// Window number 16 falls inside Field's 18 slots. The action area sits 3 units in front of
		// the town origin, between the player spawn at z -5 and the armourer at z 5 turned 180
		// degrees.
		Add<sc_armor_man>(town.gameObject, "window", 16, "spawn_player", Spawn(town, "Spawn player", -5, 0), "spawn_point", new Transform[] { Spawn(town, "Spawn armourer", 5, 180) },
			"script_game", s.game, "script_windows", s.windows, "hit_area", Add<sc_hitarea>(Obj("Armourer area", town, new Vector3(0, 0, 3)), "script_player", s.player),
			"button", Button(town, "Action", 430, 600), "language", s.language);
		Engine.EndLoad();
		return s;
	}

	public static BattleScene Doctor()
	{
		BattleScene s = Town(out Transform town);
		GameObject patient = Obj("Patient", town, new Vector3(2, 0, 5));
		patient.SetActive(false);
		// Overrides the time of 12 that Field set, before sc_doctor is added.
		Set(s.game, "time", new Vector3(22, 0, 0));
		sc_doctor doctor = Add<sc_doctor>(town.gameObject, "spawn_player", new Transform[] { Spawn(town, "Spawn player", -8, 0) }, "spawn_pints", new Transform[] { Spawn(town, "Spawn doctor", 5, 180) },
			"body", patient.transform, "script_game", s.game, "script_player", s.player, "language", s.language, "script_windows", s.windows,
			"door", Add<sc_door>(Obj("Door", town, new Vector3(0, 0, 0)), "script_player", s.player),
			"hit_area", Add<sc_hitarea>(Obj("Doctor area", town, new Vector3(0, 0, 3)), "script_player", s.player), "button", Button(town, "Action", 430, 600));
		// Slot 17 is the last of Field's bare window slots. It gets the gwn_doctor component here,
		// wired back to the sc_doctor just built.
		Transform w = s.windows.window[17];
		Add<gwn_doctor>(w.gameObject, "button_ok", Button(w, "Treat", 430, 300), "button_back", Button(w, "Back", 430, 340), "script_windows", s.windows, "script_doctor", doctor, "language", s.language);
		Engine.EndLoad();
		return s;
	}

	static Material[] Materials(params string[] names)
	{
		Material[] m = new Material[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			m[i] = new Material { name = names[i] };
		}
		return m;
	}

	/// <summary>
	/// The roof object starts hidden. Only its renderer is returned; callers reach the object
	/// through its transform.
	/// </summary>
	static MeshRenderer Roof(Transform parent)
	{
		GameObject roof = Obj("Roof 1", parent);
		roof.SetActive(false);
		return Add<MeshRenderer>(roof);
	}

	/// <summary>
	/// Entry 0 of the tower, roof and roof_mesh arrays is null and entry 1 is filled. This matches
	/// "tower", 1 and castle type 1, "Stone castle", whose tex_body, tex_roof and roof of 1 select
	/// "stone", "slate" and the filled roof. Each tower point is made at position plus its offset.
	/// </summary>
	public static sc_castle Castle(BattleScene s, int type_castle, Vector3 position, params Vector3[] points)
	{
		Transform t = Obj("Castle", null, position).transform;
		GameObject tower = Prefab(Obj("Tower"));
		MeshRenderer roof = Roof(tower.transform);
		Add<sc_tower>(tower, "body_mesh", Add<MeshRenderer>(tower), "roof", new Transform[] { null, roof.transform }, "roof_mesh", new MeshRenderer[] { null, roof });
		Transform[] tower_point = new Transform[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			tower_point[i] = Obj("Tower point " + i, t, position + points[i]).transform;
		}
		roof = Roof(t);
		return Add<sc_castle>(t.gameObject, "type_castle", type_castle, "tower", 1, "towers", new Transform[] { null, tower.transform }, "tower_point", tower_point,
			"castle_mesh", Add<MeshRenderer>(Obj("Walls", t)), "roof_mesh", new MeshRenderer[] { null, roof }, "roof", new Transform[] { null, roof.transform },
			"type", new ClassCastleType[] { new ClassCastleType { name = "Fort" }, new ClassCastleType { name = "Stone castle", tex_body = 1, tex_roof = 1, roof = 1 } },
			"mat_body", Materials("wood", "stone"), "mat_roof", Materials("straw", "slate"), "script_fight", s.fight);
	}

	static sc_siege SiegeEngine(string name, Vector3 position, int team, bool tower, bool dinamic)
	{
		GameObject go = Obj(name, null, position);
		// A 3 by 3 by 3 box centred 1.5 up, so its base rests on y = 0.
		Add<BoxCollider>(go, "center", new Vector3(0, 1.5f, 0), "size", new Vector3(3, 3, 3));
		return Add<sc_siege>(go, "team", team, "tower", tower, "dinamic", dinamic);
	}

	public static BattleScene Range()
	{
		// Battle closes loading, so it is reopened for the changes below and closed again at the
		// end.
		BattleScene s = Battle();
		Engine.BeginLoad();
		// Changes the weapon slot of clan 0's first unit type to 11, the second weapon entry in
		// Objects.
		s.info.clan[0].units[0].armor[3] = Slot(11);
		// Replaces both armies. The old spawn objects stay under the same parent. Team 0 has no
		// stacks, and team 1 is two Archers at z 60.
		Set(s.fight, "team", new ClassFightTeam[] { Army(s.fight.spawn_player.parent, 0, 0, -20, 0), Army(s.fight.spawn_player.parent, 1, 1, 60, 180, 2, 2) });
		GameObject target = Obj("Target", null, new Vector3(0, 0, -10));
		Add<BoxCollider>(target, "center", new Vector3(0, 1.5f, 0), "size", new Vector3(1.6f, 1.6f, 0.2f));
		Obj("point", target.transform, new Vector3(0, 1.5f, -10.1f));
		// The single tower point lands at (25, 0, 45), 15 units nearer the player than the castle
		// origin.
		Castle(s, 1, new Vector3(25, 0, 60), new Vector3(0, 0, -15));
		SiegeEngine("Catapult", new Vector3(15, 0, 0), 0, false, false);
		SiegeEngine("Siege tower", new Vector3(-15, 0, 5), 0, true, false);
		SiegeEngine("Ram", new Vector3(-80, 0, -60), 0, false, true);
		Engine.EndLoad();
		return s;
	}

	/// <summary>
	/// The same spacing as Row but along z. For example, Column(6, 15) gives z -6 to 4 at x 15.
	/// </summary>
	static Vector3[] Column(int count, float x)
	{
		Vector3[] points = new Vector3[count];
		for (int i = 0; i < count; i++)
		{
			points[i] = new Vector3(x, 0, i * 2 - count);
		}
		return points;
	}

	public static BattleScene Siege()
	{
		BattleScene s = Battle();
		Engine.BeginLoad();
		// Four tower entries, one for each of the four tower points passed to Castle below.
		Add<sc_fight_info>(Obj("FightInfo"), "type_castle", 0, "tower", new int[] { 1, 0, 1, 0 });
		Add<Exploder.ExploderObject>(Obj("Exploder"));
		Set(s.fight, "castle", true, "tactic_team", 1, "points_sworder", Column(6, 15), "points_archer", new Vector3[] { new Vector3(3, 0, -6), new Vector3(3, 0, 6) },
			"points_attack", Column(8, -70));
		s.fight.spawn_player.position = new Vector3(-60, 0, 0);
		s.fight.spawn_player.eulerAngles = new Vector3(0, 90, 0);
		s.camera.transform.position = new Vector3(-40, 12, 0);
		// Moves the four spawns of each team into lines across z at -4.5, -1.5, 1.5 and 4.5.
		// Attackers go at x -80 and defenders at x 25.
		for (int i = 0; i < 4; i++)
		{
			s.fight.team[0].spawn[i].position = new Vector3(-80, 0, i * 3 - 4.5f);
			s.fight.team[1].spawn[i].position = new Vector3(25, 0, i * 3 - 4.5f);
		}
		Castle(s, 1, new Vector3(10, 0, 0), new Vector3(-10, 0, -15), new Vector3(-10, 0, 15), new Vector3(10, 0, -15), new Vector3(10, 0, 15));

		GameObject gate = Obj("Gate");
		// The gate is on layer 8 like the soldiers, so layer_mask_kick also covers it.
		gate.layer = 8;
		Add<BoxCollider>(gate, "center", new Vector3(0, 2, 0), "size", new Vector3(1, 4, 4));
		Transform model = Obj("Gate model", gate.transform).transform;
		GameObject broken = Obj("Broken gate", gate.transform);
		broken.SetActive(false);
		Add<AudioSource>(broken, "clip", new AudioClip { name = "gate crush" });
		// The broken gate starts hidden. Its transform and the intact model go to sc_gate, and the
		// gate's transform is then stored on the game. Both leaves get 500 mass, and the
		// health-bar textures are shared with the game.
		Set(s.game, "gate", Add<sc_gate>(gate, "gate", model, "gate_destoy", broken.transform, "stop_ob", Obj("Blocker", gate.transform).transform, "health", 100,
			"gate_0", Add<Rigidbody>(Obj("Leaf 0", model, new Vector3(0, 0, -1)), "mass", 500f).transform, "gate_1", Add<Rigidbody>(Obj("Leaf 1", model, new Vector3(0, 0, 1)), "mass", 500f).transform,
			"textures", s.game.textures, "script_game", s.game, "script_fight", s.fight).transform);

		// Builds the nested hierarchy Shield, root, root, default.
		Transform shield = Obj("Shield", null, new Vector3(-5, 0, 3)).transform;
		Obj("default", Obj("root", Obj("root", shield).transform).transform);
		Engine.EndLoad();
		return s;
	}
}
