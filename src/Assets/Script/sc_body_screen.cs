using UnityEngine;

public class sc_body_screen : MonoBehaviour
{
    public void CreateUnit(ClassGlobalUnit _unit, bool _a, bool _b, bool _c, bool _d, bool _e)
    {
    }
}
