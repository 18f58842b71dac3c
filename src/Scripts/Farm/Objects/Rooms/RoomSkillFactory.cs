/*
 * Runs a room that produces skills through a queued production process held in its state, applying
 * each start, cancel or finish-now locally and then sending the matching RPC to the server. Each
 * frame Update moves finished items to output, shows a lazily created progress bar while something
 * is producing, scales that bar with camera zoom, and refreshes the attached build button. A
 * refill preset per skill is cached in a dictionary and stored in PlayerPrefs. SaveSkillPreset
 * records current stock plus queued amounts, and NeedsRefill compares the preset against stock and
 * queue, discarding it when a refill would exceed free skill slots.
 */
using System.Collections.Generic;
using MelroLor;
using MelroLor.Rpc.Api;
using UnityEngine;

public class RoomSkillFactory : RoomObjectBase, IBuildable, IFinishable, IRefillable
{
    #region Data
    /// <summary>
    /// Set together with the bar inside the ProgressBar getter, so it stays null until that getter
    /// has run at least once.
    /// </summary>
    private OffsetScaler progressbarOffsetScaler;
    private IconProgressBar progressBar;
    protected AttachedButton attachedButton;

    /// <summary>
    /// Per-skill target amounts read lazily from PlayerPrefs; a missing entry means not yet read,
    /// not zero.
    /// </summary>
    private Dictionary<ESkillType, int> refillPreset = new Dictionary<ESkillType, int>();
    #endregion
    /// <summary>
    /// Uses an as-cast, so it yields null when the base state is not a RoomSkillFactoryState.
    /// </summary>
    public new RoomSkillFactoryState StateOfObject { 
        get
        {
            return base.StateOfObject as RoomSkillFactoryState;
        }
        protected set{
            stateOfObject = value;
        }
    }

    protected override GridObjectState CreateStateOfObject(int id)
    {
        return new RoomSkillFactoryState(id, FarmClient.Instance.Context);
    }

    #region Processes
    public ProcessVariableProducts ProductionProcess
    {
        get
        {
            return StateOfObject.ProductionProcess;
        }
    }
    #endregion

    /// <summary>
    /// On first access it instantiates the prefab under the overlay root, makes it follow Model 7
    /// units above, and starts it hidden so that Update decides visibility.
    /// </summary>
    private IconProgressBar ProgressBar
    {
        get
        {
            if (progressBar == null)
            {
                GameObject progressBarInstance = Instantiate(Resources.Load("Prefabs/UI/IconProgressbar", typeof(GameObject))) as GameObject;
                progressBarInstance.transform.parent = UIManager.OverlaysRoot.transform;

                progressbarOffsetScaler = progressBarInstance.GetComponent<OffsetScaler>();
                progressbarOffsetScaler.ObjectToFollow = Model;
                progressbarOffsetScaler.ConstantOffset = Vector3.up * 7.0f;

                progressBar = progressBarInstance.GetComponent<IconProgressBar>();
                progressBar.gameObject.SetActive(false);
            }
            return progressBar;
        }
    }

    public override void Update()
    {
        // While an upgrade runs, the production UI is left untouched and only the button refresh
        // and the base update run.
        if (UpgradeProcess == null)
        {
            StateOfObject.MoveProductToOutput();
            bool shouldBeVisible = !TownManager.Instance.IsInEditMode &&
                ProductionProcess != null &&
                ProductionProcess.IsProducing();

            // Reading ProgressBar here also creates progressbarOffsetScaler, which the scaling
            // step below needs to be non-null; the bar is only toggled when its visibility
            // changes.
            if (shouldBeVisible != ProgressBar.gameObject.activeSelf)
            {
                ProgressBar.gameObject.SetActive(shouldBeVisible);
            }

            // Zoom 0 gives scale 1.0 and zoom 1 gives 0.45, e.g. zoom 0.5 gives 0.725; a selected
            // room targets 1.0 instead, and the current scale eases toward the target by 10 times
            // the frame time each frame.
            float targetProgressbarScale = Mathf.Lerp(1.0f, 0.45f, draggableCamera.Zoom);

            progressbarOffsetScaler.ObjectScale = Mathf.Lerp(progressbarOffsetScaler.ObjectScale, IsSelected
                        ? 1.0f
                        : targetProgressbarScale, 10.0f * Time.deltaTime);

            if (ProductionProcess != null && ProductionProcess.IsProducing())
            {
                // The first queue entry is the item in production, and its type picks the skill
                // info shown on the bar.
                var type = (ESkillType)ProductionProcess.Queue[0].type;
                SkillInfo info = ObjectsConfig.Instance.GetSkillInfo(type);

                ProgressBar.UpdateData(ProductionProcess.GetCurrentItemProgress(), info, ProductionProcess.GetCurrentItemTimeLeft());
            }
        }

        if (null != attachedButton)
        {
            attachedButton.UpdateObjectWithOverlay(showAttachedButton(), true);
        }

        base.Update();
    }


