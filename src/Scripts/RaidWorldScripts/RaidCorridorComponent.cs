/*
 * Builds the corridor's visuals once network instantiation finishes. Each shape cell outside End
 * gets an inactive cell prefab, placed relative to the shape's minimum corner and scaled by 2.5.
 * The box collider is then sized to the whole shape.
 */
using UnityEngine;
using MelroLor;
using MelroLor.Rpc.Api;

public class RaidCorridorComponent : RaidUnfoldingComponent
{
    /// <summary>
    /// World units per grid cell; HalfCellStep is half of it.
    /// </summary>
    private const float GridScale = 2.5f;
    private const float HalfCellStep = 1.25f;

    public GameObject CellPrefab;

    protected override GridObjectState CreateFarmState()
    {
        return new CorridorState(-1, (UserContext)RaidClient.Instance.Context);
    }

    protected CorridorState FarmState
    {
        get { return farmState as CorridorState; }
        set { farmState = value; }
    }

    [PNet.Rpc(0)]
    protected override void InstantiationFinished(Lidgren.Network.NetIncomingMessage netIncomingMessage)
    {
        base.InstantiationFinished(netIncomingMessage);

        // Gains 1.25 per shape cell, End cells included, so after 4 cells it is 3.75, which is (4
        // - 1) * 1.25.
        float centerOffset = -HalfCellStep;
        foreach (GridObjectState.ValuePair<int> cell in FarmState.ShapeOfObject)
        {
            centerOffset += HalfCellStep;
            if (!FarmState.End.ContainsCell(cell))
            {
                GameObject instance = (GameObject)Instantiate(CellPrefab);
                instance.transform.parent = transform;
                instance.transform.localPosition = new Vector3(cell.x - FarmState.ShapeOfObject.MinX, 0, cell.y - FarmState.ShapeOfObject.MinY) * GridScale;
                // Shifts the cell half a step along the longer axis; square shapes shift along z.
                if (FarmState.ShapeOfObject.Width > FarmState.ShapeOfObject.Height)
                    instance.transform.localPosition += new Vector3(0.5f, 0f, 0f) * GridScale;
                else
                    instance.transform.localPosition += new Vector3(0f, 0f, 0.5f) * GridScale;
                // Cells are created inactive.
                instance.SetActive(false);
            }
        }

        BoxCollider boxCollider = GetComponent<BoxCollider>();
        int width = (int)FarmState.ShapeOfObject.Width;
        int height = (int)FarmState.ShapeOfObject.Height;
        boxCollider.size = new Vector3(width, 0f, height) * GridScale;
        // The center is offset only along the strictly longer axis; square shapes stay centered at
        // zero.
        boxCollider.center = new Vector3(width > height ? centerOffset : 0f, 0f, height > width ? centerOffset : 0f);
    }
}
