/*
 * Drives one shop card that either builds a room, monster or skill or, after SwitchToResearchMode,
 * starts laboratory research. Init binds the child widgets, fills them from ShopItemViewAdapter
 * and wires the build button, so it must run before the first Update. Each frame Update recomputes
 * limits, cost and capacity and greys the card out through LockButton. Clicking a room or monster
 * card enters the town's build mode, and holding a skill card keeps queuing skills. In research
 * mode the same widgets show the upgrade time and cost, and a click opens an info panel whose
 * upgrade button starts research, paying any shortfall in gold if the player confirms.
 */
using System.Collections;
using UnityEngine;
using MelroLor;

public class CardItem : MonoBehaviour
{
	/// <summary>
	/// These are bit flags that IsAbleToBuild combines with OR. Normal is zero and adds nothing,
	/// and bit 0 is unused. Too little resource together with the limit already reached gives 2|8 =
	/// 10.
	/// </summary>
	private enum EButtonState
	{
		Normal = 0,
		NotEnoughResources = 2,
		NotEnoughCapacity = 4,
		ExceedAvailableAmount = 8
	}

	/// <summary>
	/// This is the first pause, in seconds, between skills queued while the build button is held.
	/// </summary>
	private const float BUTTON_PRESS_DELAY = 0.5f;
	/// <summary>
	/// Each pause is multiplied by this factor, so the gaps run 0.5, 0.375, 0.281 seconds and so
	/// on.
	/// </summary>
	private const float BUTTON_PRESS_DELAY_SPEED = 0.75f;

	/// <summary>
	/// Update compares this with IsAbleToBuild and rewrites the white or red label colours only
	/// when the flags change.
	/// </summary>
	private int buttonState;

	/// <summary>
	/// This atlas is optional; if it is null, the object sprite keeps the atlas it already has.
	/// </summary>
	private UIAtlas objectIconAtlas;

	/// <summary>
	/// Both adapters are assigned before Init. The shop adapter is used in both modes. A non-null
	/// research adapter suppresses the new badge and the build prefs update.
	/// </summary>
	public MelroLor.ShopViewAdapter ShopItemViewAdapter;
	public MelroLor.ResearchViewAdapter ResearchItemViewAdapter;

	public UIAtlas ObjectIconAtlas
	{
		set
		{
			objectIconAtlas = value;
		}
	}

	/// <summary>
	/// Found in Init; info panels, popups and window hiding all go through it.
	/// </summary>
	private UIStackManager uiManager;

	/// <summary>
	/// On the first LockButton call this is filled with the GrayscaleSprites under the card, and
	/// later calls reuse it.
	/// </summary>
	private GrayscaleSprite[] spritesToDisable = null;

	/// <summary>
	/// Caches the child widgets by name and hides the badge, the upgrade marker and the locked
	/// overlay. It subscribes ShowNewBadge to three events, and OnDestroy removes them.
	/// SetDataToUI, Update and LockButton use these fields without null checks, so this must run
	/// first.
	/// </summary>
	private void BindUiElements()
	{
		infoButtonObject = transform.FindChild("InfoButton").gameObject;
		buildButton = transform.FindChild("UpgradeButton").GetComponent<GrayscaleButton>();
		priceLabel = transform.FindChild("CostLabel").GetComponent<UILabel>();
		timeHeaderLabel = transform.FindChild("TimeHeaderLabel").GetComponent<UILabel>();
		timeLabel = transform.FindChild("TimeLabel").GetComponent<UILabel>();
		builtCountLabel = transform.FindChildWithName("BuiltCount").GetComponent<UILabel>();
		levelLabel = transform.FindChildWithName("LvlLabel").GetComponent<UILabel>();
		newBadge = transform.FindChildWithName("NewBadge").gameObject;
		titleLabel = transform.FindChild("Title").GetComponent<UILabel>();
		objectSprite = transform.FindChild("ObjectSprite").GetComponent<UISprite>();
		lockedMessageObject = transform.FindChild("LockedSprite").gameObject;
		lockedMessageLabel = lockedMessageObject.GetComponentInChildren<UILabel>();
		upgradeInProgressObject = transform.FindChildWithName("UpgradeLabel").gameObject;

		newBadge.SetActive(false);
		upgradeInProgressObject.SetActive(false);
		lockedMessageObject.SetActive(false);

		FarmClient.Instance.OnNetworkInitialized += ShowNewBadge;
		FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished += ShowNewBadge;
		TownManager.Instance.NewItemsChanged += ShowNewBadge;
	}

