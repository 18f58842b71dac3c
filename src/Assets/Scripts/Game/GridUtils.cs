/*
 * Static helpers over the user's object registry for checking the dungeon layout and rebuilding
 * corridors. IterateDungeonObjects marks rooms, obstacles and optionally monsters as misplaced or
 * unreachable, and the two wrongly-placed queries fold its callback results. Corridor regeneration
 * first destroys the corridors attached to the affected rooms, then draws the whole object tree
 * into a GameMap through GenerateMap. It then grows new corridors from door zones, updating that
 * map after each one so later corridors take earlier ones into account. Other helpers pick the
 * object under a world point and collect the sub-shapes that match a mask.
 */
namespace MelroLor {
  using UnityEngine;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;

  using Debug = UnityEngine.Debug;
  using PNet;

  public class GridUtils {
    public GridUtils() {
    }

    /// <summary>
    /// True if the callback reports any misplaced or unreachable object; monsters are included in
    /// the check.
    /// </summary>
    public static bool AreThereWronglyPlacedObject(UserContext context) {
      bool result = false;
      IterateDungeonObjects(context, true, (dungeonObject, wrongPlace) => {
        if (wrongPlace) {
          result = true;
        }
      });
      return result;
    }
    
    /// <summary>
    /// Collects the flagged objects in registry order; with no entrance the list is empty, because
    /// the iteration then reports nothing.
    /// </summary>
    public static IEnumerable<GridObjectState> WronglyPlacedObjects(UserContext context) {
      List<GridObjectState> invalidObjects = new List<GridObjectState>();
      IterateDungeonObjects(context, true, (dungeonObject, wrongPlace) => {
        if (wrongPlace) {
          invalidObjects.Add(dungeonObject);
        }
      });
      return invalidObjects;
    }

    /// <summary>
    /// Calls the callback once for each room, obstacle and, when withMonsters is set, monster,
    /// passing whether it is misplaced or unreachable from the entrance. Without an entrance the
    /// callback is never called.
    /// </summary>
    public static void IterateDungeonObjects(UserContext context, bool withMonsters, Action<DungeonObjectState, bool> iterateCallback) {
      var root = context.Registry.Root;
      var entrance = context.Registry.Entrance;
      var dungeonObjects = new List<DungeonObjectState>();

      foreach (KeyValuePair<int, GridObjectState> gpair in context.Registry) {
        DungeonObjectState dungeonObject = gpair.Value as DungeonObjectState;
        if (dungeonObject != null) {
          if (dungeonObject.ObjectKind == EObjectKind.Room
              || (dungeonObject.ObjectKind == EObjectKind.Monster && withMonsters)
              || dungeonObject.ObjectKind == EObjectKind.Obstacle) {
            dungeonObjects.Add(dungeonObject);  
          }
        }
      }


      // The unreachable rooms are computed once and shared by every iteration of the loop.
      if (entrance != null) {
        var unreachableRooms = entrance.UnreachableRooms();

        foreach (DungeonObjectState objectState in dungeonObjects)
        {
          bool wrongPlace = false;
          // Rooms get no placement check here, so they are flagged only through reachability.
          // Obstacles must pass the root's restrictions against rooms and obstacles, and monsters
          // use their own placement check.
          switch (objectState.ObjectKind) {
            case EObjectKind.Obstacle:
              wrongPlace = !root.CheckRestrictions(objectState.ShapeOfObject, GridObjectState.EShape.Room | GridObjectState.EShape.Obstacle);
              break;
            case EObjectKind.Monster:
              wrongPlace = (objectState as BasicMonsterState).IsInWrongPlace();
              break;
          }

          bool unreachable = false;
          // Compares references, so the object counts as unreachable only if the same instance is
          // in the list.
          foreach (GridObjectState room in unreachableRooms) {
            if (objectState == room) {
              unreachable = true;
              break;
            }
          }

          iterateCallback(objectState, wrongPlace || unreachable);
        }
      }
    }

