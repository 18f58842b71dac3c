/*
 * Drives the character stats popup, which has a rotatable 3D doll, four equipped slots, a regular
 * inventory grid, a surplus grid and a details panel for the selected item. Start wires slot
 * clicks and buttons once. OnEnable builds the render cameras and the doll, and OnDisable destroys
 * them. InitBeforeDisplaying loads the viewed-item ids and fills the slots before the popup is
 * shown. A first click on a slot selects it through selectSlot, which refreshes the item panel; a
 * second click on the same slot asks the inventory manager to wear, undress or move the item, and
 * UpdateInventory then refills every slot and recomputes stats.
 */
using UnityEngine;
using System.Collections.Generic;

using MelroLor;
using Modifier=MelroLor.EModifierType;
using EquipSlot = MelroLor.EEquipSlotType;


public class StatsPopupController : MonoBehaviour {
	private const string DOLL_PATH = "UI/3D/CharDoll";
	private const string DOLL_LAYER_NAME = "CharacterDoll";
	private const string EQUIP_LAYER_NAME = "3DNGUI";
	/// <summary>
	/// Only the presence of this key is checked, so once any value is stored the rotate hint stays
	/// hidden on later openings.
	/// </summary>
	private const string ROTATE_DOLL_HINT_PREF = "charDollRotated";
	/// <summary>
	/// Stores the viewed item ids as one space-separated string, written by saveViewedEquipment and
	/// split again in InitBeforeDisplaying.
	/// </summary>
	private const string VIEWED_EQUIPMENT_PLAYERPREF = "viewedEquipment";
	
	[SerializeField]
    private 
	UILabel usernameLabel;
	[SerializeField]
	private
	UILabel levelLabel;
	
	[SerializeField]
	private
	GameObject charInfo;
	[SerializeField]
	private
	UIGrid charInfoGrid;
	[SerializeField]
	private
	UILabel charAttackLabel;
	[SerializeField]
	private
	UILabel charHealthLabel;
	[SerializeField]
	private
	UILabel charSetLabel;
	[SerializeField]
	private
	PropertyLabelController charSetSkill;
	
	[SerializeField]
	private
	GameObject itemInfo;
	[SerializeField]
	private
	UILabel itemNameLabel;
	[SerializeField]
	private
	UILabel itemLevelLabel;
	[SerializeField]
	private
	UIGrid itemInfoGrid;
	[SerializeField]
	private
	PropertyLabelController itemAttack;
	[SerializeField]
	private
	UILabel itemAttackLabel;
	[SerializeField]
	private
	PropertyLabelController itemHealth;
	[SerializeField]
	private
	UILabel itemHealthLabel;
	[SerializeField]
	private
	UILabel itemSetLabel;
	[SerializeField]
	private
	PropertyLabelController itemSetSkill;
	[SerializeField]
	private
	GameObject itemScrapButton;
	[SerializeField]
	private
	GameObject itemCloseButton;
	[SerializeField]
	private
	GameObject upgradeButtonObject;
    [SerializeField]
    private
    GameObject duringUpgradeObject;
	[SerializeField]
	private
	GameObject closeButton;
	[SerializeField]
	private
	GameObject resetButton;
	[SerializeField]
	private
	GameObject equipButton;
	[SerializeField]
	private
	GameObject unequipButton;
	[SerializeField]
	private
	UITexture dollTexture;
	[SerializeField]
	private
	UITexture itemTexture;
	[SerializeField]
	private
	GameObject rotateHintGroup;
	[SerializeField]
	private
	UILabel timeLeftLabel;
	[SerializeField]
	private
	UILabel finishLevelUpPriceLabel;
	
	/// <summary>
	/// Ids of items the player has already selected; inventory and surplus slots whose item id is
	/// missing here are flagged IsNew.
	/// </summary>
	private
	HashSet<int> viewedEquipment = new HashSet<int>();
	private
	Camera equipRenderCamera = null;
	
