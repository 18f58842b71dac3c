/*
 * Lets the player drag a monster between free footprint markers inside rooms. It snaps the monster
 * onto a footprint when the dragged point comes near one, and otherwise moves its grid state a
 * whole cell at a time. DragStarted collects the free footprints and sets the offset baseline,
 * Drag turns pointer movement into TotalOffset and either snaps or moves freely, and DragCompleted
 * settles the monster into the room under it or flags the drop as invalid. Selected stores the
 * starting cell, and on deselection after an invalid drop it moves the monster back there. The
 * offset fields are shared between calls, so DragStarted must run before any Drag.
 */
using UnityEngine;
using System.Collections.Generic;
using MelroLor;

[RequireComponent(typeof(Collider))]
public class MonsterDraggableObject : CellSnappedDraggableObject
{
    private const float SNAPPING_RADIUS = 5.0f;
    /// <summary>
    /// The squared radius is compared against sqrMagnitude values, so no square root is needed; 5
    /// units gives 25.
    /// </summary>
    private const float SQR_SNAPPING_RADIUS = SNAPPING_RADIUS * SNAPPING_RADIUS;
    private GridObjectState.ValuePair<int> startPosition;
    // Dynamic elements
    private List<Vector3> footPrints;
    /// <summary>
    /// World position of the footprint the monster is anchored to; currentFootprintPos +
    /// TotalOffset is the point the pointer has dragged it to.
    /// </summary>
    private Vector3 currentFootprintPos;

    // Changes in position are characterized by tweening that can lead
    // to all kind of disagreements in math equals, except rough ones.
    private Vector3 outSnappingOffsetSumm = Vector3.zero;
    /// <summary>
    /// TotalOffset as it was after the last free-drag step, so each step applies only the movement
    /// since then.
    /// </summary>
    private Vector3 prevOffset = Vector3.zero;

    /// <summary>
    /// Set by DragCompleted and read when the monster is deselected.
    /// </summary>
    private bool invalidPlacement;

    /// <summary>
    /// Dragging and selection are both disabled while global edit mode is on.
    /// </summary>
    public override bool RespondsForDragging()
    {
        return !TownManager.Instance.IsInGlobalEditMode;
    }

    public override bool CanBeSelected()
    {
        return !TownManager.Instance.IsInGlobalEditMode;
    }

    public override void Selected(bool selected)
    {
        base.Selected(selected);

        if (selected)
        {
            // Save start position in case we will need to revert back
            startPosition = new GridObjectState.ValuePair<int>(AssociatedObject.StateOfObject.ShapeOfObject.X, AssociatedObject.StateOfObject.ShapeOfObject.Y);
        }
        else if (invalidPlacement)
        {
            // Move monster back to where it was when user started editing
            AssociatedObject.StateOfObject.MoveToPoint(startPosition.x, startPosition.y);
            // The grid is refreshed after the revert so its occupancy matches the restored cell.
            GridController.Instance.UpdateGrid(AssociatedObject.StateOfObject);
        }
    }

    public override void DragStarted()
    {
        // FindClosestFootprint reads footPrints, so the list must be built first.
        FindFreeFootprints();

        // If monster is in wrong position using the FindClosestFootprint to get the point to the closest footprint
        // avilable otherwise use the monster position since it is in a correct place.
        if ((AssociatedObject.StateOfObject as BasicMonsterState).IsInWrongPlace())
        {
            // With false, the search starts from the first footprint and uses a radius derived
            // from the root shape instead of the snapping radius.
            currentFootprintPos = FindClosestFootprint(false);
            // The offset is the monster's world corner minus the footprint, so currentFootprintPos
            // + TotalOffset still lands on where the monster really is.
            TotalOffset = new Vector3(AssociatedObject.StateOfObject.ShapeOfObject.X, 0f, AssociatedObject.StateOfObject.ShapeOfObject.Y) * GridObjectState.CELL_WIDTH - currentFootprintPos;
            prevOffset = TotalOffset;
        }
        else
        {
            currentFootprintPos = new Vector3(AssociatedObject.StateOfObject.ShapeOfObject.X, 0f, AssociatedObject.StateOfObject.ShapeOfObject.Y) * GridObjectState.CELL_WIDTH;
            TotalOffset = Vector3.zero;
            prevOffset = Vector3.zero;
        }
        outSnappingOffsetSumm = Vector3.zero;

        TownManager.Instance.MonsterDragStart();
    }