    /// <summary>
    /// With no modified object, every room in the registry gets new corridors. Otherwise only the
    /// unreachable rooms are processed, plus the modified object, which is added once even if it is
    /// also unreachable.
    /// </summary>
    public static void GenerateCorridors(UserContext context, GridObjectState lastModifiedObject = null, Action<CorridorState> removedCorridorCallback = null) {
      List<GridObjectState> rooms;
      if (lastModifiedObject == null) {
        rooms = new List<GridObjectState>();
        foreach (KeyValuePair<int, GridObjectState> pair in context.Registry) {
          if (pair.Value.ObjectKind == EObjectKind.Room) {
            rooms.Add(pair.Value);
          }
        }
      } else {
        rooms = new List<GridObjectState>();
        if (context.Registry.Entrance != null) {
            rooms.AddRange(context.Registry.Entrance.UnreachableRooms());  
        }

        if (!rooms.Contains(lastModifiedObject)) {
          rooms.Add(lastModifiedObject);  
        }
      }

      // Old corridors must be removed before the map is built; otherwise GenerateMap would still
      // mark their cells as Corridor and the door zones below would look already connected.
      foreach (GridObjectState room in rooms) {
        GridUtils.RemoveRoomCorridors(room, removedCorridorCallback);
      }

      GameMap gameMap = GridUtils.GenerateMap(context.Registry.Root);  

      foreach (GridObjectState room in rooms) {
        // Rooms that break the root's room/obstacle restrictions get no corridors.
        if (context.Registry.Root.CheckRestrictions(room.ShapeOfObject, GridObjectState.EShape.Room | GridObjectState.EShape.Obstacle)) {
          foreach (GridObjectState.Shape zone in room.ShapeOfObject.Zones) {
            if ((zone.CategoryMask & GridObjectState.EShape.Door) != 0) {
              bool intersects = false;
              // A door zone with any cell already on a corridor is treated as connected and
              // skipped.
              foreach (GridObjectState.ValuePair<int> offset in zone) {
                if (gameMap.IsIntersect(offset.x, offset.y, GridObjectState.EShape.Corridor)) {
                  intersects = true;    
                }  
              }

              if (intersects) {
                continue;
              }

              GridObjectState corridor = CorridorState.TryCorridorWithMap(zone, room, context, gameMap);
              if (corridor != null) {
                // The new corridor is written into the map at once, so later door checks and
                // TryCorridorWithMap calls see its cells.
                context.Registry.Root.NestObject(corridor);
                gameMap.UpdateWithShape(corridor.ShapeOfObject);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Corridors are gathered first and destroyed afterwards, so that nothing is destroyed while
    /// the registry is still being enumerated.
    /// </summary>
    public static void RemoveAllCorridors(UserContext context) {
      LinkedList<GridObjectState> removal = new LinkedList<GridObjectState>();

      foreach (KeyValuePair<int, GridObjectState> pair in context.Registry) {
        if (pair.Value.ObjectKind.Equals(EObjectKind.Corridor)) {
          CorridorState corridor = pair.Value as CorridorState;
          removal.AddLast(corridor);
        }
      }

      foreach (GridObjectState corridor in removal) {
        corridor.Destroy();  
      }
    }

    /// <summary>
    /// Copies the corridors out of ConnectedObjects before destroying them, and calls the callback
    /// on each one just before its Destroy.
    /// </summary>
    public static void RemoveRoomCorridors(GridObjectState lastModifiedObject, Action<CorridorState> removedCorridorCallback = null) {
      LinkedList<GridObjectState> removal = new LinkedList<GridObjectState>();
      foreach (GridObjectState state in lastModifiedObject.ConnectedObjects) {
        if (state.ObjectKind == EObjectKind.Corridor) {
          removal.AddLast(state);  
        }
      }

      foreach (GridObjectState corridor in removal) {
        if (removedCorridorCallback != null) {
          removedCorridorCallback(corridor as CorridorState);
        }
        corridor.Destroy();
      }
    }

    /// <summary>
    /// The root gets the key int.MaxValue and takes its shape from the configured root shape.
    /// </summary>
    public static void CreateRoot(UserContext context) {
      new GridObjectState(int.MaxValue, context).ShapeOfObject.InitWithShape(ObjectsConfig.Instance.Root.Shape);  
    }

    /// <summary>
    /// Tests a 1x1 shape at the point's cell and prefers a corridor over a room; returns null if
    /// neither fits.
    /// </summary>
    public static GridObjectState GetStateFromWorldCoordinate(UserContext context, Vector3 coordinate) {
      GridObjectState.ValuePair<int> offset = GridObjectState.Shape.GetCellCoordinate(coordinate);
      GridObjectState.Shape shape = new GridObjectState.Shape(offset.x, offset.y, 1, 1);  
      
      // Only the first match from FitnessCollection is used.
      using (IEnumerator<GridObjectState> enumerator = context.Registry.Root.FitnessCollection(shape, GridObjectState.EShape.Corridor).GetEnumerator()) {
        GridObjectState state = enumerator.MoveNext() ? enumerator.Current : null;

        if (state == null) {
          using (IEnumerator<GridObjectState> roomEnumerator = context.Registry.Root.FitnessCollection(shape, GridObjectState.EShape.Room).GetEnumerator()) {
            state = roomEnumerator.MoveNext() ? roomEnumerator.Current : null;
          }

          return state;
        } else {
          return state;
        }
      }
    }

    /// <summary>
    /// Walks the room's shape tree breadth-first, including the top shape itself, and returns every
    /// shape that shares at least one bit with mask, in that order.
    /// </summary>
    public static List<GridObjectState.Shape> GetShapes(GridObjectState RoomState, GridObjectState.EShape mask) {
      List<GridObjectState.Shape> shapes = new List<GridObjectState.Shape>();
      Queue<GridObjectState.Shape> queue = new Queue<GridObjectState.Shape>();
      GridObjectState.Shape curr = null;
      queue.Enqueue(RoomState.ShapeOfObject);
      while (queue.Count != 0) {
        curr = queue.Dequeue();
        foreach (GridObjectState.Shape s in curr.Zones) {
          queue.Enqueue(s);
        }

        if (((int) curr.CategoryMask & (int) mask) > 0) {
          shapes.Add(curr);
        }
      }
      return shapes;
    }

    /// <summary>
    /// Draws root and its whole child hierarchy into a new GameMap. An excluded state is skipped
    /// along with all its descendants, since its children are never enqueued.
    /// </summary>
    public static GameMap GenerateMap(GridObjectState root, params GridObjectState[] excludeStates) {
      GameMap gameMap = new GameMap(root.ShapeOfObject);
      Queue<GridObjectState> stateQueue = new Queue<GridObjectState>();
      Queue<GridObjectState.Shape> shapeQueue = new Queue<GridObjectState.Shape>();
      stateQueue.Enqueue(root);
      GridObjectState state = null;
      GridObjectState.Shape shape = null;

      while (stateQueue.Count != 0) {
        state = stateQueue.Dequeue();
        foreach (GridObjectState childState in state.ChildObjects) {
          bool skip = false;
          for (int i = 0; !skip && i < excludeStates.Length; i++) {
            skip = excludeStates[i] == childState;
          }

          if (!skip) {
            stateQueue.Enqueue(childState);    
          }
        }

        // Each state's shape and all its nested zones are ORed in, so door and other zone bits sit
        // alongside the parent's own mask.
        shapeQueue.Enqueue(state.ShapeOfObject);
        while (shapeQueue.Count != 0) {
          shape = shapeQueue.Dequeue();
          gameMap.UpdateWithShape(shape);
          
          foreach (GridObjectState.Shape zone in shape.Zones) {
            shapeQueue.Enqueue(zone); 
          }
        }
      }
      return gameMap;
    }
  }
}
