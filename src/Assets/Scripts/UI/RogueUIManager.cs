/*
 * Runs the town screen's HUD on top of UIStackManager. It registers each popup window against an
 * EAction and keeps the play, build and edit-mode buttons in step with the camera and town state
 * every frame. Requested actions go through HandleRequest, and costly ones first pass a
 * lack-of-resources or spend-gems confirmation. Windows that need network data are registered only
 * after the network client reports it is initialized, and the rest are registered in Start.
 * Entering and leaving edit mode swaps the HUD and the edit controls with short scale tweens, and
 * a shared finish handler settles which of them stay active.
 */
using System.Linq;
using MelroLor;
using MelroLor.Rpc.Api;
using PNetC;
using UnityEngine;

public class RogueUIManager : UIStackManager
{
    // HUD windows.
    public GameObject InfoObject;
    public GameObject BuildMenuObject;
    public GameObject BuildSkillsObject;
    public GameObject TreasureMenuObject;
    public GameObject BattleLogObject;
    public GameObject LeaderboardObject;
    public GameObject DailyRewardObject;
    public GameObject SelectRaidObject;
    public GameObject StoreObject;
    public GameObject ResearchMenuObject;
    public GameObject ShredObject;
    public GameObject DestroyEquipItem;
    public GameObject SaveWarningObject;
    public GameObject PlayerStatsPopup;
    public GameObject CharacterUpgradePopup;
    public GameObject DungeonObjectUpgradePopup;
    public GameObject YouAreLockedPopup;
    public GameObject BrewMorePotionsPopup;
    public GameObject RefillPopup;
    public GameObject ClearSurplusPopup;
    public GameObject CardInfoObject;
    public GameObject QuestsPopup;

    /// <summary>
    /// Cached from TownManager.Instance in Start, and dereferenced each frame by Update and by most
    /// HandleRequest branches.
    /// </summary>
    TownManager townManager;

    // HUD elements.
    public GameObject EditModeButton;
    public GameObject SaveButton;
    public GameObject AbortButton;
    public GameObject PlayButton;
    public GameObject BuildButton;
    public GameObject MailButton;
    public GameObject LeaderboardButton;
    public GameObject SettingsButton;
    public GameObject RefillButton;
    public GameObject QuestsButton;
    public GameObject Settings;
    /// <summary>
    /// Taken in Start from the first CharButtonController child; Update enables and disables its
    /// collider along with the other HUD buttons.
    /// </summary>
    GameObject charButton;

    public GameObject TopLeftAnchor;
    public GameObject TopRightAnchor;
    public GameObject EditModeLabel;

    Transform vfxLayer;
    /// <summary>
    /// Looks the layer up by name on first read and caches it, so an object named VFXLayer must
    /// exist by then.
    /// </summary>
    public Transform VfxLayer
    {
        get
        {
            if (null == vfxLayer)
            {
                vfxLayer = GameObject.Find("VFXLayer").transform;
            }
            
            return vfxLayer;
        }
    }

    public delegate void OnPopupShowDelegate(bool show);
    /// <summary>
    /// Fired through RaiseShowPopupEvent; ScrapDialog raises it with true when it starts and with
    /// false when it is destroyed.
    /// </summary>
    public event OnPopupShowDelegate OnPopupShow;
    
    protected override void Awake()
    {
        base.Awake();

        // On phones the build and play buttons are re-anchored with their absolute offsets moved
        // by 50, and their labels, including the build counter, are enlarged to font size 40.
        if (ApplicationManager.DeviceType == EDeviceType.Phone)
        {
            var bsprite = BuildButton.gameObject.GetComponent<UISprite>();
            bsprite.rightAnchor.Set(0, bsprite.rightAnchor.absolute + 50);
            bsprite.topAnchor.Set(0, bsprite.topAnchor.absolute + 50);

            var blabel = BuildButton.transform.FindChild("Title").GetComponent<UILabel>();
            blabel.fontSize = 40;

            var blabel2 = BuildButton.transform.FindChild("NewItemsCounter/CounterLabel").GetComponent<UILabel>();
            blabel2.fontSize = 40;

            var psprite = PlayButton.gameObject.GetComponent<UISprite>();
            psprite.leftAnchor.Set(1, psprite.leftAnchor.absolute - 50);
            psprite.topAnchor.Set(0, psprite.topAnchor.absolute + 50);

            var plabel = PlayButton.transform.FindChild("Title").GetComponent<UILabel>();
            plabel.fontSize = 40;
        }
    }

