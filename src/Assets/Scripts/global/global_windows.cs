/*
 * Keeps one menu window visible at a time, with a back stack. Opening a window hides the current
 * one, pushes its index onto history, pauses sc_global_game, and sets the time scale and camera.
 * Back pops the previous window, and closing hides every window and restores play. The public
 * fields act as a shared board that the game and the windows read and write, such as the two units
 * of an encounter, list selections and the clans of a war notice.
 */
using System.Collections.Generic;
using UnityEngine;

public class global_windows : MonoBehaviour
{
	public Transform[] window;
	public List<int> history = new List<int>();
	public Texture2D[] icons_profit;
	
	public List<sc_global_unit> unit_0 = new List<sc_global_unit>();
	public List<sc_global_unit> unit_1 = new List<sc_global_unit>();
	public sc_global_unit global_unit_0;
	public sc_global_unit global_unit_1;
	public ClassGlobalMapUnit global_unit;
	public bool units_recruit;
	public int unit_price;
	
	public int help_index;
	public bool apply;
	public int apply_index;
	public int back_level = -1;
	
	public int list_index_0;
	public int list_index_1;
	public bool select_list_0;
	public bool select_list_1;
	
	public int clan_0;
	public int clan_1;
	public int war_index;
	
	public bool select_object;
	public int object_index;
	public int select_index;
	
	[SerializeField] private sc_global_game script_game;
	
	/// <summary>
	/// -1 means no window is open, so the first open pushes nothing onto history.
	/// </summary>
	private int window_index = -1;
	
	public void ActivateWindow(bool _active, int _index, int _time_scale, bool _camera)
	{
		if(_active)
		{
			if(window_index >= 0)
			{
				window[window_index].gameObject.SetActive(false);
				history.Add(window_index);
			}
			script_game.pause = true;
			Time.timeScale = _time_scale;
			script_game._camera.gameObject.SetActive(_camera);
			Show(_index);
		}
		else
		{
			for(int i = 0; i < window.Length; i++)
			{
				if(window[i])
				{
					window[i].gameObject.SetActive(false);
				}
			}
			history.Clear();
			window_index = -1;
			script_game.pause = false;
			Time.timeScale = 1;
			script_game._camera.gameObject.SetActive(true);
		}
	}
	
	public void Back()
	{
		// An empty stack closes everything and unpauses the game.
		if(history.Count == 0)
		{
			ActivateWindow(false, 0, 0, true);
			return;
		}
		window[window_index].gameObject.SetActive(false);
		int index = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		Show(index);
	}
	
	private void Show(int _index)
	{
		window_index = _index;
		window[_index].gameObject.SetActive(true);
		// Lets the window refresh itself when shown; a window without an Activate method is
		// allowed.
		window[_index].SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
	}
	
	public void SelectList(int _index, int _list)
	{
		if(_list == 0)
		{
			list_index_0 = _index;
			select_list_0 = true;
		}
		else
		{
			list_index_1 = _index;
			select_list_1 = true;
		}
	}
	
	public void SelectObject(int _kind, List<int> _objects, int _index)
	{
		select_index = _index;
		// An index past the end of the list selects object 0.
		object_index = _index < _objects.Count ? _objects[_index] : 0;
		select_object = true;
	}
	
	public void Help(int _index)
	{
		help_index = _index;
		ActivateWindow(true, 12, 0, true);
	}
}
