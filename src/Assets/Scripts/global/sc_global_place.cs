using UnityEngine;

public class sc_global_place : MonoBehaviour
{
    public Vector2 size;
    public ClassTarget target;

    private sc_global_game script_path;

    void Start()
    {
        Invoke("RecPar", 0.001f);
    }

    private void RecPar()
    {
        script_path = GameObject.Find("GlobalGame").GetComponent<sc_global_game>();
        target.index = script_path.target.Count;
        target._position = transform.position;
        target.size = size;

        script_path.target.Add(target);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;

        Gizmos.DrawLine(transform.position + new Vector3(-size.x, 0, -size.y), transform.position + new Vector3(size.x, 0, -size.y));
        Gizmos.DrawLine(transform.position + new Vector3(-size.x, 0, size.y), transform.position + new Vector3(size.x, 0, size.y));
        Gizmos.DrawLine(transform.position + new Vector3(-size.x, 0, -size.y), transform.position + new Vector3(-size.x, 0, size.y));
        Gizmos.DrawLine(transform.position + new Vector3(size.x, 0, size.y), transform.position + new Vector3(size.x, 0, -size.y));
    }
}
