using UnityEngine;

public class gui_button2 : MonoBehaviour
{
	public Rect rect;
	public string text;
	public bool pressed;
	public bool down_pressed;
	
	private void OnEnable()
	{
		pressed = false;
		down_pressed = false;
	}
	
	private void OnGUI()
	{
		bool held = GUI.RepeatButton(rect, text);
		down_pressed = held && !pressed;
		pressed = held;
	}
	
	public void EnabledFalse()
	{
		enabled = false;
		pressed = false;
		down_pressed = false;
	}
}
