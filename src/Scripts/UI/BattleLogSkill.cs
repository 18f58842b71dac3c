/*
 * Icon and charge count for one skill type in the battle log, using the skill's icon sprite with
 * the _unpressed suffix.
 */
using UnityEngine;
using MelroLor;

public class BattleLogSkill : MonoBehaviour
{
    public ESkillType SkillType;

    private UISprite skillSprite;
    private UILabel chargesAmountLabel;

    private int chargesAmount;

    public int ChargesAmount
    {
        get
        {
            return chargesAmount;
        }
        // ChargesAmount may be set before Start. The label is written only once it exists, and
        // Start writes the stored value.
        set
        {
            chargesAmount = value;
            if (null != chargesAmountLabel)
            {
                chargesAmountLabel.text = chargesAmount.ToString();
            }
        }
    }

    private void Start()
    {
        var info = ObjectsConfig.Instance.GetSkillInfo(SkillType);

        skillSprite = transform.FindChild("ScaleContainer/SkillSprite").GetComponent<UISprite>();
        skillSprite.spriteName = info.IconSpriteName + "_unpressed";

        chargesAmountLabel = transform.FindChild("ScaleContainer/ChargesAmountLabel").GetComponent<UILabel>();
        chargesAmountLabel.text = chargesAmount.ToString();
    }
}  
