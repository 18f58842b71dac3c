using System;
using MelroLor;
using UnityEngine;


public class StoreTemplate : MonoBehaviour
{
	//the prefab for the store item as to be added under grid container
	public GameObject CardItemPrefab = null;

	// there is an item that needs to be the size of available space
	// because it stops scroll from reaching beyond that point
	public GameObject ComingSoonPrefab = null;

	// Scroll needed for checks for moving scroll, so the scroll doesnt move by itself.
	[NonSerialized]
	public UIPanel ScrollPanel = null;

	GameObject itemsRoot;
	UIButton storeButton;
	StoreFinishNowUpgrade finishNowBuildingInfo;

	// supported auto center positioning for grid. scroll removed.
	UIGrid grid;

	// x position of the scroll before any centering offset is applied
	float scrollStartX;

	GameObject storeTitleBg;

	public float ItemScale = 0.5f;

	public bool EnableGrid
	{
		set 
		{
			itemsRoot.SetActive(value);
		}
	}

	public GameObject StoreTitle 
	{
		get 
		{
			return storeTitleBg;
		}
	}

	public bool FinishNowBuildingEnabled 
	{
		get 
		{ 
            // This is valid only after Start has assigned finishNowBuildingInfo.
            return finishNowBuildingInfo.gameObject.activeSelf;
		}
	}

	void Awake() {
		itemsRoot = transform.FindChild("ItemsRoot").gameObject;

		ScrollPanel = (itemsRoot.GetComponentInChildren<UIScrollView>()).GetComponent<UIPanel>();
		// This is captured before any centering, so RepositionGrid can put the scroll back when
		// the content outgrows the view.
		scrollStartX = ScrollPanel.transform.localPosition.x;

		grid = itemsRoot.GetComponentInChildren<UIGrid>();
	}

	void Start() {
		UIStackManager uiManager = FindObjectOfType(typeof(UIStackManager)) as UIStackManager;

		finishNowBuildingInfo = GetComponentInChildren<StoreFinishNowUpgrade>();
		finishNowBuildingInfo.gameObject.SetActive(false);

		GameObject windowObject = GetComponentInParent<AnimatedOverlay>().gameObject;

		storeButton = transform.FindChild("MainStoreButton").GetComponent<UIButton>();
		UIEventListener.Get(storeButton.gameObject).onClick += delegate(GameObject GameObject) 
		{ 
			uiManager.HideWindow(windowObject, null); 
		};

		UIButton closeButton = transform.FindChild("CloseButton").GetComponent<UIButton>();
		UIEventListener.Get(closeButton.gameObject).onClick += delegate(GameObject go) 
		{ 
			uiManager.HideWindow(windowObject, null); 
		};

		storeTitleBg = transform.FindChild("StoreTitleBg").gameObject;
	}

	

	public void SetTitle(string title) 
	{
		storeTitleBg.GetComponentInChildren<UILabel>().text = title; 
	}

	public void EnableTitle(bool enable) 
	{
		if (enable != storeTitleBg.activeSelf) 
		{
			storeTitleBg.SetActive(enable);
		}
	}

	public void EnableBackButton(bool enable) 
	{
		// storeButton is assigned in Start, so a call made before then is ignored.
		if (null != storeButton && storeButton.gameObject.activeSelf != enable) 
		{
			storeButton.gameObject.SetActive(enable);
		}
	}

	public void EnableFinishNowUpgradeUI(bool enable, FarmDungeonObject upgradingBuilding) 
	{
		finishNowBuildingInfo.gameObject.SetActive(enable);
		finishNowBuildingInfo.UpgradingBuilding = upgradingBuilding;
		// The finish-now view and the item grid are shown one at a time, never together.
		itemsRoot.SetActive(!enable);

		if (enable) 
		{
			// Stopping first keeps a single WaitForUpgrade running when the UI is enabled again.
			// The string form lets the coroutine be stopped by name.
			finishNowBuildingInfo.StopCoroutine("WaitForUpgrade");
			finishNowBuildingInfo.StartCoroutine("WaitForUpgrade");
		}
	}

	public void CreateListItem(ObjectToBuild researchItem, UIAtlas iconsAtlas, bool researchMode = false)
	{
		GameObject cardItem = Instantiate(CardItemPrefab) as GameObject;

		Transform cardItemTransform = cardItem.transform;
		cardItemTransform.parent = grid.transform;
		cardItemTransform.localPosition = Vector3.zero;

        //because prefabs have a scale of 1.8 from before, we need to adjust it so we keep the same size
		cardItemTransform.localScale = new Vector3(ItemScale,ItemScale,ItemScale);

		CardItem cardItemComponent = cardItem.GetComponent<CardItem>();
		cardItemComponent.ShopItemViewAdapter = new ShopViewAdapter(researchItem);

		if (researchMode)
		{
			cardItemComponent.ResearchItemViewAdapter = new ResearchViewAdapter(researchItem);
		}

		cardItemComponent.ObjectIconAtlas = iconsAtlas;
		// Init runs only after both adapters and the atlas are set. Research mode is switched on
		// only after Init.
		cardItemComponent.Init();

		if (researchMode)
		{
			cardItemComponent.SwitchToResearchMode();
		}
	}

	public void RepositionGrid()
	{
		//now , position the scroll
		UIScrollView scrollView = itemsRoot.GetComponentInChildren<UIScrollView>();
		Vector2 panelViewSize = scrollView.GetComponent<UIPanel>().GetViewSize();

        // the scroll should not go off screen,
        // so if we do not need to center, scrolling shouldn't be available.
        float estimatedSize = Mathf.CeilToInt(grid.GetChildList().Count / (float)grid.maxPerLine) * grid.cellWidth;
        if (estimatedSize < panelViewSize.x)
        {
            // This leaves equal margins on both sides. With 5 cards, maxPerLine 2 and cellWidth
            // 200, estimatedSize is ceil(2.5) * 200 = 600. In a 1000 wide view, auxX is 500 - 300
            // = 200.
            float auxX = (panelViewSize.x / 2) - (estimatedSize / 2);  // Centering
			Vector3 auxLocalPos = scrollView.transform.localPosition;
			auxLocalPos.x = auxX;
			scrollView.transform.localPosition = auxLocalPos;
			scrollView.enabled = false;

        }
        else if (!scrollView.enabled)
        {
			// The start position is restored only when coming back from the centered state. A
			// scroll that is already enabled keeps wherever the user scrolled it.
			Vector3 auxLocalPos = scrollView.transform.localPosition;
			auxLocalPos.x = scrollStartX;
			scrollView.transform.localPosition = auxLocalPos;
			scrollView.enabled = true;
        }


        // Then redo the sorting
        grid.Reposition();
	}

    public void EnablePremiumButton(bool value)
    {
        GameObject bounceButton = transform.FindChild("ResourceBars").GetComponentInChildren<UIButton>().gameObject; //***WARNING:this will break if resourcebars is not in the correct place

        if (bounceButton.activeSelf != value)
        {
            bounceButton.SetActive(value);
        }
    }
}