	void Update()
	{
		// In shop mode, capacity is refreshed before the flags are computed, because IsAbleToBuild
		// and CheckLockedCards read CapacityAvailable.
		if (false == researchMode)
		{
			ShopItemViewAdapter.UpdateAvailableCapacity();
			int state = IsAbleToBuild();
			if (buttonState != state)
			{
				buttonState = state;
				
				if ((buttonState & (int)EButtonState.NotEnoughResources) != 0 )
				    {
					priceLabel.color = Color.red;
				}
				else
				{
					priceLabel.color = Color.white;
				}
				
				if ((buttonState & (int)EButtonState.ExceedAvailableAmount) != 0 )
				{
					builtCountLabel.color = Color.red;
				}
				else
				{
					builtCountLabel.color = Color.white;
				}
			}
			// CheckLockedCards ends in LockButton, which resets the price and count labels to
			// white or grey every frame, so the red warnings below are applied again afterwards.
			CheckLockedCards();
			if ((buttonState & (int)EButtonState.NotEnoughResources) != 0)
			{
				priceLabel.color = Color.red;
			}
			if ((buttonState & (int)EButtonState.ExceedAvailableAmount) != 0)
			{
				builtCountLabel.color = Color.red;
			}
			// Skill cards show the player's stock of the skill's resource instead of a built
			// count, refreshed every frame while the label is visible.
			if (ShopItemViewAdapter.BuildTarget == MelroLor.EBuildTarget.Skill)
			{
				if (builtCountLabel.gameObject.activeSelf)
				{
					builtCountLabel.text = FarmClient.Instance.Context.Resources[ResourcesManager.SkillToResourceType(ShopItemViewAdapter.SkillType)].CurValue.ToString();
				}
			}
		}
		else
		{
			UpdateResearch();
		}
	}

	private void OnDestroy()
	{
		// Each unsubscription is guarded by a null check on its singleton. For an ordinary event,
		// removing OnResearchFinished does nothing if SwitchToResearchMode never added it.
		if (null != FarmClient.Instance)
		{
			FarmClient.Instance.OnNetworkInitialized -= ShowNewBadge;
			FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished -= ShowNewBadge;
		}

		if (null != TownManager.Instance)
		{
			TownManager.Instance.NewItemsChanged -= ShowNewBadge;
			if (null != TownManager.Instance.Laboratory)
			{
				TownManager.Instance.Laboratory.StateOfObject.OnResearchFinished -= OnResearchFinished;
			}
		}
	}

	void ShowNewBadge()
	{
		// Only shop cards can show the badge, and any card with a research adapter hides it.
		// SetActive is called only when the value changes.
		bool shouldShowNew = (ResearchItemViewAdapter == null ? ShopItemViewAdapter.IsNew() : false);
		if (shouldShowNew != newBadge.gameObject.activeSelf)
		{
			newBadge.gameObject.SetActive(shouldShowNew);
		}
	}