	private
	Camera charRenderCamera = null;
	private
	GameObject charDollObject = null;
	/// <summary>
	/// Keyed by Helm, Armor, Sword and Shield only; UpdateInventory indexes it with an item's
	/// InventorySlot, so any other non-Regular, non-Surplus value would throw KeyNotFoundException.
	/// </summary>
	private
	Dictionary<MelroLor.EEquipSlotType, EquipmentSlotController> slotsEquipment;
	private
	List<EquipmentSlotController> slotsInventory;
	private
	List<EquipmentSlotController> slotsSurplus;
	
	private
	PlayerCharacterState characterState;
	private
	EquipmentSlotController selectedSlot;

	/// <summary>
	/// Dictionary key in UpdateStatsUI: two equipped pieces count toward the same set only when
	/// both the set info and the set skill modifier compare equal under struct field equality.
	/// </summary>
	private struct SetConstraint {
		public EquipSetInfo setInfo;
		public Modifier modifier;
	}
	
	public void Start()
	{
		// Subscribe to Username changes
		UpdateUserName();
		NetworkClient.Instance.Context.OnUserNameChanged += UpdateUserName;
		
		this.characterState = FarmClient.Instance.Context.PlayerCharacter;
        this.characterState.OnUpgradeFinished += UpdateStatsUI;
		
		
		
		UIEventListener.Get(closeButton).onClick += OnClose;
        CharButtonController charButton = gameObject.GetComponentInChildren<CharButtonController>();
        
		charButton.ShowTimer = false;
        GameObject button = charButton.CharacterButton;
		button.collider.enabled = true;
		button.GetComponent<UIButtonsHandler>().RequestedAction = UIStackManager.EAction.Close;
        
		
		// The mapping below relies on the children's hierarchy order being helm, armor, sword,
		// shield, because GetComponentsInChildren returns them in that order.
		EquipmentSlotController[] slotsEquipmentAsArray = transform.FindChild("InventoryGroup/EquippedSlotsGroup" ).GetComponentsInChildren<EquipmentSlotController>();
		slotsEquipment = new Dictionary<MelroLor.EEquipSlotType, EquipmentSlotController>();
		slotsEquipment.Add(MelroLor.EEquipSlotType.Helm, slotsEquipmentAsArray[0]);
		slotsEquipment.Add(MelroLor.EEquipSlotType.Armor, slotsEquipmentAsArray[1]);
		slotsEquipment.Add(MelroLor.EEquipSlotType.Sword, slotsEquipmentAsArray[2]);
		slotsEquipment.Add(MelroLor.EEquipSlotType.Shield, slotsEquipmentAsArray[3]);
		
		
		// The helm uses a fixed item name while the other three slots take their placeholder item
		// from the doll's default set.
		slotsEquipmentAsArray[0].EmptyItem = EquipmentConfig.Instance.GetItemInfo("PeasantHelm2");
        slotsEquipmentAsArray[1].EmptyItem = EquipmentConfig.Instance.GetItemInfo(AttachEquipmentController.DEFAULT_SET[MelroLor.EEquipSlotType.Armor]);
        slotsEquipmentAsArray[2].EmptyItem = EquipmentConfig.Instance.GetItemInfo(AttachEquipmentController.DEFAULT_SET[MelroLor.EEquipSlotType.Sword]);
        slotsEquipmentAsArray[3].EmptyItem = EquipmentConfig.Instance.GetItemInfo(AttachEquipmentController.DEFAULT_SET[MelroLor.EEquipSlotType.Shield]);
		
		
		// Inventory slots are not unlocked here; UpdateInventory sets Locked on each one from the
		// Slots resource.
		slotsInventory = new List<EquipmentSlotController>(transform.FindChild("InventoryGroup/InventorySlotsGroup").GetComponentsInChildren<EquipmentSlotController>());
		
		slotsSurplus = new List<EquipmentSlotController>(transform.FindChild("InventoryGroup/SurplusSlotsGroup").GetComponentsInChildren<EquipmentSlotController>());
		
		foreach (EquipmentSlotController slot in slotsEquipment.Values) {
			slot.OnClick += HandleSlotPress;
			slot.Locked = false;
		}
		foreach (EquipmentSlotController slot in slotsInventory) {
			slot.OnClick += HandleSlotPress;
		}
		foreach (EquipmentSlotController slot in slotsSurplus) {
			slot.OnClick += HandleSlotPress;
			slot.Locked = false;
		}
		
		UIEventListener.Get(itemScrapButton).onClick += handleScrapPress;
		UIEventListener.Get(itemCloseButton).onClick += handleClosePress;
		// Both buttons replay a press on the already selected slot, so HandleSlotPress takes its
		// second-press branch and performs the wear or undress action.
		UIEventListener.Get(equipButton).onClick += delegate(GameObject go) { HandleSlotPress(selectedSlot); };
		UIEventListener.Get(unequipButton).onClick += delegate(GameObject go) { HandleSlotPress(selectedSlot); };
		
		// A stored pref means the player has already rotated the doll once, so the hint is hidden
		// from the start.
		if (PlayerPrefs.HasKey(ROTATE_DOLL_HINT_PREF))
		{
			rotateHintGroup.SetActive(false);
		}
		
		if (null != resetButton)
		{
			resetButton.SetActive(false);
		}
	}
	
