using MelroLor;
using System.Collections.Generic;
using UnityEngine;

public class ObjectBacklightController : MonoBehaviour
{
    FarmDungeonObject attachedObject = null;

    LinkedList<StaticCellBacklight> redSurrounding = new LinkedList<StaticCellBacklight>();
    LinkedList<MonsterFootstepsBacklight> monstersFootsteps = new LinkedList<MonsterFootstepsBacklight>();

    public LinkedList<MonsterFootstepsBacklight> MonstersFootsteps
    {
        get { return monstersFootsteps; }
    }

    public void Init(FarmDungeonObject dungeonObject)
    {
        // Only the first call binds an object; later calls are ignored, so the upgrade handler is
        // subscribed once.
        if (null == attachedObject)
        {
            attachedObject = dungeonObject;
            InitHighlightingCells();
            UpdateCellsVisibility();
            // Footsteps created hidden at level 0 are revealed once an upgrade completes.
            dungeonObject.StateOfObject.OnUpgradeFinished += () => 
            {
                foreach (MonsterFootstepsBacklight step in monstersFootsteps)
                {
                    step.gameObject.SetActive(true);
                }
            };
        }
    }

    public void HighlightForbiddenCells(bool highlight)
    {
        foreach (var cell in redSurrounding)
        {
            (cell as StaticCellBacklight).Type = StaticCellBacklight.ECellType.Red;
            cell.NeedsToBeShown = highlight;
        }
    }

    /// <summary>
    /// Hides only the red cells; footstep visibility is left to the object level and upgrade
    /// handler.
    /// </summary>
    public virtual void UpdateCellsVisibility()
    {
        foreach (SingleCellBacklightObject cell in redSurrounding)
        {
            cell.NeedsToBeShown = false;
        }
    }

    /// <summary>
    /// === Cells highlighting initialization ===
	/// Highlighting cells is an approach to visualization of cells that can potentially be occupied 
	/// by a dungeon object.
	/// Goals: when dungeon object is created and placed in the world, it should create several highlighting 
	/// cells for every unit of the core grid object shape currently occupied by our object:
	/// - Create cells "under" monster upgradeable grid object - in case the monster is an upgradeable 
	/// monster building. Those cells shows the area of the future monster upgradeable object.
    /// </summary>
    public void InitHighlightingCells()
    {
        foreach(var part in attachedObject.StateOfObject.ShapeOfObject)
        {
            InstantiateCell(part.x, part.y);
        }
    }

    public void InstantiateCell(int gridX, int gridY)
    {
		// Create cells for monster upgrade units
        GridObjectState.Shape unitShape = new GridObjectState.Shape(gridX, gridY, 1, 1);
        // Units that fit a RoomMonsterCell get footsteps; other units get red cells only for
        // Monster objects, and nothing otherwise.
        if (attachedObject.StateOfObject.ShapeOfObject.CanFit(unitShape, GridObjectState.EShape.RoomMonsterCell))
        {
            GameObject monsterCollisionField = Instantiate(GridController.Instance.MonstersFootstepsPrefab) as GameObject;
            MonsterFootstepsBacklight step = monsterCollisionField.GetComponent<MonsterFootstepsBacklight>();
            Vector3 localPosition = unitShape.UnityCenter;
            // Lifted slightly above the ground plane, the same offset used for the aggro marker.
            localPosition.y = 0.1f;

            TransformUtils.SetPosition(step.transform, localPosition, 0.0000000001f);

            monstersFootsteps.AddLast(step);
            step.transform.parent = transform;
            step.ParentRoom = attachedObject.StateOfObject;
            // Footsteps stay hidden until the object has been upgraded past level 0.
            step.gameObject.SetActive(attachedObject.StateOfObject.ObjectLevel == 0 ? false : true);
        }
        else if (attachedObject.StateOfObject.ObjectKind == EObjectKind.Monster)
        {
            // Create cells to visualize collision with other dungeon objects on the map
            StaticCellBacklight curCellComponent = GridController.Instance.CreateCell(gridX, gridY, attachedObject.StateOfObject, StaticCellBacklight.ECellType.Red);
            curCellComponent.Type = StaticCellBacklight.ECellType.Red;
            redSurrounding.AddLast(curCellComponent);
            curCellComponent.transform.parent = transform;
        }


    }
}