	private void CheckLockedCards()
	{
		// The checks run in priority order and the first match wins: the total cap is reached, the
		// card is still locked (limit 0 with a non-zero total cap), the current limit is reached,
		// then capacity is short. With limit 3, total cap 10 and 3 built, the build-more text is
		// shown.
		if (ShopItemViewAdapter.TotalInstancesLimit > 0 && ShopItemViewAdapter.BuiltAmount >= ShopItemViewAdapter.TotalInstancesLimit)
		{
			LockButton(false, LocalizedStrings.Instance.GetString("build_menu_reached_max_text"));
		}
		else if (ShopItemViewAdapter.InstancesLimit == 0 && ShopItemViewAdapter.TotalInstancesLimit != 0)
		{
			LockButton(false, LocalizedStrings.Instance.GetFormatString("build_menu_unlock_text",  LocalizedStrings.Instance.GetString(ShopItemViewAdapter.LimitingObjectName), ShopItemViewAdapter.NextLevelToUnlock));
		}
		else if (0 < ShopItemViewAdapter.InstancesLimit && ShopItemViewAdapter.BuiltAmount >= ShopItemViewAdapter.InstancesLimit)
		{
			LockButton(false, LocalizedStrings.Instance.GetFormatString("build_menu_build_more_text", LocalizedStrings.Instance.GetString(ShopItemViewAdapter.LimitingObjectName), ShopItemViewAdapter.NextLevelToUnlock));
		}
		else if (ShopItemViewAdapter.CapacityAvailable >= 0 && ShopItemViewAdapter.CapacityAvailable < ShopItemViewAdapter.CapacityRequired)
		{
			// A capacity shortage locks the card only for a skill or monster whose factory exists;
			// in every other case the button stays enabled.
			if (ShopItemViewAdapter.BuildTarget == MelroLor.EBuildTarget.Skill && null != TownManager.Instance.SkillFactory)
			{
				LockButton(false, LocalizedStrings.Instance.GetFormatString("not_enough_capacity", TownManager.Instance.SkillFactory.ObjectInfo.GetName()));
			}
			else if (ShopItemViewAdapter.BuildTarget == MelroLor.EBuildTarget.Monster && null != TownManager.Instance.MonsterFactory)
			{
				LockButton(false, LocalizedStrings.Instance.GetFormatString("not_enough_capacity", TownManager.Instance.MonsterFactory.ObjectInfo.GetName()));
			}
			else
			{
				LockButton(true, string.Empty);
			}
		}
		else
		{
			LockButton(true, string.Empty);
		}
	}

	/// <summary>
	/// Applies the enabled or disabled look to the whole card: the button, its grayscale sprites,
	/// the locked message and the label colours. The message shows only when the card is disabled
	/// and the text is non-empty. The info button follows whether a tutorial controller exists, not
	/// enableButton.
	/// </summary>
	private void LockButton(bool enableButton, string message = "")
	{
		buildButton.isEnabled = enableButton;

		if (!enableButton)
		{
			// A disabled button is put back in its Normal colour state at once, as the second
			// argument requests.
			buildButton.SetState(UIButtonColor.State.Normal, true);
		}

		if (spritesToDisable == null)
		{
			spritesToDisable = GetComponentsInChildren<GrayscaleSprite>();
		}
			
		foreach(GrayscaleSprite sprite in spritesToDisable)
		{
			sprite.IsEnabled = enableButton;
		}
	
		var infoButtonGrayscaleButton = infoButtonObject.GetComponent<GrayscaleButton>();
		infoButtonGrayscaleButton.isEnabled = (TutorialController.Instance == null);
		
		lockedMessageObject.SetActive(!enableButton && !string.IsNullOrEmpty(message));
		lockedMessageLabel.text = message;

		Color disabledLabelColor = enableButton ? Color.white : Color.gray;
		priceLabel.color = disabledLabelColor;
		builtCountLabel.color = disabledLabelColor;
		levelLabel.color = disabledLabelColor;
		timeLabel.color = disabledLabelColor;
		timeHeaderLabel.color = (enableButton ? Color.green : Color.gray);
	}

