using System.Collections.Generic;
using UnityEngine;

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
			GUI.color = colors[i];
			GUI.backgroundColor = i == script_windows.list_index_0 ? Color.white : Color.gray;
			if(GUI.Button(new Rect(rect.x, rect.y + rect.height * i, rect.width, rect.height), names[i]))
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