    protected override void Start()
    {
        base.Start();

        // The build and stats windows are registered only once the network is up. BuildMenuObject
        // backs two actions, and each returned instance is told its own BuildTarget (rooms or
        // monsters). The quest completion check also starts here.
        NetworkClient.Instance.OnNetworkInitialized += () =>
        {
            var roomsMenu = AddWindow(EAction.BuildRoomsMenu, BuildMenuObject, true);
            roomsMenu.GetComponent<BuildMenuPanel>().BuildTarget = EBuildTarget.Room;

            var monstersMenu = AddWindow(EAction.BuildMonstersMenu, BuildMenuObject, true);
            monstersMenu.GetComponent<BuildMenuPanel>().BuildTarget = EBuildTarget.Monster;

            var skillsMenu = AddWindow(EAction.BuildSkillsMenu, BuildSkillsObject, true);
            skillsMenu.GetComponent<BuildMenuPanel>().BuildTarget = EBuildTarget.Skill;

            AddWindow(EAction.PlayerStats, PlayerStatsPopup, true);

            StartCoroutine(FarmClient.Instance.CheckQuestsCompletion());
        };

        // ResearchMonsters and ResearchSkills share ResearchMenuObject.
        AddWindow(EAction.OpenStore, StoreObject);
        AddWindow(EAction.Info, InfoObject, false);
        AddWindow(EAction.TreasureMenu, TreasureMenuObject, false);
        AddWindow(EAction.BattleLog, BattleLogObject, false);
        AddWindow(EAction.Shred,  ShredObject, false);
        AddWindow(EAction.SelectRaid, SelectRaidObject, false);
        AddWindow(EAction.ShowYouAreLocked, YouAreLockedPopup, false);
        AddWindow(EAction.SaveWarningPopup, SaveWarningObject, false);
        AddWindow(EAction.UpgradeCharacterInfoPopup, CharacterUpgradePopup, false);
        AddWindow(EAction.UpgradeDungeonObjectInfoPopup, DungeonObjectUpgradePopup, false);
        AddWindow(EAction.ShowBrewPotionsPopup, BrewMorePotionsPopup, false);
        AddWindow(EAction.ShowClearSurplusPopup, ClearSurplusPopup, false);
        AddWindow(EAction.ResearchMonsters, ResearchMenuObject, false);
        AddWindow(EAction.ResearchSkills, ResearchMenuObject, false);
        AddWindow(EAction.Settings, Settings, false);
        AddWindow(EAction.ShowRefillPopup, RefillPopup, false);
        AddWindow(EAction.CardInfo, CardInfoObject, false);
        AddWindow(EAction.Leaderboard, LeaderboardObject, false);
        AddWindow(EAction.DailyReward, DailyRewardObject, false);
        AddWindow(EAction.QuestsPopup, QuestsPopup, false);

        // Both calls start scale tweens whose finish handler reads townManager, so townManager is
        // assigned right after them, before any tween can end.
        setHUDActive(true);
        setEditUIActive(false);
        townManager = TownManager.Instance;

        // Each finished character upgrade shows the level-up popup and restarts the reminder
        // timers.
        FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished += () =>
        {
            showLevelUpPopup();
            TownManager.Instance.GetComponent<Reminders>().ResetRemindersTimes();
        };

        SoundManager.Instance.PlayMusic("Farm/FarmBackground", true);

        charButton = gameObject.GetComponentInChildren<CharButtonController>().CharacterButton;
    }

