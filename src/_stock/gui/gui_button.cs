using UnityEngine;

public class gui_button : MonoBehaviour
{
	public Rect rect;
	public string text;
	public bool pressed;
	
	private void OnGUI()
	{
		pressed = GUI.Button(rect, text);
	}
}
