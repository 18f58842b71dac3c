/*
 * Shows a monster on the farm grid. Once the network stream fills its state, it re-links the
 * hierarchy, spawns a flat aggro marker sized from the monster's config, and caches the laboratory
 * state. Each frame it watches whether the lab is researching this monster type, and when that
 * research finishes it rebuilds the model for the object's level.
 */
using UnityEngine;
using MelroLor;
using MelroLor.Rpc.Api;
using Lidgren.Network;
using PNet;

public class FarmMonsterObject : FarmDungeonObject
{
    AggroMarkerController aggroMarker;
    LaboratoryState laboratoryCache = null;
    bool isMonsterUpgradingInLaboratory = false;

    public override void Awake()
    {
        base.Awake();
    }

    public override void ResetRenderQueues()
    {
        if (stateOfObject.Parent != null)
        {
            // Render queues are reset on the parent object's view, not this one, and only when a
            // parent exists.
            ObjectsRenderQueueManager.Instance.ResetQueues(((Transform)stateOfObject.Parent.ShapeOfObject.ParentTransform).GetComponent<FarmDungeonObject>(), false);
        }
    }

    protected override GridObjectState CreateStateOfObject(int id)
    {
        return new BasicMonsterState(id, NetworkClient.Instance.Context);
    }

    [Rpc(0)]
    protected override void OnDeserializeStream(NetIncomingMessage netIncomingMessage)
    {
        // The base call must fill the state first, since setupAggro reads ObjectType from it.
        base.OnDeserializeStream(netIncomingMessage);

        StateOfObject.ReconsiderHierarchy();

        setupAggro();

        laboratoryCache = stateOfObject.Context.Registry.Laboratory;
    }

	public override void Update()
	{
        base.Update();
        if(!isMonsterUpgradingInLaboratory)
        {
            // Recomputed only while not already flagged, so a match stays latched until the
            // research finishes.
            isMonsterUpgradingInLaboratory = laboratoryCache != null && !laboratoryCache.IsResearchFinished() && ObjectsConfig.ResearchTypeToMonster(laboratoryCache.ResearchingType) == StateOfObject.ObjectType;
        }
        if(isMonsterUpgradingInLaboratory && laboratoryCache.IsResearchFinished())
        {
            isMonsterUpgradingInLaboratory = false;
            ConfigureModelForObjectLevel(StateOfObject, transform);
        }
    }

    private void setupAggro()
    {
        // Rotating 90 degrees on X lays the marker flat on the ground, 0.1 above the monster.
        GameObject aggroMarkerObject = Instantiate(Resources.Load("Prefabs/Raid/AggroMarker", typeof(GameObject)), transform.position + Vector3.up * 0.1f, Quaternion.Euler(new Vector3(90, 0, 0))) as GameObject;
        aggroMarkerObject.transform.parent = transform;
        aggroMarker = aggroMarkerObject.GetComponent<AggroMarkerController>();

        // Interespace between aggro zone and monster building. Taken as constant
        float interSpace = 1.25f;
        MonsterInfo info = ObjectsConfig.Instance.GetObjectInfo(StateOfObject.ObjectType) as MonsterInfo;
        // The scale is the marker's full width. For example, a radius of 2 cells with a cell width
        // of 1 gives 2 × (2 + 1.25) = 6.5.
        aggroMarker.ScaleMultiplier = 2.0f * (info.AggroRadius * GridObjectState.CELL_WIDTH + interSpace);
        aggroMarker.OwnerComponent = this;
    }
}
