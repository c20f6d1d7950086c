using UnityEngine;

public class sc_camera2 : MonoBehaviour {
}
