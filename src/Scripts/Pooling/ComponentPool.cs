/*
 * Pools Unity components. Adopted objects are deactivated and reused ones are reactivated. When
 * the pool yields nothing, a copy of Prefab is made with the prefab's own active state. With no
 * Prefab, the result is null.
 */
using UnityEngine;

namespace MelroLor
{
    [System.Serializable]
    public class ComponentPool<T> : ObjectPool<T> where T : Component
    {
        public T Prefab;

        public override void Adopt(T obj)
        {
            base.Adopt(obj);
            obj.gameObject.SetActive(false);
        }

        public override T Instantiate()
        {
            T obj = base.Instantiate();
            if (null == obj && null != Prefab)
            {
                obj = Object.Instantiate(Prefab) as T;
            }
            else if (null != obj)
            {
                obj.gameObject.SetActive(true);
            }
            return obj;
        }
    }
}
