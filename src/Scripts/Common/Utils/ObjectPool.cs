/*
 * First-in, first-out pool: Adopt appends an object, and Instantiate removes and returns the
 * oldest one, or null when the pool is empty. The pool never creates objects.
 */
using System.Collections.Generic;

namespace MelroLor
{
    public class ObjectPool<T> where T : class
    {
        private LinkedList<T> pool = new LinkedList<T>();

        public virtual void Adopt(T obj)
        {
            pool.AddLast(obj);
        }

        public virtual T Instantiate()
        {
            if (pool.First != null)
            {
                T res = pool.First.Value;
                pool.RemoveFirst();
                return res;
            }

            return null;
        }
    }
}