	/// <summary>
	/// Refreshes the widgets from the adapter; Init must already have bound them.
	/// </summary>
	public void InitBeforeDisplaying()
	{
		SetDataToUI();
	}
	/// <summary>
	/// Renames the object after its name key, binds and fills the widgets, and then wires the build
	/// button. Skills get press and release events so that holding keeps building; every other
	/// target gets a click.
	/// </summary>
	public void Init()
	{
		name = ShopItemViewAdapter.ObjectNameKey + "CardItem";

		uiManager = FindObjectOfType<UIStackManager>();

		BindUiElements();
		
		SetDataToUI();

		if (ShopItemViewAdapter.BuildTarget == MelroLor.EBuildTarget.Skill)
		{
			UIEventListener.Get(buildButton.gameObject).onPress += OnBuildSkillButtonPress;
		}
		else
		{
			UIEventListener.Get(buildButton.gameObject).onClick += OnBuildStateButtonClick;
		}
		UIEventListener.Get(infoButtonObject).onClick += OnInfoButtonClick;
	}

	/// <summary>
	/// Closes the top window and opens a card info panel for the shop adapter, telling it whether
	/// this card is in research mode.
	/// </summary>
	private void OnInfoButtonClick(GameObject go)
	{
		uiManager.HideLastWindow(null);

		GameObject infoPanel = uiManager.RequestAction(gameObject, UIStackManager.EAction.CardInfo, false, true, null);

		CardInfoPanel infoPanelCtrl = infoPanel.GetComponent<CardInfoPanel>();
		infoPanelCtrl.ViewAdapter = ShopItemViewAdapter;
		infoPanelCtrl.ResearchParent = researchMode;
	}

	private void OnBuildStateButtonClick(GameObject go)
	{
		// Rooms use the Room kind and every other target uses Monster. A shop card also records a
		// prefs value: InstancesLimit for rooms and 1 for everything else.
		TownManager.Instance.StartBuildMode(ShopItemViewAdapter.ObjectType, ShopItemViewAdapter.BuildTarget == MelroLor.EBuildTarget.Room ? MelroLor.EObjectKind.Room : MelroLor.EObjectKind.Monster);

		if(ResearchItemViewAdapter == null)
		{
			TownManager.Instance.SetBuiltObjectPrefs(ShopItemViewAdapter.ObjectType.ToString(), ShopItemViewAdapter.BuildTarget == MelroLor.EBuildTarget.Room ? ShopItemViewAdapter.InstancesLimit : 1);
		}

		AnimatedOverlay animatedOverlay = null;
		
		// This search checks this transform first and then each parent, stopping at the first
		// AnimatedOverlay; that window is then hidden.
		for (Transform parentTransform = transform;
			 null == animatedOverlay && null != parentTransform;
			 animatedOverlay = parentTransform.GetComponent<AnimatedOverlay>(), parentTransform = parentTransform.parent)
		{
		}
		
		if (null == animatedOverlay)
		{
			Debug.LogError("No animatedOverlay in parents of " + this);
		}
		
		uiManager.HideWindow(animatedOverlay.gameObject);
	}
	
	/// <summary>
	/// Pressing starts the repeating build, and releasing stops it by name. StopCoroutine(string)
	/// only stops coroutines that were started with the same string, which is why the name is used
	/// in both places.
	/// </summary>
	private void OnBuildSkillButtonPress(GameObject go, bool state)
	{
		// A BuildTarget equal to the enum's default value is logged and ignored.
		if (default(MelroLor.EBuildTarget) == ShopItemViewAdapter.BuildTarget)
		{
			Debug.LogError(string.Format("Incorrect object type = '{0}' and/or object kind = '{1}'!", ShopItemViewAdapter.ObjectType, ShopItemViewAdapter.BuildTarget));
			return;
		}
		
		if (ShopItemViewAdapter.BuildTarget == MelroLor.EBuildTarget.Skill)
		{
			if (state)
			{
				TownManager.Instance.SetBuiltObjectPrefs(ShopItemViewAdapter.SkillType.ToString(), 1);				
				StartCoroutine("BuildSkillCoroutine");
			} 
			else
			{
				StopCoroutine("BuildSkillCoroutine");
			}
		}
	}
	
	/// <summary>
	/// Stops a running hold-to-build loop from outside the press handler.
	/// </summary>
	public void AbortCoroutine()
	{
		StopCoroutine("BuildSkillCoroutine");
	}
	
