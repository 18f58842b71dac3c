/*
 * Pools GameObjects: adopted objects are deactivated, and Instantiate reactivates a pooled one or,
 * when the base pool returns null, clones Prefab.
 */
using UnityEngine;

namespace MelroLor
{
    [System.Serializable]
    public class GameObjectPool : ObjectPool<GameObject>
    {
        public GameObject Prefab;

        public override void Adopt(GameObject obj)
        {
            base.Adopt(obj);
            obj.SetActive(false);
        }


        public override GameObject Instantiate()
        {
            var obj = base.Instantiate();
            // A freshly cloned object keeps the prefab's active state; only reused ones are
            // reactivated.
            if (null == obj && null != Prefab)
            {
                obj = Object.Instantiate(Prefab) as GameObject;
            }
            else
            {
                obj.SetActive(true);
            }
            return obj;
        }
    }
}