    public override void Drag(Vector2 previousScreenPos, Vector2 currentScreenPos)
    {
        // The pointer delta is taken between two points on the touch collider, so it is in world
        // units.
        Vector3 diff = TouchCollider.Instance.GetTouchColliderPoint(currentScreenPos) - TouchCollider.Instance.GetTouchColliderPoint(previousScreenPos);
        TotalOffset += diff;

        Vector3 footprintPos = FindClosestFootprint();
        // Example: footprint at (10,0,10), TotalOffset (3,0,0), candidate at (14,0,10); the gap is
        // (-1,0,0), squared 1 < 25, so the monster snaps.
        if (SQR_SNAPPING_RADIUS > (currentFootprintPos + TotalOffset - footprintPos).sqrMagnitude)
        {
            float xCoordinateNextFootprint = footprintPos.x / GridObjectState.CELL_WIDTH;
            float yCoordinateNextFootprint = footprintPos.z / GridObjectState.CELL_WIDTH;
            // Dividing by CELL_WIDTH and rounding turns the footprint's world position into cell
            // indices.
            AssociatedObject.StateOfObject.MoveToPoint(Mathf.RoundToInt(xCoordinateNextFootprint), Mathf.RoundToInt(yCoordinateNextFootprint));
            TransformUtils.SetPosition(AssociatedObject.BacklightController.transform, AssociatedObject.transform.position);

            //Set the new TotalOffset to be used as previous when switching between snapped and dragged
            TotalOffset = currentFootprintPos + TotalOffset - footprintPos;
            currentFootprintPos = footprintPos;
            prevOffset = Vector3.zero;
            outSnappingOffsetSumm = Vector3.zero;
        }
        else
        {
            //Only use the diference since last off calculated off for the total offset on manual dragging
            Vector3 offset = TotalOffset - prevOffset;
            ApplyOffset(offset, outSnappingOffsetSumm);
            outSnappingOffsetSumm += offset;
            // Once the free-drag sum passes CELL_WIDTH_H on x or z, the state is moved by the
            // rounded number of cells.
            if (Mathf.Abs(outSnappingOffsetSumm.x) > GridObjectState.CELL_WIDTH_H || Mathf.Abs(outSnappingOffsetSumm.z) > GridObjectState.CELL_WIDTH_H)
            {
                // If the total is greater the one cell in any direction the ItemState needs to be updated
                Vector3 roundSummDiff = new Vector3(Mathf.Round(outSnappingOffsetSumm.x / GridObjectState.CELL_WIDTH), 0, Mathf.Round(outSnappingOffsetSumm.z / GridObjectState.CELL_WIDTH));
                Vector3 offsetAccepted = AssociatedObject.StateOfObject.TranslateWithConstraints((int)roundSummDiff.x, (int)roundSummDiff.z, ObjectsConfig.Instance.Root.Shape);
                // The backlight moves by the cell offset the state returns, not by the requested
                // one.
                AssociatedObject.BacklightController.transform.position += offsetAccepted * GridObjectState.CELL_WIDTH;
                // The sum becomes the remaining gap between model and backlight, so sub-cell
                // movement carries over to later steps.
                outSnappingOffsetSumm = AssociatedObject.transform.position - AssociatedObject.BacklightController.transform.position;
            }
            // This becomes the baseline for the next step's delta.
            prevOffset = TotalOffset;
        }

        // Forbidden cells are highlighted again after every move, whether it snapped or not.
        OnDrag();
    }

    public override void OnDrag()
    {
        AssociatedObject.BacklightController.HighlightForbiddenCells((AssociatedObject.StateOfObject as BasicMonsterState).IsInWrongPlace());
    }

    public override void DragCompleted(Vector2 screenPosition, Vector2 meanTouchDirection)
    {
        // Moves the model onto the backlight, which marks the cell the state ended on.
        Vector3 diff = AssociatedObject.BacklightController.transform.position - AssociatedObject.transform.position;
        ApplyOffset(diff, outSnappingOffsetSumm);
        IEnumerable<GridObjectState> fitCollection = AssociatedObject.StateOfObject.FitnessCollection(AssociatedObject.StateOfObject.ShapeOfObject, GridObjectState.EShape.RoomMonsterCell);
        var fIter = fitCollection.GetEnumerator();
        // Only the first fitting object is checked; if it is not a RoomState, the cast gives null
        // and the drop is invalid.
        RoomState roomState = fIter.MoveNext() ? fIter.Current as RoomState : null;

        invalidPlacement = null == roomState || (AssociatedObject.StateOfObject as BasicMonsterState).IsInWrongPlace();
        // In single-room edit mode a valid drop is not nested and its coordinates are not updated.
        if (!invalidPlacement && !TownManager.Instance.IsInSingleRoomEditMode)
        {
            roomState.NestObject(AssociatedObject.StateOfObject);

            TownManager.Instance.UpdateCoordinates(AssociatedObject.StateOfObject);
        };

        TownManager.Instance.MonsterDragEnd();
    }