	/// <summary>
	/// Queues one skill per round while the press lasts. The cost is read once, from the current
	/// research level, so it stays the same for the whole hold. Each round stops if capacity is
	/// short. If the resource is short, it offers a gold popup and stops. Otherwise it queues one
	/// skill, saves the preset and waits for a pause that shrinks each round.
	/// </summary>
	IEnumerator BuildSkillCoroutine()
	{
		RoomSkillFactory skillFactory = TownManager.Instance.SkillFactory;
		if (null == skillFactory)
		{
			Debug.LogError("There's no skill factory");
			yield break;
		}
		
		SkillInfo currentSkillInfo = ShopItemViewAdapter.Skill;
		EResourceType resourceType = currentSkillInfo.UpgradeResource;
		int level = FarmClient.Instance.Context.GetLevel(ObjectsConfig.SkillToResearchType(ShopItemViewAdapter.SkillType));

		//	Start building first skill
		int upgradeCost = currentSkillInfo.GetLevelInfo(level).UpgradeCost;
		float waitSeconds = BUTTON_PRESS_DELAY;
		
		for(;;)
		{
			if (ShopItemViewAdapter.CapacityRequired > ShopItemViewAdapter.CapacityAvailable)
			{
				yield break;
			}
			
			if ((int)FarmClient.Instance.Context.Resources[resourceType] < upgradeCost)
			{
				// For example, a cost of 50 with 30 in stock gives resAmount 20, which
				// ConversionUtils turns into the gold price shown in the popup.
				int resAmount = upgradeCost - (int) FarmClient.Instance.Context.Resources[resourceType];
				int goldAmount = ConversionUtils.ConvertResourceToPremium(resAmount);
				
				uiManager.ShowLackResourcesPopup(resourceType, resAmount, goldAmount, () =>
				{
					if ((int)FarmClient.Instance.Context.Resources[EResourceType.Gold] >= goldAmount)
					{	
						// This callback runs when the popup is confirmed. With enough gold it
						// queues one skill with true as the third argument (the affordable path
						// below passes false), saves and closes the popup; otherwise it shows the
						// lack-of-gold popup.
						skillFactory.AddProduction(ShopItemViewAdapter.SkillType, 1, true);						
						skillFactory.SaveSkillPreset();
						
						uiManager.HideLastWindow();
					}
					else
					{
						uiManager.ShowLackOfPremiumResPopup(goldAmount);
					}
				}, false);
				
				yield break;
			}
			else
			{
				//	Build skill
				skillFactory.AddProduction(ShopItemViewAdapter.SkillType, 1, false);		
				skillFactory.SaveSkillPreset();
				
				// Yielding here lets a release stop the loop between builds.
				yield return new WaitForSeconds(waitSeconds);
				waitSeconds *= BUTTON_PRESS_DELAY_SPEED;
			}
		}
	}
	
	private void SetDataToUI()
	{
		// Room cards later overwrite this with "built/limit" and hide the label anyway.
		builtCountLabel.text = ShopItemViewAdapter.BuiltAmount.ToString();
		switch (ShopItemViewAdapter.BuildTarget)
		{
		case MelroLor.EBuildTarget.Room:
			builtCountLabel.gameObject.SetActive(false);
			ConstructBuildingCardInfo();
			break;
		case MelroLor.EBuildTarget.Monster:
			ConstructMonsterCardInfo();
			break;
		case MelroLor.EBuildTarget.Skill:
			ConstructSkillCardInfo();
			break;
		default:
			Debug.LogError("Unknown build target");
			break;
		}

		timeHeaderLabel.text = LocalizedStrings.Instance.GetString("info_time_build");
		timeLabel.text = Formatter.FormatDuration((double)ShopItemViewAdapter.BuildDuration, true);
		
		string icon = GetResourceIcon(ShopItemViewAdapter);
		priceLabel.text = icon + ShopItemViewAdapter.BuildCost.ToString();
		
		//	Object sprite
		int spriteSize = objectSprite.height;
		if (null != objectIconAtlas)
		{
			objectSprite.atlas = objectIconAtlas;
		}
		objectSprite.spriteName = ShopItemViewAdapter.IconSpriteName;
		ObjectPopupController.ScaleSprite(objectSprite, spriteSize);
		
		ShowNewBadge();
	}

