using UnityEngine;

public class sc_door : MonoBehaviour
{
    public bool can_closed = true;
}