	/// <summary>
    /// Listener for the close button press
    /// </summary>
	private
	void OnClose(GameObject obj) {
        UIStackManager uiStack = FindObjectOfType(typeof(UIStackManager)) as UIStackManager;
        uiStack.HideWindow(this.gameObject);
    }
	
	
	void OnEnable()
	{
		SetUpCameraForEquip();
		RenderChar();
		
		UICamera.onDrag += RotateCharDoll;
	}

	void OnDisable()
	{
		UICamera.onDrag -= RotateCharDoll;
		if (null != equipRenderCamera)
		{
			DestroyImmediate(equipRenderCamera.gameObject);
		}
		if (null != charRenderCamera)
		{
			DestroyImmediate(charRenderCamera.gameObject);
		}
		if (null != charDollObject)
		{
			DestroyImmediate(charDollObject);
		}
	}
	
	private
	void SetUpCameraForEquip()
	{
		// Unity's overloaded null check makes a camera destroyed in OnDisable compare equal to
		// null, so each enable builds a fresh one.
		if (null == equipRenderCamera)
		{
			GameObject renderCameraObj = new GameObject("EquipRenderCamera");
				
			equipRenderCamera = renderCameraObj.AddComponent<Camera>();
			equipRenderCamera.isOrthoGraphic = true;
			equipRenderCamera.camera.aspect = 1;
			// Shifting 1 by the layer index builds a one-bit culling mask, so this camera sees
			// only objects on the equipment layer.
			equipRenderCamera.cullingMask = 1 << LayerMask.NameToLayer(EQUIP_LAYER_NAME);
			equipRenderCamera.transform.position = Vector3.back;
			
			// Disabled so Unity never draws it on its own; it is handed to
			// EquipmentSlotController, which renders item icons through it.
			equipRenderCamera.enabled = false;
		}
		
		EquipmentSlotController.TextureRenderCamera = equipRenderCamera;
	}

