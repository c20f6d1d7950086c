/*
 * Wraps a repeat button: pressed tracks holding, and down_pressed reads true only in the frame
 * after a hold begins.
 */
using UnityEngine;

public class gui_button2 : MonoBehaviour
{
	public Rect rect;
	public string text;
	public bool pressed;
	
	private int down_frame = -1;
	
	public bool down_pressed
	{
		get { return down_frame == Time.frameCount - 1; }
		set { down_frame = value ? Time.frameCount : -1; }
	}
	
	private void OnGUI()
	{
		bool held = GUI.RepeatButton(rect, text);
		if(held && !pressed)
		{
			down_frame = Time.frameCount;
		}
		pressed = held;
	}
	
	public void EnabledFalse()
	{
		// Clears both flags so a disabled button reports no press.
		enabled = false;
		pressed = false;
		down_pressed = false;
	}
}
