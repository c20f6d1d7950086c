using UnityEngine;

/// <summary>
/// Editable text field whose contents are written back to text each GUI pass.
/// </summary>
public class gui_mobile_label : MonoBehaviour
{
	public Rect rect;
	public string text;
	
	private void OnGUI()
	{
		text = GUI.TextField(rect, text);
	}
}
