/*
 * Lets a room be dragged on the town grid. Starting a drag enters edit mode if needed, selects the
 * room, hides its monsters' footsteps and lifts it slightly. Finishing restores the footsteps. In
 * automatic edit mode, with no wrongly placed objects left, it also ends editing and lowers the
 * room back to zero height.
 */
using UnityEngine;
using MelroLor;

[RequireComponent(typeof(Collider))]
public class RoomDraggableObject : CellSnappedDraggableObject
{
    /// <summary>
    /// Setter only: replaces the world y of the transform while keeping x and z.
    /// </summary>
    public float TransformY { set { Vector3 position = this.transform.position; position.y = value; TransformUtils.SetPosition(this.transform, position); } }

    public override bool RespondsForDragging()
    {
        return true;
    }

    public override bool CanBeSelected()
    {
        return true;
    }

    public override void DragStarted()
    {
        if (!TownManager.Instance.IsInEditMode)
        {
            TownManager.Instance.SwitchToEditMode(true);
        }

        EnableMonstersFootsteps(false);
        TownManager.Instance.SelectedObject = this;
        TransformY = 0.1f;
    }

    public override void DragCompleted(Vector2 screenPosition, Vector2 meanTouchDirection)
    {
        base.DragCompleted(screenPosition, meanTouchDirection);
        EnableMonstersFootsteps(true);
        if (!TownManager.Instance.IsInAutomaticEditMode)
        {
            return;
        }

        if (!GridUtils.AreThereWronglyPlacedObject(FarmClient.Instance.Context))
        {
            TownManager.Instance.FinishEditing();
            TransformY = 0;
        }
    }

    private void EnableMonstersFootsteps(bool enable)
    {
        foreach (var footprint in AssociatedObject.BacklightController.MonstersFootsteps)
            footprint.gameObject.SetActive(enable);
    }
}
