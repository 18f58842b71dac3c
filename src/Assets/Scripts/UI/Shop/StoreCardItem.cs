/*
 * Shop menu card that opens a submenu chosen by OpenMenuTarget. Start finds the child widgets,
 * applies the atlas, hooks the button and sets up the card. It also subscribes
 * UpdateNewItemsCounter to network-ready, character-upgrade and new-items events, which OnDestroy
 * unsubscribes. A click hides the nearest AnimatedOverlay above the card and asks the
 * UIStackManager for the card's action. A badge shows the count of new items.
 */
using System.Collections.Generic;
using MelroLor;
using UnityEngine;

public class StoreCardItem : MonoBehaviour
{
  public EMenuType OpenMenuTarget;
  private GrayscaleButton openMenuButtonObject;
  [SerializeField]
  private UIAtlas ObjectIconAtlas;
  private GrayscaleSprite objectSprite;
  private UISprite comingSoonSprite;
  private UISprite lockedSprite;
  private UILabel lockedLabel;
  private UILabel counterLabel;
  private EBuildTarget cardTargetType;
  private GameObject newItemsCounter;
  private UIStackManager.EAction buttonClickAction;

  private void Start()
  {
    openMenuButtonObject = transform.FindChild("BuildButton").gameObject.GetComponent<GrayscaleButton>();
    objectSprite = transform.FindChild("ObjectSprite").gameObject.GetComponent<GrayscaleSprite>();
    comingSoonSprite = transform.FindChild("ComingSoonSprite").gameObject.GetComponent<UISprite>();
    newItemsCounter = transform.FindChild("NewItemsCounter").gameObject;
    counterLabel = newItemsCounter.transform.FindChild("CounterLabel").gameObject.GetComponent<UILabel>();
    lockedSprite = transform.FindChild("LockedSprite").gameObject.GetComponent<UISprite>();
    lockedLabel = lockedSprite.transform.FindChild("LockedLabel").gameObject.GetComponent<UILabel>();
    // The sprite keeps its own atlas unless one is set in the inspector.
    if (null != ObjectIconAtlas)
      objectSprite.atlas = ObjectIconAtlas;
    UIEventListener.Get(openMenuButtonObject.gameObject).onClick += new UIEventListener.VoidDelegate(OnOpenButtonClick);
    InitCards();
    FarmClient.Instance.OnNetworkInitialized += new System.Action(UpdateNewItemsCounter);
    FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished += new System.Action(UpdateNewItemsCounter);
    TownManager.Instance.NewItemsChanged += new System.Action(UpdateNewItemsCounter);
    // Clears the stored research clip offset by setting it to an empty nullable.
    ResearchMenuPanel.PreviousClipOffset = new Vector2?();
  }

  /// <summary>
  /// Re-runs the card setup so lock states match the registry when the card is shown again.
  /// </summary>
  public void InitBeforeDisplaying()
  {
    InitCards();
  }

  public void OnDestroy()
  {
    // Unsubscribes only from singletons that still exist during teardown.
    if (null != FarmClient.Instance)
    {
      FarmClient.Instance.OnNetworkInitialized -= new System.Action(UpdateNewItemsCounter);
      FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished -= new System.Action(UpdateNewItemsCounter);
    }
    if (!(null != TownManager.Instance))
      return;
    TownManager.Instance.NewItemsChanged -= new System.Action(UpdateNewItemsCounter);
  }

