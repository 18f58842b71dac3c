using System;
using MelroLor;
using UnityEngine;

[RequireComponent(typeof(AnimatedOverlay))]
public class ButtonsPanel : MonoBehaviour
{
    #region CONSTING

    [Flags]
    public enum EButtons
    {
        /// <summary>
        /// Flags start at bit 1, so bit 0 belongs to no single button, and AllButtons sets every
        /// bit. UpdateLayout tests each flag with &amp; and &gt; 0.
        /// </summary>
        InfoButton              = 1 << 1,
        UpgradeButton           = 1 << 2,
        CraftButton             = 1 << 3,
        BoostButton             = 1 << 4,
        CollectButton           = 1 << 5,
        RemoveButton            = 1 << 6,
        BuildButton             = 1 << 7,
        ShredButton             = 1 << 8,
        ResearchMonstersButton  = 1 << 9,
        ResearchSkillsButton    = 1 << 10,
        RefillButton            = 1 << 11,
        InventoryButton         = 1 << 12,
        AllButtons              = ~0
    };

    private const string COLLECT_PAINT_PRESSED = "collect_essence_button_pressed";
    private const string COLLECT_PAINT_UNPRESSED = "collect_essence_button_unpressed";
    private const string COLLECT_PAPER_PRESSED = "collect_gold_button_pressed";
    private const string COLLECT_PAPER_UNPRESSED = "collect_gold_button_unpressed";
    private const string TRAIN_MONSTER_PRESSED = "train_monsters_button_pressed";
    private const string TRAIN_MONSTER_UNPRESSED = "train_monsters_button_unpressed";
    private const string CREATE_POTION_PRESSED = "create_potion_button_pressed";
    private const string CREATE_POTION_UNPRESSED = "create_potion_button_unpressed";

    #endregion

    #region DATAMEMBERS
    // Our buttons slots
    public float ButtonWidth            = 160f;      // our button width (130 and with padding 160)
	
    private UIButton infoButton;
    private GrayscaleButton upgradeButton;
    private UIButton craftButton;     // add all buttons here
    private GrayscaleButton boostButton;
    private GrayscaleButton collectButton;
    private UIButton removeButton;
    private GrayscaleButton buildButton;
    private UIButton shredButton;
    private UIButton researchButton;
    private UIButton refillButton;
    private UIButton inventoryButton;

    private Transform panelCenter;

    private UILabel buildingNameLabel;
    private UILabel buildLabel;

    // The overlay that contains all buttons
    private AnimatedOverlay buttonsPanelOverlay;
    private FarmDungeonObject cachedRoom;

    // Boost related fields
    private UIButtonsHandler finishButtonHandler;
    private UILabel finishButtonLabel;
    private PriceController boostButtonPrice;
    private PriceController upgradeButtonPrice;
    private RogueUIManager rogueUIManager;
    private bool isMock;
    private bool hidden;
    private bool shouldStayHidden;
    #endregion

    #region Unity methods
    private void Awake()
    {
        // This is fetched in Awake, before Start and before any selection event, and
        // RequireComponent ensures the overlay exists.
        buttonsPanelOverlay = GetComponent<AnimatedOverlay>();
    }

