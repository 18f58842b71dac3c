/*
 * Hides the wall pieces of a room where corridors attach. When the network client signals
 * initialization, Init takes the room's grid state and maps child objects named Wall_N to grid
 * cells by their position on the perimeter. It then shows every wall except those at the start or
 * end cell of each connected corridor. It also instantiates door objects scaled to match their new
 * parent.
 */
using MelroLor;
using System.Collections.Generic;
using UnityEngine;

public class WallsVisibilityController : MonoBehaviour
{
    public GameObject DoorObject;

    protected DungeonObjectState dungeonObject;
    /// <summary>
    /// Keys are cell coordinates relative to the Min corner of the room shape, filled by
    /// CashWallObjects.
    /// </summary>
    protected Dictionary<GridObjectState.ValuePair<int>, GameObject> wallObjects = new Dictionary<GridObjectState.ValuePair<int>, GameObject>();

    public void Awake()
    {
        // Init runs on every network initialization event, but only the first call, made while no
        // state is held, does any work.
        NetworkClient.Instance.OnNetworkInitialized += Init;
    }

    public void OnDestroy()
    {
        if (NetworkClient.Instance != null)
        {
            NetworkClient.Instance.OnNetworkInitialized -= Init;
        }
    }

    public void Init()
    {
        // Prefers the state of a BaseDungeonObject and otherwise expects a RaidRoomComponent on
        // the same object.
        if (dungeonObject == null)
        {
            var baseObject = GetComponent<BaseDungeonObject>();
            var roomObject = GetComponent<RaidRoomComponent>();
            if (baseObject != null)
            {
                dungeonObject = baseObject.StateOfObject;
            }
            else
            {
                dungeonObject = roomObject.FarmState;
            }
            CashWallObjects(dungeonObject);
            UpdateWallsVisibility(dungeonObject);
        }
    }

    public GameObject CreateDoorObject(Transform parentTransform)
    {
        var prefabObject = DoorObject;
        var newDoorObject = Instantiate(prefabObject) as GameObject;
        //Fix scale issues
        Vector3 globalScale = Vector3.one;
        // Multiplies the local scales of the prefab's ancestors, leaving out the prefab itself,
        // then divides by the new parent's scale, e.g. ancestors scaled 2 under a parent scaled 4
        // give a local scale of 0.5.
        for (var temp = DoorObject.transform.parent; temp != null; temp = temp.transform.parent)
        {
            globalScale.Scale(temp.transform.localScale);
        }
        globalScale.Scale(new Vector3(1f / parentTransform.localScale.x, 1f / parentTransform.localScale.y, 1f / parentTransform.localScale.z));
        newDoorObject.transform.parent = parentTransform;
        newDoorObject.transform.localRotation = Quaternion.identity;
        newDoorObject.transform.localScale = globalScale;
        newDoorObject.transform.localPosition = Vector3.zero;
        // The door is placed at the parent's origin and then raised by the prefab's world height.
        newDoorObject.transform.position += Vector3.up * prefabObject.transform.position.y;
        newDoorObject.SetActive(true);
        return newDoorObject;
    }

    public void UpdateWallsVisibility(GridObjectState stateOfObject)
    {
        var hideWallByShape = new System.Action<GridObjectState.Shape>(
                (shape) =>
                {
                    // Turns a corridor end cell into the room-relative key used by wallObjects;
                    // cells without a wall piece are ignored.
                    var key = new GridObjectState.ValuePair<int>(shape.Min.x - stateOfObject.ShapeOfObject.Min.x, shape.Min.y - stateOfObject.ShapeOfObject.Min.y);
                    if (wallObjects.ContainsKey(key))
                    {
                        wallObjects[key].SetActive(false);
                    }
                }
            );

        // Every wall is shown again first, so a wall hidden for a corridor becomes visible once
        // that corridor is no longer connected.
        foreach (var pair in wallObjects)
        {
            pair.Value.SetActive(true);
        }

        foreach (var conObject in stateOfObject.ConnectedObjects)
        {
            // Every connected object is treated as a CorridorState.
            var state = conObject as CorridorState;
            hideWallByShape(state.Start);
            hideWallByShape(state.End);
        }
    }

    public void CashWallObjects(GridObjectState stateOfObject)
    {
        wallObjects.Clear();
        var wallPreffix = "Wall";
        // Matches children whose names begin with Wall and reads N from names of the form Wall_N,
        // where N counts positions around the perimeter.
        TransformUtils.ForEachChild(base.transform, (t) => { return t.name.StartsWith(wallPreffix); }, (t) =>
        {
            string[] separatedName = t.name.Split('_');
            if (separatedName.Length != 2)
            {
                Debug.LogError("This object has wrongly named wall part", this);
            }

            int number = int.Parse(separatedName[1]);

            int width = (int)stateOfObject.ShapeOfObject.Width;
            int height = (int)stateOfObject.ShapeOfObject.Height;
            int level = 0;

            GridObjectState.ValuePair<int> key = new GridObjectState.ValuePair<int>();
            // Each call moves to the next edge by subtracting the previous edge length minus two
            // from number and checking that the rest fits the next edge. Because number changes
            // with each call, the else-if order of top, right, bottom, then left matters.
            var checkEdge = new System.Func<bool>(() =>
            {
                int edgeLenght = (level % 2 == 0) ? width : height;
                int anotherEdgeLength = (level % 2 == 0) ? height : width;
                level++;

                number -= (edgeLenght - 2);
                return number < anotherEdgeLength - 1;
            });

            // Trace with width 4 and height 3: Wall_0 to Wall_2 sit on the top row at y 2. Wall_3
            // becomes 1 after the first check, giving (3, 1). Wall_4 becomes 2 and fails that
            // check, then becomes 1, giving (2, 0).
            if (number < width - 1)
            {
                key.x = number;
                key.y = height - 1;
            }
            else if (checkEdge())
            {
                key.x = width - 1;
                key.y = height - 1 - number;
            }
            else if (checkEdge())
            {
                key.x = width - 1 - number;
                key.y = 0;
            }
            else if (checkEdge())
            {
                key.x = 0;
                key.y = number;
            }
            wallObjects.Add(key, t.gameObject);
        });
    }
}