    private Vector3 FindClosestFootprint(bool inSnapZone = true)
    {
        // In the snap zone the search starts at the current footprint, so another footprint wins
        // only if it is strictly closer; otherwise it starts at the first footprint, or at zero
        // when there is none.
        Vector3 footprintPos = inSnapZone ? new Vector3(currentFootprintPos.x, currentFootprintPos.y, currentFootprintPos.z) : (footPrints.Count > 0 ? footPrints[0] : Vector3.zero);
        // Integer halves are truncated, so Width 7 and Height 5 give 3*3 + 2*2 = 13.
        float minSqrDelta = inSnapZone ? SQR_SNAPPING_RADIUS : (((uint)ObjectsConfig.Instance.Root.Shape.Width / 2)* ((uint)ObjectsConfig.Instance.Root.Shape.Width / 2) + ((uint)ObjectsConfig.Instance.Root.Shape.Height / 2) * ((uint)ObjectsConfig.Instance.Root.Shape.Height / 2));
        for (int i = 0; i < footPrints.Count; i++)
        {
            // Distance is measured from the dragged point, not from the monster's cell.
            float sqrDelta = (footPrints[i] - (currentFootprintPos + TotalOffset)).sqrMagnitude;
            if (minSqrDelta > sqrDelta)
            {
                minSqrDelta = sqrDelta;
                footprintPos = footPrints[i];
            }
        }
        return footprintPos;
    }

    private void FindFreeFootprints()
    {
        footPrints = new List<Vector3>();

        // Each monster is removed from this list once it blocks a footprint, so it can block only
        // one.
        List<FarmDungeonObject> monsters = new List<FarmDungeonObject>();
        foreach (FarmDungeonObject farmObj in TownManager.Instance.DungeonObjects)
        {
            if (EObjectKind.Monster == farmObj.StateOfObject.ObjectKind)
            {
                monsters.Add(farmObj);
            }
        }

        foreach (FarmDungeonObject farmObj in TownManager.Instance.DungeonObjects)
        {
            // Only rooms with a level above zero and a footsteps list are scanned.
            if (EObjectKind.Room == farmObj.StateOfObject.ObjectKind && farmObj.StateOfObject.ObjectLevel > 0 && null != farmObj.BacklightController && null != farmObj.BacklightController.MonstersFootsteps)
            {
                using (LinkedList<MonsterFootstepsBacklight>.Enumerator iterator = farmObj.BacklightController.MonstersFootsteps.GetEnumerator())
                {
                    while (iterator.MoveNext())
                    {
                        Vector3 pos = iterator.Current.transform.position;
                        bool isOccupied = false;
                        for (int i = 0; i < monsters.Count; i++)
                        {
                            // The bounds are inclusive, so a monster exactly CELL_WIDTH_H from the
                            // centre still counts as occupying the footprint.
                            if (monsters[i] != AssociatedObject //Not the dragging monster
                                && monsters[i].transform.position.x >= pos.x - GridObjectState.CELL_WIDTH_H
                                && monsters[i].transform.position.x <= pos.x + GridObjectState.CELL_WIDTH_H
                                && monsters[i].transform.position.z >= pos.z - GridObjectState.CELL_WIDTH_H
                                && monsters[i].transform.position.z <= pos.z + GridObjectState.CELL_WIDTH_H)
                            {
                                isOccupied = true;
                                monsters.RemoveAt(i);
                                break;
                            }
                        }

                        if (false == isOccupied)
                        {
                            //The object position vector is on the center of the footprint, the half cell offset makes it the bot left corner of the footprint.
                            footPrints.Add(pos + new Vector3(-GridObjectState.CELL_WIDTH_H, 0, -GridObjectState.CELL_WIDTH_H));
                        }
                    }
                }
            }
        }
    }
}
