/*
 * Every setter here needs Awake to have run, because Awake finds each child widget by a fixed name
 * and caches it in the private fields. Setting PopupType shows or hides the upgrade button.
 * Property rows are added one at a time and only take their places in the grid once GridReposition
 * runs.
 */
using UnityEngine;
using MelroLor;

// The shared body of the object popups: title, info text, a grid of property labels (PropertyLabelPrefab) and
// an upgrade button with its cost and time, shown only for the upgrade kinds of popup.
public class ObjectPopupTemplate : MonoBehaviour
{
    public enum EPopupType
    {
        EInfo,
        EUpgrade,
        ResearchUpgrade,
        ResearchPreview
    }

    public enum ETargetType
    {
        EDungeonObject,
        ECharacter
    }

    // The store the popup was opened from.
    public enum EParentStoreType
    {
        Buildings,
        Researches,
        CorporationMonsters,
        SkillAndTraits
    }

    public GameObject PropertyLabelPrefab = null;

    private EPopupType popupType;
    public EPopupType PopupType
    {
        get { return popupType; }
        set
        {
            popupType = value;
            // Only EUpgrade and ResearchUpgrade show the button; EInfo and ResearchPreview hide
            // it. Setting this before Awake throws, because upgradeButton is still null.
            upgradeButton.SetActive(EPopupType.EUpgrade == value || EPopupType.ResearchUpgrade == value);
        }
    }

    public ETargetType PopupTargetType { get; set; }

    public EParentStoreType ParentStoreType { get; set; }

    public GameObject UpgradeButton
    {
        get { return upgradeButton; }
    }

    private UILabel titleLabel;
    private GameObject infoGroup;
    private UILabel infoLabel;
    private UIGrid propertiesGrid;
    private GameObject upgradeButton;
    private UILabel upgradeButtonLabel;
    private UISprite upgradeIconSprite;
    private UILabel upgradeTimeHeaderLabel;
    private UILabel upgradeTimeLabel;
    private UILabel upgradeCostLabel;

    /// <summary>
    /// FindChild gives null for a child that is not there, and the chained GetComponent or
    /// gameObject call then throws, so renaming a child in the prefab breaks the popup here.
    /// </summary>
    void Awake()
    {
        titleLabel = transform.FindChild("Title").GetComponent<UILabel>();
        infoGroup = transform.FindChild("InfoGroup").gameObject;
        infoLabel = infoGroup.transform.FindChild("InfoLabel").GetComponent<UILabel>();
        propertiesGrid = transform.FindChild("PropertiesGrid").GetComponent<UIGrid>();
        upgradeButton = transform.FindChild("UpgradeButton").gameObject;
        upgradeButtonLabel = upgradeButton.transform.FindChild("Label").GetComponent<UILabel>();
        upgradeIconSprite = upgradeButton.transform.FindChild("Icon").GetComponent<UISprite>();
        upgradeTimeHeaderLabel = upgradeButton.transform.FindChild("TimeHeaderLabel").GetComponent<UILabel>();
        upgradeTimeLabel = upgradeButton.transform.FindChild("TimeLabel").GetComponent<UILabel>();
        upgradeCostLabel = upgradeButton.transform.FindChild("CostLabel").GetComponent<UILabel>();
    }

    public void SetTitle(string title)
    {
        titleLabel.text = title;
    }

    public void SetInfoLabel(string info)
    {
        infoLabel.text = info;
    }

    public void AddPropertyLabel(string icon, string header, string value, bool useSprite = false, DungeonObjectState trackedState = null)
    {
        // Each call adds one more row and none is ever removed, so calling it twice with the same
        // data shows the row twice.
        GameObject propertyLabel = Instantiate(PropertyLabelPrefab) as GameObject;
        Transform propertyTransform = propertyLabel.transform;
        // Unity keeps the world transform when the parent changes, so the local position and scale
        // are reset after it; otherwise the row would carry a compensating scale into the grid.
        propertyTransform.parent = propertiesGrid.transform;
        propertyTransform.localPosition = Vector3.zero;
        propertyTransform.localScale = Vector3.one;

        propertyLabel.GetComponent<PropertyLabelController>().SetDataToUI(icon, header, value, useSprite, trackedState);
    }

    /// <summary>
    /// Call this after the last AddPropertyLabel, or the new rows stay stacked at the grid's
    /// origin.
    /// </summary>
    public void GridReposition()
    {
        propertiesGrid.Reposition();
    }

    public void SetupUpgradeButton(string buttonKey, string iconSpriteName, string timeKey, string resourceIcon, string cost, string duration, bool affordable)
    {
        // buttonKey and timeKey are localization keys, while duration and cost are shown exactly
        // as passed.
        upgradeButtonLabel.text = LocalizedStrings.Instance.GetString(buttonKey);
        upgradeIconSprite.spriteName = iconSpriteName;
        upgradeTimeHeaderLabel.text = LocalizedStrings.Instance.GetString(timeKey);
        upgradeTimeLabel.text = duration;
        // The resource icon text goes straight before the amount, with no separator between them.
        upgradeCostLabel.text = resourceIcon + cost;
        // Red marks a cost the player cannot pay now; it does not disable the button, which
        // UpdateUpgradeButtonState does.
        upgradeCostLabel.color = affordable ? Color.white : Color.red;
    }

    public void UpdateUpgradeButtonState(bool enabled)
    {
        // On a UIButton with a collider this also turns clicks off, not just the look.
        upgradeButton.GetComponent<UIButton>().isEnabled = enabled;
    }

    public void HideInfoGroup()
    {
        infoGroup.SetActive(false);
    }

    // With the big icon hidden (a list under it), the info text moves left to start where the properties do.
    public void UpdateInfoGroupPos()
    {
        Vector3 position = infoGroup.transform.localPosition;
        position.x = propertiesGrid.transform.localPosition.x;
        infoGroup.transform.localPosition = position;
    }

    public void UpdateInfoGroupWidth(int width)
    {
        infoLabel.width = width;
    }
}
