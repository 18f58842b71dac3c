/*
 * Keeps the scene's corridor visuals (door objects and cell backlights) in step with the corridor
 * states held in the client context, and flags dungeon objects that are in the wrong place.
 * UpdateGrid drives the cycle: GridUtils regenerates corridors and calls CorridorRemoved for each
 * one it drops, RebuildCorridorsVisuals then builds visuals for any registry corridor not yet
 * tracked, and HighlightWrongRooms updates room frames. Two dictionaries keyed by CorridorState
 * record which pooled objects belong to each corridor, and a present key means that corridor is
 * not rebuilt. Dungeon objects are collected into a set in Start and through Register/Unregister
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using MelroLor;
using MelroLor.Rpc.DTO;

public class GridController : MonoBehaviour {

    #region Instantiatable Prefabs

    [SerializeField]
    private GameObjectPool doorsPool = new GameObjectPool();

    [SerializeField]
    private GameObjectPool corridorsPool = new GameObjectPool();

    [SerializeField]
    private GameObjectPool redCellsPool = new GameObjectPool();

    #endregion Instantiatable Prefabs

    #region Data
    /// <summary>
    /// Searched linearly in HighlightWrongRooms to map a state back to its scene object, matching
    /// by reference.
    /// </summary>
    private HashSet<FarmDungeonObject> dungeonObjects = new HashSet<FarmDungeonObject>();
    /// <summary>
    /// A key here means the corridor's cells are built; removing the key lets
    /// RebuildCorridorsVisuals build them again.
    /// </summary>
    private Dictionary<CorridorState, LinkedList<StaticCellBacklight>> corridorCells = new Dictionary<CorridorState, LinkedList<StaticCellBacklight>>();
    private Dictionary<CorridorState, LinkedList<DoorObject>> corridorDoors = new Dictionary<CorridorState, LinkedList<DoorObject>>();
    #endregion Data

    #region MonstersFootsteps visual
    public GameObject MonstersFootstepsPrefab;
    #endregion MonstersFootsteps visual

    #region PublicMethods
    private static GridController staticInstance = null;
    /// <summary>
    /// Found with FindObjectOfType on first access and cached; it stays null while no
    /// GridController is in the scene, so the search repeats on later calls.
    /// </summary>
    public static GridController Instance {
        get {
            if (null == GridController.staticInstance) {
                GridController.staticInstance = GameObject.FindObjectOfType(typeof(GridController)) as GridController;
            }
            return GridController.staticInstance;
        }
    }

    #region InternalHelperMethods
    /// <summary>
    /// Only Corridor and Red map to a pool; any other type, None included, gives null.
    /// </summary>
    private GameObjectPool GetPoolForCellType(StaticCellBacklight.ECellType type) {
        switch (type) {
            case StaticCellBacklight.ECellType.Corridor:
                return corridorsPool;
            case StaticCellBacklight.ECellType.Red:
                return redCellsPool;
        }
        return null;
    }
    #endregion InternalHelperMethods

    #region DungeonObjectsMethods
    public void RegisterDungeonObject(FarmDungeonObject obj)
    {
        dungeonObjects.Add(obj);
    }
    public void UnregisterDungeonObject(FarmDungeonObject obj)
    {
        dungeonObjects.Remove(obj);
    }
    #endregion DungeonObjectsMethods

    #region CorridorsMethods

    public void Start() {
        var objects = GameObject.FindObjectsOfType<FarmDungeonObject>();
        foreach (var o in objects) {
            this.RegisterDungeonObject(o);
        }
    }

    /// <summary>
    /// Generation runs first so that dropped corridors release their visuals before the rebuild,
    /// which only adds visuals for corridors without entries.
    /// </summary>
    public void UpdateGrid(GridObjectState lastModifiedObject = null) {
        GridUtils.GenerateCorridors(FarmClient.Instance.Context, lastModifiedObject, CorridorRemoved);
        RebuildCorridorsVisuals();
        HighlightWrongRooms();
        FXEnvironment.Instance.UpdateSmallObjectsVisibility();
    }

    /// <summary>
    /// Each door goes back to the pool and under this controller's transform, and the list is
    /// emptied.
    /// </summary>
    public void DestroyDoorVisual(LinkedList<DoorObject> doors) {
        foreach (var item in doors) {
            doorsPool.Adopt(item.gameObject);
            item.transform.parent = this.transform;
        }
        doors.Clear();
    }

    /// <summary>
    /// Null entries are skipped, and the list is not cleared here; callers remove the dictionary
    /// entry themselves. NeedsToBeShown is reset so the pooled cell starts hidden when reused.
    /// </summary>
    public void DestroyCorridorVisual(LinkedList<StaticCellBacklight> cells) {
        foreach (var item in cells) {
            if (null != item) {
                GetPoolForCellType(item.Type).Adopt(item.gameObject);
                item.transform.parent = this.transform;
                item.NeedsToBeShown = false;
            }
        }
    }

    /// <summary>
    /// Does nothing for a corridor that has no tracked visuals.
    /// </summary>
    public void CorridorRemoved(CorridorState corridor) {
        if (corridorDoors.ContainsKey(corridor)) {
            DestroyDoorVisual(corridorDoors[corridor]);
            corridorDoors.Remove(corridor);
        }
        if (corridorCells.ContainsKey(corridor)) {
            DestroyCorridorVisual(corridorCells[corridor]);
            corridorCells.Remove(corridor);
        }
    }

    /// <summary>
    /// The dictionaries are cleared only after each loop, since removing entries inside a foreach
    /// over them would throw.
    /// </summary>
    public void ClearCoridorVisuals() {

        foreach (var item in corridorDoors) {
            DestroyDoorVisual(item.Value);
        }
        corridorDoors.Clear();

        foreach (var item in corridorCells) {
            DestroyCorridorVisual(item.Value);
        }
        corridorCells.Clear();
    }

    public IEnumerable<DoorObject> AdjacentDoors(RoomObjectBase room) {
        var doors = this.AdjacentDoors(room.StateOfObject as RoomState);
        return doors;
    }

    /// <summary>
    /// Builds a new list holding at most one door per corridor: the first door of each connected
    /// corridor whose ParentRoom is this room.
    /// </summary>
    private IEnumerable<DoorObject> AdjacentDoors(RoomState room) {
        var doors = new List<DoorObject>();
        foreach (var kvp in corridorDoors) {
            var corridor = kvp.Key;
            if (corridor.ConnectedObjects.Contains(room)) {
                var doorsOfCorridor = kvp.Value;
                foreach (var door in doorsOfCorridor) {
                    if (door.ParentRoom == room) {
                        doors.Add(door);
                        break;
                    }
                }
            }
        }

        return doors;
    }

    /// <summary>
    /// The pooled object is detached from any parent, and the corridor then places the door against
    /// the given room.
    /// </summary>
    public DoorObject CreateDoor(CorridorState corridor, RoomState room) {
        var doorObject = doorsPool.Instantiate();
        doorObject.transform.parent = null;
        var door = doorObject.GetComponentInChildren<DoorObject>();

        door.ParentRoom = room;
        corridor.SetupDoor(door.transform, room);
        return door;
    }

    public void RebuildCorridorsVisuals() {
        foreach (var kvpObject in FarmClient.Instance.Context.Registry) {
            if (kvpObject.Value.ObjectKind == EObjectKind.Corridor) {
                var corridor = kvpObject.Value as CorridorState;
                // rebuild doors
                if (!corridorDoors.ContainsKey(corridor)) {
                    var doors = new LinkedList<DoorObject>();
                    // One door for each end: the first and last connected objects. If only one
                    // object is connected, both doors belong to that room.
                    doors.AddLast(CreateDoor(corridor, corridor.ConnectedObjects[0] as RoomState));                        
                    doors.AddLast(CreateDoor(corridor, corridor.ConnectedObjects[corridor.ConnectedObjects.Count - 1] as RoomState));
                    corridorDoors.Add(corridor, doors);
                }

                // rebuild cells
                if (!corridorCells.ContainsKey(corridor)) {
                    var corridorCellList = new LinkedList<StaticCellBacklight>();
                    foreach (var cell in corridor.ShapeOfObject) {
                        // we skip cells contained in rooms because they show nothing
                        float costStartSum = corridor.Start.CenterX + corridor.Start.CenterY;
                        float costEndSum = corridor.End.CenterX + corridor.End.CenterY;
                        if (costStartSum > costEndSum && corridor.Start.ContainsCell(cell))
                            continue;
                        if (costStartSum < costEndSum && corridor.End.ContainsCell(cell))
                            continue;

                        // CreateCell resets Type to None, so the next line sets it again.
                        var cellBG = CreateCell(cell.x, cell.y, FarmClient.Instance.Context.Registry.Root, StaticCellBacklight.ECellType.Corridor);
                        cellBG.Type = StaticCellBacklight.ECellType.Corridor;
                        // Shifts by half a cell along the corridor's longer axis: along X when it
                        // is wider, otherwise along Z, which includes square shapes.
                        if (corridor.ShapeOfObject.Width > corridor.ShapeOfObject.Height) {
                            cellBG.transform.localPosition += new Vector3(0.5f, 0.0f, 0.0f) * GridObjectState.CELL_WIDTH;
                        } else {
                            cellBG.transform.localPosition += new Vector3(0.0f, 0.0f, 0.5f) * GridObjectState.CELL_WIDTH;
                        }
                        corridorCellList.AddLast(cellBG);
                    }
                    corridorCells.Add(corridor, corridorCellList);
                }
            }
        }
    }

    public void HighlightWrongRooms()
    {
        // For each dungeon object state and its wrong-place flag, the callback finds the matching
        // scene object; states with no registered object are logged and skipped.
        GridUtils.IterateDungeonObjects(FarmClient.Instance.Context, false, delegate(DungeonObjectState dungeonObjectState, bool wrongPlace) {
            FarmDungeonObject obj = null;
            foreach (var fdo in this.dungeonObjects) {
                if (fdo.StateOfObject == dungeonObjectState) {
                    obj = fdo;
                    break;
                }
            }

            if (null == obj) {
                Debug.LogError("there dungeonObjectState without gameObject: " + dungeonObjectState);
                return;
            }            

            var backlight = obj.BacklightroomController;
            var selection = obj.GetComponent<InteractiveObject>();
            if (null != backlight) {
                // The frame is highlighted only when the object is misplaced and can still be
                // selected.
                backlight.HighlightFrame(wrongPlace && selection.CanBeSelected());
            }
        });
    }

    public StaticCellBacklight CreateCell(int gridX, int gridY, GridObjectState parentState, StaticCellBacklight.ECellType cellType)
    {        
        var cellObject = GetPoolForCellType(cellType).Instantiate();
        cellObject.transform.parent = null;

        // Placed at the grid cell's center as computed from the parent's shape.
        TransformUtils.SetPosition(cellObject.transform, parentState.ShapeOfObject.GetCellCenter(new GridObjectState.ValuePair<int>(gridX, gridY)), 1e-10f);

        var cell = cellObject.GetComponent<StaticCellBacklight>();

        cell.Type = StaticCellBacklight.ECellType.None;
        // Local coordinates are taken from the parent shape's origin. For example, grid (7,4)
        // under a parent at X=5, Y=2 gives (2,2).
        cell.LocalCoordinates.x = gridX - parentState.ShapeOfObject.X;
        cell.LocalCoordinates.y = gridY - parentState.ShapeOfObject.Y;
        cell.ParentObject = parentState;
        return cell;
    }
    #endregion PublicMethods
    #endregion CorridorsMethods
}
