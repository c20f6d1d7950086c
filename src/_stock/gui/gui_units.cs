using UnityEngine;

/// <summary>
/// Lists a map unit's unit groups as buttons labelled with the clan's unit name and count; a click
/// highlights that row and reports it to the windows script under this list's number. Nothing is
/// drawn until a map unit is assigned.
/// </summary>
public class gui_units : MonoBehaviour
{
	public Rect rect;
	public int list;
	public int select_num;
	public ClassGlobalMapUnit global_unit;
	
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_info script_info;
	
	private void OnGUI()
	{
		if(global_unit == null)
		{
			return;
		}
		for(int i = 0; i < global_unit.unit.Count; i++)
		{
			ClassGlobalTypeUnit u = global_unit.unit[i];
			GUI.color = i == select_num ? Color.yellow : Color.white;
			if(GUI.Button(new Rect(rect.x, rect.y + rect.height * i, rect.width, rect.height), script_info.clan[u.clan].units[u.type].name + " (" + u.count + ")"))
			{
				select_num = i;
				script_windows.SelectList(i, list);
			}
		}
	}
	
	public void Reset()
	{
		select_num = 0;
	}
}
