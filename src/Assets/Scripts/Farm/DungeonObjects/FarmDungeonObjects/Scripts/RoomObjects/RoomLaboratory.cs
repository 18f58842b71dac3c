/*
 * Shows a research room: it starts, finishes, speeds up and cancels research on its state, sends
 * each player action to the server, and displays progress above the room model. The progress bar
 * is created lazily on first access and shown only while research runs outside edit mode. The
 * attached button opens the monster research screen. Button visibility is recomputed every frame,
 * and also on network initialization, player upgrades, new item changes and research completion;
 * those subscriptions are removed in OnDestroy. When research completes or is finished early,
 * every monster in the registry has its model reconfigured for its level.
 */
using UnityEngine;
using MelroLor;
using MelroLor.Rpc.Api;
using Lidgren.Network;
using PNet;

public class RoomLaboratory : RoomObjectBase, IFinishable, IResearchable
{
	OffsetScaler progressbarOffsetScaler;

	/// <summary>
	/// Its offset scaler is stored in progressbarOffsetScaler only when this getter first runs.
	/// </summary>
	private IconProgressBar progressBar;
	private IconProgressBar ProgressBar
	{
		get
		{
			if (progressBar == null)
			{
				GameObject goInstance = Instantiate(Resources.Load("Prefabs/UI/IconProgressbar", typeof(GameObject))) as GameObject;
				goInstance.transform.parent = UIManager.OverlaysRoot.transform;

				progressbarOffsetScaler = goInstance.GetComponent<OffsetScaler>();
				// Follows the room model 10 units up and starts hidden until Update decides to
				// show it.
				progressbarOffsetScaler.ObjectToFollow = Model;
				progressbarOffsetScaler.ConstantOffset = Vector3.up * 10;

				progressBar = goInstance.GetComponent<IconProgressBar>();

				progressBar.gameObject.SetActive(false);
			}
			return progressBar;
		}
	}

    public LaboratoryState StateOfObject
    {
        get { return stateOfObject as LaboratoryState; }
        protected set { stateOfObject = value; }
    }

    public LastingProcess ResearchProcess
    {
        get { return StateOfObject.ResearchProcess; }
    }

    protected override GridObjectState CreateStateOfObject(int id)
    {
        return new LaboratoryState(id, FarmClient.Instance.Context);
    }

    protected AttachedButton attachedButton = null;

    public override void Start()
    {
        base.Start();

        FarmClient.Instance.OnNetworkInitialized += UpdateButton;
        
        FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished += UpdateButton;
		TownManager.Instance.NewItemsChanged += UpdateButton;
        StateOfObject.OnResearchFinished += UpdateButton;
    }

	private void UpdateButton()
	{
		if (null != attachedButton)
		{
			// Visible only when the room is not upgrading, the town is not in edit mode, no
			// research is running and at least one research item is open.
			attachedButton.UpdateObjectWithOverlay(!IsUpgrading() && !TownManager.Instance.IsInEditMode && !IsBusy() && TownManager.Instance.GetOpenResearchItems() != 0, true);
		}
	}

	public override void Update()
	{
		base.Update();

		// Completion is detected by polling the process each frame.
		if (ResearchProcess != null && ResearchProcess.IsFinished())
		{
			ResearchComplete(ResearchProcess);
		}

		var shouldShowWidget = IsBusy() && !TownManager.Instance.IsInEditMode;
		// This first use of ProgressBar also initializes progressbarOffsetScaler, which is read a
		// few lines later, so this access has to stay ahead of it.
		if (shouldShowWidget != ProgressBar.gameObject.activeSelf)
		{
			ProgressBar.gameObject.SetActive(shouldShowWidget);
		}

		// Mathf.Lerp clamps its factor, so zoom 0 gives a scale of 1.0 and zoom 1 or more gives
		// 0.45; a selected room always aims for 1.0.
		float visibility = Mathf.Lerp(1.0f, 0.45f, draggableCamera.Zoom);
		// Eases the current scale toward the target at ten times the frame time, so it converges
		// over several frames instead of jumping.
		progressbarOffsetScaler.ObjectScale = Mathf.Lerp(progressbarOffsetScaler.ObjectScale, IsSelected ? 1.0f : visibility, 10.0f * Time.deltaTime);

		if (IsBusy() && !TownManager.Instance.IsInEditMode)
		{
			LastingProcess.ProgressInfo progress = ResearchProcess.GetProgress();
			BaseInfo info = ObjectsConfig.Instance.GetObjectInfo(StateOfObject.ResearchingType);
			ProgressBar.UpdateData(progress.PercentOfCurrentItem, info, progress.TimeLeft);
		}

		UpdateButton();
	}