    protected override void Update()
    {
        // The eight HUD buttons show only while the camera is not switching projection and the
        // town is not in edit mode. SetActive is called only when the current state differs.
        bool playBuildModeButtonsAreActive = !FarmCamera.Instance.IsSwitchingProjection && !townManager.IsInEditMode;
        if (playBuildModeButtonsAreActive != PlayButton.activeSelf)
        {
            PlayButton.SetActive(playBuildModeButtonsAreActive);
        }
        if (playBuildModeButtonsAreActive != BuildButton.activeSelf)
        {
            BuildButton.SetActive(playBuildModeButtonsAreActive);
        }
        if (playBuildModeButtonsAreActive != MailButton.activeSelf)
        {
            MailButton.SetActive(playBuildModeButtonsAreActive);
        }
        if (playBuildModeButtonsAreActive != LeaderboardButton.activeSelf)
        {
            LeaderboardButton.SetActive(playBuildModeButtonsAreActive);
        }
        if (playBuildModeButtonsAreActive != SettingsButton.activeSelf)
        {
            SettingsButton.SetActive(playBuildModeButtonsAreActive);
        }
		if (playBuildModeButtonsAreActive != RefillButton.activeSelf)
		{
			RefillButton.SetActive(playBuildModeButtonsAreActive);
		}
		if (playBuildModeButtonsAreActive != QuestsButton.activeSelf)
		{
			QuestsButton.SetActive(playBuildModeButtonsAreActive);
		}
        if (playBuildModeButtonsAreActive != EditModeButton.activeSelf)
        {
            EditModeButton.SetActive(playBuildModeButtonsAreActive);
        }

        // Visible buttons still ignore clicks until the dungeon is loaded.
        charButton.collider.enabled       = townManager.IsDungeonLoaded;
        PlayButton.collider.enabled       = townManager.IsDungeonLoaded;
        BuildButton.collider.enabled      = townManager.IsDungeonLoaded;
        MailButton.collider.enabled       = townManager.IsDungeonLoaded;
        LeaderboardButton.collider.enabled= townManager.IsDungeonLoaded;
        SettingsButton.collider.enabled   = townManager.IsDungeonLoaded;
        QuestsButton.collider.enabled     = townManager.IsDungeonLoaded;
        EditModeButton.collider.enabled   = townManager.IsDungeonLoaded;

        // Save and Abort show in global or automatic edit mode, again hidden during a projection
        // switch.
        bool editModeButtonsAreActive = !FarmCamera.Instance.IsSwitchingProjection && (townManager.IsInGlobalEditMode || townManager.IsInAutomaticEditMode);
        if (editModeButtonsAreActive != SaveButton.activeSelf)
        {
            SaveButton.SetActive(editModeButtonsAreActive);
        }
        if (editModeButtonsAreActive != AbortButton.activeSelf)
        {
            AbortButton.SetActive(editModeButtonsAreActive);
        }

        base.Update();
    }