	private
	void RenderChar()
	{	
		if (null == charRenderCamera)
		{
			GameObject renderCameraObj = new GameObject("charRenderCamera");
				
			charRenderCamera = renderCameraObj.AddComponent<Camera>();
			charRenderCamera.isOrthoGraphic = true;
			// With an orthographic size of 0.62 the view spans 1.24 units vertically, which frames
			// the doll placed at y = -0.6 below.
			charRenderCamera.orthographicSize = 0.62f;
			charRenderCamera.camera.aspect = 1;
			charRenderCamera.cullingMask = 1 << LayerMask.NameToLayer(DOLL_LAYER_NAME);
			charRenderCamera.transform.position = Vector3.back;
			charRenderCamera.depth = 2;
			
			// A solid clear with zero alpha leaves the area around the doll transparent, so the UI
			// behind the texture shows through.
			charRenderCamera.clearFlags = CameraClearFlags.SolidColor;
			charRenderCamera.backgroundColor = new Color(0, 0, 0, 0);
		}

		if (null == charDollObject)
		{
			charDollObject = Instantiate(Resources.Load(DOLL_PATH)) as GameObject;
			TransformUtils.SetLayerRecursively(charDollObject, LayerMask.NameToLayer(DOLL_LAYER_NAME));
		
			// Fixed starting angle of -225 degrees around the vertical axis; RotateCharDoll turns
			// the doll from there.
			charDollObject.transform.rotation = Quaternion.Euler(new Vector3(0, -225, 0));
			charDollObject.transform.position = new Vector3 (0, -0.6f, 0);
			
			AttachEquipmentController attachController  = charDollObject.GetComponent<AttachEquipmentController>();
			// Equipment attached later would otherwise sit on its own layer and be culled by the
			// doll camera's mask.
			attachController.OnItemPutOn += delegate(GameObject equipObj) {
				TransformUtils.SetLayerRecursively(equipObj, LayerMask.NameToLayer(DOLL_LAYER_NAME));
			};
		}
		
		// Each enable allocates a new 512x512 target with a 24-bit depth buffer and binds it to
		// both the camera and the UI texture.
		RenderTexture dollRenderTexture = new RenderTexture(512, 512, 24);
		charRenderCamera.targetTexture = dollRenderTexture;
		
		dollTexture.mainTexture = charRenderCamera.targetTexture;
	}
	
	private 
	void RotateCharDoll(GameObject go, Vector2 delta)
	{
		// The drag listener is global, so only drags that start on the doll texture object turn
		// the doll.
		if (go.name == "DollTexture")
		{
			if (!PlayerPrefs.HasKey(ROTATE_DOLL_HINT_PREF))
			{
				// Fade out
				foreach (TweenAlpha tween in rotateHintGroup.GetComponentsInChildren<TweenAlpha>())	
				{
					tween.PlayForward();
				}
				PlayerPrefs.SetInt(ROTATE_DOLL_HINT_PREF, 1);
			}
			
			// One pixel of horizontal drag turns the doll one degree: a drag of 10 to the right
			// rotates it by -10 degrees around world up.
			float angle = -delta.x;
			charDollObject.transform.Rotate(Vector3.up, angle);
		}
	}
	
	
	void handleScrapPress(GameObject go)
	{
		// Scrapping needs a selected slot that holds an item; empty or unselected slots do
		// nothing.
		if (null != selectedSlot && null != selectedSlot.Item)
		{
			// Show window
			RogueUIManager uiManager = NGUITools.FindInParents<RogueUIManager>(gameObject);
			GameObject go2 = uiManager.ShowWindow(uiManager.DestroyEquipItem, UIStackManager.EAction.Close);
			ScrapDialog dialog = go2.GetComponent<ScrapDialog>();
			dialog.item = selectedSlot.Item;
			
			// The item is destroyed only after the dialog reports completion, then the selection
			// is cleared and all slots are rebuilt.
			dialog.OnDialogFinished += delegate() {
				characterState.InventoryManager.DestroyEquipItem(selectedSlot.Item.Id);
				selectSlot(null);
				UpdateInventory();		
			};
		}
	}
	
	
	void handleClosePress(GameObject go)
	{
		selectSlot(null);
	}
	
	/// <summary>
	/// Must run before the popup is shown, because it restores the viewed-id set, fills the slots
	/// and resets the item panel.
	/// </summary>
	public void InitBeforeDisplaying()
	{
		HashSet<int> newViewedEquipment = new HashSet<int>();
		if (PlayerPrefs.HasKey(VIEWED_EQUIPMENT_PLAYERPREF))
		{
			char[] delimiters = { ' ' };
			// A stored string such as "12 40 7" yields ids 12, 40 and 7; a piece that fails to
			// parse is logged and skipped.
			foreach (string itemIdString in PlayerPrefs.GetString(VIEWED_EQUIPMENT_PLAYERPREF).Split(delimiters))
			{
				int itemId;
				if (int.TryParse(itemIdString, out itemId))
				{
					viewedEquipment.Add(itemId);
				}
				else
				{
					Debug.LogWarning(string.Format("Unable to parse viewed item id \"{0}\"", itemIdString));
				}
			}
		}
		
		finishLevelUpPriceLabel.text = characterState.UpgradeBoostCost().ToString();
		
		// Take only viewed equipment that still in inventory
		foreach (EquipItem item in characterState.InventoryManager.EquipItems.Values)
		{
			if (viewedEquipment.Contains(item.Id))
			{
				newViewedEquipment.Add(item.Id);
			}
		}
		viewedEquipment = newViewedEquipment;
		saveViewedEquipment();
		
		UpdateInventory();
		// Clears any stale details panel before selectSlot(null) runs its own refresh.
		updateItemInfoUI(false);
		selectSlot(null);
	}
	
