/*
 * Base for raid objects that start hidden and unfold into view. Awake creates the subclass's farm
 * grid state, which is later filled from the instantiate message. Unfold shows the object,
 * attaches its monsters to the room model's parent and plays either the floor animation or the
 * corridor animation, or skips straight to the finish. At the finish, owned objects are revealed
 * and detached, monsters are re-activated and the caller's callback runs.
 */
using System;
using Lidgren.Network;
using MelroLor;
using UnityEngine;

using PNet;
using MelroLor.Rpc.Api;

public abstract class RaidUnfoldingComponent : RaidObjectComponent
{
    protected GridObjectState farmState;
    private UnfoldingRaidRoom unfoldableFloor;
    private UnfoldingRaidCorridor unfoldableCorridor;

    new public RaidUnfoldingState StateOfRaidObject
    {
        get
        {
            return raidObjectState as RaidUnfoldingState;
        }
    }

    protected override RaidBaseState CreateStateOfObject()
    {
        return new RaidUnfoldingState(RaidClient.Instance.Context, gameObject.transform);
    }

    public GridObjectState FarmState
    {
        get { return farmState; }
    }

    protected abstract GridObjectState CreateFarmState();

    protected override void Awake()
    {
        base.Awake();
        // The subclass supplies the farm state, which is anchored to this transform.
        farmState = CreateFarmState();
        farmState.ShapeOfObject.ParentTransform = transform;
        farmState.ShapeOfObject.UpdateTransformPosition();
        unfoldableFloor = GetComponentInChildren<UnfoldingRaidRoom>();
        unfoldableCorridor = GetComponent<UnfoldingRaidCorridor>();
    }

    public void Unfold(Action finishedCallback)
    {
        // Does nothing once the object is already visible, so repeated calls are harmless.
        if (!raidObjectState.Owner.GetComponent<RaidUnfoldingComponent>().Visible)
        {
            RoomVisualsController roomVisuals = gameObject.GetComponent<RoomVisualsController>();
            if (null != roomVisuals)
            {
                roomVisuals.UnfoldingStarted();
            }

            raidObjectState.Owner.GetComponent<RaidBaseComponent>().Visible = true;
            FXEnvironment.Instance.UpdateSmallObjectsVisibility();
            Action cb = () =>
            {
                if (null != roomVisuals)
                {
                    roomVisuals.RunRaidUnfoldingVisuals();
                }
                foreach (var key in (raidObjectState as RaidUnfoldingState).OwnedRaidObjectsKeys)
                {
                    var trans = RaidClient.Instance.Context.SteeringRegistry[key].Owner;
                    var ro = trans.GetComponent<RaidBaseComponent>();
                    // A breakable door that is already open keeps its state. Every other owned
                    // object plays its unfold visuals and becomes visible.
                    if (!(ro is RaidBreakableDoor) || !(ro as RaidBreakableDoor).Opened)
                    {
                        ro.PlayUnfoldVisuals();
                        ro.Visible = true;
                    }
                    // Detaches the object from the room hierarchy once the animation is finished.
                    trans.parent = null;
                    if (RaidClient.Instance.Context.SteeringRegistry[key] is RaidMonsterState)
                    {
                        // Monsters are toggled off and then back to their previous active state.
                        // If they were active, this re-runs OnDisable and OnEnable.
                        var prevState = trans.gameObject.activeSelf;
                        trans.gameObject.SetActive(false);
                        trans.gameObject.SetActive(prevState);
                    }
                }
                if (null != finishedCallback)
                {
                    finishedCallback();
                }
            };
            BindMonstersToFloor();
            // The floor animation receives the collider's size. Otherwise a corridor animation
            // runs as a coroutine, and with neither, the callback runs at once.
            if (unfoldableFloor != null)
                unfoldableFloor.StartAnimation(cb, collider.bounds.size);
            else if (null != unfoldableCorridor)
                StartCoroutine(unfoldableCorridor.StartAnimation(cb));
            else
                cb();
        }
    }
    [Rpc(Command.InstantiateFinished)]
    protected override void InstantiationFinished(NetIncomingMessage netIncomingMessage)
    {
        base.InstantiationFinished(netIncomingMessage);
        // The farm state reads its data from the same message once the base class has processed
        // it.
        farmState.OnDeserialize(netIncomingMessage);
    }

    /// <summary>
    /// Parents visible monster-kind objects to the room model's parent, so they travel with the
    /// floor while it unfolds.
    /// </summary>
    private void BindMonstersToFloor()
    {
        foreach (var key in (raidObjectState as RaidUnfoldingState).OwnedRaidObjectsKeys)
        {            
            var trans = RaidClient.Instance.Context.SteeringRegistry[key].Owner;
            var ro = trans.GetComponent<RaidBaseComponent>();
            if (ro.StateOfRaidObject.ObjectKind == EObjectKind.Monster)
            {                
                if (!(ro is RaidBreakableDoor) || !(ro as RaidBreakableDoor).Opened)
                {
                    ro.Visible = true;
                    trans.parent = (this as RaidRoomComponent).Model.transform.parent;
                    var prevState = trans.gameObject.activeSelf;
                    trans.gameObject.SetActive(false);
                    trans.gameObject.SetActive(prevState);
                }
            }
        }
    }
}
