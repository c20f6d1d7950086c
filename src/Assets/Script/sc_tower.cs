/*
 * Defensive tower that fires an arrow through sc_game every time_shot seconds at the nearest unit
 * of any other team within range. SetTower gives it materials, a roof and a team. Start finds
 * sc_game on the object named Game and starts the shot loop.
 */
using UnityEngine;

public class sc_tower : MonoBehaviour
{
    [SerializeField] private MeshRenderer body_mesh;
    [SerializeField] private Transform[] roof;
    [SerializeField] private MeshRenderer[] roof_mesh;

    public int team;
    public int arrow;
    public int power = 30;
    public int accuracy = 80;
    public float range = 50f;
    public float height = 10f;
    public float time_shot = 2f;
    private sc_game script_game;

    void Start()
    {
        script_game = GameObject.Find("Game").GetComponent<sc_game>();
        Invoke("Shot", time_shot);
    }

    /// <summary>
    /// Roof index 0 means no roof. Any other index switches on that roof and paints it.
    /// </summary>
    public void SetTower(int _roof, Material _mat_body, Material _mat_roof, int _team)
    {
        body_mesh.renderer.material = _mat_body;
        if(_roof != 0)
        {
            roof[_roof].gameObject.SetActive(true);
            roof_mesh[_roof].renderer.material = _mat_roof;
        }
        team = _team;
    }

    void Shot()
    {
        // Rescheduling before the pause check keeps the loop alive while the game is paused.
        Invoke("Shot", time_shot);
        if(script_game.pause)
        {
            return;
        }
        Transform target = null;
        // The limit shrinks to each closer unit, so the nearest one wins, and a tie keeps the
        // earlier one.
        float range_max = range;
        for (int t = 0; t < script_game.team_units.Length; t++)
        {
            if(t != team)
            {
                foreach(Transform man in script_game.team_units[t]._transform)
                {
                    if(man && Vector3.Distance(man.position, transform.position) < range_max)
                    {
                        range_max = Vector3.Distance(man.position, transform.position);
                        target = man;
                    }
                }
            }
        }
        if(target)
        {
            Vector3 pos = transform.position + new Vector3(0, height, 0);
            script_game.AttackTowerArrow(arrow, pos, script_game.CalcArrow(pos, target.position, true), power, accuracy);
        }
    }
}