    /// <summary>
    /// Returns a window only from the default branch or from the re-entrant raid check; every other
    /// handled action returns null.
    /// </summary>
    protected override GameObject HandleRequest(GameObject gameObject, EAction requestedAction, AnimatedOverlay.AnimationFinished callback)
    {
        GameObject foundObject = null;
        switch (requestedAction)
        {
            case EAction.Close:
                HideLastWindow(callback);
                break;
            // The selected object must implement ICollectable, otherwise the cast yields null and
            // the call throws.
            case EAction.Collect:
                (townManager.SelectedDungeonObject as ICollectable).Collect();
                break;
            case EAction.Boost:
                {
                    // The target is captured now, so a selection change before the player confirms
                    // does not move the boost to another object.
                    var dungeonObject = townManager.SelectedDungeonObject;
                    ShowSpendGemsConfirmation(SpendGemsPopup.EPopupType.Boost, () => (dungeonObject as IBoostable).Boost());
                    break;
                }
            case EAction.FinishNowProduction:
                {
                    var dungeonObject = townManager.SkillFactory;
                    ShowSpendGemsConfirmation(SpendGemsPopup.EPopupType.FinishNowProduction, () => dungeonObject.FinishNow());
                    break;
                }
            case EAction.FinishNowResearch:
                {
                    var dungeonObject = townManager.Laboratory;
                    ShowSpendGemsConfirmation(SpendGemsPopup.EPopupType.FinishNowResearch, () => dungeonObject.FinishNow());
                    break;
                }
            case EAction.FinishUpgradeNow:
                {
                    var dungeonObject = townManager.SelectedDungeonObject;
                    ShowSpendGemsConfirmation(SpendGemsPopup.EPopupType.FinishUpgradeNow, () => dungeonObject.UpgradeFinishNow());
                    break;
                }
            // Removing an obstacle goes through the same cost and blocking check as an upgrade.
            case EAction.RemoveObstacle:
                UpgradeSelectedObject(callback);
                break;
            case EAction.Upgrade:
                UpgradeSelectedObject(callback);
                break;
            case EAction.UpgradeInstantly:
            break;
            case EAction.StartEditMode:
                // The HUD hides at once, but the edit controls appear only when the town manager
                // finishes switching modes.
                townManager.SwitchToEditMode(false, () => setEditUIActive(true));
                setHUDActive(false);
                break;
            case EAction.AbortEditMode:
                townManager.AbortEditing(() => setHUDActive(true));
                setEditUIActive(false);
                break;
            case EAction.SaveEditMode:
                // Saving is refused while any object is placed wrongly; the camera points at the
                // offending room and edit mode stays on.
                if (!GridUtils.AreThereWronglyPlacedObject(FarmClient.Instance.Context))
                {
                    townManager.FinishEditing(true, () => setHUDActive(true));
                    setEditUIActive(false);
                }
                else
                {
                    TownManager.Instance.PointAtInvalidRoom();
                }
                break;
            case EAction.UpgradePlayerCharacter:
                townManager.StartUpgradePlayerCharacter(callback);
                break;
            case EAction.FinishNowPlayerUpgrade:
                {
                    var playerCharacter = FarmClient.Instance.Context.PlayerCharacter;
                    ShowSpendGemsConfirmation(SpendGemsPopup.EPopupType.FinishPlayerUpgradeNow, () => playerCharacter.FinishNowUpgrade());
                    break;
                }
            case EAction.CancelCharacterUpgrade:
                FarmClient.Instance.Context.PlayerCharacter.CancelUpgrade();
                break;
            case EAction.GoToRaid:
                GoToRaid(callback);
                break;
            case EAction.GoToBotDungeon:
                GoToBotDungeon(gameObject);
                break;
            case EAction.TestDungeon:
                TransitionScreen.Show(() => GlobalRpcApi.SendGoToRaid(PNetU.Net.Peer, true, false));
                break;
            case EAction.CheckConditionsBeforeRaid:
                {
                    var reminders = TownManager.Instance.GetComponent<Reminders>();
                    // If a reminder shows, nothing else happens; the second reminder is tried only
                    // when the first did not show. Otherwise surplus items take priority over
                    // missing potions, then the raid. For example, surplus items plus missing
                    // potions give ShowClearSurplusPopup, which is handled by the default branch.
                    // Without a SkillFactory, potions never count as lacking.
                    if (!reminders.ShowLevelUpReminder() &&
                        !reminders.ShowNewPotionsReminder())
                    {
                        bool lackOfPotions = TownManager.Instance.SkillFactory == null ? false : !TownManager.Instance.SkillFactory.HasEnoughPotions();
                        bool hasSurplusItems = FarmClient.Instance.Context.PlayerCharacter.InventoryManager.HasSurplusItems();
                        EAction nextRequest = hasSurplusItems ? EAction.ShowClearSurplusPopup :
                            (lackOfPotions ? EAction.ShowBrewPotionsPopup : EAction.GoToRaid);
                        foundObject = HandleRequest(gameObject, nextRequest, callback);
                    }
                }
                break;
			case EAction.ResetGame:
				{
					// The server reset is sent first; the transition then wipes every PlayerPrefs
					// key and reloads the current level.
					GlobalRpcApi.SendResetUserData(PNetU.Net.Peer);
					if (TutorialController.Instance != null) TutorialController.Instance.CurrentTutorial = null;

					TransitionScreen.ShowAndHideAfter(delegate {
						PlayerPrefs.DeleteAll();
						Application.LoadLevel(Application.loadedLevel);
					});

				}
				break;
            default:
                foundObject = base.HandleRequest(gameObject, requestedAction, callback);
                break;
        }

        return foundObject;
    }

