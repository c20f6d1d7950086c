/*
 * Drives a top-down map view with a camera that the player zooms and pans, and labels units of
 * type 1 on screen. Update reads the touch delta that LateUpdate stored in the previous frame, so
 * mobile panning always lags input by one frame. Panning runs only while no zoom button is held,
 * and the camera is then clamped to the bounds. Activate should be called when the map opens, so
 * the view starts centred on the player.
 */
using UnityEngine;

public class gwn_map : MonoBehaviour
{
	[SerializeField] private gui_button2 button_ok;
	[SerializeField] private gui_button2 button_zoom_plus;
	[SerializeField] private gui_button2 button_zoom_minus;
	
	/// <summary>
	/// .x is the largest allowed camera x and .y the smallest; the smallest is checked last, so it
	/// wins if the two overlap.
	/// </summary>
	[SerializeField] private Vector2 size_x_max = new Vector2(220, 430);
	/// <summary>
	/// Same layout as size_x_max, applied to the camera's z position.
	/// </summary>
	[SerializeField] private Vector2 size_y_max = new Vector2(220, 430);	
	[SerializeField] private Camera _camera;
	[SerializeField] private GUIStyle gui_style;
	[SerializeField] private global_windows script_windows;
	[SerializeField] private sc_language language;
	[SerializeField] private sc_global_player script_player;
	[SerializeField] private sc_global_game script_game;
	
	/// <summary>
	/// Touch delta from GetRotation, scaled to screen size and clamped to ±2 on each axis.
	/// </summary>
	private Vector2 view;
	/// <summary>
	/// Raw delta of the first touch, rewritten every LateUpdate and zero when nothing is touching
	/// the screen.
	/// </summary>
	private Vector3 rotation;
	
	private bool mobile;
	
	private void Start()
	{
		// A stored value of 1 selects touch panning, and any other value, including an unset key,
		// selects mouse-drag panning.
		if(PlayerPrefs.GetInt("mobile") == 1)
		{
			mobile = true;
		}
		else
		{
			mobile = false;
		}
	}
	
	private void Update()
	{
		view = GetRotation();
		
		if(button_ok.down_pressed)
		{
			script_windows.ActivateWindow(false, 0, 0, true);
		}
		
		// Zoom plus shrinks the orthographic size by one per frame down to 20, and zoom minus
		// grows it up to 100; only one applies per frame.
		if(button_zoom_plus.pressed && _camera.orthographicSize > 20)
		{
			_camera.orthographicSize--;
		}
		else if(button_zoom_minus.pressed && _camera.orthographicSize < 100)
		{
			_camera.orthographicSize++;
		}
		
		if(!button_zoom_plus.pressed && !button_zoom_minus.pressed)
		{
			if(mobile)
			{
				if(view.magnitude > 0)
				{
					// The pan step scales with zoom: at size 20 the factor is 1, and at 100 it is
					// 5, so a zoomed-out map moves faster. Screen y moves world x and screen x
					// moves world −z.
					_camera.transform.position += new Vector3(view.y * (_camera.orthographicSize / 20), 0, -view.x * (_camera.orthographicSize / 20));
				}
			}
			else
			{
				// On desktop the map pans only while the left mouse button is held.
				if(Input.GetKey(KeyCode.Mouse0))
				{
					_camera.transform.position += new Vector3(Input.GetAxis("Mouse Y") * (_camera.orthographicSize / 20), 0, -Input.GetAxis("Mouse X") * (_camera.orthographicSize / 20));
				}
			}
			
			if(_camera.transform.position.x > size_x_max.x)
			{
				_camera.transform.position = new Vector3(size_x_max.x, _camera.transform.position.y, _camera.transform.position.z);
			}
			
			if(_camera.transform.position.x < size_x_max.y)
			{
				_camera.transform.position = new Vector3(size_x_max.y, _camera.transform.position.y, _camera.transform.position.z);
			}
			
			if(_camera.transform.position.z > size_y_max.x)
			{
				_camera.transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, size_y_max.x);
			}
			
			if(_camera.transform.position.z < size_y_max.y)
			{
				_camera.transform.position = new Vector3(_camera.transform.position.x, _camera.transform.position.y, size_y_max.y);
			}
		}
	}
	
	private void LateUpdate() 
    {
		rotation = Vector3.zero;
		
		// simulation touch
		foreach(Touch touch in Input.touches)
		{
		    // Only the first touch counts; the break ignores any other fingers.
		    rotation = touch.deltaPosition;
		    break;
		}
	}
	
	private Vector2 GetRotation()
	{
		Vector2 v = rotation;
		// Horizontal and vertical deltas use different gains. On an 800-wide screen a 10-pixel
		// swipe gives 10*400/800 = 5, which is clamped to 2.
		v.x = (v.x * 400) / Screen.width;
		v.y = (v.y * 100) / Screen.height;
		v.x = Mathf.Clamp(v.x, -2, 2);
		v.y = Mathf.Clamp(v.y, -2, 2);
		
		return v;
	}
	
	public void Activate()
	{
		// Keeps the camera's own height and moves it over the player's x and z.
		_camera.transform.position = new Vector3(script_player.player.position.x, _camera.transform.position.y, script_player.player.position.z);
		view = Vector3.zero;
	}
	
	private void OnGUI()
	{
		for(int i = 0; i < script_game.unit.Count; i++)
		{
			sc_global_unit unit = script_game.unit[i].GetComponent<sc_global_unit>();
			if(unit.global_unit.type == 1)
			{
				Vector3 player_pos = script_game.unit[i].position;
				GUI.depth = 50;
				// Anchors the label 3 units plus half the unit's scale above the unit's position.
				Vector3 pos = _camera.WorldToScreenPoint(player_pos + new Vector3(0, 3 + (unit.global_unit.scale / 2), 0));
				Vector3 local_pos = _camera.transform.InverseTransformPoint(player_pos + new Vector3(0, 3 + (unit.global_unit.scale / 2), 0));
				// A positive local z means the point is in front of the camera, so units behind it
				// get no label.
				if(local_pos.z > 0)
				{
					string text = unit.global_unit.name + "-" + unit.global_unit.unit_count;
					script_game.DrawTextSimple(pos + new Vector3(0, 0, 0), text, 0, new Color(unit.color.r, unit.color.g, unit.color.b));
				}
			}
		}
	}
}