	private string GetResourceIcon(ShopViewAdapter viewAdapter)
	{
		// Maps the cost resource to the icon text put in front of prices. Any other resource logs
		// an error and gets no icon.
		switch (viewAdapter.Resource)
		{
		case EResourceType.Paper:
			return Constants.GOLD_ICON;
		case EResourceType.Paint:
			return Constants.ESSENCE_ICON;
		case EResourceType.Gold:
			return Constants.GEM_ICON;
		default:
			Debug.LogError("Unknown resource type!");
			return string.Empty;
		}
	}
	
	private int IsAbleToBuild()
	{
		// Negative InstancesLimit means no limit here. NotEnoughCapacity is checked only when some
		// capacity is required. With limit 2, 2 built, cost 100 and 40 in stock, the result is 8|2
		// = 10.
		int nState = 0;
		
		bool canBuild = (0 > ShopItemViewAdapter.InstancesLimit || ShopItemViewAdapter.InstancesLimit > ShopItemViewAdapter.BuiltAmount);
		nState |= (canBuild ? (int)EButtonState.Normal : (int)EButtonState.ExceedAvailableAmount);
		
		nState |= (ShopItemViewAdapter.BuildCost > (int)FarmClient.Instance.Context.Resources[ShopItemViewAdapter.Resource] ? (int)EButtonState.NotEnoughResources : (int)EButtonState.Normal);
		
		if (0 < ShopItemViewAdapter.CapacityRequired)
		{
			nState |= (ShopItemViewAdapter.CapacityAvailable < ShopItemViewAdapter.CapacityRequired ? (int)EButtonState.NotEnoughCapacity : (int)EButtonState.Normal);
		}
		
		return nState;
	}
	
	private void ConstructBuildingCardInfo()
	{
		builtCountLabel.text = string.Format("{0}/{1}", ShopItemViewAdapter.BuiltAmount, ShopItemViewAdapter.InstancesLimit);
		titleLabel.text = LocalizedStrings.Instance.GetString(ShopItemViewAdapter.ObjectNameKey);
	}

	private void ConstructMonsterCardInfo()
	{
		titleLabel.text = LocalizedStrings.Instance.GetString(ShopItemViewAdapter.ObjectNameKey);
	}

	private void ConstructSkillCardInfo()
	{
		titleLabel.text = LocalizedStrings.Instance.GetString(ShopItemViewAdapter.ObjectNameKey);
	}
#region Research mode
	/// <summary>
	/// This is false for shop cards. SwitchToResearchMode sets it, and from then on Update calls
	/// UpdateResearch instead of the shop checks.
	/// </summary>
	private bool researchMode = false;
	private GrayscaleButton buildButton = null;
	private UILabel timeHeaderLabel = null;
	private UILabel timeLabel = null;
	private UILabel priceLabel = null;
	private GameObject newBadge = null;
	private UILabel builtCountLabel = null;
	private UILabel levelLabel = null;
	private UILabel titleLabel = null;
	private GameObject infoButtonObject = null;
	private UISprite objectSprite = null;
	private GameObject lockedMessageObject = null;
	private UILabel lockedMessageLabel = null;
	/// <summary>
	/// This is set only in research mode, and the research handlers rely on it.
	/// </summary>
	private RoomLaboratory laboratory = null;
	private GameObject upgradeInProgressObject = null;

