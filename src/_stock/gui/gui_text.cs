using UnityEngine;

public class gui_text : MonoBehaviour
{
}
