/*
 * Shows or hides a window by index while pausing the game to match, and adds objects to the
 * inventory with a help line each.
 */
using UnityEngine;

public class windows : MonoBehaviour {
	public Transform[] window;
	[SerializeField]
	private sc_game script_game;
	[SerializeField]
	private sc_info script_info;
	[SerializeField]
	private sc_language language;

	public void ActivateWindow( bool _active, int _index, int _time_scale, bool _weather, bool __camera ){
		window[_index].gameObject.SetActive(_active);
		script_game.Pause(_active, _time_scale, _weather, __camera);
	}

	public void AddToInventory( int[] _objects ){
		foreach( int o in _objects ){
			// Objects beyond the inventory limit are skipped without a message.
			if( script_info.inventory.Count < script_info.max_inventory ){
				script_info.AddInventory(o);
				script_game.AddHelp("+ " + language.object_name.language[language.language].text[script_info.objects[o].name_index]);
			};
		};
	}
}
