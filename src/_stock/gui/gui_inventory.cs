using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws object icons in a grid of scale.x columns, capped at scale.x times scale.y cells; a click
/// passes the list and index to the windows script.
/// </summary>
public class gui_inventory : MonoBehaviour
{
	public Rect rect;
	public Vector2 scale;
	public int not_sell_index;
	public List<int> objects = new List<int>();
	
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_info script_info;
	
	private void OnGUI()
	{
		for(int i = 0; i < objects.Count && i < scale.x * scale.y; i++)
		{
			// Cell i sits at column i % columns, row i / columns: with 4 columns, index 6 is
			// column 2, row 1.
			Rect r = new Rect(rect.x + rect.width * (i % (int)scale.x), rect.y + rect.height * (i / (int)scale.x), rect.width, rect.height);
			// Gray for unsellable indices comes first, then yellow for the selected one.
			GUI.color = i < not_sell_index ? Color.gray : i == script_windows.select_index ? Color.yellow : Color.white;
			if(GUI.Button(r, script_info.objects[objects[i]].image))
			{
				script_windows.SelectObject(0, objects, i);
			}
		}
	}
	
	public void Reset()
	{
		objects = new List<int>();
	}
}
