using UnityEngine;

/// <summary>
/// Toggle whose state is kept in pressed across GUI passes.
/// </summary>
public class gui_tumbler : MonoBehaviour
{
	public Rect rect;
	public string text;
	public bool pressed;
	
	private void OnGUI()
	{
		pressed = GUI.Toggle(rect, pressed, text);
	}
}
