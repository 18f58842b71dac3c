/*
 * A progress bar with an icon: it picks the monster or skill atlas from the info's runtime type,
 * sets the sprite, and shows the percentage and the formatted time left.
 */
using UnityEngine;
using MelroLor;

public class IconProgressBar : ATProgressBar {

    [SerializeField]
    private UIAtlas monsterIconsAtlas;

    [SerializeField]
    private UIAtlas skillIconsAtlas;

    [SerializeField]
    private UISprite icon;

    public void UpdateData(float percentage, BaseInfo info, float timeLeft)
    {
        // Info types other than monster and skill keep whatever atlas was set before.
        if (info is MonsterInfo)
        {
            icon.atlas = monsterIconsAtlas;
        }
        else if (info is SkillInfo)
        {
            icon.atlas = skillIconsAtlas;
        }

        icon.spriteName = info.IconSpriteName;
        UISpriteData spriteData = icon.GetAtlasSprite();
        // Aspect ratio comes from the atlas entry; for example, a 64x32 sprite gives 2.
        icon.aspectRatio = (float)spriteData.width / (float)spriteData.height;
        icon.SetDimensions(icon.width, 0);
        Value = percentage;

        LabelText = Formatter.FormatDuration(timeLeft);
    }
}
