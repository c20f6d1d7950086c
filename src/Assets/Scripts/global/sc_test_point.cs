using UnityEngine;

/// <summary>
/// Has no members, so only its presence on an object can matter.
/// </summary>
public class sc_test_point : MonoBehaviour
{
}
