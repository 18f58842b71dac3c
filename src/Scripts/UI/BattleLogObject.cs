/*
 * Icon and count for one destroyed object type in a battle log row. Start picks the monster or
 * room atlas and sizing from the object's config info and writes the stored amount to the counter
 * label.
 */
using UnityEngine;
using MelroLor;

public class BattleLogObject : MonoBehaviour
{
    public EDungeonObjectType ObjectType;

    public UIAtlas MonsterAtlas;
    public UIAtlas RoomAtlas;

    private UISprite sprite;
    private UILabel amountLabel;

    private int amount;
    public int Amount
    {
        get
        {
            return amount;
        }
        // Before Start has found the label, only the field is stored. Start writes it to the label
        // later, so Amount can be set right after instantiation.
        set
        {
            amount = value;
            if (null != amountLabel)
            {
                amountLabel.text = amount.ToString();
            }
        }
    }

    private void Start()
    {
        var info = ObjectsConfig.Instance.GetObjectInfo(ObjectType) as ObjectInfo;

        sprite = transform.FindChild("ScaleContainer/ObjectSprite").GetComponent<UISprite>();
        sprite.atlas = info is MonsterInfo ? MonsterAtlas : RoomAtlas;
        sprite.spriteName = info.IconSpriteName;
        sprite.MakePixelPerfect();
        // Because the aspect ratio is kept from the width, setting the width (300 for monsters,
        // 200 for rooms) also sets the height.
        sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        sprite.width = info is MonsterInfo ? 300 : 200;

        var panel = transform.FindChild("ScaleContainer/NewItemsCounter");
        // For rooms the counter is moved 40 units to the right.
        panel.localPosition += info is MonsterInfo ? Vector3.zero : Vector3.right * 40;
        amountLabel = panel.FindChild("CounterLabel").GetComponent<UILabel>();
        amountLabel.text = amount.ToString();
    }
}  
