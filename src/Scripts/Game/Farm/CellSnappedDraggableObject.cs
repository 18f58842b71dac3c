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
        Vector3 offset = TouchCollider.Instance.GetTouchColliderPoint(currentScreenPos) - TouchCollider.Instance.GetTouchColliderPoint(previousScreenPos);

        Vector3 positionBeforeOffset = AssociatedObject.transform.position;
        ApplyOffset(offset, TotalOffset);
        TotalOffset += AssociatedObject.transform.position - positionBeforeOffset;

        if (Mathf.Abs(TotalOffset.x) > 1.25f ||
            Mathf.Abs(TotalOffset.z) > 1.25f)
        {
            Vector3 targetCell = new Vector3(
                                        Mathf.Round(TotalOffset.x / 2.5f), 0,
                                        Mathf.Round(TotalOffset.z / 2.5f));


            Vector3 clampedCellOffset = AssociatedObject.StateOfObject.TranslateWithConstraints((int)targetCell.x, (int)targetCell.z, MelroLor.ObjectsConfig.Instance.Root.Shape);

            AssociatedObject.BacklightController.transform.position += clampedCellOffset * 2.5f;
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

        if (sumOfOffset.x < (MelroLor.ObjectsConfig.Instance.Root.Shape.MinX - AssociatedObject.StateOfObject.ShapeOfObject.MinX) * 2.5f)
        {
            offset.x = (MelroLor.ObjectsConfig.Instance.Root.Shape.MinX - AssociatedObject.StateOfObject.ShapeOfObject.MinX) * 2.5f - totalOffset.x;
        }
        if (sumOfOffset.x > (MelroLor.ObjectsConfig.Instance.Root.Shape.MaxX - AssociatedObject.StateOfObject.ShapeOfObject.MaxX) * 2.5f)
        {
            offset.x = (MelroLor.ObjectsConfig.Instance.Root.Shape.MaxX - AssociatedObject.StateOfObject.ShapeOfObject.MaxX) * 2.5f - totalOffset.x;
        }
        if (sumOfOffset.z < (MelroLor.ObjectsConfig.Instance.Root.Shape.MinY - AssociatedObject.StateOfObject.ShapeOfObject.MinY) * 2.5f)
        {
            offset.z = (MelroLor.ObjectsConfig.Instance.Root.Shape.MinY - AssociatedObject.StateOfObject.ShapeOfObject.MinY) * 2.5f - totalOffset.z;
        }
        if (sumOfOffset.z > (MelroLor.ObjectsConfig.Instance.Root.Shape.MaxY - AssociatedObject.StateOfObject.ShapeOfObject.MaxY) * 2.5f)
        {
            offset.z = (MelroLor.ObjectsConfig.Instance.Root.Shape.MaxY - AssociatedObject.StateOfObject.ShapeOfObject.MaxY) * 2.5f - totalOffset.z;
        }

        AssociatedObject.transform.position += offset;
        AssociatedObject.BacklightController.transform.position -= offset;

        foreach (MelroLor.GridObjectState childObjectState in AssociatedObject.StateOfObject.ChildObjects)
        {
            childObjectState.ShapeOfObject.ParentTransform.position += offset;
        }
    }
}