	private
	void saveViewedEquipment()
	{
		string [] ids = new string[viewedEquipment.Count];
		int i = 0;
		foreach (int itemId in viewedEquipment)
		{
			ids[i++] = itemId.ToString();
		}
		
		PlayerPrefs.SetString(VIEWED_EQUIPMENT_PLAYERPREF, string.Join(" ", ids));
	}
	
	public 
    void Update()
	{
        // Runs every frame, polling the upgrade state instead of relying on events; each SetActive
        // and sprite change is skipped when nothing differs.
        bool isMaxLevel = characterState.IsMaxLevel();
        bool isUpgrading = characterState.IsUpgrading();
        // The upgrade button shows only below max level and while no upgrade runs; the progress
        // group below uses the opposite upgrading condition.
        bool showUpgradeButton = !isMaxLevel && !isUpgrading;
		if (showUpgradeButton != upgradeButtonObject.activeSelf) {
			upgradeButtonObject.SetActive(showUpgradeButton);
		}
		string spriteNameToUse = "upgrade_icon_inactive";
		// The active icon is used only when the button is shown and the XP resource has no
		// available capacity left.
		if (showUpgradeButton && NetworkClient.Instance.Context.Resources[MelroLor.EResourceType.XP].AvailableCapacity <= 0) {
			spriteNameToUse = "upgrade_icon";
		}
		
        UISprite buttonSprite = upgradeButtonObject.GetComponent<UISprite>();
        
		if (spriteNameToUse != buttonSprite.spriteName) {
			buttonSprite.spriteName = spriteNameToUse;
		}
        
		
		bool showProgress = !isMaxLevel && isUpgrading;
		if (showProgress != duringUpgradeObject.activeSelf) {
			duringUpgradeObject.SetActive(showProgress);
		}
		
		// Update finish level up price
		finishLevelUpPriceLabel.text = characterState.UpgradeBoostCost().ToString();
		
		// Update timer
		if (isUpgrading) {
			LastingProcess.ProgressInfo progress = characterState.UpgradeProcess.GetProgress();
			timeLeftLabel.text = Constants.CLOCK_ICON + " " + Formatter.FormatDuration(progress.TimeLeft);
		}
	}
	
	
    private
	void UpdateStatsUI()
	{
		levelLabel.text = MelroLor.LocalizedStrings.Instance.GetFormatString("level_n_format", characterState.CharacterLevel.ToString());
		charAttackLabel.text = characterState.TotalAttack.ToString();
		charHealthLabel.text = characterState.MaxHp.ToString();
		
		// Update set info
		Dictionary<SetConstraint, int> equippedSetCount = new Dictionary<SetConstraint, int>();
		SetConstraint? principalSet = null;
		int maxSetPieces = 0;
		foreach (EquipmentSlotController slot in slotsEquipment.Values) {
			if (slot.Item == null || slot.Item.SetInfo == null) {
				continue;
			}
			
			SetConstraint constraint = new SetConstraint {
				setInfo = slot.Item.SetInfo,
				modifier = slot.Item.SetSkillType
			};
			if (equippedSetCount.ContainsKey(constraint)) {
				++equippedSetCount[constraint];
			} else {
				equippedSetCount.Add(constraint, 1);
			}
			
			// Worked trace: A gives count 1 and principal A; B gives 1, a tie, so principal
			// becomes null; a second A gives 2 and principal A again. Any tie at the top count
			// leaves no principal set.
			if (equippedSetCount[constraint] >= maxSetPieces) {
				principalSet = equippedSetCount[constraint] == maxSetPieces ? null : (SetConstraint?)constraint; // nulls when there is more set at the same time in equipped items 
				maxSetPieces = equippedSetCount[constraint];
			}
		}
		
		// if it's full set (for Treasure chest modifier as well)
		bool isFullSet = maxSetPieces >= 4;
		
		charSetLabel.gameObject.SetActive(principalSet.HasValue);
		charSetSkill.gameObject.SetActive(principalSet.HasValue);
		if (principalSet.HasValue) {
			string setName = principalSet.Value.setInfo.GetName();
			// A full set shows the bare set name; a partial one is wrapped in the collection label
			// format.
			charSetLabel.text = isFullSet ? 
				setName
				: MelroLor.LocalizedStrings.Instance.GetFormatString("set_collection_label", setName);
			foreach (MelroLor.Modifier mod in principalSet.Value.setInfo.Modifiers.Values) {
				SkillInfo skill = ObjectsConfig.Instance.GetSkillInfo(EquipmentConfig.ModifierToSkillType(principalSet.Value.modifier));
				charSetSkill.SetDataToUI(skill.IconSpriteName, MelroLor.LocalizedStrings.Instance.GetString(EquipmentConfig.MODIFIER_TO_LABEL[principalSet.Value.modifier]), string.Format("+{0}%", mod.Magnitude), true);
			}
		}
		
		// A partial set is drawn at half brightness in the label and every sprite and label under
		// the skill row; a full set is drawn in white.
		Color oldColor = isFullSet ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(0.5f, 0.5f, 0.5f, 1.0f);
		charSetLabel.color = oldColor;		
		foreach (UISprite sprite in charSetSkill.transform.GetComponentsInChildren<UISprite>()) {
			sprite.color = oldColor;
		}
		foreach (UILabel label in charSetSkill.transform.GetComponentsInChildren<UILabel>()) {
			label.color = oldColor;
		}
		
		charInfoGrid.Reposition();
		if (principalSet.HasValue) {
			// After the grid lays out its rows, the attack and health rows are raised 15 units
			// whenever a set row is shown.
			charAttackLabel.transform.parent.localPosition += new Vector3(0, 15, 0);
			charHealthLabel.transform.parent.localPosition += new Vector3(0, 15, 0);
		}
	}
	