	/// <summary>
	/// Turns a card already set up by Init into a research card. It subscribes to research
	/// completion, shows the level, and replaces the build handler with OnUpgradeButtonClick. It
	/// also fills in the upgrade time and cost from the research adapter.
	/// </summary>
	public void SwitchToResearchMode()
	{
		researchMode = true;

		laboratory = TownManager.Instance.Laboratory;
		laboratory.StateOfObject.OnResearchFinished += OnResearchFinished;
		
		levelLabel.gameObject.SetActive(true);
		builtCountLabel.text = laboratory.GetLevel(ResearchItemViewAdapter.ResearchType).ToString();
		
		// Removes the handler that Init attached for this target, so a click only opens the
		// upgrade panel.
		if (ShopItemViewAdapter.BuildTarget == MelroLor.EBuildTarget.Skill)
		{
			UIEventListener.Get(buildButton.gameObject).onPress -= OnBuildSkillButtonPress;
			UIEventListener.Get(buildButton.gameObject).onClick += OnUpgradeButtonClick;		
		} 
		else
		{
			UIEventListener.Get(buildButton.gameObject).onClick -= OnBuildStateButtonClick;
			UIEventListener.Get(buildButton.gameObject).onClick += OnUpgradeButtonClick;
		}
		
		timeHeaderLabel.text = LocalizedStrings.Instance.GetString("info_upgrade_time");
		timeLabel.text = Formatter.FormatDuration(ResearchItemViewAdapter.LaboratoryUpgradeDuration, true);
		priceLabel.text = GetResourceIcon(ResearchItemViewAdapter) + ResearchItemViewAdapter.LaboratoryUpgradeCost.ToString();
	}
	
	private void OnUpgradeButtonClick(GameObject go)
	{
		// Opens the info panel with upgrading enabled, whose upgrade button calls StartResearch
		// with this card's button object.
		if (null == laboratory)
		{
			Debug.LogError("Attempt to research without laboratory");
			return;
		}

		uiManager.HideLastWindow();

		GameObject infoPanel = uiManager.RequestAction(gameObject, UIStackManager.EAction.CardInfo, false, true, null);

		CardInfoPanel infoPanelCtrl = infoPanel.GetComponent<CardInfoPanel>();
		infoPanelCtrl.EnableUpgrade = true;
		infoPanelCtrl.ViewAdapter = ResearchItemViewAdapter;
		infoPanelCtrl.OnUpgradeButtonClick = (gameObj) =>
		{
			StartResearch(go, infoPanelCtrl);
		};
	}

	private void StartResearch(GameObject go, CardInfoPanel infoPanel)
	{
		// The cost comes from the current research level. If the resource is short, confirming the
		// popup with enough gold starts the research paid with premium; with too little gold, the
		// lack-of-gold popup is shown.
		BaseInfo researchTypeInfo = ResearchItemViewAdapter.ObjectInfo;
		int researchedLevel = laboratory.GetLevel(ResearchItemViewAdapter.ResearchType);
		int cost = researchTypeInfo.GetLevelInfo(researchedLevel).LaboratoryUpgradeCost;
		
		EResourceType eResType = researchTypeInfo.UpgradeResource;
		
		if ((int)FarmClient.Instance.Context.Resources[eResType] < cost)
		{
			int resAmount = cost - (int)FarmClient.Instance.Context.Resources[eResType];
			int goldAmount = ConversionUtils.ConvertResourceToPremium(resAmount);
			
			uiManager.ShowLackResourcesPopup(eResType, resAmount, goldAmount, () =>
			{
				if ((int)FarmClient.Instance.Context.Resources[EResourceType.Gold] >= goldAmount)
				{
					//	Close resource popup
					uiManager.HideLastWindow();
					
					StartResearch(go, true, infoPanel);
				}
				else
				{					
					uiManager.ShowLackOfPremiumResPopup(goldAmount);
				}
			}, false);
		}
		else
		{
			StartResearch(go, false, infoPanel);
		}
	}

	private void StartResearch(GameObject go, bool withPremiumResource, CardInfoPanel infoPanel)
	{
		// Starts the research, closes the top window and the info panel, and then opens the
		// research-monsters view for the button object.
		laboratory.StartResearch(ResearchItemViewAdapter.ResearchType, withPremiumResource);

		uiManager.HideLastWindow();
		uiManager.HideWindow(infoPanel.gameObject);
		uiManager.RequestAction(go, UIStackManager.EAction.ResearchMonsters, false, true);
	}
	
