using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws names as a column of buttons one row height apart, tinted by the parallel colors list,
/// which needs an entry per name; a box marks row list_index_0, and a click selects row i in list
/// 0.
/// </summary>
public class gui_list : MonoBehaviour
{
	public Rect rect;
	public List<string> names = new List<string>();
	public List<Color> colors = new List<Color>();
	
	[SerializeField] private global_windows script_windows;
	
	private void OnGUI()
	{
		for(int i = 0; i < names.Count; i++)
		{
			Rect row = new Rect(rect.x, rect.y + rect.height * i, rect.width, rect.height);
			GUI.color = colors[i];
			if(i == script_windows.list_index_0)
			{
				GUI.Box(row, "");
			}
			if(GUI.Button(row, names[i]))
			{
				script_windows.SelectList(i, 0);
			}
		}
	}
	
	public void Reset()
	{
		names.Clear();
		colors.Clear();
	}
}
