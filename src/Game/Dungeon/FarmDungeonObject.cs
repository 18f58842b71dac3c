/*
 * Client component for a farm room or building that takes its state from the network and manages
 * its visuals and upgrades. Setup needs both Unity's Start and the first deserialized state, and
 * whichever comes second calls InitObject. InitObject binds the backlight controllers, switches on
 * the meshes for the current level and resets render queues. An upgrade starts locally and is then
 * mirrored to the server by RPC. Its end is caught either by the state's OnUpgradeFinished event
 * or by Update polling the process, and both paths lead to UpgradeComplete. The object registers
 * with GridController in Awake and with TownManager on deserialization, and leaves both in
 * OnDestroy.
 */
using System;
using Lidgren.Network;
using UnityEngine;
using PNet;
using MelroLor;
using MelroLor.Rpc;
using MelroLor.Rpc.Api;

public class FarmDungeonObject : BaseDungeonObject {

    private UIStackManager uiManager;
    /// <summary>
    /// Finds the first UIStackManager in the scene and caches it; the search repeats on each access
    /// while none exists.
    /// </summary>
    public UIStackManager UIManager {
        get {
            if (this.uiManager == null) {
                this.uiManager = GameObject.FindObjectOfType(typeof(UIStackManager)) as UIStackManager;
            }
            return this.uiManager;
        }
    }

    public Vector3 SnapPoint;
    [NonSerialized]
    public Renderer BufferCleaner;

    public LastingProcess UpgradeProcess {
        get { return this.StateOfObject.UpgradeProcess; }
    }
    public string ObjectKey { 
        get { return this.StateOfObject.ObjectStringKey; } 
    }
    public ObjectInfo ObjectInfo { 
        get { return this.StateOfObject.ObjectInfo; } 
    }
    public ObjectBaseLevelInfo ObjectLevelInfo {
        get { return this.StateOfObject.ObjectLevelInfo; }
    }   

    public bool IsSelected {
        // True only when the selected object's DungeonObject is this very instance, compared by
        // reference.
        get { return null != TownManager.Instance.SelectedObject && object.ReferenceEquals(this, TownManager.Instance.SelectedObject.DungeonObject); }
    }

    private ObjectBacklightController backlightController;
    public ObjectBacklightController BacklightController {
        get { return this.backlightController; }
    }

    private ObjectBacklightRoomController backlightroomController;
    public ObjectBacklightRoomController BacklightroomController {
        get { return this.backlightroomController; }
    }

    public BurstController touchFX;

    public BuyModeFadeComponent buyModeFade;

    public override void Awake() {
        // Reuses a BurstController already among the children, or else instantiates the
        // RoomTouchFX prefab from Resources and places it at this object's origin.
        this.touchFX = this.GetComponentInChildren<BurstController>();
        if (null == this.touchFX) {
            var fxDefPrefab = GameObject.Instantiate(Resources.Load("Prefabs/Farm/FX/RoomTouchFX", typeof(GameObject))) as GameObject;
            this.touchFX = fxDefPrefab.GetComponent<BurstController>();
            this.touchFX.transform.parent = this.transform;
            this.touchFX.transform.localPosition = Vector3.zero;
        }

        // Obstacles never get a fade component added here.
        if (this.buyModeFade == null && this.GetType() != typeof(FarmObstacle)) {
            this.buyModeFade = this.gameObject.AddComponent<BuyModeFadeComponent>();
        }

        // The model stays hidden until network state arrives, and OnDeserializeStream shows it
        // again.
        this.model.SetActive(false);   
        if (null != GridController.Instance) {
            GridController.Instance.RegisterDungeonObject(this);
        }
    }

    private bool started = false;
    public override void Start() {
        if (!this.started) {
            this.started = true;
            // The started guard makes sure this handler is subscribed only once; the event path
            // passes no process.
            this.StateOfObject.OnUpgradeFinished += delegate { this.UpgradeComplete(null); }; // the tick may finish it first
            // If state arrived before Start, setup runs now; otherwise Deserialize runs it later.
            if (this.deserialized) {
                this.InitObject();
            }
        }
    }

    public virtual void InitObject() {
        this.backlightController = GetComponentInChildren<ObjectBacklightController>();
        if (null != backlightController) {
            backlightController.Init(this);
        }
        this.backlightroomController = GetComponentInChildren<ObjectBacklightRoomController>();
        if (null != this.backlightroomController) {
            this.backlightroomController.Init(this);
        }
        // Because the level meshes are rebuilt from the current state, calling InitObject again
        // after an upgrade shows the new level.
        ConfigureModelForObjectLevel(this.StateOfObject, this.transform);
        ResetRenderQueues();
    }

    public virtual void ResetRenderQueues() {
        ObjectsRenderQueueManager.Instance.ResetQueues(this, false);
    }

    public override void Update() {
        // Polling is skipped in edit mode and when there is no upgrade process.
        if (this.UpgradeProcess != null && null != TownManager.Instance && !TownManager.Instance.IsInEditMode) {
            if (this.UpgradeProcess.IsFinished()) {
                this.UpgradeComplete(this.UpgradeProcess);
            }
        }
    }

