/*
 * Drives a room placed on the farm grid. It gives the object a RoomState and starts room visuals
 * when the object is initialised or its network stream is deserialised. It also attaches an
 * upgrade indicator whose overlay is recomputed every frame and whenever network start-up, Paper
 * or Paint amounts, a character upgrade or the town's upgrade process change. OnDestroy removes
 * the indicator and detaches those handlers so the shared client and town singletons stop calling
 * into a destroyed room.
 */
using UnityEngine;
using MelroLor;
using Lidgren.Network;
using MelroLor.Rpc.Api;

public class RoomObjectBase : FarmDungeonObject
{
    WallsVisibilityController wallsVisibilityController;

    RoomVisualsController roomFX;
    /// <summary>
    /// Adds and initialises the visuals component on first access, so InitObject and stream
    /// deserialisation can reach it in either order without creating a second one.
    /// </summary>
    RoomVisualsController RoomFX { 
        get{
            if (null == roomFX)
            {
                roomFX = gameObject.AddComponent<RoomVisualsController>();
                roomFX.Init();
            }
            return roomFX;
        }
    }

    protected DraggableCamera draggableCamera;

    public override void Awake()
    {
        base.Awake();
        wallsVisibilityController = GetComponent<WallsVisibilityController>();
    }

    public override void Start()
    {
        base.Start();
        draggableCamera = FindObjectOfType<DraggableCamera>();
    }

    public override void Update()
    {
        base.Update();

        if (null != upgradeIndicator)
        {
            CheckUpgradeability();
        }
    }


    protected override GridObjectState CreateStateOfObject(int id)
    {
        // Reads the shared client context, so FarmClient.Instance must already exist when the base
        // class asks for state.
        return new RoomState(id, FarmClient.Instance.Context);
    }

    #region RPC
    [PNet.Rpc((byte)0)]
    protected override void OnDeserializeStream(NetIncomingMessage netIncomingMessage)
    {
        base.OnDeserializeStream(netIncomingMessage);

        // Walls are re-initialised only after the base class has applied the incoming data; rooms
        // without a walls controller skip this.
        if (wallsVisibilityController != null)
        {
            wallsVisibilityController.Init();
        }

        RoomFX.LaunchFarmVisuals();
    }
    #endregion

    public override void InitObject()
    {
        base.InitObject();
        RoomFX.LaunchFarmVisuals();
        InitAttachedUI();
    }

    public virtual bool IsBusy()
    {
        return true;
    }


    GameObject attachedButtonPrefabCache;
    GameObject attachedButtonPrefab
    {
        get { 
            // The prefab is loaded from Resources once and reused by every later call on this
            // room.
            if (null == attachedButtonPrefabCache)
            {
                attachedButtonPrefabCache = Resources.Load("Prefabs/UI/UpgradeIndicator", typeof(GameObject)) as GameObject;
            }
            return attachedButtonPrefabCache;
        }
    }

    UpgradeIndicator upgradeIndicator;
    public virtual void InitAttachedUI()
    {
        // The indicator is created only once, but Init and the event subscriptions below run on
        // every call.
        if (null == upgradeIndicator)
        {
            GameObject indicatorInstance = Instantiate(attachedButtonPrefab) as GameObject;
            upgradeIndicator = indicatorInstance.GetComponent<UpgradeIndicator>();
        }

        upgradeIndicator.Init(this);

        FarmClient.Instance.OnNetworkInitialized += CheckUpgradeability;
        FarmClient.Instance.Context.Resources[EResourceType.Paper].OnValueChanged += ResourceAmountChanged;
        FarmClient.Instance.Context.Resources[EResourceType.Paint].OnValueChanged += ResourceAmountChanged;
        FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished += CheckUpgradeability;
        TownManager.Instance.UpgradeProcessStatusChanged += CheckUpgradeability;
    }

    /// <summary>
    /// Matches the resource event's (new, old) signature; both values are ignored and the overlay
    /// is simply recomputed.
    /// </summary>
    private void ResourceAmountChanged(int newValue, int oldValue)
    {
        CheckUpgradeability();
    }

    private void CheckUpgradeability()
    {
        // Example: a level 0 room whose state reports CanUpgrade still shows no overlay, and every
        // room hides it while the town is in edit mode.
        upgradeIndicator.UpdateObjectWithOverlay(StateOfObject.CanUpgrade() && 
                                                    StateOfObject.ObjectLevel != 0 && !TownManager.Instance.IsInEditMode
                                                );
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();


        // The indicator is instantiated without a parent, so it is not removed with the room and
        // has to be destroyed explicitly.
        if (upgradeIndicator != null)
        {
            GameObject.Destroy(upgradeIndicator.gameObject);
        }
        upgradeIndicator = null;

        // The singletons can already be gone during scene teardown, hence the null checks before
        // unsubscribing.
        if (FarmClient.Instance != null)
        {
            FarmClient.Instance.OnNetworkInitialized -= CheckUpgradeability;
            FarmClient.Instance.Context.Resources[EResourceType.Paper].OnValueChanged -= ResourceAmountChanged;
            FarmClient.Instance.Context.Resources[EResourceType.Paint].OnValueChanged -= ResourceAmountChanged;
            FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished -= CheckUpgradeability;
        }

        if (TownManager.Instance != null)
        {
            TownManager.Instance.UpgradeProcessStatusChanged -= CheckUpgradeability;
        }
    }
}
