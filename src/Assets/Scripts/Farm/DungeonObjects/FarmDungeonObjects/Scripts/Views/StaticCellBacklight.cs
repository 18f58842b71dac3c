/*
 * Adds a cell type to the backlight. Red cells show the quad with the red tile sprite, while
 * corridor cells hide the quad and show a separate corridor object instead.
 */
using UnityEngine;

public class StaticCellBacklight : SingleCellBacklightObject
{
    public static readonly string RED_TILE = "red_tile";

    public enum ECellType  // Defines Rendering queue order
    {
        None = -1,
        Red = 0,
        Corridor = 1,
    }

	[SerializeField]
	private GameObject corridorCell = null;

    [SerializeField]
    ECellType type = ECellType.None;
    public ECellType Type
    {
        get { return type; }
        set
        {
            // Setting the same type or None only stores it and leaves the visuals and
            // RenderingPriority unchanged.
            if (value == type || value == ECellType.None)
            {
                type = value;
                return;
            }

            if (value == ECellType.Corridor)
            {
                Quad.gameObject.SetActive(false);
                if (null != corridorCell)
                {
                    corridorCell.SetActive(true);
                    // Random.Range with integers excludes the upper bound, so the corridor turns
                    // by 0, 90 or 180 degrees; its tween starts after 0.3 to 1.8 seconds.
                    int rotations = Random.Range(0, 3);
                    corridorCell.transform.Rotate(new Vector3(0, 90 * rotations, 0));
                    corridorCell.GetComponentInChildren<TweenPosition>().delay = Random.Range(0.3f, 1.8f);
                }
            }
            else
            {
                if (null != corridorCell)
                {
                    corridorCell.SetActive(false);
                }
                Quad.gameObject.SetActive(true);
                if (value == ECellType.Red)
                {
                    Quad.SpriteName = RED_TILE;
                }
            }
            type = value;
            // Red gives priority 0 and Corridor gives 1.
            RenderingPriority = (int)type;
        }
    }

    protected override void UpdateSpriteVisibility()
    {
        // The quad never shows for a corridor; the corridor object shows only for a corridor cell
        // that the base rules mark as visible.
        bool show = Type != ECellType.Corridor && !overlaped && needsToBeShown;
        if (show != Quad.gameObject.activeSelf)
        {
            Quad.gameObject.SetActive(show);
        }

        bool showCorridorPart = Type == ECellType.Corridor && !overlaped && needsToBeShown;
        if (null != corridorCell && showCorridorPart != corridorCell.activeSelf)
        {
            corridorCell.SetActive(showCorridorPart);
        }
    }
}
