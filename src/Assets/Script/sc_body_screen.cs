/*
 * Shows a unit's body model as a child of this object and replaces any earlier one.
 */
using UnityEngine;

public class sc_body_screen : MonoBehaviour
{
    [SerializeField] private sc_info script_info;

    private Transform body;

    public void CreateUnit(ClassGlobalUnit _unit, bool _a, bool _b, bool _c, bool _d, bool _e)
    {
        if (body)
        {
            Destroy(body.gameObject);
        }

        // Picks a random armor id from slot 1, and id 0 falls back to object 100.
        int i = _unit.armor[1].value[Random.Range(0, _unit.armor[1].value.Length)];
        if (i == 0)
        {
            i = 100;
        }

        // The prefab is loaded by name once, then cached in the info table.
        if (!script_info.objects[i].objects[0])
        {
            script_info.objects[i].objects[0] = Resources.Load(script_info.objects[i].objects_name[0], typeof(Transform)) as Transform;
        }
        body = Instantiate(script_info.objects[i].objects[0]) as Transform;
        body.parent = transform;
        body.localPosition = Vector3.zero;
        body.localEulerAngles = Vector3.zero;
    }
}
