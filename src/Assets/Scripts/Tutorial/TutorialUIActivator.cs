/*
 * Keeps named scene objects hidden while a tutorial runs. ActivateElementsList(false, ...) finds,
 * hides and remembers them, and ActivateElementsList(true, ...) shows and forgets them. Clear
 * shows and forgets them all. Update must be called every frame so that any remembered object
 * switched back on elsewhere is hidden again.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialUIActivator
{
    Dictionary<string, GameObject> objectsToHide =
        new Dictionary<string, GameObject>();

    public void Update()
    {
        foreach (var objectToHide in objectsToHide)
        {
            if (objectToHide.Value != null && objectToHide.Value.activeSelf)
            {
                objectToHide.Value.SetActive(false);
            }
        }
    }

    void ActivateElement(bool activate, string elementName)
    {
        if (!objectsToHide.ContainsKey(elementName))
        {
            // GameObject.Find returns only active objects, so a name that is not yet remembered
            // and is already inactive gets logged and skipped.
            var obj = GameObject.Find(elementName);
            if (obj != null)
            {
                objectsToHide.Add(elementName, obj);
            }
            else
            {
                Debug.LogError(string.Format("object with name {0} has not been found on scene!", elementName));
                
                return;
            }
        }

        objectsToHide[elementName].SetActive(activate);
        
        if (activate)
        {
            // Forgotten after showing, so Update stops hiding it.
            objectsToHide.Remove(elementName);
        }
    }

    public void ActivateElementsList(bool activate, params string[] elements)
    {
        foreach (var element in elements)
        {
            ActivateElement(activate, element);
        }
    }

    public bool Contains(GameObject obj)
    {
        return objectsToHide.ContainsValue(obj);
    }

    public bool Contains(string name)
    {
        return objectsToHide.ContainsKey(name);
    }

    public void Clear()
    {
        foreach (var objectToHide in objectsToHide.Values)
        {
            // Only remembered objects that still exist and are hidden get shown, and the cache is
            // emptied afterwards.
            if (objectToHide != null && objectToHide.activeSelf == false)
            {
                objectToHide.SetActive(true);
            }
        }
        objectsToHide.Clear();
    }
}
