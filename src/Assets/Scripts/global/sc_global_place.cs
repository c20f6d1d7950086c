/*
 * Registers a rectangular map area with the game as a ClassTarget, filling in its list index,
 * position and size, and outlines it in the editor.
 */
using UnityEngine;

public class sc_global_place : MonoBehaviour
{
    public Vector2 size;
    public ClassTarget target;

    private sc_global_game script_game;

    void Start()
    {
        Invoke("AddTarget", 0.001f);
    }

    private void AddTarget()
    {
        script_game = GameObject.Find("GlobalGame").GetComponent<sc_global_game>();
        // index is read as the count before Add, so it equals the entry's position in the list.
        target.index = script_game.target.Count;
        target._position = transform.position;
        target.size = size;

        script_game.target.Add(target);
    }

    void OnDrawGizmos()
    {
        // size holds half-extents: the outline spans 2 * size.x by 2 * size.y around the position.
        Gizmos.color = Color.blue;

        Gizmos.DrawLine(transform.position + new Vector3(-size.x, 0, -size.y), transform.position + new Vector3(size.x, 0, -size.y));
        Gizmos.DrawLine(transform.position + new Vector3(-size.x, 0, size.y), transform.position + new Vector3(size.x, 0, size.y));
        Gizmos.DrawLine(transform.position + new Vector3(-size.x, 0, -size.y), transform.position + new Vector3(-size.x, 0, size.y));
        Gizmos.DrawLine(transform.position + new Vector3(size.x, 0, size.y), transform.position + new Vector3(size.x, 0, -size.y));
    }
}
