using UnityEngine;

/// <summary>
/// Draws a styled label each GUI pass, tinted white at the given alpha.
/// </summary>
public class gui_label : MonoBehaviour
{
	public Rect rect;
	public string text;
	public float alpha = 1;
	public GUIStyle gui_style = new GUIStyle();
	
	private void OnGUI()
	{
		GUI.color = new Color(1, 1, 1, alpha);
		GUI.Label(rect, text, gui_style);
	}
}
