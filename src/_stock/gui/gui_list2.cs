using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws rows of optional icon, left text and colored right text, one row height apart. text_0 sets
/// the row count, so text_1 and colors need as many entries, while missing or null icons are
/// skipped.
/// </summary>
public class gui_list2 : MonoBehaviour
{
	public Rect rect;
	public List<Texture2D> texture_icon = new List<Texture2D>();
	public List<string> text_0 = new List<string>();
	public List<string> text_1 = new List<string>();
	public List<Color> colors = new List<Color>();
	
	private void OnGUI()
	{
		for(int i = 0; i < text_0.Count; i++)
		{
			float y = rect.y + rect.height * i;
			GUI.color = Color.white;
			if(i < texture_icon.Count && texture_icon[i])
			{
				GUI.DrawTexture(new Rect(rect.x, y, rect.height, rect.height), texture_icon[i]);
			}
			// Text starts after a square icon slot as wide as a row is high, and each text takes
			// half the width.
			GUI.Label(new Rect(rect.x + rect.height, y, rect.width / 2, rect.height), text_0[i]);
			GUI.color = colors[i];
			GUI.Label(new Rect(rect.x + rect.height + rect.width / 2, y, rect.width / 2, rect.height), text_1[i]);
		}
	}
	
	public void Reset()
	{
		texture_icon.Clear();
		text_0.Clear();
		text_1.Clear();
		colors.Clear();
	}
}