	private void Start()
	{
        infoButton =    MelroLor.TransformUtils.FindChildWithName(transform,"InfoButton").GetComponent<UIButton>();
        upgradeButton = MelroLor.TransformUtils.FindChildWithName(transform,"UpgradeButton").GetComponent<GrayscaleButton>();
        craftButton =   MelroLor.TransformUtils.FindChildWithName(transform,"CraftButton").GetComponent<UIButton>();
        boostButton =   MelroLor.TransformUtils.FindChildWithName(transform,"BoostButton").GetComponent<GrayscaleButton>();
		collectButton=  MelroLor.TransformUtils.FindChildWithName(transform,"CollectButton").GetComponent<GrayscaleButton>();
        removeButton =  MelroLor.TransformUtils.FindChildWithName(transform,"RemoveButton").GetComponent<UIButton>();
        buildButton =  MelroLor.TransformUtils.FindChildWithName(transform,"BuildButton").GetComponent<GrayscaleButton>();
        shredButton =  MelroLor.TransformUtils.FindChildWithName(transform,"ShredButton").GetComponent<UIButton>();
        researchButton =  MelroLor.TransformUtils.FindChildWithName(transform,"ResearchButton").GetComponent<UIButton>();
        refillButton =  MelroLor.TransformUtils.FindChildWithName(transform,"RefillButton").GetComponent<UIButton>();
        inventoryButton =  MelroLor.TransformUtils.FindChildWithName(transform, "InventoryButton").GetComponent<UIButton>();

        panelCenter =   MelroLor.TransformUtils.FindChildWithName(transform,"PanelCenter");

        buildingNameLabel = MelroLor.TransformUtils.FindChildWithName(transform, "BuildingNameLabel").GetComponent<UILabel>();

        // The build label is searched for only under the build button.
        buildLabel = MelroLor.TransformUtils.FindChildWithName(buildButton.transform, "Label").GetComponent<UILabel>();

        finishButtonHandler = boostButton.GetComponent<UIButtonsHandler>();
        finishButtonLabel = boostButton.GetComponentInChildren<UILabel>();

        boostButtonPrice = boostButton.GetComponentInChildren<PriceController>();
        upgradeButtonPrice = upgradeButton.GetComponentInChildren<PriceController>();

        // Register for selection events
        TownManager manager = TownManager.Instance;
        if (null != manager)
        {
            // This subscribes before the panel deactivates itself below, so later selection
            // changes can reactivate it. OnDestroy removes this handler.
            manager.OnSelectedObjectChanged += OnSelectedObjectChanged;
        }

        // Register for popup show events so we know to hide our buttons if the news window is shown
        RogueUIManager popupManager = FindObjectOfType<UIStackManager>() as RogueUIManager;
        if (null != popupManager)
        {
            // Any popup being shown hides the panel. Closing it asks to show the panel again,
            // subject to the rules in HidePanel.
            popupManager.OnPopupShow += delegate(bool show)
            {
                HidePanel(show);
            };
        }

        // Start being inactive until something is selected.
        gameObject.SetActive(false);

        // Keep a reference
        rogueUIManager = FindObjectOfType<RogueUIManager>();
	}

    private void OnDestroy()
    {
        TownManager manager = TownManager.Instance;
        if (null != manager)
        {
            TownManager.Instance.OnSelectedObjectChanged -= OnSelectedObjectChanged;
        }
    }

    private void OnSelectedObjectChanged(GameObject previous, GameObject next)
    {
        // Check if we are dealing with a mock object
        isMock = (null != next && "_MockObject" == next.name);

        // If the selection becomes invalid then properly cache the new "No selection" value
        cachedRoom = null == next ? null : next.GetComponent<FarmDungeonObject>();

        // Selection was completed or selected room had changed
        if (previous != null && next != null && previous != next)
        {
            // Leaving a mock selection skips the hide animation and rebuilds in place.
            if ("_MockObject" == previous.name)
            {
                UpdateButtonsPanel();
            }
            else
            {
                // The panel is rebuilt while hidden and then shown again, so the buttons change
                // out of view.
                buttonsPanelOverlay.Hide(delegate(bool shown,AnimatedOverlay animatedOverlay) 
                { 
                    UpdateButtonsPanel(); 
                    buttonsPanelOverlay.Show(null);
                });
            }
        }
        // The current building has been "deselected" => hide the panel
        else if (null != previous && null == next)
        {
            buttonsPanelOverlay.Hide(delegate(bool shown, AnimatedOverlay animatedOverlay) 
            {
                // Deactivation waits for the hide callback so the animation can play out.
                gameObject.SetActive(false);
            });
        }
        // A new selection is being made and there no currently selected building
        else if (null == previous && null != next)
        {
            // The panel is activated before its layout is built and shown, since it starts
            // inactive after Start.
            gameObject.SetActive(true);
            UpdateButtonsPanel();
            buttonsPanelOverlay.Show(null);
        }
    }