    void UpgradeSelectedObject(AnimatedOverlay.AnimationFinished callback)
    {
        // The pending window's callback is answered with false before any cost check.
        if (null != callback)
        {
            callback(false, null);
        }

        DungeonObjectState state = townManager.SelectedObject.DungeonObject.StateOfObject;
        var objectsToRemove = FarmClient.Instance.Context.BuildManager.GetBlockingObjects(state);

        EResourceType currency = state.ObjectInfo.UpgradeResource;
        // Shortfall in the upgrade currency, floored at zero: a cost of 500 with 320 held gives
        // 180, and with 600 held gives 0.
        int lackCost = Mathf.Max(0, state.ObjectLevelInfo.UpgradeCost - FarmClient.Instance.Context.Resources[currency].CurValue);
        // The popup is needed when the player is short or when at least one blocking object
        // exists; MoveNext tests for non-empty without counting.
        if (lackCost > 0 || (null != objectsToRemove && objectsToRemove.GetEnumerator().MoveNext()))
        {
            // The premium price is the converted shortfall plus the boost cost of every blocking
            // object.
            int boostCost = 0;
            if (null != objectsToRemove)
            {
                foreach (DungeonObjectState objectToRemove in objectsToRemove)
                {
                    boostCost += objectToRemove.UpgradeBoostCost();
                }
            }
            int goldAmount = ConversionUtils.ConvertResourceToPremium(lackCost) + boostCost;
            ShowLackResourcesPopup(currency, lackCost, goldAmount, () =>
            {
                // Gold is checked again when the player confirms, because the balance may have
                // changed while the popup was open.
                if (FarmClient.Instance.Context.Resources[EResourceType.Gold] >= goldAmount)
                {
                    townManager.SelectedObject.DungeonObject.StartUpgrade(true);
                    HideLastWindow();
                }
                else
                {
                    ShowLackOfPremiumResPopup(goldAmount);
                }
            }, null != objectsToRemove && objectsToRemove.GetEnumerator().MoveNext(), state.ObjectKind);
        }
        else
        {
            // Nothing is lacking, so the upgrade starts without the premium flag.
            townManager.SelectedObject.DungeonObject.StartUpgrade(false);
        }
    }

    void setEditUIActive(bool isActive)
    {
        SaveButton.SetActive(isActive);
        AbortButton.SetActive(isActive);
        var scale = isActive ? Vector3.one : Vector3.zero;
        // The label scales to full or to zero over 0.1 seconds. EventDelegate.Set replaces any
        // earlier finish handler on that tween.
        var tween = TweenScale.Begin(EditModeLabel, 0.1f, scale);
        EventDelegate.Set(tween.onFinished, new EventDelegate.Callback(OnAnimFinishedHandler));
    }

    void setHUDActive(bool isActive)
    {
        EditModeButton.SetActive(isActive);
        BuildButton.SetActive(isActive);
        MailButton.SetActive(isActive);
        LeaderboardButton.SetActive(isActive);
        SettingsButton.SetActive(isActive);
		RefillButton.SetActive(isActive);
		QuestsButton.SetActive(isActive);
        PlayButton.SetActive(isActive);

        // The anchors are activated before they scale up so the tween is visible. When hiding, the
        // edit label is activated for its own scale-in.
        if (isActive)
        {
            TopLeftAnchor.SetActive(true);
            TopRightAnchor.SetActive(true);
        }
        else
        {
            EditModeLabel.SetActive(true);
        }

        var scale = isActive ? 
            Vector3.one :
            Vector3.zero;
        const float delay = .1f;
        var tween = TweenScale.Begin(TopLeftAnchor, delay, scale);
        EventDelegate.Set(tween.onFinished, new EventDelegate.Callback(OnAnimFinishedHandler));
        tween = TweenScale.Begin(TopRightAnchor, delay, scale);
        EventDelegate.Set(tween.onFinished, new EventDelegate.Callback(OnAnimFinishedHandler));
    }

