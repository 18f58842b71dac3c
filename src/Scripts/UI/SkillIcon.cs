/*
 * Shows a skill's unpressed sprite, which is the config sprite name plus "_unpressed", and its
 * charge count. A count assigned before Start is stored and shown once Start has found the label.
 */
using UnityEngine;

public class SkillIcon : MonoBehaviour {

	public MelroLor.ESkillType SkillType;

	private UILabel chargesAmountLabel;

	private int chargesAmount;

	public int ChargesAmount { set {chargesAmount = value; UpdateAmountUI();}}

	// Use this for initialization
	void Start () {
		MelroLor.SkillInfo skillInfo = MelroLor.ObjectsConfig.Instance.GetSkillInfo(SkillType);

		chargesAmountLabel = transform.FindChild("ChargesAmountLabel").GetComponent<UILabel>();
		UpdateAmountUI();

		UISprite skillSprite = transform.FindChild("SkillSpriteUnpressed").GetComponent<UISprite>();
		skillSprite.spriteName = skillInfo.IconSpriteName+"_unpressed";
	}

	void UpdateAmountUI()
	{
		// The label is null until Start runs, so earlier assignments are only stored.
		if(null != chargesAmountLabel) 
			chargesAmountLabel.text = chargesAmount.ToString();
	}
}
