/*
 * Shows the player character's maximum HP in a labeled slider. It rebinds the slider to a new full
 * LimitedInt when the character finishes an upgrade or the inventory recalculates modifiers, and
 * it unsubscribes both handlers when destroyed.
 */
using UnityEngine;
using MelroLor;

public class FarmPlayerHealthBar : MonoBehaviour {

    private LimitedInt playerHP;
    private LabledSliderBinder hpSlider;

	public void Start () {
	    hpSlider = GetComponentInChildren<LabledSliderBinder>();
        FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished += UpdateSlider;
        FarmClient.Instance.Context.PlayerCharacter.InventoryManager.OnCalcModifiers += handleModifiersChange;
        UpdateSlider();
	}

    /// <summary>
    /// The modifier argument is ignored; any modifier recalculation rebuilds the slider.
    /// </summary>
    private void handleModifiersChange(EModifierType modifier = EModifierType.ItemBoundSkill)
    {
        UpdateSlider();
    }

    public void UpdateSlider()
    {
        int curHp = FarmClient.Instance.Context.PlayerCharacter.MaxHp;
        // Current and maximum are both MaxHp, so the bar always reads full and its label shows the
        // maximum.
        playerHP = new LimitedInt(curHp, curHp);
        hpSlider.BindWith(playerHP);
    }

    public void OnDestroy()
    {
        if (null != FarmClient.Instance)
        {
            FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished -= UpdateSlider;
            FarmClient.Instance.Context.PlayerCharacter.InventoryManager.OnCalcModifiers -= handleModifiersChange;
        }
    }
}
