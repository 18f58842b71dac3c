/*
 * Client view of a lootable raid room, which mirrors the server's health and loot into visuals.
 * InstantiationFinished builds the model, the effects controller, the damage shake and the target
 * ring, then subscribes to steering updates. Update and ResetCurrentData compare the cached health
 * against the state and call UpdateVisuals when it changes. Update also shows loot labels when the
 * looted flag flips. ShowBuilding followed by OnSlotOpened raises the building and then turns
 * auto-attack back on.
 */
using System.Collections.Generic;
using System.Linq;
using MelroLor;
using MelroLor.PoolImplementations;
using PNet;
using UnityEngine;
using MelroLor.Rpc.Api;


public class RaidRoomComponent : RaidUnfoldingComponent
{
    protected GameObject collectResourceEffectsObject;
    
    /// <summary>
    /// Rotation that points the blood particles straight up.
    /// </summary>
    private static readonly Quaternion bloodLookRotation = Quaternion.LookRotation(Vector3.up);

    [SerializeField] ParticleSystemPool bloodPool = new ParticleSystemPool();

    /// <summary>
    /// The last seen health and looted values. Any difference from the state triggers effects
    /// exactly once.
    /// </summary>
    protected int currentHP;
    protected bool isLooted;
    protected RoomVisualsController fxController;

    [SerializeField] protected GameObject model;
    [SerializeField] protected float modelHeight;
    [SerializeField] protected GameObject ruins;
    public ParticleSystem collapsePS;
    [SerializeField] private GameObject slot;
    public GameObject targetRing;
    protected GameObject currentModel;
    protected TweenScale damageTweener;
    private bool slotOpening = false;

    public GameObject Model
    {
        // Falls back to the serialized model when no current model is set.
        get { return currentModel ?? model; }
    }

    public float ModelHeight
    {
        get { return modelHeight; }
    }

    new public DungeonObjectState FarmState
    {
        get
        {
            return farmState as DungeonObjectState;
        }
    }

    new public LootableObjectState StateOfRaidObject
    {
        get
        {
            // Hides the base property with a more specific cast, which is null if the state is
            // another type.
            return raidObjectState as LootableObjectState;
        }
    }

    protected override RaidBaseState CreateStateOfObject()
    {
        return new LootableObjectState(RaidClient.Instance.Context, gameObject.transform);
    }

    public GameObject Slot
    {
        get { return slot; }
    }

    protected override void Awake()
    {
        base.Awake();

        currentModel = model;
        if (null != ruins)
        {
            // Finds the child named BuildingCollapse under ruins and re-seats it at the ruins'
            // origin, turned 270 degrees about X.
            collapsePS = TransformUtils.FindChildWithName(ruins.transform, "BuildingCollapse").particleSystem;
            if (null != collapsePS)
            {
                collapsePS.transform.parent = ruins.transform;
                collapsePS.transform.localPosition = Vector3.zero;
                collapsePS.transform.localRotation = Quaternion.Euler(new Vector3(270, 0, 0));
            }
        }
    }

    /// <summary>
    /// Called on any health change. The alive branch needs fxController and damageTweener, which
    /// are only created in InstantiationFinished.
    /// </summary>
    public void UpdateVisuals()
    {
        // The model is toggled only when it is out of sync. For example, a dead room whose model
        // is still active gets SetActive(false).
        if (StateOfRaidObject.IsDead == Model.activeSelf)
        {
            Model.SetActive(!StateOfRaidObject.IsDead);
        }

        if (StateOfRaidObject.IsDead)
        {
            SoundManager.Instance.PlaySound("Raid/Buildings/building_destruction", 2, 0f, gameObject);
            ruins.SetActive(true);
            if (null != fxController)
            {
                fxController.EnableParticles(true);
            }
            if (null != collapsePS)
            {
                collapsePS.Play();
            }
            foreach (var ps in ruins.GetComponentsInChildren<ParticleSystem>())
            {
                ps.Play();
            }
        }
        else
        {
            SoundManager.Instance.PlaySound("Raid/Buildings/building_damage", 2, 0f, gameObject);
            BloodRain();
            fxController.DamageBlink();
            damageTweener.ResetToBeginning();
            damageTweener.enabled = true;
            damageTweener.PlayForward();
        }
    }

    private void BloodRain()
    {
        // A pooled particle system is placed 4 units above the model and restarted if idle. A
        // coroutine then collects it back into the pool.
        var obj = bloodPool.Instantiate();
        obj.transform.position = Model.transform.position + Vector3.up*4;
        obj.transform.rotation = bloodLookRotation;
        obj.transform.parent = transform;
        if (!obj.isPlaying)
        {
            obj.Stop();
            obj.Play();
        }
        StartCoroutine(FXUtils.CollectParticlesCoroutine(bloodPool, obj));
    }

    protected virtual void Update()
    {
        if (null != targetRing && targetRing.activeInHierarchy && StateOfRaidObject.IsDead)
        {
            targetRing.SetActive(false);
        }
        if (currentHP != StateOfRaidObject.HealthPoints)
        {
            UpdateVisuals();
        }
        // Fires when the looted flag changes in either direction, once for each loot entry. A
        // label appears only for positive amounts.
        if (isLooted != StateOfRaidObject.Looted)
        {
            foreach (var item in StateOfRaidObject.Loot)
            {
                ShowCollectInfoEffects(item.Key, item.Value);
                LogBuildingDestructedEvent();
            }
        }

        // The values are cached after the checks, so each change is handled only once.
        currentHP = StateOfRaidObject.HealthPoints;
        isLooted = StateOfRaidObject.Looted;
    }

