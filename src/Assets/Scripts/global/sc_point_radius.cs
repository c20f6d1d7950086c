using UnityEngine;

/// <summary>
/// sc_info reads this and truncates it to an int building scale.
/// </summary>
public class sc_point_radius : MonoBehaviour
{
	public float radius;
}
