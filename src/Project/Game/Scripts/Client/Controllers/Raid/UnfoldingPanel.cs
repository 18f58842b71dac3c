/*
 * Animates a group of flat panels folding up or opening out around one starting panel.
 * FindSiblings links each panel to its nearest panel in four world directions, in both directions
 * at once. CreateHierarchy walks those links breadth-first from the starting panel, placing a
 * pivot object halfway between each parent and child so the child turns about their shared edge.
 * StartAnimation builds that tree and runs the unfolding or folding coroutine. Each finished panel
 * rotation decrements the starting panel's AnimationsLeft, and reaching zero reports to
 * UnfoldingRoot. FindSiblings must run on the group's panels first, and UnfoldingRoot must be set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MelroLor;
using UnityEngine;

public class UnfoldingPanel : MonoBehaviour 
{
    /// <summary>
    /// Fixed data for one side of a panel: the world direction used to look for a neighbour, the
    /// opposite side as seen from that neighbour, and the axis its pivot turns about.
    /// </summary>
    public struct DirectionInfo
    {
        public Vector3 WorldDirection;
        public EDirection SiblingDirection;
        public Vector3 UnfoldingAxis;

        public DirectionInfo(Vector3 worldDirection, EDirection siblingDirection, Vector3 unfoldingAxis)
        {
            this.WorldDirection = worldDirection;
            this.SiblingDirection = siblingDirection;
            this.UnfoldingAxis = unfoldingAxis;
        }
    }

    public enum EDirection
    {
        Left = 0,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// Filled once by the static constructor with one entry per EDirection value.
    /// </summary>
    protected static readonly Dictionary<EDirection, DirectionInfo> DirectionsInfo;

    [NonSerialized]
    public List<UnfoldingPanel> Neighbours = new List<UnfoldingPanel>();

    [NonSerialized]
    public EDirection ParentDirection;
    [NonSerialized]
    public Transform Pivot;
    [NonSerialized]
    public UnfoldingRoot UnfoldingRoot;

    /// <summary>
    /// Side-to-panel links set by FindSiblings. Neighbours, by contrast, holds only the children in
    /// the tree built by CreateHierarchy.
    /// </summary>
    protected Dictionary<EDirection, UnfoldingPanel> neighbourPanels = new Dictionary<EDirection, UnfoldingPanel>();
    protected int animationsLeft;

    static UnfoldingPanel()
    {
        DirectionsInfo = new Dictionary<EDirection, DirectionInfo>();

        DirectionsInfo.Add(EDirection.Bottom, new DirectionInfo(Vector3.back, EDirection.Top, Vector3.right));
        DirectionsInfo.Add(EDirection.Top, new DirectionInfo(Vector3.forward, EDirection.Bottom, Vector3.left));
        DirectionsInfo.Add(EDirection.Left, new DirectionInfo(Vector3.left, EDirection.Right, Vector3.back));
        DirectionsInfo.Add(EDirection.Right, new DirectionInfo(Vector3.right, EDirection.Left, Vector3.forward));
    }
    
    /// <summary>
    /// Sides already filled, for example by a neighbour that linked back earlier, are skipped. That
    /// keeps Add from throwing on a duplicate key. If the found panel already has a different panel
    /// on the facing side, only a warning is logged, so links stay symmetric.
    /// </summary>
    public void FindSiblings()
    {
        foreach (EDirection direction in Enum.GetValues(typeof(EDirection)))
        {
            if (!neighbourPanels.ContainsKey(direction))
            {
                var directionInfo = DirectionsInfo[direction];
                var panel = ClosestPanel(directionInfo.WorldDirection, UnfoldingRoot.PanelsInTheGroup);
            
                if (panel != null)
                {
                    if (panel.neighbourPanels.ContainsKey(DirectionsInfo[direction].SiblingDirection))
                    {
                        Debug.LogWarning("Something went wrong while determining neighbours of panel", this);
                        continue;
                    }
                
                    neighbourPanels.Add(direction, panel);
                    panel.neighbourPanels.Add(DirectionsInfo[direction].SiblingDirection, this);
                }
            }
        }
    }

    public void CreateHierarchy()
    {
        // A panel that already has children keeps its existing tree, so calling this again does
        // nothing.
        if (Neighbours.Count == 0)
        {
            var queue = new List<UnfoldingPanel>();
            // panelsLeft holds panels not yet placed in the tree. It stops cycles in the neighbour
            // graph from giving a panel two parents.
            var panelsLeft = new List<UnfoldingPanel>(UnfoldingRoot.PanelsInTheGroup);

            queue.Add(this);
            panelsLeft.Remove(this);

            while (queue.Count != 0)
            {
                UnfoldingPanel currentPanel = queue[0];
                queue.Remove(currentPanel);

                foreach (var panelInfo in currentPanel.neighbourPanels)
                {
                    UnfoldingPanel panel = panelInfo.Value;
                    if (panelsLeft.Contains(panel))
                    {
                        panelsLeft.Remove(panel);
                        queue.Add(panel);

                        GameObject newPivot = new GameObject("pivot");
                        // The pivot sits at the midpoint of the two centres. For example, panels
                        // at (0,0,0) and (2,0,0) get a pivot at (1,0,0), on their shared edge.
                        newPivot.transform.position = (currentPanel.transform.position + panel.transform.position) * 0.5f;
                        newPivot.transform.parent = currentPanel.transform;
                        // Starting at identity keeps the pivot aligned with its parent, so
                        // rotation angles are measured from the flat layout.
                        newPivot.transform.localRotation = Quaternion.identity;

                        panel.transform.parent = newPivot.transform;

                        currentPanel.Neighbours.Add(panel);
                        // The key is the side of the parent the child lies on. It later selects
                        // the child's UnfoldingAxis.
                        panel.ParentDirection = panelInfo.Key;
                        panel.Pivot = newPivot.transform;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses local positions, so the offset is only meaningful between panels that share a parent
    /// transform.
    /// </summary>
    public Vector3 Direction(UnfoldingPanel panel)
    {
        return panel.transform.localPosition - transform.localPosition;
    }

    protected UnfoldingPanel ClosestPanel(Vector3 direction, UnfoldingPanel[] panels)
    {
        List<UnfoldingPanel> candidates = new List<UnfoldingPanel>();
        foreach (UnfoldingPanel panel in panels)
        {
            // Keeps panels within about 25.8 degrees of the wanted direction (cosine above 0.9).
            // The panel itself has a zero offset, so its dot product is 0 and it is excluded.
            if (Vector3.Dot(Direction(panel).normalized, direction) > 0.9f)
            {
                candidates.Add(panel);
            }
        }

        candidates.Sort((UnfoldingPanel x, UnfoldingPanel y) =>
        {
            return Direction(x).sqrMagnitude.CompareTo(Direction(y).sqrMagnitude);
        });

        // Returns the first candidate after the sort, which is the nearest one, or null when no
        // panel lies in that direction.
        using (List<UnfoldingPanel>.Enumerator enumerator = candidates.GetEnumerator())
        {
            if (enumerator.MoveNext())
            {
                return enumerator.Current;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Takes the mesh vertex farthest from the first vertex and returns that distance in world
    /// space. For a square quad this is the diagonal.
    /// </summary>
    public float AproximatePanelSize()
    {
        MeshFilter mf = GetComponentInChildren<MeshFilter>();
        Vector3[] tris = mf.mesh.vertices;
        List<Vector3> sortList = new List<Vector3>(tris);
        sortList.Sort(delegate(Vector3 x, Vector3 y)
        {
            return Vector3.Distance(tris[0], x).CompareTo(Vector3.Distance(tris[0], y));
        });

        Vector3 endPoint = sortList.Count >= 1 ? sortList[sortList.Count - 1] : Vector3.zero;
        return Vector3.Distance(transform.TransformPoint(tris[0]), transform.TransformPoint(endPoint));
    }

    protected IEnumerator AnimateRotation(Vector2 range, Action animationCompleted = null, Action<UnfoldingPanel> tileUnfolded = null)
    {
        if (Pivot != null)
        {
            float time = UnfoldingRoot.Speed;
            // time falls from Speed to zero or just below, so time01 runs from 1 toward 0. With a
            // rising curve, the angle therefore moves from range.y toward range.x. When Pivot is
            // null, the rotation is skipped and the callbacks still fire after one frame.
            while (time >= 0)
            {
                time -= Time.deltaTime;

                float time01 = time / UnfoldingRoot.Speed;
                float animatedPercent = UnfoldingRoot.Curve.Evaluate(time01);

                Pivot.localRotation = Quaternion.AngleAxis(Mathf.Lerp(range.x, range.y, animatedPercent), DirectionsInfo[ParentDirection].UnfoldingAxis);
                yield return null;
            }
        }

        yield return null;

        if (tileUnfolded != null)
        {
            tileUnfolded(this);
        }

        if (animationCompleted != null)
        {
            animationCompleted();
        }
    }

    /// <summary>
    /// linkedList is the breadth-first work list, and queue is the result in visiting order.
    /// Parents always come before their children.
    /// </summary>
    public LinkedList<UnfoldingPanel> MakePanelsQueue()
    {
        var linkedList = new LinkedList<UnfoldingPanel>();
        var queue = new LinkedList<UnfoldingPanel>();

        linkedList.AddLast(this);
        queue.AddLast(this);

        while (linkedList.Count != 0)
        {
            UnfoldingPanel panel = linkedList.First.Value;
            linkedList.RemoveFirst();
            foreach (UnfoldingPanel nextPanel in panel.Neighbours)
            {
                linkedList.AddLast(nextPanel);
                queue.AddLast(nextPanel);
            }
        }

        return queue;
    }

    protected int AnimationsLeft
    {
        get { return animationsLeft; }
        // Reaching zero notifies UnfoldingRoot once per animation run.
        set
        {
            animationsLeft = value;
            if (animationsLeft == 0)
            {
                UnfoldingRoot.AnimationCompleted();
            }
        }
    }

    protected virtual IEnumerator UnfoldingCoroutine()
    {
        // Every panel in the group is counted, including this one. Its own AnimateRotation call
        // also decrements the count.
        AnimationsLeft = UnfoldingRoot.PanelsInTheGroup.Length;

        LinkedList<UnfoldingPanel> queue = MakePanelsQueue();
        foreach (UnfoldingPanel panel in queue)
        {
            if (this != panel)
            {
                // All panels but the starting one are hidden. Each is shown only when its parent's
                // turn comes.
                panel.gameObject.SetActive(false);
            }
        }

        while (queue.Count != 0)
        {
            UnfoldingPanel panel = queue.First.Value;
            queue.RemoveFirst();

            yield return new WaitForSeconds(UnfoldingRoot.DelayBetweenPanels);

            foreach(UnfoldingPanel childrenPanel in panel.Neighbours)
            {
                // Children start folded at 175 degrees. The parent's rotation then plays at the
                // same moment as they appear.
                childrenPanel.Pivot.localRotation = Quaternion.AngleAxis(
                    175f, DirectionsInfo[childrenPanel.ParentDirection].UnfoldingAxis);

                childrenPanel.gameObject.SetActive(true);
            }

            // The lambda captures the starting panel, so every panel decrements the same counter.
            panel.StartCoroutine(panel.AnimateRotation(new Vector2(0f, 175f), () => { AnimationsLeft--; }));
        }
    }

    protected IEnumerator FoldingCoroutine()
    {
        // The starting panel is skipped below, so it is not counted.
        AnimationsLeft = UnfoldingRoot.PanelsInTheGroup.Length - 1;
        LinkedList<UnfoldingPanel> queue = MakePanelsQueue();

        while (queue.Count != 0)
        {
            // Taking panels from the end reverses breadth-first order, so children fold before
            // their parents. For root, A, B and a child C of A, the order is C, B, A, and the
            // count is 3.
            UnfoldingPanel panel = queue.Last.Value;
            queue.RemoveLast();

            if (panel != this)
            {
                yield return new WaitForSeconds(UnfoldingRoot.DelayBetweenPanels);

                panel.StartCoroutine(panel.AnimateRotation(new Vector2(175f, 0f), () => { AnimationsLeft--; }));
            }
        }

        yield return null;
    }

    public void StartAnimation(bool unfold)
    {
        CreateHierarchy();
        StartCoroutine(unfold ? UnfoldingCoroutine() : FoldingCoroutine());
    }
}
