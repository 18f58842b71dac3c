/*
 * Represents one backlight cell of a grid object, placed at LocalCoordinates relative to its
 * parent's shape. Its quad child is shown only while the cell is not overlapped and still needs
 * showing, and setting either flag applies that rule again. CoordinateKey turns the cell's
 * absolute grid position into a single integer.
 */
using UnityEngine;

public class SingleCellBacklightObject : MonoBehaviour
{
    [System.NonSerialized]
    public int RenderingPriority = 0;

    protected bool overlaped = false;
    protected bool needsToBeShown = true;

    MelroLor.GridObjectState parentObject = null;
    protected SpriteToQuadMapper quad = null;

    public MelroLor.GridObjectState.ValuePair<int> LocalCoordinates = new MelroLor.GridObjectState.ValuePair<int>();

    public MelroLor.GridObjectState ParentObject
    {
        get { return parentObject; }
        set
        {
            parentObject = value;
        }
    }

    protected SpriteToQuadMapper Quad
    {
        get
        {
            if (null == quad)
            {
                quad = GetComponentInChildren<SpriteToQuadMapper>();
            }
            return quad;
        }
    }

    /// <summary>
    /// The base cell never wins a priority comparison; subclasses may override this.
    /// </summary>
    public virtual bool HasHigherVisibilityPriority(SingleCellBacklightObject objectToCompare)
    {
        return false;
    }

    protected virtual void UpdateSpriteVisibility()
    {
        bool show = !overlaped && needsToBeShown;
        if (show != Quad.gameObject.activeSelf)
        {
            Quad.gameObject.SetActive(show);
        }
    }

    public bool Overlapped
    {
        get { return overlaped; }
        set
        {
            overlaped = value;
            UpdateSpriteVisibility();
        }
    }

    public bool NeedsToBeShown
    {
        get { return needsToBeShown; }
        set
        {
            needsToBeShown = value;
            UpdateSpriteVisibility();
        }
    }

    public int CoordinateKey
    {
        get
        {
            int x = ParentObject.ShapeOfObject.X + LocalCoordinates.x;
            int y = ParentObject.ShapeOfObject.Y + LocalCoordinates.y;
            // Maps signed values to non-negative ones: 0, 1 and 2 become 0, 2 and 4, while -1 and
            // -2 become 1 and 3, so each coordinate gets a distinct value.
            x = (x >= 0) ? (x * 2) : (-x * 2 - 1);
            y = (y >= 0) ? (y * 2) : (-y * 2 - 1);

            // Twice the Cantor pairing of the mapped values, so each cell gets its own key.
            // Example: absolute x=1 and y=-1 map to 2 and 1, giving 3*4+2=14.
            return (x + y) * (x + y + 1) + y * 2;
        }
    }
}