    /// <summary>
    /// Each of these three actions changes local state first and then sends the matching RPC to the
    /// server, with the skill type narrowed to a byte.
    /// </summary>
    public void FinishProductionNow()
    {
        StateOfObject.FinishProductionNow();
        ObjectsRpcApi.SendFinishNowProduction(netView, RPCMode.Server);
    }

    public virtual void CancelProduction(ESkillType type, uint amount)
    {
        StateOfObject.CancelProduction(type, amount);
        ObjectsRpcApi.SendCancelProduction(netView, RPCMode.Server, (byte)type, amount);
    }

    public virtual void AddProduction(ESkillType type, uint amount, bool usePremiumResource = false)
    {
        StateOfObject.AddProduction(type, amount, usePremiumResource);
        ObjectsRpcApi.SendStartProduction(netView, RPCMode.Server, (byte)type, amount, usePremiumResource);
    }

    public void SaveSkillPreset()
    {
        // Reads the registry's skill factory state, not this object's own StateOfObject.
        RoomSkillFactoryState stateOfObject = FarmClient.Instance.Context.Registry.SkillFactory;
        var skillInQueue = new Dictionary<ESkillType, int>();
        // Expects each skill type at most once in the queue; a second batch of the same type would
        // make Dictionary.Add throw.
        foreach (var batchInfo in stateOfObject.ProductionProcess.Queue)
        {
            skillInQueue.Add((ESkillType)batchInfo.type, batchInfo.amount);
        }

        foreach (var skillType in RoomSkillFactoryState.BuildableSkills)
        {
            EResourceType resType = ResourcesManager.SkillToResourceType(skillType);
            int amountInQueue = skillInQueue.ContainsKey(skillType) ? skillInQueue[skillType] : 0;
            // The preset becomes stock plus queued amount, e.g. 3 in stock and 2 queued saves 5;
            // PlayerPrefs is written only when that value differs from the cached one.
            SetRefillPresetForSkill(skillType, FarmClient.Instance.Context.Resources[resType].CurValue + amountInQueue);
        }
    }

    public int GetRefillPresetForSkill(ESkillType skill)
    {
        if (!refillPreset.ContainsKey(skill))
        {
            // The key is the prefix plus the enum name; an absent key defaults to 0, and the value
            // is cached so later calls skip PlayerPrefs.
            refillPreset[skill] = PlayerPrefs.GetInt("refill_preset_" + skill, 0);
        }
        return refillPreset[skill];
    }

    private void SetRefillPresetForSkill(ESkillType skill, int amount)
    {
        if (amount != GetRefillPresetForSkill(skill))
        {
            refillPreset[skill] = amount;
            PlayerPrefs.SetInt("refill_preset_" + skill, amount);
        }
    }

    public override bool CanUpgrade()
    {
        // Upgrading is refused while any queue slot is in use.
        return base.CanUpgrade() && StateOfObject.GetQueueSlotCount() == 0;
    }