    protected override GridObjectState CreateFarmState()
    {    
        // The farm state is built with id -1, and the raid context is cast to UserContext.
        return new DungeonObjectState(-1, (UserContext) RaidClient.Instance.Context);
    }

    [Rpc(Command.InstantiateFinished)]
    protected override void InstantiationFinished(Lidgren.Network.NetIncomingMessage netIncomingMessage)
    {
        base.InstantiationFinished(netIncomingMessage);
        // SetupModel runs first so that Model points at the active model before the shake tween is
        // added to it.
        SetupModel();

        fxController = gameObject.AddComponent<RoomVisualsController>() as RoomVisualsController;
        fxController.SetupBlinking(this);
        currentHP = StateOfRaidObject.HealthPoints;
        damageTweener = Model.AddComponent<TweenScale>();
        // Shakes the model from full scale toward 95%. The curve starts and ends at 0, so after
        // the 0.3 s shake the model is back at its starting scale.
        damageTweener.animationCurve = new AnimationCurve(
            new Keyframe(0, 0),
            new Keyframe(0.25f, 0.5f),
            new Keyframe(0.5f, -0.5f),
            new Keyframe(0.75f, 0.5f),
            new Keyframe(1, 0));

        
        damageTweener.enabled = false;
        damageTweener.duration = 0.3f;
        damageTweener.from = Model.transform.localScale;
        damageTweener.to = 0.95f*Model.transform.localScale;
        var fx = GetComponent<LootSprite>();
        if (null != fx)
        {
            fx.SetupLootSprite();
        }
        
        if (null != targetRing)
        {
            // The ring is scaled by 8 for every room type except Castle, which is scaled by 7.
            if (StateOfRaidObject.FarmRoom.ObjectType != EDungeonObjectType.Castle)
            {
                targetRing.transform.localScale = Vector3.one*8;
            }
            else
            {
                targetRing.transform.localScale = Vector3.one*7;
            }
        }
        // OnDestroy removes this subscription, but only while RaidClient.Instance still exists.
        RaidClient.Instance.OnSteeringDataUpdated += ResetCurrentData;
    }

    protected virtual void ResetCurrentData()
    {
        // Runs the same health check as Update, triggered when steering data arrives.
        if (currentHP != StateOfRaidObject.HealthPoints)
        {
            UpdateVisuals();
        }
        currentHP = StateOfRaidObject.HealthPoints;
    }
    
    protected virtual void OnDestroy()
    {
        if (null != RaidClient.Instance)
        {
            RaidClient.Instance.OnSteeringDataUpdated -= ResetCurrentData;
        }
    }
    
    protected virtual void SetupModel()
    {
        currentModel = model;
        if (!currentModel.activeSelf)
        {
            currentModel.SetActive(true);
        }
        if (null != ruins)
        {
            ruins.SetActive(false);
        }
        // Fits the model to the level of the object stored in the farm state.
        BaseDungeonObject.ConfigureModelForObjectLevel(farmState as DungeonObjectState, transform);
    }

    private void LogBuildingDestructedEvent()
    {
        var eventParameters = new Dictionary<string, object>
        {
            { "Building type", StateOfRaidObject.FarmRoom.ObjectType}
        };
            
        ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid building destructed", eventParameters);
    }

    public override void PlayUnfoldVisuals()
    {
        if (null != fxController)
        {
            fxController.RunRaidUnfoldingVisuals();
        }
    }
    
    public void ShowBuilding()
    {
        // The flag ensures OnSlotOpened raises the building only after ShowBuilding, and only
        // once.
        slotOpening = true;
        fxController.OpenSlot();
    }
    
    public void OnSlotOpened()
    {
        if (slotOpening)
        {
            // The building moves up by one unit over 1 s, and auto-attack is re-enabled when the
            // move finishes.
            fxController.MoveBuilding(Vector3.up, 1f, delegate { EnableAutoAttack(); });
            slotOpening = false;
        };
    }

    private void EnableAutoAttack()
    {
        (StateOfRaidObject.RaidContext.SteeringRegistry.MainCharacter.RaidComponent as RaidCharacterComponent)
            .AutoAttackEnabled = true;
    }
    
    private void ShowCollectInfoEffects(EResourceType type, int amount)
    {
        if (amount > 0)
        {
            // Loads the label prefab from Resources on every call, puts it under the UI overlay
            // root and makes it follow this room.
            collectResourceEffectsObject = Instantiate(Resources.Load("Prefabs/UI/CollectInfoEffectsLabel", typeof(GameObject))) as GameObject;
            collectResourceEffectsObject.transform.parent = FindObjectOfType<RaidUIManager>().OverlaysRoot.transform;
            collectResourceEffectsObject.transform.localScale = Vector3.one;
            collectResourceEffectsObject.GetComponent<OffsetScaler>().ObjectToFollow = this.gameObject;
            var effects = collectResourceEffectsObject.GetComponentInChildren<CollectResourceEffects>();
            effects.PlayEffects(type, amount, this.gameObject);
        }
    }
}
