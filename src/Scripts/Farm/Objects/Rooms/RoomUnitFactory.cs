/*
 * Runs the room that builds monsters, using a RoomStorageState as its state. The room counts as
 * busy while any monster in the registry is upgrading. It refuses upgrades while monster-kind
 * objects block building. Its attached button opens the monster build menu when the room is idle
 * and monster capacity remains.
 */
using MelroLor;
using UnityEngine;

public class RoomUnitFactory : RoomObjectBase, IBuildable
{
    protected AttachedButton attachedButton;




    public new RoomStorageState StateOfObject
    {
        get
        {
            return base.StateOfObject as RoomStorageState;
        }
        protected set
        {
            stateOfObject = value;
        }
    }

    protected override GridObjectState CreateStateOfObject(int id)
    {
        return new RoomStorageState(id, FarmClient.Instance.Context);
    }

    public override bool CanUpgrade()
    {
        // Probes GetBlockingObjects with a monster-kind placeholder state; MoveNext returns false
        // only for an empty sequence, so an upgrade is allowed only when nothing blocks.
        return base.CanUpgrade() && !FarmClient.Instance.Context.BuildManager.GetBlockingObjects(new DungeonObjectState { ObjectKind = EObjectKind.Monster }).GetEnumerator().MoveNext();
    }

    public override bool IsBusy()
    {
        // Scans every registry entry, casts monster-kind entries to DungeonObjectState, and stops
        // at the first one that is upgrading.
        foreach (var pair in StateOfObject.Context.Registry)
        {
            if (pair.Value.ObjectKind == EObjectKind.Monster)
            {
                var monsterState = pair.Value as DungeonObjectState;
                if (monsterState.IsUpgrading())
                    return true;
            }
        }
        return false;
    }

    public override void InitObject()
    {
        base.InitObject();
    }

    public override void InitAttachedUI()
    {
        if (null == attachedButton)
        {
            base.InitAttachedUI();

            GameObject buttonPrefab = Resources.Load("Prefabs/UI/AttachedButton", typeof(GameObject)) as GameObject;
            GameObject buttonInstance = Instantiate(buttonPrefab) as GameObject;

            attachedButton = buttonInstance.GetComponent<AttachedButton>();
            attachedButton.Init(this);
            attachedButton.Pressed += delegate(bool isPressed)
            {
                if (isPressed)
                {
                    UIStackManager.Instance.RequestAction(gameObject, UIStackManager.EAction.BuildMonstersMenu);
                }
            };
        }
    }

    private bool showAttachedButton()
    {
        var slots = FarmClient.Instance.Context.Resources.MonstersAmount;
        // The button is hidden while any monster is upgrading (through IsBusy) or once the monster
        // count reaches its maximum.
        return !IsUpgrading() && !TownManager.Instance.IsInEditMode && !IsBusy() && slots.CurValue < slots.MaxValue;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (attachedButton != null)
        {
            GameObject.Destroy(attachedButton.gameObject);
        }
        attachedButton = null;
    }

    public override void Update()
    {
        // Here the base update runs before the button refresh, which is the opposite order from
        // the skill factory.
        base.Update();

        if (null != attachedButton)
        {
            attachedButton.UpdateObjectWithOverlay(showAttachedButton(), true);
        }
    }
}
