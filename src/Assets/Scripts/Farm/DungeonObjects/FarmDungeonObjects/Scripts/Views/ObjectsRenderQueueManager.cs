/*
 * Moves a grid object's whole transform hierarchy between the "Default" and "SelectedObjectLayer"
 * layers, then recurses into the child objects listed in its state. The layer ids are looked up
 * once in Awake and kept in static fields shared by all instances. Until Awake has run both ids
 * are -1, so no transform matches and ResetQueues changes nothing.
 */
using UnityEngine;

public class ObjectsRenderQueueManager : MonoBehaviour
{
    private static ObjectsRenderQueueManager staticInstance;
    /// <summary>
    /// -1 marks an id that has not been looked up yet.
    /// </summary>
    private static int SELECTED_LAYER_ID = -1;
    private static int DEFAULT_LAYER_ID = -1;

    public static ObjectsRenderQueueManager Instance
    {
        get
        {
            if (null == staticInstance)
            {
                staticInstance = FindObjectOfType(typeof(ObjectsRenderQueueManager)) as ObjectsRenderQueueManager;
            }
            return staticInstance;
        }
    }

    public void Awake()
    {
        if (SELECTED_LAYER_ID < 0)
        {
            SELECTED_LAYER_ID = LayerMask.NameToLayer("SelectedObjectLayer");
        }

        if (DEFAULT_LAYER_ID < 0)
        {
            DEFAULT_LAYER_ID = LayerMask.NameToLayer("Default");
        }
    }

    public void ResetQueues(BaseGridObject objectToReset, bool selected)
    {
        if (null != objectToReset)
        {
            // With selected true, transforms move from Default to the selected layer, and the
            // reverse when false. Transforms on any other layer are left as they are.
            int fromLayer = selected ? DEFAULT_LAYER_ID : SELECTED_LAYER_ID;
            int toLayer = selected ? SELECTED_LAYER_ID : DEFAULT_LAYER_ID;

            // Passing true includes inactive children, so hidden parts switch layer too.
            Transform[] objTranslations = objectToReset.GetComponentsInChildren<Transform>(true);

            for (int i = 0, n = objTranslations.Length; i < n; ++i)
            {
                if (fromLayer == objTranslations[i].gameObject.layer)
                {
                    objTranslations[i].gameObject.layer = toLayer;
                }
            }

            var childs = objectToReset.StateOfObject.ChildObjects;
            for (int j = 0, m = childs.Count; j < m; ++j)
            {
                // Each child's BaseGridObject is handled the same way; a missing component arrives
                // as null and is skipped by the check above.
                ResetQueues(childs[j].ShapeOfObject.ParentTransform.GetComponent<BaseGridObject>(), selected);
            }
        }   
    }
}