    public bool HasEnoughPotions()
    {
        // Treats ObjectInfo as a BreweryInfo. The fill percent is truncated, e.g. 30 of 200 gives
        // 15, which fails a threshold of 20, and a value equal to the threshold also counts as not
        // enough.
        uint maxPercent = (ObjectInfo as BreweryInfo).LowPotionsMessagePercent;
        var resource = NetworkClient.Instance.Context.Resources[StateOfObject.Resource]; 
        uint percentFilled = (uint)(100 * ((float)resource.CurValue / (float)resource.MaxValue));
        return percentFilled > maxPercent;
    }

    public bool CanFinishNow()
    {
        return ProductionProcess != null && ProductionProcess.IsProducing();
    }

    public void FinishNow()
    {
        FinishProductionNow();
    }

    public int GetFinishNowPrice()
    {
        return StateOfObject.ProductionBoostCost();
    }

    public override bool IsBusy()
    {
        if (ProductionProcess != null)
            return ProductionProcess.IsProducing();
        return false;
    }

    public bool NeedsRefill()
    {
        var skillInQueue = new Dictionary<ESkillType, int>();
        if (ProductionProcess != null)
        {
            foreach (var batchInfo in ProductionProcess.Queue)
            {
                skillInQueue.Add((ESkillType)batchInfo.type, batchInfo.amount);
            }
        }

        // Per-skill diffs can be negative, so a surplus in one skill offsets a shortage in another
        // in both totals.
        int totalDiff = 0;
        int totalCost = 0;
        var items = BuildTypes.Instance[EBuildTarget.Skill].ObjectsList;
        foreach (SkillToBuild item in items)
        {
            EResourceType resType = ResourcesManager.SkillToResourceType(item.Type);
            int amountInQueue = skillInQueue.ContainsKey(item.Type) ? skillInQueue[item.Type] : 0;

            // Example: preset 5, stock 2 and 1 queued give diff 2, and with SlotCost 3 that adds 6
            // to totalCost.
            int diff = GetRefillPresetForSkill(item.Type) - FarmClient.Instance.Context.Resources[resType].CurValue - amountInQueue;
            totalDiff += diff;
            totalCost += diff * ObjectsConfig.Instance.GetSkillInfo(item.Type).SlotCost;
        }

        // When free slot capacity can't cover the refill, the preset is cleared from the cache and
        // from PlayerPrefs, so later reads give 0 for every skill and this call returns false.
        if (FarmClient.Instance.Context.Resources[EResourceType.SkillSlots].AvailableCapacity < totalCost)
        {
            refillPreset.Clear();
            foreach (SkillToBuild item in items)
            {
                PlayerPrefs.DeleteKey("refill_preset_" + item.Type);
            }
            totalDiff = 0;
            Debug.LogWarning("Character has impossible refill preset");
        }

        return totalDiff > 0;
    }

    public override void InitAttachedUI()
    {
        // This guard makes sure the button is built and subscribed only once, even if the method
        // is called again.
        if (null == attachedButton)
        {
            base.InitAttachedUI();

            GameObject buttonPrefab = Resources.Load("Prefabs/UI/AttachedButton", typeof(GameObject)) as GameObject;
            GameObject buttonInstance = Instantiate(buttonPrefab) as GameObject;

            attachedButton = buttonInstance.GetComponent<AttachedButton>();
            attachedButton.Init(this);
            // A press opens the skill build menu for this room; release events are ignored.
            attachedButton.Pressed += delegate(bool isPressed)
            {
                if (isPressed)
                {
                    UIStackManager.Instance.RequestAction(gameObject, UIStackManager.EAction.BuildSkillsMenu);
                }
            };
        }
    }

    private bool showAttachedButton()
    {
        var slots = FarmClient.Instance.Context.Resources.SkillSlotsAmount;
        // The button shows only when nothing is producing, no upgrade is running, edit mode is off
        // and a skill slot is free.
        return (ProductionProcess == null || !ProductionProcess.IsProducing()) &&
            !IsUpgrading() &&
            !TownManager.Instance.IsInEditMode &&
            (slots.CurValue < slots.MaxValue);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (attachedButton != null)
        {
            // Destroys the button object created in InitAttachedUI and clears the reference, so
            // later Update calls skip it.
            GameObject.Destroy(attachedButton.gameObject);
        }
        attachedButton = null;
    }
}
