/*
 * Presents a room whose state holds a single resource output container and lets the player collect
 * it through an attached on-screen button. The state object is created by CreateStateOfObject and
 * read back through StateOfObject, so a subclass that overrides the factory also has to supply a
 * matching state type. Pressing the button either runs Collect or shows a storage reminder when
 * nothing can be collected. Collect plays effects and a sound, updates local state and then
 * notifies the server. The button and the floating collect label are separate scene objects, so
 * OnDestroy removes the button explicitly.
 */
using UnityEngine;
using MelroLor;
using MelroLor.Rpc.Api;
using Lidgren.Network;
using PNet;

/// <summary>
/// Represents base visualizator for collectable dungeon object
/// </summary>
public class RoomCollectable : RoomObjectBase, ICollectable
{
    /// <summary>
    /// Created once by InitAttachedUI and destroyed in OnDestroy; subclasses read it to update the
    /// button's visibility.
    /// </summary>
    protected AttachedButton gatherButton = null;
    protected GameObject collectResourceEffectsObject = null;

    GameObject collectInfoEffectsLabelPrefab = null;
    GameObject attachedButtonPrefabCache = null;

    [SerializeField]
    protected ParticleSystem buildingCollectFX = null;

    public LimitedValue<int> OutputContainer
    {
        get { return StateOfObject.OutputContainer; }
    }

    public EResourceType Resource
    {
        get { return StateOfObject.Resource; }
    }

    public RoomCollectableState StateOfObject
    {
        // The as cast yields null if the stored state is some other type, so it relies on
        // CreateStateOfObject having built a RoomCollectableState.
        get { return stateOfObject as RoomCollectableState; }
        protected set { stateOfObject = value; }
    }
    protected override GridObjectState CreateStateOfObject(int id)
    {
        return new RoomCollectableState(id, FarmClient.Instance.Context);
    }

    /// <summary>
    /// Check whether collectable room contains some resources
    /// </summary>
    public bool CanCollect()
    {
        return StateOfObject.CanCollect();
    }

    /// <summary>
    /// Callback to client to collect resources from collectable collectable object
    /// </summary>
    public virtual void Collect()
    {
        // Emulate resources collecting
        ShowCollectInfoEffects(Resource, Mathf.Min(OutputContainer.CurValue, FarmClient.Instance.Context.Resources[Resource].AvailableCapacity));
        // The label amount above is computed from the values before StateOfObject.Collect runs:
        // with 120 in the output and room for 50 in the player's storage, it shows 50.
        if (CanCollect())
        {
			// The sound name is built from the resource enum name, for example collect_Paint,
			// which matches the clips preloaded in Start.
			SoundManager.Instance.PlaySound(string.Format("Farm/CollectResources/collect_{0}", Resource));
        }
        else
        {
            SoundManager.Instance.PlaySound("Farm/CollectResources/collect_failed");
        }

        StateOfObject.Collect();

        // Local state is updated first so the UI reacts at once; the server is then told to
        // perform the same collection.
        ObjectsRpcApi.SendCollectProduct(netView, RPCMode.Server);

    }

	private GameObject attachedButtonPrefab
	{
		get
		{
			// Loaded on first access and cached for every later button.
			if(null == attachedButtonPrefabCache)
			{
				attachedButtonPrefabCache = Resources.Load("Prefabs/UI/AttachedButton", typeof(GameObject)) as GameObject;
			}
			return attachedButtonPrefabCache;
		}
	}

    public override void Start()
    {
        collectInfoEffectsLabelPrefab = Resources.Load("Prefabs/UI/CollectInfoEffectsLabel", typeof(GameObject)) as GameObject;
        SoundManager.Instance.PreloadSound("Farm/CollectResources/collect_failed");
        SoundManager.Instance.PreloadSound("Farm/CollectResources/collect_Paint");
        SoundManager.Instance.PreloadSound("Farm/CollectResources/collect_Paper");

        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The button was instantiated as its own object, not as a child of this one, so it has to
        // be destroyed here.
        if (null != gatherButton)
        {
            Destroy(gatherButton.gameObject);
        }
        gatherButton = null;
    }

    /// <summary>
    /// Initializes additional UI like attached buttons and other attached interface
    /// </summary>
    public override void InitAttachedUI()
    {
        // The null check makes repeated calls a no-op, so only one button and one Pressed handler
        // exist.
        if (null == gatherButton)
        {
            base.InitAttachedUI();

            GameObject goInstance = Instantiate(attachedButtonPrefab) as GameObject;
            gatherButton = goInstance.GetComponent<AttachedButton>();
            gatherButton.Init(this);

            // Push collect logic to handler
            gatherButton.Pressed += (isPressed) =>
            {
                // Only the press is acted on; the release event is ignored.
                if (isPressed)
                {
                    if (CanCollect())
                    {
                        Collect();
                    }
                    else
                    {
                        TownManager.Instance.GetComponent<Reminders>().ShowStorageReminder(Resource);
                    }
                }
            };
        }
    }

    private void ShowCollectInfoEffects(EResourceType type, int amount)
    {
        if (null != buildingCollectFX)
        {
            buildingCollectFX.Play();
        }

        // Each call spawns a new label under the overlay root; the field keeps only the latest
        // one.
        collectResourceEffectsObject = Instantiate(collectInfoEffectsLabelPrefab) as GameObject;
        collectResourceEffectsObject.transform.parent = UIManager.OverlaysRoot.transform;
		// Reparenting can change the scale, so it is reset to one under the overlay root.
		collectResourceEffectsObject.transform.localScale = Vector3.one;

        collectResourceEffectsObject.GetComponent<OffsetScaler>().ObjectToFollow = gameObject;

        CollectResourceEffects resourceEffects = collectResourceEffectsObject.GetComponentInChildren<CollectResourceEffects>();
        resourceEffects.PlayEffects(type, amount, gameObject);
    }
}