	private void OnFinishNowButtonClick(GameObject go)
	{
		// The confirmation is offered only when the player's gold covers the laboratory's
		// finish-now price.
		int goldAmount = laboratory.GetFinishNowPrice();
		
		if ((int)FarmClient.Instance.Context.Resources[EResourceType.Gold] >= goldAmount)
		{			
			uiManager.ShowSpendGemsConfirmation(SpendGemsPopup.EPopupType.FinishNowResearch, () =>
			{
				laboratory.ResearchFinishNow();
			});
		}
		else
		{						
			uiManager.ShowLackOfPremiumResPopup(goldAmount);
		}
	}

	private void OnResearchFinished()
	{
		// Restores the idle look after a research ends: the price becomes visible again with the
		// next upgrade cost and time, and the new level is shown.
		upgradeInProgressObject.SetActive(false);
		titleLabel.text = LocalizedStrings.Instance.GetString(ResearchItemViewAdapter.ObjectNameKey);
		timeLabel.text = Formatter.FormatDuration(ResearchItemViewAdapter.LaboratoryUpgradeDuration, true);

		if(!priceLabel.gameObject.activeSelf)
		{
			priceLabel.gameObject.SetActive(true);	
		}
		priceLabel.text = GetResourceIcon(ResearchItemViewAdapter) + ResearchItemViewAdapter.LaboratoryUpgradeCost.ToString();
		builtCountLabel.text = laboratory.GetLevel(ResearchItemViewAdapter.ResearchType).ToString();
	}

	private void OnCancelButtonClick(GameObject go)
	{
		laboratory.CancelResearch();
	}
	
	void UpdateResearch()
	{
		// While this type is being researched, the button is locked, the time counts down and the
		// price is hidden. Otherwise the first matching reason locks the card: laboratory busy,
		// max level, object locked or research prerequisite missing.
		if (laboratory.IsResearchingType(ResearchItemViewAdapter.ResearchType))
		{
			LockButton(false, string.Empty);

			UpdateUpgradingUI();
			if(priceLabel.gameObject.activeSelf)
			{
				priceLabel.gameObject.SetActive(false);
			}
		}
		else
		{
			//	update upgrade button state
			if (laboratory.IsBusy())
			{
				LockButton(false, string.Empty);
			}    
			else if (ResearchItemViewAdapter.ReachedMaxLevel)
			{
				LockButton(false, LocalizedStrings.Instance.GetString("research_menu_reached_max_text"));            
			}
			else if (false == ResearchItemViewAdapter.Unlocked)
			{
				LockButton(false, LocalizedStrings.Instance.GetFormatString("build_menu_unlock_text", LocalizedStrings.Instance.GetString(ResearchItemViewAdapter.LimitingObjectName), ResearchItemViewAdapter.NextLevelToUnlock));
			}
			else if (false == laboratory.CanResearch(ResearchItemViewAdapter.ResearchType))
			{
				LockButton(false, LocalizedStrings.Instance.GetFormatString("research_menu_unlock_text", LocalizedStrings.Instance.GetString(ResearchItemViewAdapter.LimitingResearchObjectName), ResearchItemViewAdapter.NextLevelToUnlockResearch));
			}
			else
			{
				LockButton(true, string.Empty);
			}

			//	update price color (not enough resources)
			if (ResearchItemViewAdapter.LaboratoryUpgradeCost > (int)FarmClient.Instance.Context.Resources[ResearchItemViewAdapter.Resource])
			{
				// LockButton resets the price colour every frame, so a shortfall is painted red
				// after it, even on a locked card.
				priceLabel.color = Color.red;
			}
		}
	}

	void UpdateUpgradingUI()
	{
		// Every frame, the upgrade duration is replaced by the time left in the running research.
		LastingProcess.ProgressInfo progress = laboratory.StateOfObject.ResearchProcess.GetProgress();

		//	update time label
		timeLabel.text = Formatter.FormatDuration(progress.TimeLeft, false);
	}
#endregion
}
