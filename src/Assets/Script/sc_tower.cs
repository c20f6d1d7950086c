using UnityEngine;

public class sc_tower : MonoBehaviour
{
    public void SetTower(int _roof, Material _mat_body, Material _mat_roof, int _team)
    {
    }
}
