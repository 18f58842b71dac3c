/*
 * Drives a shop panel for one build target (rooms, monsters or potion skills). Start picks the
 * title and icon atlas, fills the store grid from BuildTypes, and then runs InitCoroutine.
 * InitCoroutine waits while the matching factory is upgrading, with the finish-now UI shown. It
 * then replaces the card adapters and shows capacity widgets. For the skill target, Update keeps
 * the capacity label, the total queue time and a grid of queue item panels in step with the
 * factory's production queue each frame, creating, reusing and destroying panels as needed. Widget
 * fields filled by ShowSkillsBuildInfo are shared with CheckRefillButton and Update.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MelroLor;

public class BuildMenuPanel : MonoBehaviour
{
    /// <summary>
    /// Text put in the total time label when the queue duration is zero or less.
    /// </summary>
    private const string EMPTY_TIMER_TEXT = " ";

    public EBuildTarget BuildTarget;
    public GameObject QueueItemPrefab;
    public GameObject BuildInfoPanel;
    public GameObject BuildQueuePanel;

    private UIGrid queueGrid;

    private UILabel potionsLabel;
    private UILabel totalTimeLabel;
    private UISprite potionsIcon;
    private UISprite totalTimeIcon;

    private UIStackManager uiManager;

    [SerializeField]
    private UIAtlas roomIconsAtlas;

    [SerializeField]
    private UIAtlas monsterIconsAtlas;

    [SerializeField]
    private UIAtlas skillIconsAtlas;

    [SerializeField]
    private RefillButton RefillButtonGroup;
    
    private GameObject storeTitle;

    private UIAtlas iconsAtlas;

    private StoreTemplate storeTemplate;

    /// <summary>
    /// Uniform scale given to each queue item panel created in Update.
    /// </summary>
    private float skillBuildQueueItemScale = 0.5f;

    /// <summary>
    /// Queue item panels in the same order as the production queue. Index 0 is the only panel with
    /// a visible progress bar.
    /// </summary>
    private List<QueueItemPanel> queueItems = new List<QueueItemPanel>();

    private void Start()
    {
        uiManager = FindObjectOfType<UIStackManager>();
        storeTemplate = base.GetComponentInChildren<StoreTemplate>();

        // Only the skill target fetches queueGrid, so it stays unset for rooms and monsters.
        // Update touches it only for the skill target.
        switch (BuildTarget)
        {
            case EBuildTarget.Room:
                storeTemplate.SetTitle(LocalizedStrings.Instance.GetString("shop_buildings"));
                iconsAtlas = roomIconsAtlas;
                break;
            case EBuildTarget.Monster:
                storeTemplate.SetTitle(LocalizedStrings.Instance.GetString("shop_monsters"));
                iconsAtlas = monsterIconsAtlas;
                break;
            case EBuildTarget.Skill:
                queueGrid = BuildQueuePanel.GetComponentInChildren<UIGrid>();
                storeTemplate.SetTitle(LocalizedStrings.Instance.GetString("shop_potions"));
                transform.FindChildWithName("BottomBg").gameObject.SetActive(true);
                iconsAtlas = skillIconsAtlas;
                break;
        }

        // The grid is filled first, and InitCoroutine then walks the CardItem components under
        // storeTemplate.
        InitAndRepositionItems();
        InitBeforeDisplaying();
    }

    private void OnEnable()
    {
        if (null != RefillButtonGroup)
        {
            // The refill button's update coroutine is started again each time the panel is
            // enabled, because Unity stops a behaviour's coroutines when its GameObject is
            // deactivated.
            StartCoroutine(RefillButtonGroup.UpdateCoroutine());
        }
    }

    public void InitBeforeDisplaying()
    {
        // Started by name because StopCoroutine(string) only stops coroutines started with the
        // same string. A second call cancels a run that is still waiting, so two runs never
        // overlap.
        StopCoroutine("InitCoroutine");
        StartCoroutine("InitCoroutine");
    }

    public IEnumerator InitCoroutine()
    {
        // Rooms have no factory. For them the wait loop is skipped and no capacity info is shown.
        FarmDungeonObject factoryBuilding =
        BuildTarget == EBuildTarget.Monster ? TownManager.Instance.MonsterFactory :
        BuildTarget == EBuildTarget.Skill ? TownManager.Instance.SkillFactory : null;

        bool wait = null != factoryBuilding && factoryBuilding.IsUpgrading();

        // The finish-now upgrade UI is on only while the factory upgrades. The loop polls once per
        // frame, and the UI is turned off when upgrading ends.
        storeTemplate.EnableFinishNowUpgradeUI(wait, factoryBuilding);

        while (null != factoryBuilding && factoryBuilding.IsUpgrading())
        {
            yield return null;
        }

        storeTemplate.EnableFinishNowUpgradeUI(false, factoryBuilding);

        uiManager.AlignOverlays();

        var items = storeTemplate.GetComponentsInChildren<CardItem>();

        foreach (var card in items)
        {
            // Each card gets a new ShopViewAdapter built from its current adapter's Source.
            card.ShopItemViewAdapter = new ShopViewAdapter(card.ShopItemViewAdapter.Source);
        }

        switch (BuildTarget)
        {
            case EBuildTarget.Monster:
                ShowMonstersBuildInfo();
                break;
            case EBuildTarget.Skill:
                ShowSkillsBuildInfo();
                break;
        }
    }

    private void InitAndRepositionItems()
    {
        foreach (var building in BuildTypes.Instance[BuildTarget].ObjectsList)
        {
            storeTemplate.CreateListItem(building, iconsAtlas, false);
        }
        storeTemplate.RepositionGrid();
    }

    private void ShowMonstersBuildInfo()
    {
        var monstersCapacity = FarmClient.Instance.Context.Resources[EResourceType.Monsters];
        var totalCapacityTextLabel = EnabledUIObject<UILabel>("MonsterTotalCapacityLabel", BuildInfoPanel, true);
        totalCapacityTextLabel.text = String.Format("{0}/{1}", monstersCapacity.CurValue, monstersCapacity.MaxValue);
        var totalCapacityIconSprite = EnabledUIObject<UISprite>("MonsterTotalCapacitySprite", BuildInfoPanel, true);

        // On phones the icon and label both move by the same offset, the gap between the icon and
        // the MonsterTotalCapacityIphonePos marker, so their relative layout is kept. For example,
        // a marker at (10, 2) and an icon at (4, 5) give a shift of (6, -3) for both, and z is
        // left as is.
        if (ApplicationManager.DeviceType == EDeviceType.Phone)
        {
            Vector3 posToMove = transform.FindChild("MonsterTotalCapacityIphonePos").position;
            float xPosShift = posToMove.x - totalCapacityIconSprite.transform.position.x;
            float yPosShift = posToMove.y - totalCapacityIconSprite.transform.position.y;
            Vector3 posDifference = new Vector3(xPosShift, yPosShift, 0);
            totalCapacityIconSprite.transform.position = totalCapacityIconSprite.transform.position + posDifference;
            totalCapacityTextLabel.transform.position = totalCapacityTextLabel.transform.position + posDifference;
        }
    }

    /// <summary>
    /// Fetches and enables the potion capacity and total time widgets, storing them in fields that
    /// CheckRefillButton and Update reuse each frame.
    /// </summary>
    private void ShowSkillsBuildInfo()
    {
        var skillsCapacity = FarmClient.Instance.Context.Resources[EResourceType.SkillSlots];
        potionsLabel = EnabledUIObject<UILabel>("PotionsTotalCapacityLabel", BuildInfoPanel, true);
        potionsLabel.text = String.Format("{0}/{1}", skillsCapacity.CurValue, skillsCapacity.MaxValue);
        potionsIcon = EnabledUIObject<UISprite>("PotionsTotalCapacitySprite", BuildInfoPanel, true);
        totalTimeLabel = EnabledUIObject<UILabel>("TotalTimeLabel", BuildInfoPanel, true);
        totalTimeIcon = EnabledUIObject<UISprite>("TotalTimeSprite", BuildInfoPanel, true);

        CheckRefillButton();
    }

    private void CheckRefillButton()
    {
        // state is true when the town's skill factory exists and does not need a refill. The four
        // widgets change only when the label's active flag disagrees with state, so a frame with
        // no change makes no SetActive calls.
        bool state = null != TownManager.Instance.SkillFactory && !TownManager.Instance.SkillFactory.NeedsRefill();
        if (!potionsLabel.gameObject.activeSelf && state)
        {
            potionsLabel.gameObject.SetActive(true);
            potionsIcon.gameObject.SetActive(true);
            totalTimeLabel.gameObject.SetActive(true);
            totalTimeIcon.gameObject.SetActive(true);
        }
        else if (potionsLabel.gameObject.activeSelf && !state)
        {
            potionsLabel.gameObject.SetActive(false);
            potionsIcon.gameObject.SetActive(false);
            totalTimeLabel.gameObject.SetActive(false);
            totalTimeIcon.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        var skillsCapacity = FarmClient.Instance.Context.Resources[EResourceType.SkillSlots];
        // Runs only for the skill target, when the finish-now building UI is off and the registry
        // has a skill factory. It uses the widgets fetched in ShowSkillsBuildInfo.
        if (!storeTemplate.FinishNowBuildingEnabled && BuildTarget == EBuildTarget.Skill && FarmClient.Instance.Context.Registry.SkillFactory != null)
        {
            CheckRefillButton();
            potionsLabel.text = String.Format("{0}/{1}", skillsCapacity.CurValue, skillsCapacity.MaxValue);

            // A positive queue duration is formatted and shows the clock icon, while zero or less
            // shows EMPTY_TIMER_TEXT and hides the icon. CheckRefillButton may have just
            // re-enabled the icon, and this branch sets its final state for the frame.
            int totalSeconds = FarmClient.Instance.Context.Registry.SkillFactory.GetQueueDuration();
            if (totalSeconds > 0)
            {
                totalTimeLabel.text = Formatter.FormatDuration(totalSeconds);
                if (!totalTimeIcon.gameObject.activeSelf)
                    totalTimeIcon.gameObject.SetActive(true);
            }
            else
            {
                totalTimeLabel.text = EMPTY_TIMER_TEXT;
                if (totalTimeIcon.gameObject.activeSelf)
                    totalTimeIcon.gameObject.SetActive(false);
            }

            var process = FarmClient.Instance.Context.Registry.SkillFactory.ProductionProcess;
            if (null != process)
            {
                // The store title is hidden while a production process exists. It is shown again
                // when there are no panels or the process is gone.
                if (storeTemplate.StoreTitle.activeSelf)
                    storeTemplate.StoreTitle.SetActive(false);

                for (int i = 0, imax = process.Queue.Count; i < imax; i++)
                {
                    var entry = process.Queue[i];
                    QueueItemPanel panel;
                    // Panels are reused by index. A new one is instantiated only when the queue is
                    // longer than the list, and it is parented to the grid at its origin with
                    // skillBuildQueueItemScale.
                    if (queueItems.Count <= i)
                    {
                        var item = Instantiate(QueueItemPrefab) as GameObject;
                        var tr = item.transform;
                        tr.parent = queueGrid.transform;
                        tr.localPosition = Vector3.zero;
                        tr.localScale = new Vector3(skillBuildQueueItemScale, skillBuildQueueItemScale, skillBuildQueueItemScale);

                        panel = item.GetComponent<QueueItemPanel>();
                        queueItems.Add(panel);
                    }
                    else
                    {
                        panel = queueItems[i];
                    }
                    // Only the first panel shows a progress bar, and only it gets
                    // GetCurrentItemProgress below.
                    bool state = 0 == i;
                    if (panel.progressBar.gameObject.activeSelf != state)
                        panel.progressBar.gameObject.SetActive(state);
                    // The type goes through a byte cast, so only its low eight bits select the
                    // ESkillType.
                    panel.UpdateSkillObject((ESkillType)(byte)entry.type, entry.amount, false);
                }

                if (0 < queueItems.Count)
                {
                    queueItems[0].progressBar.value = process.GetCurrentItemProgress();
                }
                else if (!storeTemplate.StoreTitle.activeSelf)
                {
                    storeTemplate.StoreTitle.SetActive(true);
                }

                // Trims panels beyond the queue length. i stays at Queue.Count while each removal
                // shrinks the list: a 3-entry queue with 5 panels destroys the panels at indices 3
                // and 4, then stops at Count 3.
                for (int i = process.Queue.Count; i < queueItems.Count; )
                {
                    Destroy(queueItems[i].gameObject);
                    queueItems.Remove(queueItems[i]);
                }

                // Lays out the grid again after panels were added, updated or destroyed.
                queueGrid.Reposition();
            }
            else
            {
                if (!storeTemplate.StoreTitle.activeSelf)
                    storeTemplate.StoreTitle.SetActive(true);
                // With no production process, every queue panel is destroyed and the list is
                // emptied.
                while (queueItems.Count > 0)
                {
                    Destroy(queueItems[0].gameObject);
                    queueItems.Remove(queueItems[0]);
                }
            }
        }

    }

    /// <summary>
    /// Returns the first T under root whose object name equals name, including inactive objects
    /// when isInactive is true. An inactive match is enabled and activated. If nothing matches, it
    /// logs a message and returns null.
    /// </summary>
    private T EnabledUIObject<T>(string name, GameObject root, bool isInactive = false) where T : UIWidget
    {
        T result = null;
        var components = root.GetComponentsInChildren<T>(isInactive);
        foreach (var item in components)
        {
            if (item.name == name)
            {
                result = item;
                break;
            }
        }
        if (result != null)
        {
            if (!result.gameObject.activeSelf)
            {
                result.enabled = true;
                result.gameObject.SetActive(true);
            }
        }
        else
        {
            Debug.Log(String.Format(" Error: Object with name {0} was not found", name));
        }

        return result;
    }
}