  private void OnOpenButtonClick(GameObject go)
  {
    if (OpenMenuTarget == EMenuType.Unknown)
    {
      Debug.LogError((object) string.Format("Incorrect object = '{0}'!", (object) OpenMenuTarget));
    }
    else
    {
      UIStackManager stackManager = Object.FindObjectOfType(typeof (UIStackManager)) as UIStackManager;
      AnimatedOverlay overlay = (AnimatedOverlay) null;
      // Walks up from this card through its parents until it finds an AnimatedOverlay or runs out
      // of parents.
      for (Transform transform = this.transform; (Object) null == (Object) overlay && (Object) null != (Object) transform; transform = transform.parent)
        overlay = transform.GetComponent<AnimatedOverlay>();
      if ((Object) null == (Object) overlay)
        Debug.LogError((object) ("No animatedOverlay in parents of " + (object) this));
      stackManager.HideWindow(overlay.gameObject, (AnimatedOverlay.AnimationFinished) null);
      // The action is requested for the card that contains the clicked object.
      stackManager.RequestAction(NGUITools.FindInParents<StoreCardItem>(go).gameObject, buttonClickAction, false, true);
    }
  }

  /// <summary>
  /// Sets the click action and target type for each menu. Monster, skill and research cards are
  /// locked with a localized reason while their building is missing from the registry, and rooms
  /// are never locked. Treasures and Upgrade leave cardTargetType unset. Equipment only shows the
  /// coming-soon sprite and sets no action.
  /// </summary>
  private void InitCards()
  {
    switch (OpenMenuTarget)
    {
      case EMenuType.Rooms:
        buttonClickAction = UIStackManager.EAction.BuildRoomsMenu;
        cardTargetType = EBuildTarget.Room;
        break;
      case EMenuType.Monsters:
        buttonClickAction = UIStackManager.EAction.BuildMonstersMenu;
        EnableCard(null != FarmClient.Instance.Context.Registry.MonsterFactory, MelroLor.LocalizedStrings.Instance.GetString("no_monster_hatchery", MelroLor.LocalizedStrings.ELocale.None));
        cardTargetType = EBuildTarget.Monster;
        break;
      case EMenuType.Skills:
        buttonClickAction = UIStackManager.EAction.BuildSkillsMenu;
        EnableCard(null != FarmClient.Instance.Context.Registry.SkillFactory, MelroLor.LocalizedStrings.Instance.GetString("no_brewery", MelroLor.LocalizedStrings.ELocale.None));
        cardTargetType = EBuildTarget.Skill;
        break;
      case EMenuType.Treasures:
        buttonClickAction = UIStackManager.EAction.TreasureMenu;
        break;
      case EMenuType.Upgrade:
        buttonClickAction = UIStackManager.EAction.ResearchMonsters;
        EnableCard(null != FarmClient.Instance.Context.Registry.Laboratory, MelroLor.LocalizedStrings.Instance.GetString("no_lab", MelroLor.LocalizedStrings.ELocale.None));
        break;
      case EMenuType.Equipment:
        EnableCommingSoon(true);
        break;
    }
  }

  private void UpdateNewItemsCounter()
  {
    // The Upgrade card counts open research items only until the research menu is visited, then 0.
    // Other cards count new items for their target type.
    int num = OpenMenuTarget != EMenuType.Upgrade ? TownManager.Instance.GetNewItemsCount(cardTargetType) : (!TownManager.Instance.ResearchMenuVisited() ? TownManager.Instance.GetOpenResearchItems() : 0);
    bool flag = num > 0;
    // The badge is toggled only when its state changes, and the label is written only while it is
    // visible.
    if (flag != newItemsCounter.activeSelf)
      newItemsCounter.SetActive(flag);
    if (!newItemsCounter.activeSelf)
      return;
    counterLabel.text = num.ToString();
  }

  /// <summary>
  /// Greys out the sprite and button and shows the lock overlay with the reason, or reverses all of
  /// this when enabled.
  /// </summary>
  private void EnableCard(bool isEnable, string reason)
  {
    objectSprite.IsEnabled = isEnable;
    openMenuButtonObject.isEnabled = isEnable;
    lockedSprite.gameObject.SetActive(!isEnable);
    lockedLabel.gameObject.SetActive(!isEnable);
    lockedLabel.text = reason;
  }

  private void EnableCommingSoon(bool enable)
  {
    comingSoonSprite.gameObject.SetActive(enable);
  }
}
