/*
 * Lets gameplay code queue debug shapes that OnDrawGizmos renders in the scene view. The shapes
 * are spheres, cubes, lines and wire cubes, each with a color and a count of remaining draws.
 * Instance returns a cached component, or finds one in the scene, or creates a new GameObject
 * carrying one. The Draw* methods build typed shape objects and pass them to AddObject with an
 * optional key. OnDrawGizmos draws the gizmosObjects list, counts each entry down and drops
 * expired ones. The ClearAll inspector flag empties the list on the next Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class GizmosDebugger : MonoBehaviour {
    public bool ClearAll;
    private static GizmosDebugger instance;

    public static GizmosDebugger Instance {
        get {
            // Unity's overloaded null check also treats a destroyed component as null, so the
            // lookup runs again after destruction.
            if (instance == null) {
                instance = FindObjectOfType<GizmosDebugger>();

                if (instance == null){
                    var newGameObject = new GameObject("gizmos_debugger");
                    instance = newGameObject.AddComponent<GizmosDebugger>();
                }
            }

            return instance;
        }
    }

    public void Clear() {
        gizmosObjects.Clear();
    }

    /// <summary>
    /// The int.MaxValue default makes a shape effectively persistent until cleared.
    /// </summary>
    public void DrawSphere(Vector3 aPosition, Color aColor, float aSize = 2, int key = -1, int aFramesCount = int.MaxValue) {
        var sphere = new GizmosVectorPoint();
        sphere.Color = aColor;
        sphere.FramesLeft = aFramesCount;
        sphere.Position = aPosition;
        sphere.Size = aSize;
        AddObject(sphere, key);
    }

    /// <summary>
    /// Stores the Transform rather than its position, so the marker follows the object when it
    /// moves.
    /// </summary>
    public void DrawSphere(Transform aPosition, Color aColor, float aSize = 2, int key = -1) {
        var sphere = new GizmosTransformPoint();
        sphere.Color = aColor;
        sphere.FramesLeft = int.MaxValue;
        sphere.Transform = aPosition;
        sphere.Size = aSize;
        AddObject(sphere, key);
    }

    public void DrawLine(Vector3 aStart, Vector3 aEnd, Color aColor, int key = -1, int aFramesCount = int.MaxValue) {
        var line = new GizmosLine();
        line.Color = aColor;
        line.pointA = aStart;
        line.pointB = aEnd;
        line.FramesLeft = aFramesCount;
        AddObject(line, key);
    }

    public void DrawWireCube(Vector3 size, Vector3 center, Color aColor, int aFramesCount = int.MaxValue) {
        var line = new GizmosWireCube();
        line.Color = aColor;
        line.size = size;
        line.center = center;
        line.FramesLeft = aFramesCount;
        AddObject(line, -1);
    }

    public void AddObject(GizmosObject obj, int key) {
    }

    public void Update() {
        if (ClearAll) {
            gizmosObjects.Clear();
            // The flag resets itself, so ticking it in the inspector clears the list once.
            ClearAll = false;
        }
    }

    public void OnDrawGizmos() {
        // Walks backwards so removing an entry does not skip the next one. FramesLeft counts gizmo
        // draw calls, so a count of 1 draws a shape exactly once.
        for (var i = gizmosObjects.Count - 1; i >= 0; i--) {
            gizmosObjects[i].Draw();
            gizmosObjects[i].FramesLeft--;
            if (gizmosObjects[i].FramesLeft <= 0)
                gizmosObjects.Remove(gizmosObjects[i]);
        }

        // This only warns past 10000 entries; nothing is trimmed.
        if (gizmosObjects.Count > 10000) {
            Debug.LogWarning(
                "There are two many debug objects, that may drastically affect performance. Consider rising this limit or fix possible leaks");
        }
    }

    private List<GizmosObject> gizmosObjects = new List<GizmosObject>();

    public class GizmosObject {
        public int FramesLeft;
        public int Key;
        public Color Color;

        public virtual void Draw() {
            // Subclasses call this first so Gizmos.color is set before they draw.
            Gizmos.color = Color;
        }
    }

    public class GizmosPoint : GizmosObject {
        public float Size;
    }

    public class GizmosLine : GizmosObject {
        public Vector3 pointA;
        public Vector3 pointB;

        public override void Draw() {
            base.Draw();
            Gizmos.DrawLine(pointA, pointB);
        }
    }

    public class GizmosWireCube : GizmosObject {
        public Vector3 center;
        public Vector3 size;

        public override void Draw() {
            base.Draw();
            Gizmos.DrawWireCube(center, size);
        }
    }

    public class GizmosVectorPoint : GizmosPoint {
        public Vector3 Position;

        public override void Draw() {
            base.Draw();
            // Draws an axis-aligned cube whose side length is Size.
            Gizmos.DrawCube(Position, Vector3.one * Size);
        }
    }

    public class GizmosTransformPoint : GizmosPoint {
        public Transform Transform;

        public override void Draw() {
            base.Draw();

            // Size is the sphere radius, read at the transform's position at the time of drawing.
            Gizmos.DrawSphere(Transform.position, Size);
        }
    }
}
