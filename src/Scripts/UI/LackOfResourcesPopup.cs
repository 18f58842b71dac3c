using UnityEngine;
using MelroLor;
using System;

// Popup shown when the player lacks a resource: says why (lackText), how much is missing and what buying it
// costs in gems (goldAmount); its buy button runs OnbuyAction. UIStackManager fills it right after showing it.
public class LackOfResourcesPopup : MonoBehaviour {

    public int LackingResourceAmount;
    public EResourceType ResourceType;
    public string lackText;
    public int goldAmount;
    public Action OnbuyAction;

    private UILabel infoLabel;
    private UILabel lackLabel;
    private UIButton buyButton;
    private UILabel priceLabel;

    public void Awake()
    {
        infoLabel = transform.FindChild("InfoLabel").GetComponent<UILabel>();
        lackLabel = transform.FindChild("LackLabel").GetComponent<UILabel>();
        buyButton = transform.FindChild("BuyButton").GetComponent<UIButton>();
        priceLabel = buyButton.transform.FindChild("PriceLabel").GetComponent<UILabel>();

        UIEventListener.Get(buyButton.gameObject).onClick += (GameObject go) =>
        {
            if (null != OnbuyAction)
            {
                OnbuyAction();
            }
        };
    }

    public void Start()
    {
        infoLabel.text = lackText;
        lackLabel.text = Constants.GetResourceSpriteName(ResourceType) + LackingResourceAmount;
        priceLabel.text = Constants.GEM_ICON + goldAmount;
    }

}