	/// <summary>
	/// Shows the item panel in place of the character panel when the selected slot holds an item;
	/// equipped picks which of the equip and unequip buttons appears.
	/// </summary>
	private
	void updateItemInfoUI(bool equipped)
	{
		EquipItem item = (null != selectedSlot && null != selectedSlot.Item) ? selectedSlot.Item : null;
		
		if (itemInfo.activeSelf != (null != item)) {
			itemInfo.SetActive(null != item);
			charInfo.SetActive(null == item);
		}
		
		if (item != null) {
			equipButton.SetActive(!equipped);
			unequipButton.SetActive(equipped);

			itemTexture.mainTexture = selectedSlot.ItemTexture;
			ModifiersDict itemMods = item.Info.Modifiers;
			itemNameLabel.text = item.Info.GetName();
			itemNameLabel.color = EquipmentConfig.RarityToColor(item.Info.Rarity);
			itemLevelLabel.text = MelroLor.LocalizedStrings.Instance.GetFormatString("level_n_format", item.Info.Level); 
			// Red marks an item the character cannot wear yet, as reported by the inventory
			// manager.
			itemLevelLabel.color = (characterState.InventoryManager.CanWear(item)) ? Color.white : Color.red;

			itemAttack.gameObject.SetActive(itemMods.ContainsKey(MelroLor.EModifierType.Attack));
			EquipItem dressedItem = null;

            string NGUIMathFormat = string.Empty;
			// Only items outside the equipped slots are compared with the item worn in the same
			// slot type; an equipped item shows its plain value.
			if (!slotsEquipment.ContainsValue(selectedSlot)) {
				dressedItem = characterState.InventoryManager.GetDressedItem(item.Info.SlotType);
				// Custom format with positive, negative and zero sections and NGUI colour tags:
				// attack 12 against a worn 8 prints green "+4", 5 against 8 prints red "-3", and
				// equal values print "+0".
				NGUIMathFormat = "'[00FF00]'+#;'[FF0000]'-#;+0";
			}
			if (itemMods.ContainsKey(MelroLor.EModifierType.Attack)) {
				int dressedAttackMod = 0;
				if (dressedItem != null && dressedItem.Info.Modifiers.ContainsKey(MelroLor.EModifierType.Attack)) {
					dressedAttackMod = dressedItem.Info.Modifiers[MelroLor.EModifierType.Attack].Magnitude;
				}
				itemAttackLabel.text = (item.Info.Modifiers[MelroLor.EModifierType.Attack].Magnitude - dressedAttackMod).ToString(NGUIMathFormat);
			}
			
			itemHealth.gameObject.SetActive(itemMods.ContainsKey(MelroLor.EModifierType.Health));
			if (itemMods.ContainsKey(MelroLor.EModifierType.Health)) {
				int dressedHpMod = 0;
				if (dressedItem != null && dressedItem.Info.Modifiers.ContainsKey(MelroLor.EModifierType.Health)) {
					dressedHpMod = dressedItem.Info.Modifiers[MelroLor.EModifierType.Health].Magnitude;
				}
				itemHealthLabel.text = (item.Info.Modifiers[MelroLor.EModifierType.Health].Magnitude - dressedHpMod).ToString(NGUIMathFormat);

			}
			EquipSetInfo itemSetInfo = item.SetInfo;
			itemSetLabel.gameObject.SetActive(null != itemSetInfo);
			itemSetSkill.gameObject.SetActive(null != itemSetInfo);
			if (itemSetInfo != null) {
				itemSetLabel.text = itemSetInfo.GetName();
				foreach (MelroLor.Modifier mod in itemSetInfo.Modifiers.Values) {
					SkillInfo skill = ObjectsConfig.Instance.GetSkillInfo(EquipmentConfig.ModifierToSkillType(item.SetSkillType));
					itemSetSkill.SetDataToUI(skill.IconSpriteName, MelroLor.LocalizedStrings.Instance.GetString(EquipmentConfig.MODIFIER_TO_LABEL[item.SetSkillType]), string.Format("+{0}%", mod.Magnitude), true);
				}
			}

			itemInfoGrid.Reposition();
			if (itemSetInfo != null) {
				itemAttack.transform.localPosition += new Vector3(0, 15, 0);
				itemHealth.transform.localPosition += new Vector3(0, 15, 0);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds every slot from the inventory manager's items and then refreshes the stats panel.
	/// </summary>
	private void UpdateInventory()
	{
		List<EquipItem> inInventory = new List<EquipItem>();
		List<EquipItem> inSurplus = new List<EquipItem>();
		
		// Equipped slots are cleared first so a slot whose item was removed does not keep showing
		// it.
		foreach (EquipmentSlotController slot in slotsEquipment.Values) {
			slot.Item = null;
		}
		foreach (EquipItem item in characterState.InventoryManager.EquipItems.Values) {
			switch (item.InventorySlot) {
			case EquipSlot.Regular:
				inInventory.Add(item);
				break;
			case EquipSlot.Surplus:
				inSurplus.Add(item);
				break;
			default:
				slotsEquipment[item.InventorySlot].Item = item;
				break;
			}
		}
		
		int i = 0;
		// Items are ordered by their equipment slot type; items of the same type have no defined
		// order among themselves.
		System.Comparison<EquipItem> comp = delegate(EquipItem x, EquipItem  y) {
			 return x.Info.SlotType.CompareTo(y.Info.SlotType); 
		};
		inInventory.Sort(comp);
		foreach (EquipmentSlotController slot in slotsInventory) {
			slot.Item = (i < inInventory.Count) ? inInventory[i] : null;
			// Slots at positions at or past the Slots resource maximum are locked: with a maximum
			// of 6, positions 0 to 5 are open and 6 onward are locked.
			slot.Locked = i >= FarmClient.Instance.Context.Resources[EResourceType.Slots].MaxValue;
			slot.IsNew = slot.Item != null && !viewedEquipment.Contains(slot.Item.Id);
			++i;
		}

		i = 0;
		inSurplus.Sort(comp);
		foreach (EquipmentSlotController slot in slotsSurplus) {
			slot.Item = (i < inSurplus.Count) ? inSurplus[i] : null;
			slot.IsNew = slot.Item != null && !viewedEquipment.Contains(slot.Item.Id);
			++i;
		}
		
		UpdateStatsUI();
	}
	
	private void selectSlot(EquipmentSlotController newSlot)
	{
		if (null != selectedSlot) {
			selectedSlot.Selected = false;
		}
		// Only a slot holding an item becomes selected; an empty locked slot opens the unlock
		// offer instead, and any other case clears the selection.
		if (null != newSlot && newSlot.Item != null) {
			newSlot.Selected = true;
			selectedSlot = newSlot;
		}
		else if ((null != newSlot) && (newSlot.Locked)) {
			ShowUnlockSlotPopup();
			selectedSlot = null;	
		}
		else {
			selectedSlot = null;
		}
		
		// Panel buttons follow where the selection lives: a slot in the equipped dictionary shows
		// unequip, any other shows equip.
		updateItemInfoUI((null != selectedSlot) && slotsEquipment.ContainsValue(selectedSlot));
	}
	
	private void HandleSlotPress(EquipmentSlotController sender)
	{
		// A first press on a different slot only selects it and records its item as viewed; a
		// repeated press on the selected slot performs the action.
		if (selectedSlot != sender) {
			selectSlot(sender);
			if (null != selectedSlot) {
				// Mark item as viewed
				viewedEquipment.Add(selectedSlot.Item.Id);
				selectedSlot.IsNew = false;
				saveViewedEquipment();
			}
		}
		else if (sender.Item != null) {
			bool isSuccessfulAction = false;
			switch (sender.Item.InventorySlot) {
				case EquipSlot.Regular:
					if (!characterState.InventoryManager.WearItem(sender.Item.Id)) {
						TownManager.Instance.GetComponent<Reminders>().ShowLevelUpToDressReminder();
					} else {
						isSuccessfulAction = true;
					}
					break;
				// Moving a surplus item leaves isSuccessfulAction false, so no equip sound plays
				// for it.
				case EquipSlot.Surplus:
					characterState.InventoryManager.MoveSurplusItem(sender.Item.Id);
					break;
				default:
					if (!characterState.InventoryManager.UndressItem(sender.Item.Id)) {
						TownManager.Instance.GetComponent<Reminders>().ShowFreeSpaceToUndressReminder();
					} else {
						isSuccessfulAction = true;
					}
					break;
			}
			if (isSuccessfulAction) {
				// Swords play the weapon sound; every other slot type plays the armour sound.
				SoundManager.Instance.PlaySound(sender.Item.Info.SlotType == EquipSlot.Sword ? "Farm/equip_weapon" : "Farm/equip_armor");				
			}
			
			// The selection is cleared before the rebuild because the pressed slot may now show a
			// different item or none.
			selectSlot(null);
			UpdateInventory();
		}
	}
	
	
	private void ShowUnlockSlotPopup() {
        RogueUIManager uiManager = NGUITools.FindInParents<RogueUIManager>(gameObject);
		
        // The callback runs after the gem spend is confirmed, and slots are rebuilt only when the
        // unlock succeeds.
        uiManager.ShowSpendGemsConfirmation(SpendGemsPopup.EPopupType.UnlockSlot, ()=> {
		       	if (characterState.InventoryManager.UnlockInventorySlot()) {
					UpdateInventory();
				}
			}
		);
    }
	
	
	void UpdateUserName() {
		usernameLabel.text = MelroLor.LocalizedStrings.Instance.GetFormatString("dungeon_name_format", NetworkClient.Instance.Context.UserName);
	}
	
	void OnDestroy() {
		// Detaches from the character state so upgrade completions no longer call into this
		// destroyed popup.
		characterState.OnUpgradeFinished -= UpdateStatsUI;
	}
}
