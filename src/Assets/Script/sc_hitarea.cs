/*
 * Sets hit each frame while the active player stands within radius.
 */
using UnityEngine;

public class sc_hitarea : MonoBehaviour
{
    public bool hit;
    public float radius = 2f;
    [SerializeField] private sc_player script_player;

    void Update()
    {
        hit = script_player.player && script_player.player.gameObject.activeSelf && Vector3.Distance(script_player.player.position, transform.position) < radius;
    }
}