    private void Update()
    {
        // No building selected => quit
        if (null == cachedRoom)
        {
            return;
        }

        // toggle the animation based on model
        if (buildButton.isEnabled == cachedRoom.StateOfObject.IsUpgrading())
        {
            buildButton.isEnabled = !cachedRoom.StateOfObject.IsUpgrading();
        }
        
        // next block should be performed if castle is not in upgrade process
        if (!cachedRoom.IsUpgrading())
        {
            // Currently, removeButton element should be lock if there is not enough Palette
            removeButton.isEnabled = cachedRoom.CanUpgrade();

            // some rooms show their boost panel, others not
            if (cachedRoom is IBoostable && boostButton.isEnabled != (cachedRoom as IBoostable).CanBoost())
            {
                boostButton.isEnabled = (cachedRoom as IBoostable).CanBoost();
                // The layout is rebuilt only when the enabled state changes, not every frame.
                UpdateButtonsPanel();
            }

            if (cachedRoom is IFinishable && boostButton.isEnabled != (cachedRoom as IFinishable).CanFinishNow())
            {
                boostButton.isEnabled = (cachedRoom as IFinishable).CanFinishNow();
                UpdateButtonsPanel();
            } 
            
            // some rooms show their collect panel, others not
            if (cachedRoom is ICollectable)
                collectButton.isEnabled = (cachedRoom as ICollectable).CanCollect();
            
             if (cachedRoom is IResearchable)
             {
                // Research stays disabled until TownManager has a MonsterFactory.
                researchButton.isEnabled = TownManager.Instance.MonsterFactory != null;
             }

            // some rooms show their refill panel, others not
            if (cachedRoom is IRefillable && refillButton.isEnabled != (cachedRoom as IRefillable).NeedsRefill())
            {
                // Currently toggle the animation as a workaround.
                refillButton.isEnabled = true;
                refillButton.isEnabled = (cachedRoom as IRefillable).NeedsRefill();
                UpdateButtonsPanel();
            }
        }
        else
        {
            // normal upgrade will bypass boost unless it can be instant/boosted with level
            boostButton.isEnabled = true;

            // update the display
            UpdateFinishButton();
        }
        
        string userName = NetworkClient.Instance.Context.UserName;
        int buildingLevel = cachedRoom.StateOfObject.ObjectLevel;

        // Generate the text for the name
        buildingNameLabel.text = LocalizedStrings.Instance.GetFormatString(cachedRoom.ObjectInfo.ObjectName, userName) +
                ((1 > buildingLevel || (1 == buildingLevel && cachedRoom.StateOfObject.IsMaxLevel())) ?
                                                          string.Empty : LocalizedStrings.Instance.GetFormatString("build_panel_title_level", buildingLevel));

        // Check for a mock object also manually
        if (isMock)
        {
            buildingNameLabel.text = " ";
        }
    }
    #endregion

    #region Buttons logic

