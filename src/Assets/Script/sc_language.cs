using UnityEngine;

/// <summary>
/// Text tables, each indexed by the language value and then by a text id.
/// </summary>
public class sc_language : MonoBehaviour
{
	public int language;
	public ClassLanguage menu_button;
	public ClassLanguage other;
	public ClassLanguage gwn_king;
	public ClassLanguage gwn_other;
	public ClassLanguage gwn_town;
	public ClassLanguage global_menu;
	public ClassLanguage game_menu;
	public ClassLanguage gwn_war;
	public ClassLanguage gwn_profit;
	public ClassLanguage object_info;
	public ClassLanguage object_name;
	public ClassLanguage[] gwn_open_windows;
}
