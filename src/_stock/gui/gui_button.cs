/*
 * Button whose pressed is true only during the frame after the click, for Update to read.
 */
using UnityEngine;

public class gui_button : MonoBehaviour
{
	public Rect rect;
	public string text;
	
	private int click_frame = -1;
	
	public bool pressed
	{
		get { return click_frame == Time.frameCount - 1; }
	}
	
	private void OnGUI()
	{
		if(GUI.Button(rect, text))
		{
			click_frame = Time.frameCount;
		}
	}
}