    /// <summary>
    /// Setups all available buttons for current TownManager
    /// </summary>
    public void UpdateButtonsPanel()
    {
        // Zero means no buttons. In single room edit mode this empty set hides every button.
        EButtons currentButtons = 0;
        if (null != cachedRoom)
        {
            // Check if we are in a single room edit mode - change the buttons and exit
            if (TownManager.Instance.IsInSingleRoomEditMode)
            {
                UpdateLayout(currentButtons);
                return;
            }

            // Outside single room edit mode the info button is always present. In edit mode it is
            // the only one.
            currentButtons = EButtons.InfoButton;

            // Generic object status
            if (!TownManager.Instance.IsInEditMode)
            {
                // If the current building is upgrading show a finish button
                if (cachedRoom.IsUpgrading())
                {
                    currentButtons |= EButtons.BoostButton;
                    UpdateFinishButton();
                }
                else
                {
                    // If the current object is in normal state show the remove and if applicable the upgrade buttons
                    if (cachedRoom.StateOfObject.ObjectKind == EObjectKind.Obstacle)
                    {
                        currentButtons |= EButtons.RemoveButton;
                    }
                    else if (!cachedRoom.StateOfObject.IsMaxLevel() && cachedRoom.StateOfObject.ObjectKind != EObjectKind.Monster)
                    {
                        currentButtons |= EButtons.UpgradeButton;
                        UpdateUpgradeButton();
                    }

                    // show/hide the boost button
                    if ((cachedRoom is IFinishable && (cachedRoom as IFinishable).CanFinishNow()) ||
                        (cachedRoom is IBoostable && (cachedRoom as IBoostable).CanBoost()))
                    {
                        currentButtons |= EButtons.BoostButton;
                        UpdateFinishButton();
                    }

                    // some rooms show their collect panel, others not
                    if (cachedRoom is ICollectable && !cachedRoom.IsUpgrading())
                    {
                        currentButtons |= EButtons.CollectButton;
                        // Paint generators get the paint sprite, and every other collectable gets
                        // the paper sprite.
                        SetCollectButtonSprite(EDungeonObjectType.PaintGenerator == cachedRoom.StateOfObject.ObjectType);
                    }

                    if (cachedRoom is ICraftable)
                    {
                        currentButtons |= EButtons.CraftButton;
                    }

                    if (cachedRoom is IResearchable)
                    {
                        currentButtons |= EButtons.ResearchMonstersButton;
                        currentButtons |= EButtons.ResearchSkillsButton;
                    }

                    // some rooms show their refill panel, others not
                    if (cachedRoom is IRefillable && (cachedRoom as IRefillable).NeedsRefill())
                    {
                        currentButtons |= EButtons.RefillButton;
                    }
                }
                
                // If the current object is a building show the build button
                if (cachedRoom is IBuildable && !cachedRoom.IsUpgrading())
                {
                    currentButtons |= EButtons.BuildButton;
                    UpdateBuildButton();
                }

                // monsters that are not upgrading and are not the hero can be shredded
                if (cachedRoom.StateOfObject.ObjectKind == EObjectKind.Monster 
                  && !cachedRoom.StateOfObject.IsUpgrading()
                  && cachedRoom.StateOfObject.ObjectType != EDungeonObjectType.HumanHeroMonster)
                {
                    currentButtons |= EButtons.ShredButton;
                }

                if (cachedRoom is RoomCastle)
                {
                    currentButtons |= EButtons.InventoryButton;
                }
            }
        }

        // Now update the layout
        UpdateLayout(currentButtons);
    }

    /// <summary>
    /// Two hide requests in a row need two show requests before the panel returns. Hide from shown:
    /// it animates out and hidden becomes true. Hide again: no animation, and shouldStayHidden
    /// becomes true. First show: the panel stays hidden and shouldStayHidden is cleared. Second
    /// show: it animates in and hidden becomes false. A show while already shown changes nothing.
    /// </summary>
    public void HidePanel(bool hide)
    {
        // Keep track of the fact that we should be showing or not showing the buttons
        if (!hide && hidden && !shouldStayHidden)
        {
            buttonsPanelOverlay.Show(null);
        }
        else if (hide && !hidden)
        {
            buttonsPanelOverlay.Hide(null);
        }

        // If we are shown and we should not be, then mark us tobe hidden as a request otherwise don't change anything
        bool hideToStay = (hide && hidden);

        // Write our state - if we are or whether we ware prohibited to show
        bool stayHidden = hide || shouldStayHidden;

        // Update the state
        shouldStayHidden = hideToStay;
        hidden = stayHidden;
    }

    private void UpdateBuildButton()
    {
        // Check the type of the current selection
        if (cachedRoom.StateOfObject.ObjectType == EDungeonObjectType.SkillFactory)
        {
            // Update the button sprites
            buildButton.normalSprite   = CREATE_POTION_UNPRESSED;
            buildButton.hoverSprite    = CREATE_POTION_UNPRESSED;
            buildButton.pressedSprite  = CREATE_POTION_UNPRESSED;
            buildButton.disabledSprite = CREATE_POTION_UNPRESSED;

            buildButton.GetComponent<UIButtonsHandler>().RequestedAction = UIStackManager.EAction.BuildSkillsMenu;
            // Sprites, action and label switch together. SkillFactory opens the skills menu, and
            // every other buildable opens the monsters menu.
            buildLabel.text = LocalizedStrings.Instance.GetString("brew_button", LocalizedStrings.ELocale.None);
        }
        else
        {
            // Update the button sprites
            buildButton.normalSprite   = TRAIN_MONSTER_UNPRESSED;
            buildButton.hoverSprite    = TRAIN_MONSTER_UNPRESSED;
            buildButton.pressedSprite  = TRAIN_MONSTER_UNPRESSED;
            buildButton.disabledSprite = TRAIN_MONSTER_UNPRESSED;

            buildButton.GetComponent<UIButtonsHandler>().RequestedAction = UIStackManager.EAction.BuildMonstersMenu;
            buildLabel.text = LocalizedStrings.Instance.GetString("train_button", LocalizedStrings.ELocale.None);
        }

        // Force an update of the grayscale button
        buildButton.isEnabled = false;
        // The button always ends enabled. UpdateBuildButton is only reached for rooms that are not
        // upgrading.
        buildButton.isEnabled = true;
    }

