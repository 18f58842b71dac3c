/*
 * Awake caches the first child UILabel. SetDataToUI picks a resource and an amount for the given
 * action, then writes the resource's sprite name followed by the amount into that label.
 */
using UnityEngine;
using MelroLor;

// The price on an action button (upgrade, boost, finish now): the resource icon and the amount the action costs
// for the selected object, on this object's label.
public class PriceController : MonoBehaviour
{
    private UILabel priceLabel;

    private void Awake()
    {
        priceLabel = GetComponentInChildren<UILabel>();
    }

    public void SetDataToUI(DungeonObjectState state, UIStackManager.EAction action)
    {
        // Defaults to Gold and 0 for actions not listed. The finish-now and boost cases keep Gold
        // as the resource.
        EResourceType resource = EResourceType.Gold;
        int amount = 0;
        switch (action)
        {
            case UIStackManager.EAction.Upgrade:
            case UIStackManager.EAction.RemoveObstacle:
                resource = state.ObjectInfo.UpgradeResource;
                amount = state.ObjectLevelInfo.UpgradeCost;
                break;
            case UIStackManager.EAction.FinishUpgradeNow:
                amount = state.UpgradeBoostCost();
                break;
            case UIStackManager.EAction.Boost:
                // The state must be of the matching type for these actions. With a different type
                // the `as` cast gives null.
                amount = (state as RoomFactoryState).BoostProductionCost();
                break;
            case UIStackManager.EAction.FinishNowResearch:
                amount = (state as LaboratoryState).ResearchBoostCost();
                break;
            case UIStackManager.EAction.FinishNowProduction:
                amount = (state as RoomSkillFactoryState).ProductionBoostCost();
                break;
        }

        // Example: an upgrade cost of 120 shows the resource's sprite name directly followed by
        // "120".
        priceLabel.text = Constants.GetResourceSpriteName(resource) + amount;
    }

}
