/*
 * Extension helpers that move transforms only when needed and walk a hierarchy depth first,
 * recursing into every child.
 */
using System;
using UnityEngine;

namespace MelroLor
{
    public static class TransformUtils
    {
        public static void SetPosition(this Transform transform, Vector3 position)
        {
            // With epsilon 0, any difference at all moves the transform; an exactly equal position
            // skips the assignment.
            SetPosition(transform, position, 0.0f);
        }

        // moves the transform only when it is farther than epsilon (squared distance) from the position
        public static void SetPosition(this Transform transform, Vector3 position, float epsilon)
        {
            // Epsilon is compared with the squared distance, so an epsilon of 0.01 means a
            // distance of 0.1.
            if ((transform.position - position).sqrMagnitude > epsilon)
            {
                transform.position = position;
            }
        }

        public static bool AlmostEquals(Vector3 a, Vector3 b)
        {
            // A squared distance under 1e-10 means the points are less than 1e-5 apart.
            return (a - b).sqrMagnitude < 1e-10f;
        }

        public static void SetRotation(Transform transform, Quaternion rotation)
        {
            transform.rotation = rotation;
        }

        public static void SetLayerRecursively(GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform)
            {
                SetLayerRecursively(child.gameObject, layer);
            }
        }

        // calls action for every descendant of parent that matches predicate
        public static void ForEachChild(Transform parent, Func<Transform, bool> predicate, Action<Transform> action)
        {
            foreach (Transform child in parent)
            {
                if (predicate(child))
                {
                    action(child);
                }
                // The search goes into each child's subtree whether or not that child matched;
                // parent itself is never tested.
                ForEachChild(child, predicate, action);
            }
        }

        public static Transform FindChildWithName(this Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (child.name == name)
                {
                    return child;
                }
                // An earlier child's whole subtree is searched before the next sibling, so a deep
                // match under an earlier child wins over a later direct child.
                Transform found = FindChildWithName(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