    public byte GetLevel(EResearchType type)
    {
        return StateOfObject.Context.GetLevel(type);
    }

    public bool CanResearch(EResearchType type)
    {
        return StateOfObject.CanResearch(type);
    }

    public override bool IsBusy()
    {
        // Busy exactly while the state reports research unfinished; CanFinishNow uses the same
        // test.
        return !StateOfObject.IsResearchFinished();
    }

    public bool IsResearchingType(EResearchType type)
    {
        return !StateOfObject.IsResearchFinished() && type == StateOfObject.ResearchingType;
    }

    public bool CanFinishNow()
    {
        return !StateOfObject.IsResearchFinished();
    }

    public void FinishNow()
    {
        ResearchFinishNow();
    }

    public int GetFinishNowPrice()
    {
        return StateOfObject.ResearchBoostCost();
    }

	public virtual void StartResearch(EResearchType type, bool isAbleToUsePremiumResource = false)
	{
		// An invalid request returns silently without touching state or the server.
		if (!StateOfObject.CanResearch(type))
		{
			return;
		}

		StateOfObject.StartResearch(type, isAbleToUsePremiumResource);

		// The research type is sent to the server as a byte, together with the premium flag.
		ObjectsRpcApi.SendStartResearch(netView, RPCMode.Server, (byte)type, isAbleToUsePremiumResource);

		// Reselecting refreshes the selection UI for the new research state.
		if (IsSelected)
		{
			TownManager.Instance.ReselectObject();
		}
	}

	public virtual void ResearchComplete(LastingProcess researchProcess)
	{
		// Completion is applied locally only; no RPC is sent here, unlike the finish-now path.
		StateOfObject.FinishResearch();

		if (IsSelected)
		{
			TownManager.Instance.ReselectObject();
		}

		UpdateMonsterModels();
	}

    public virtual void ResearchFinishNow()
    {
        // Does nothing when no research is running, so no RPC is sent and no model is updated
        // then.
        if (!StateOfObject.IsResearchFinished())
        {
            StateOfObject.FinishNowResearch();

            if (IsSelected)
            {
                TownManager.Instance.ReselectObject();
            }

            ObjectsRpcApi.SendFinishNowResearch(netView, RPCMode.Server);
			UpdateMonsterModels();
        }
    }

    public virtual void CancelResearch()
    {
        StateOfObject.CancelResearch();

        ObjectsRpcApi.SendCancelResearch(netView, RPCMode.Server);
    }

    private void UpdateMonsterModels()
    {
        foreach (var kv in stateOfObject.Context.Registry)
        {
            // Only registry entries that are dungeon objects of the monster kind are reconfigured;
            // other states are skipped.
            if (kv.Value is DungeonObjectState && (kv.Value as DungeonObjectState).ObjectKind == EObjectKind.Monster)
            {
                BaseDungeonObject.ConfigureModelForObjectLevel(kv.Value as DungeonObjectState, (kv.Value as DungeonObjectState).ShapeOfObject.ParentTransform);
            }
        }
    }

    public override void InitAttachedUI()
    {
        if (null == attachedButton)
        {
            base.InitAttachedUI();

            // The button is a top-level object and is removed in OnDestroy.
            GameObject goInstance = Instantiate(Resources.Load("Prefabs/UI/AttachedButton", typeof(GameObject))) as GameObject;
            attachedButton = goInstance.GetComponent<AttachedButton>();
            attachedButton.Init(this);

            // Push research logic to handler
            attachedButton.Pressed += (isPressed) =>
            {
                if(isPressed)
                {
                    // A press opens the monster research action for this room; releases are
                    // ignored.
                    UIStackManager.Instance.RequestAction(gameObject, UIStackManager.EAction.ResearchMonsters, false, true);
                }
            };

            UpdateButton();
        }
    }
    
    private bool canResearchAnything()
    {
        // Checks the research types with values 1 through 19 and stops at the first one that
        // CanResearch allows.
        for (byte i = 1; i <= 19; i++)
        {
            if (CanResearch((EResearchType)i))
            {
                return true;
            }
        }

        return false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (null != attachedButton)
        {
            Destroy(attachedButton.gameObject);
        }
        attachedButton = null;

        // The singletons may already be gone during teardown, so each unsubscribe is guarded.
        if (null != FarmClient.Instance)
        {
            FarmClient.Instance.OnNetworkInitialized -= UpdateButton;
            FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished -= UpdateButton;
        }

        if (null != TownManager.Instance)
        {
            TownManager.Instance.NewItemsChanged -= UpdateButton;
        }

        StateOfObject.OnResearchFinished -= UpdateButton;
    }
}
