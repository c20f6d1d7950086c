using UnityEngine;

public class sc_hitarea : MonoBehaviour
{
    public bool hit;
}
