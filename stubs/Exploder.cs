// Stand-in for the Exploder plugin (not the plugin): the object is removed instead of broken apart.
using UnityEngine;

namespace Exploder
{
    public class ExploderObject : MonoBehaviour
    {
        public void DestroyObject(GameObject obj, Vector3 pos)
        {
            if (obj) Object.Destroy(obj);
        }
    }
}
