/*
 * Lets an object be dragged across the farm grid while in edit mode, with its backlight showing
 * where it will settle. Drag moves the object freely, clamped inside the root shape, and tracks
 * the drift in TotalOffset; once the drift passes CELL_WIDTH_H on either axis, the backlight jumps
 * by whole cells through the object's state and the grid is refreshed. DragCompleted moves the
 * object to the backlight's position and asks its state to reconsider the hierarchy.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CellSnappedDraggableObject : InteractiveObject
{
    public FarmDungeonObject AssociatedObject;
    protected Vector3 TotalOffset = Vector3.zero;

    public override void Awake()
    {
        base.Awake();

        AssociatedObject = GetComponentInChildren<FarmDungeonObject>();
    }

    public override void Drag(Vector2 previousScreenPos, Vector2 currentScreenPos)
    {
        // Screen positions are projected through TouchCollider so the offset is in world units.
        Vector3 offset = TouchCollider.Instance.GetTouchColliderPoint(currentScreenPos) - TouchCollider.Instance.GetTouchColliderPoint(previousScreenPos);

        Vector3 positionBeforeOffset = AssociatedObject.transform.position;
        ApplyOffset(offset, TotalOffset);
        // Measures the movement actually applied, which ApplyOffset may have clamped, rather than
        // the requested offset.
        TotalOffset += AssociatedObject.transform.position - positionBeforeOffset;

        if (Mathf.Abs(TotalOffset.x) > MelroLor.GridObjectState.CELL_WIDTH_H ||
            Mathf.Abs(TotalOffset.z) > MelroLor.GridObjectState.CELL_WIDTH_H)
        {
            // Rounds the drift to whole cells; with CELL_WIDTH 2 a drift of 3.2 on x becomes 2
            // cells.
            Vector3 targetCell = new Vector3(
                                        Mathf.Round(TotalOffset.x / MelroLor.GridObjectState.CELL_WIDTH), 0,
                                        Mathf.Round(TotalOffset.z / MelroLor.GridObjectState.CELL_WIDTH));


            Vector3 clampedCellOffset = AssociatedObject.StateOfObject.TranslateWithConstraints((int)targetCell.x, (int)targetCell.z, MelroLor.ObjectsConfig.Instance.Root.Shape);

            AssociatedObject.BacklightController.transform.position += clampedCellOffset * MelroLor.GridObjectState.CELL_WIDTH;
            // The drift restarts as the remaining gap between the object and its backlight.
            TotalOffset = AssociatedObject.transform.position - AssociatedObject.BacklightController.transform.position;

            OnDrag();
        }
    }

    public virtual void OnDrag()
    {
        GridController.Instance.UpdateGrid(AssociatedObject.StateOfObject);
    }

    public override bool RespondsForDragging()
    {
        return TownManager.Instance.IsInEditMode;
    }

    public override bool CanBeSelected()
    {
        return true;
    }

    public override void DragCompleted(Vector2 screenPosition, Vector2 meanTouchDirection)
    {
        base.DragCompleted(screenPosition, meanTouchDirection);


        Vector3 offset = AssociatedObject.BacklightController.transform.position - AssociatedObject.transform.position;

        ApplyOffset(offset, TotalOffset);
        TotalOffset += offset;

        AssociatedObject.StateOfObject.ReconsiderHierarchy();
    }

    protected void ApplyOffset(Vector3 offset, Vector3 totalOffset)
    {
        Vector3 sumOfOffset = totalOffset + offset;

        // Each bound is the total offset at which the object's shape edge meets the root shape's
        // edge; with root MinX 0, object MinX 3 and CELL_WIDTH 2 the lower x bound is -6, so a
        // total of -5 plus a step of -3 is cut to a step of -1. Shape Y maps to world z.
        if (sumOfOffset.x < (MelroLor.ObjectsConfig.Instance.Root.Shape.MinX - AssociatedObject.StateOfObject.ShapeOfObject.MinX) * MelroLor.GridObjectState.CELL_WIDTH)
        {
            offset.x = (MelroLor.ObjectsConfig.Instance.Root.Shape.MinX - AssociatedObject.StateOfObject.ShapeOfObject.MinX) * MelroLor.GridObjectState.CELL_WIDTH - totalOffset.x;
        }
        if (sumOfOffset.x > (MelroLor.ObjectsConfig.Instance.Root.Shape.MaxX - AssociatedObject.StateOfObject.ShapeOfObject.MaxX) * MelroLor.GridObjectState.CELL_WIDTH)
        {
            offset.x = (MelroLor.ObjectsConfig.Instance.Root.Shape.MaxX - AssociatedObject.StateOfObject.ShapeOfObject.MaxX) * MelroLor.GridObjectState.CELL_WIDTH - totalOffset.x;
        }
        if (sumOfOffset.z < (MelroLor.ObjectsConfig.Instance.Root.Shape.MinY - AssociatedObject.StateOfObject.ShapeOfObject.MinY) * MelroLor.GridObjectState.CELL_WIDTH)
        {
            offset.z = (MelroLor.ObjectsConfig.Instance.Root.Shape.MinY - AssociatedObject.StateOfObject.ShapeOfObject.MinY) * MelroLor.GridObjectState.CELL_WIDTH - totalOffset.z;
        }
        if (sumOfOffset.z > (MelroLor.ObjectsConfig.Instance.Root.Shape.MaxY - AssociatedObject.StateOfObject.ShapeOfObject.MaxY) * MelroLor.GridObjectState.CELL_WIDTH)
        {
            offset.z = (MelroLor.ObjectsConfig.Instance.Root.Shape.MaxY - AssociatedObject.StateOfObject.ShapeOfObject.MaxY) * MelroLor.GridObjectState.CELL_WIDTH - totalOffset.z;
        }

        AssociatedObject.transform.position += offset;
        // The backlight is shifted by the opposite amount, and every child's parent transform by
        // the same amount as the object.
        AssociatedObject.BacklightController.transform.position -= offset;

        foreach (MelroLor.GridObjectState childObjectState in AssociatedObject.StateOfObject.ChildObjects)
        {
            childObjectState.ShapeOfObject.ParentTransform.position += offset;
        }
    }
}