    private void SetCollectButtonSprite(bool isPaintGenerator)
    {
        if (isPaintGenerator)
        {
            collectButton.normalSprite   = COLLECT_PAINT_UNPRESSED;
            collectButton.hoverSprite    = COLLECT_PAINT_UNPRESSED;
            collectButton.pressedSprite  = COLLECT_PAINT_UNPRESSED;
            collectButton.disabledSprite = COLLECT_PAINT_UNPRESSED;
        }
        else
        {
            collectButton.normalSprite   = COLLECT_PAPER_UNPRESSED;
            collectButton.hoverSprite    = COLLECT_PAPER_UNPRESSED;
            collectButton.pressedSprite  = COLLECT_PAPER_UNPRESSED;
            collectButton.disabledSprite = COLLECT_PAPER_UNPRESSED;
        }
    }

    private void UpdateFinishButton()
    {
        // It quits when any boost button part is missing or nothing is selected.
        if (null == finishButtonHandler || null == cachedRoom || null == finishButtonLabel )
        {
            return;
        }

        // An upgrading room always gets FinishUpgradeNow, even when it is boostable or
        // researchable. IBoostable is checked before IResearchable.
        finishButtonHandler.RequestedAction =   (cachedRoom.IsUpgrading() ?       UIStackManager.EAction.FinishUpgradeNow   :     // Finish Now
                                            (cachedRoom is IBoostable ?     UIStackManager.EAction.Boost              :     // Boost
                                            (cachedRoom is IResearchable ?  UIStackManager.EAction.FinishNowResearch  :     // Research
                                                                            UIStackManager.EAction.FinishNowProduction)));           // Show Finish Now panel

        // The label reads boost_button only for a boostable room that is not upgrading. Every
        // other case reads finish_now_button.
        finishButtonLabel.text = LocalizedStrings.Instance.GetString(((cachedRoom.IsUpgrading() || !(cachedRoom is IBoostable)) ? "finish_now_button" : "boost_button"), LocalizedStrings.ELocale.None);

        // This must run after RequestedAction is set, because the price is chosen by that action.
        boostButtonPrice.SetDataToUI(cachedRoom.StateOfObject, finishButtonHandler.RequestedAction);
    }

    private void UpdateUpgradeButton()
    {
        if (null == cachedRoom)
        {
            return;
        }

        upgradeButtonPrice.SetDataToUI(cachedRoom.StateOfObject,UIStackManager.EAction.Upgrade);
    }

