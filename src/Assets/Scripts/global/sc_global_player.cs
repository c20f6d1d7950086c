/*
 * Turns clicks and touches on the map into orders for the player's unit and keeps the money label
 * and target marker current. Each unpaused frame, a new press outside the bottom and left screen
 * strips is raycast into the world. Depending on how many attackable units lie near the hit, the
 * player walks there, is sent to that one unit through sc_global_game.GoTo, or a selection window
 * lists them. While the player's move has a target, the marker follows it and scales with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class sc_global_player : MonoBehaviour
{
    [SerializeField]
    private gui_label lab_money;
    public Transform player;

    public Transform _camera;
    public Transform target;
    public Camera main_camera;
    public Texture2D[] texture;

    [SerializeField]
    public sc_global_move script_move;
    [SerializeField]
    public sc_global_unit script_unit;
    [SerializeField]
    private global_windows script_windows;
    [SerializeField]
    private sc_info script_info;
    private sc_global_game script_game;

    void Start ()
    {
        script_game = GameObject.Find("GlobalGame").GetComponent<sc_global_game>();
        _camera = GameObject.Find("Camera").transform;
    }
	
	void Update ()
    {
        if (!script_game.pause)
        {
            lab_money.text = script_info.money.ToString();

            if (Input.GetKeyDown(KeyCode.Mouse0) || Touch().magnitude > 0)
            {
                Vector3 mouse = Vector3.zero;

                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    mouse = Input.mousePosition;
                }
                else if (Touch().magnitude > 0)
                {
                    mouse = Touch();
                }
                // Presses in the bottom eighth or left fifteenth of the screen are ignored; at
                // 1920x1080 that means y <= 135 or x <= 128.
                if (mouse.y > Screen.height / 8 && mouse.x > Screen.width / 15)
                {
                    Ray ray = main_camera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;

                    if (Physics.Raycast(ray, out hit, 5000))
                    {
                        // Hits on map_collider objects or above height 16 cancel the order and
                        // leave the marker as it was.
                        if (hit.transform.tag == "map_collider" || hit.point.y > 16)
                        {
                            return;
                        }
                        target.gameObject.SetActive(false);

                        List<sc_global_unit> near_unit = FindNearUnit(hit.point);

                        // No nearby units: walk to the point; one: engage it through the game;
                        // several: window 7 lets the player choose from the list.
                        if (near_unit.Count == 0)
                        {
                            script_move.Go(hit.point, null);
                        }
                        else if (near_unit.Count == 1)
                        {
                            script_game.GoTo(transform, near_unit[0].transform);
                        }
                        else
                        {
                            script_windows.unit_0 = near_unit;
                            script_windows.ActivateWindow(true, 7, 0, true);
                        }

                        TargetVisual(hit.point);
                    }
                }
            }
            // While a target is tracked, the marker sits scale/5 above it at 1.5 times its scale,
            // e.g. scale 4 gives height 0.8 and size 6.
            if (player && script_move && script_move.target)
            {
                sc_global_unit script_unit = script_move.target.GetComponent<sc_global_unit>();
                float scale = script_unit.global_unit.scale;
                target.position = script_move.target.position + new Vector3(0, scale / 5, 0);
                target.localScale = new Vector3(scale, scale, scale) * 1.5f;
            }
        }
    }

    /// <summary>
    /// Collects visible, attack-capable units other than the player whose centre lies within 3 plus
    /// their scale of the point, e.g. within 5 for scale 2.
    /// </summary>
    private List<sc_global_unit> FindNearUnit(Vector3 _position)
    {
        float min = 3;

        List<sc_global_unit> _unit = new List<sc_global_unit>();

        for (int n = 0; n < script_game.unit.Count; n++)
        {
            sc_global_unit script_unit = script_game.unit[n].GetComponent<sc_global_unit>();
            if (script_game.unit[n] != player && !script_unit.hide && script_unit.global_unit.attack)
            {
                float dist = Vector3.Distance(_position, script_game.unit[n].position);
                if (dist < min + script_unit.global_unit.scale)
                {
                    _unit.Add(script_unit);
                }
            }
        }
        return _unit;
    }

    /// <summary>
    /// Returns the position of the last touch that began this frame, with y flipped, or the zero
    /// vector when none began, which the caller treats as no touch.
    /// </summary>
    private Vector3 Touch()
    {
        Vector3 _position = Vector3.zero;

        foreach (Touch _touch in Input.touches)
        {
            Vector2 pos = _touch.position;
            pos.y = Screen.height - pos.y;
            if (_touch.phase == TouchPhase.Began)
            {
                _position = pos;
            }
        }

        return _position;
    }

    /// <summary>
    /// Shows the marker at a clicked ground point, 1 unit up at scale 2.
    /// </summary>
    public void TargetVisual(Vector3 _position)
    {
        target.gameObject.SetActive(true);
        target.position = _position + new Vector3(0, 1, 0);
        target.localScale = new Vector3(2, 2, 2);
    }
}
