/*
 * Shows a skill's icon sprite from the skill config and its charge count on a refill icon. A count
 * set before Start is only stored, because the label is still null. Start finds the label under
 * "NewItemsCounter" and then shows that stored count.
 */
using UnityEngine;

public class RefillSkillIcon : MonoBehaviour {

	public MelroLor.ESkillType SkillType;

	private UILabel chargesAmountLabel;
	
	private int chargesAmount;


	public int ChargesAmount { set {chargesAmount = value; UpdateAmountUI();}}

	// Use this for initialization
	void Start () {
		MelroLor.SkillInfo skillInfo = MelroLor.ObjectsConfig.Instance.GetSkillInfo(SkillType);
		
		chargesAmountLabel = transform.FindChild("NewItemsCounter/ChargesAmountLabel").GetComponent<UILabel>();
		// Shows any count that was assigned before the label was found.
		UpdateAmountUI();

		UISprite skillSprite = transform.FindChild("SkillSpriteUnpressed").GetComponent<UISprite>();
		skillSprite.spriteName = skillInfo.IconSpriteName;
	}
	
	void UpdateAmountUI()
	{
		if(null != chargesAmountLabel) 
			chargesAmountLabel.text = chargesAmount.ToString();
	}
}