    [Rpc(0)]
    protected override void OnDeserializeStream(NetIncomingMessage netIncomingMessage) {
        this.Deserialize(netIncomingMessage);

        // During a raid the object is neither swapped nor registered with TownManager.
        if (ApplicationManager.Instance.GameState != EGameState.Raid) {
            // A positive MockObjectKey means this object replaces a local placeholder, so it is
            // swapped in, selected and written into the grid.
            if (this.StateOfObject.MockObjectKey > 0) {
                TownManager.Instance.SwapMockObjectWithNew(this.StateOfObject.MockObjectKey, this.StateOfObject);
                TownManager.Instance.SelectedObject = this.GetComponentInChildren<InteractiveObject>();            
                GridController.Instance.UpdateGrid(this.StateOfObject);
            }
            TownManager.Instance.AddDungeonObject(this);
        }

        if (null != this.model && !this.model.activeSelf) {
            this.model.SetActive(true);
        }
    }

    private bool deserialized = false;
    /// <summary>
    /// State is applied on every message, but InitObject is called from here only on the first
    /// message and only if Start has already run.
    /// </summary>
    protected void Deserialize(NetIncomingMessage netIncomingMessage) {
        this.StateOfObject.OnDeserialize(netIncomingMessage);
        if (!this.deserialized) {
            this.deserialized = true;
            if (this.started) {
                this.InitObject();
            }
        }
    }
    
    
    protected virtual void OnDestroy() {
        TownManager tm = TownManager.Instance;
        if (null != tm && ApplicationManager.Instance.GameState != EGameState.Raid) { //Just in case...
            tm.RemoveDungeonObject(this);
        }

        if (null != GridController.Instance) {
            GridController.Instance.UnregisterDungeonObject(this);
        }
    }
        

    #region INTERACTIVE_EMBEDDED
    // INTERACTIVE_EMBEDDED
    public virtual bool CanUpgrade() {
        // Checks level cap, running upgrade and player level only; resources are checked in
        // StartUpgrade through StateOfObject.CanUpgrade.
        return !this.StateOfObject.IsMaxLevel() && !this.StateOfObject.IsUpgrading() && this.StateOfObject.IsPlayerLevelEnoughForUpgrade();
    }
    private bool IsEnoughPaperForUpgrade() {
        return this.StateOfObject.IsEnoughResourceForUpgrade(false);
    }

    private bool IsMaxLevel() {
        return this.StateOfObject.IsMaxLevel();
    }

    public virtual bool IsUpgrading() {
        bool result = this.StateOfObject.IsUpgrading();
        return result;
    }
    public virtual void StartUpgrade(bool isAbleToUsePremiumResource = false) {
        // An invalid request is logged with its resource details and ignored, and nothing is sent
        // to the server.
        if (!this.StateOfObject.CanUpgrade(isAbleToUsePremiumResource, false)) {
            Debug.LogError(String.Format("Object {0} started upgrading when it's not supposed to do so. {1}:({2}: {3}, {4}) {5} {6}",
                this.ObjectKey,
                this.IsEnoughPaperForUpgrade(),
                this.ObjectInfo.UpgradeResource,
                FarmClient.Instance.Context.Resources[this.ObjectInfo.UpgradeResource].CurValue,
                this.ObjectLevelInfo.UpgradeCost,
                !this.IsMaxLevel(),
                !this.IsUpgrading()), this.gameObject);
            return;
        }

        // Local state changes first, then the server is told, then the selection is refreshed.
        this.StateOfObject.StartUpgrade(isAbleToUsePremiumResource, false);
        ObjectsRpcApi.SendStartUpgrade(this.netView, RPCMode.Server, isAbleToUsePremiumResource);
        TownManager.Instance.ReselectObject();
    }
    public virtual void UpgradeComplete(LastingProcess upgradeProcess) {
        this.StateOfObject.FinishUpgrade();
        this.InitObject();

        if (this.IsSelected) {
            TownManager.Instance.ReselectObject();
        }
    }
    public virtual void UpgradeFinishNow() {
        // Does nothing unless an upgrade is running.
        if (!this.StateOfObject.IsUpgrading()) {
            return;
        }
        this.StateOfObject.FinishNowUpgrade();
        this.InitObject();

        if (this.IsSelected) {
            TownManager.Instance.ReselectObject();
        }
        ObjectsRpcApi.SendFinishNowUpgrade(this.netView, RPCMode.Server);
    }
    #endregion INTERACTIVE_EMBEDDED

    public bool BuildingVisible {
        set {
            // Renderers, including those under inactive children, are gathered once on the first
            // set and reused; renderers added to the model later are not affected.
            if (this.allInternalBuildingRenderers == null) {
                this.allInternalBuildingRenderers = this.Model.GetComponentsInChildren<Renderer>(true);
            }

            foreach (var renderer in this.allInternalBuildingRenderers) {
                renderer.enabled = value;
            }
        }
    }

    private Renderer[] allInternalBuildingRenderers;

}