    private void UpdateLayout(EButtons buttonsCollection)
    {
        System.Collections.Generic.List<UIButton> buttonsToUpdate = new System.Collections.Generic.List<UIButton>();

        // Info button handling
        if ((buttonsCollection & EButtons.InfoButton) > 0 && !rogueUIManager.UIActivator.Contains(infoButton.gameObject))
        {
            buttonsToUpdate.Add(infoButton);
        }
        else if (infoButton.gameObject.activeSelf)
        {
            infoButton.gameObject.SetActive(false);
        }

        // Upgrade button handling
        if ((buttonsCollection & EButtons.UpgradeButton) > 0 && !rogueUIManager.UIActivator.Contains(upgradeButton.gameObject))
        {
            buttonsToUpdate.Add(upgradeButton);
        }
        else if (upgradeButton.gameObject.activeSelf)
        {
            upgradeButton.gameObject.SetActive(false);
        }

        // CRAFT button handling
        if ((buttonsCollection & EButtons.CraftButton) > 0 && !rogueUIManager.UIActivator.Contains(craftButton.gameObject))
        {
            buttonsToUpdate.Add(craftButton);
        }
        else if (craftButton.gameObject.activeSelf)
        {
            craftButton.gameObject.SetActive(false);
        }

        // Boost button handling
        if ((buttonsCollection & EButtons.BoostButton) > 0 && !rogueUIManager.UIActivator.Contains(boostButton.gameObject))
        {
            buttonsToUpdate.Add(boostButton);
        }
        else if (boostButton.gameObject.activeSelf)
        {
            boostButton.gameObject.SetActive(false);
        }

		// Remove button handling
        if ((buttonsCollection & EButtons.RemoveButton) > 0 && !rogueUIManager.UIActivator.Contains(removeButton.gameObject))
		{
			buttonsToUpdate.Add(removeButton);
		}
		else if (removeButton.gameObject.activeSelf)
		{
			removeButton.gameObject.SetActive(false);
		}

        // Collect button handling
        if ((buttonsCollection & EButtons.CollectButton) > 0 && !rogueUIManager.UIActivator.Contains(collectButton.gameObject))
        {
            buttonsToUpdate.Add(collectButton);
        }
        else if (collectButton.gameObject.activeSelf)
        {
            collectButton.gameObject.SetActive(false);
        }

		// Build button handling
        if ((buttonsCollection & EButtons.BuildButton) > 0  && !rogueUIManager.UIActivator.Contains(buildButton.gameObject))
		{
			buttonsToUpdate.Add(buildButton);
		}
		else if (buildButton.gameObject.activeSelf)
		{
			buildButton.gameObject.SetActive(false);
		}

        // Shred button handling
        if ((buttonsCollection & EButtons.ShredButton) > 0 && !rogueUIManager.UIActivator.Contains(shredButton.gameObject))
        {
            buttonsToUpdate.Add(shredButton);
        }
        else if (shredButton.gameObject.activeSelf)
        {
            shredButton.gameObject.SetActive(false);
        }

        // Research button handling
        if ((buttonsCollection & EButtons.ResearchMonstersButton) > 0 && !rogueUIManager.UIActivator.Contains(researchButton.gameObject))
        {
            // Only the ResearchMonstersButton bit is tested here, so ResearchSkillsButton alone
            // does not show this button.
            buttonsToUpdate.Add(researchButton);
        }
        else if (researchButton.gameObject.activeSelf)
        {
            researchButton.gameObject.SetActive(false);
        }

        // Refill button handling
        if ((buttonsCollection & EButtons.RefillButton) > 0 && !rogueUIManager.UIActivator.Contains(refillButton.gameObject))
        {
            buttonsToUpdate.Add(refillButton);
        }
        else if (refillButton.gameObject.activeSelf)
        {
            refillButton.gameObject.SetActive(false);
        }

        // Inventory button handling
        if ((buttonsCollection & EButtons.InventoryButton) > 0 && !rogueUIManager.UIActivator.Contains(inventoryButton.gameObject))
        {
            buttonsToUpdate.Add(inventoryButton);
        }
        else if (inventoryButton.gameObject.activeSelf)
        {
            inventoryButton.gameObject.SetActive(false);
        }

        // Compute the coordinates of all buttons
        float buttonsSlots = buttonsToUpdate.Count;
        // This centers the row on panelCenter. With 3 buttons and ButtonWidth 160, the padding is
        // 2 * 160 / 2 = 160. With the center at 0, the buttons land at -160, 0 and 160. With no
        // buttons the loop does nothing.
        float buttonPadding = (buttonsSlots - 1) * ButtonWidth / 2;
        float startingXPosition = panelCenter.localPosition.x - buttonPadding;

        // Now redo all active buttons
        for(int idx = 0; idx < buttonsSlots; ++idx)
        {
            buttonsToUpdate[idx].transform.localPosition = new Vector3(startingXPosition + idx * ButtonWidth, 0, 0);

            if (!buttonsToUpdate[idx].gameObject.activeSelf)
            {
                buttonsToUpdate[idx].gameObject.SetActive(true);
            }
        }

    }
    #endregion
}
