/*
 * Turns the door to 90 degrees while the active player is within radius. With can_closed off, it
 * stays open once opened.
 */
using UnityEngine;

public class sc_door : MonoBehaviour
{
    public bool can_closed = true;
    public bool open;
    public float radius = 3f;
    [SerializeField] private sc_player script_player;

    void Update()
    {
        if(script_player.player && script_player.player.gameObject.activeSelf && Vector3.Distance(script_player.player.position, transform.position) < radius)
            open = true;
        else if(can_closed)
            open = false;

        transform.localEulerAngles = new Vector3(0, open ? 90 : 0, 0);
    }
}
