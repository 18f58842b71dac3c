/*
 * Shows or hides a red frame for one attached dungeon object; Init binds the object only on the
 * first call and hides the frame.
 */
using UnityEngine;

public class ObjectBacklightRoomController : MonoBehaviour
{
    [SerializeField]
    public GameObject redFrame;
    FarmDungeonObject attachedObject;

    public void Init(FarmDungeonObject dungeonObject)
    {
        if (null == attachedObject)
        {
            attachedObject = dungeonObject;
            UpdateCellsVisibility();
        }
          
    }

    public void HighlightFrame(bool highlight)
    {
        // SetActive is only called when the requested state differs from the current one.
        if (highlight != redFrame.activeSelf)
        {
            redFrame.SetActive(highlight);
        }
    }

    /// <summary>
    /// Virtual, so derived types can replace it; this version just hides the frame.
    /// </summary>
    public virtual void UpdateCellsVisibility()
    {
        if (redFrame.activeSelf)
        {
            redFrame.SetActive(false);
        }
    }
}