    /// <summary>
    /// Runs after every HUD or label tween and sets the anchors and label from the current edit
    /// mode. This deactivates whatever was scaled to zero, whichever tween ends last.
    /// </summary>
    void OnAnimFinishedHandler()
    {
        TopLeftAnchor.SetActive(!townManager.IsInEditMode);
        TopRightAnchor.SetActive(!townManager.IsInEditMode);
        EditModeLabel.SetActive(townManager.IsInEditMode);
    }

    void GoToBotDungeon(GameObject caller)
    {
        // Only callers inside a LevelButton do anything; the dungeon is chosen by that button's
        // level number.
        LevelButton levelButton = caller.GetComponentInParent<LevelButton>();
        if (null != levelButton)
        {
            TransitionScreen.Show(() => GlobalRpcApi.SendGoToRaid(PNetU.Net.Peer, false, false, BotsConfig.GetDungeonByLevel(levelButton.LevelNumber)));
        }
    }

    void GoToRaid(AnimatedOverlay.AnimationFinished callback)
    {
        int findNextCost = FarmClient.Instance.Context.GetFindNextCost();
        // With a find cost of 100 and 40 held, the shortfall is 60 and it is priced in gold. The
        // input blocker is lowered so the popup can be used.
        if (findNextCost > FarmClient.Instance.Context.Resources[UserContext.FIND_NEXT_RESOURCE])
        {
            if (inputBlockerCollider.activeSelf) inputBlockerCollider.SetActive(false);
            int lackCost = findNextCost - FarmClient.Instance.Context.Resources[UserContext.FIND_NEXT_RESOURCE].CurValue;
            int goldAmount = ConversionUtils.ConvertResourceToPremium(lackCost);
            ShowLackResourcesPopup(UserContext.FIND_NEXT_RESOURCE, lackCost, goldAmount, () =>
            {
                if (FarmClient.Instance.Context.Resources[EResourceType.Gold] >= goldAmount)
                {
                    // The paid path sends the raid request with its third flag set, unlike the
                    // affordable path below.
                    TransitionScreen.Show(() => GlobalRpcApi.SendGoToRaid(PNetU.Net.Peer, false, true));
                }
                else
                {
                    ShowLackOfPremiumResPopup(goldAmount);
                }
            }, false, EObjectKind.Unknown);
        }
        else
        {
            TransitionScreen.Show(() => GlobalRpcApi.SendGoToRaid(PNetU.Net.Peer, false, false));
        }
    }

    void showLevelUpPopup()
    {
        Show3DPopup("LevelUpComplete");
        SoundManager.Instance.PlaySound("Farm/levelup_completed");
    }
    public void RaiseShowPopupEvent(bool show)
    {
        if (OnPopupShow != null) OnPopupShow(show);
    }

    public void HideUIObjects()
    {
        // Passes the names of the edit button, edit label and play button, plus four elements
        // named by string, to UIActivator with true.
        string[] toActivate = new string[]
        { 
            EditModeButton.name,
            EditModeLabel.name,
            PlayButton.name,
            "RatingLabel",
            "MedalsIcon",
            "BuildButton",
            "ShredButton"
        };
        UIActivator.ActivateElementsList(true, toActivate);
    }

    public void ShowUIObjects()
    {
        // Clears whatever UIActivator holds, if one is present.
        if (null != UIActivator)
        {
            UIActivator.Clear();
        }
    }
}
