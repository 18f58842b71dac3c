/*
 * Fills an info popup for a shop or research card that shows a room, a monster or a skill with
 * localized stat rows. There are two layouts: a plain preview of one level, and an upgrade layout
 * that compares the current laboratory level with the next one. Start caches the laboratory and
 * picks the popup type from EnableUpgrade. InitAndRepositionItems then sends control to one
 * Construct method based on the adapter's BuildTarget; that method sets the title, icon, rows and
 * parent store type. Control then passes to the base method, and the click handler is attached
 * last. ViewAdapter and EnableUpgrade must be set before Start.
 */
using System.Collections.Generic;
using MelroLor;
using UnityEngine;

public class CardInfoPanel : ObjectPopupController
{
    /// <summary>
    /// Handler attached to the template's upgrade button after the items are built; when null, no
    /// handler is attached. It is added with +=, so each run of InitAndRepositionItems adds it once
    /// more.
    /// </summary>
    public UIEventListener.VoidDelegate OnUpgradeButtonClick;

    /// <summary>
    /// Source of everything shown: BuildTarget picks the layout, and ObjectType, SkillType, Room,
    /// Monster and Skill supply names, icons and level data. The upgrade layouts cast it to
    /// ResearchViewAdapter; with any other adapter type the cast gives null and reading
    /// ResearchType throws.
    /// </summary>
    public ShopViewAdapter ViewAdapter;

    /// <summary>
    /// Selects the upgrade comparison over the plain preview, both for the popup type in Start and
    /// in the dispatch. For rooms it only hides the description, and no upgrade button is set up.
    /// </summary>
    public bool EnableUpgrade;
    /// <summary>
    /// Read only by the monster and skill previews: true reports Researches as the parent store,
    /// false reports CorporationMonsters or SkillAndTraits. The upgrade layouts always report
    /// Researches and rooms report Buildings, whatever this holds.
    /// </summary>
    private bool researchParent;

    /// <summary>
    /// Write-only; the value is read only through the backing field.
    /// </summary>
    public bool ResearchParent
    {
        set
        {
            researchParent = value;
        }
    }

    /// <summary>
    /// The upgrade layouts read the current research level from this. The previews read the level
    /// from the client context instead.
    /// </summary>
    private RoomLaboratory laboratory;

    protected override void Start()
    {
        // Taken before base.Start so it is already set for anything the base start goes on to run.
        laboratory = TownManager.Instance.Laboratory;

        base.Start();

        // Set after base.Start returns, so this assignment is the one that remains after the base
        // start has run.
        popupTemplate.PopupType =
            EnableUpgrade ? ObjectPopupTemplate.EPopupType.ResearchUpgrade
                : ObjectPopupTemplate.EPopupType.ResearchPreview;
    }

    /// <summary>
    /// Builds the rows for the adapter's target, then lets the base wire its events and attaches
    /// the upgrade handler. An unknown target only logs an error, and the base method still runs on
    /// an empty popup.
    /// </summary>
    protected override void InitAndRepositionItems()
    {
        switch (ViewAdapter.BuildTarget)
        {
            case EBuildTarget.Room:
                ConstructBuildingInfo();
                break;
            case EBuildTarget.Monster:
                if (EnableUpgrade)
                {
                    ConstructMonsterUpgradeInfo();
                }
                else
                {
                    ConstructMonsterInfo();
                }
                break;
            case EBuildTarget.Skill:
                if (EnableUpgrade)
                {
                    ConstructSkillUpgradeInfo();
                }
                else
                {
                    ConstructSkillInfo();
                }
                break;
            default:
                Debug.LogError("Unknown build target");
                break;
        }

        // Add events when all items initialized.
        base.InitAndRepositionItems();

        if (OnUpgradeButtonClick != null)
        {
            UIEventListener.Get(popupTemplate.UpgradeButton).onClick += OnUpgradeButtonClick;
        }
    }


    /// <summary>
    /// Always shows level 0 values, whatever level the room has reached. The rows are health first;
    /// then capacity and hourly output for a generator level, or capacity for a storage level; then
    /// cost and build time. Any other level type gets neither capacity nor output rows.
    /// </summary>
    private void ConstructBuildingInfo()
    {
        popupTemplate.SetTitle(LocalizedStrings.Instance.GetString(ViewAdapter.ObjectNameKey, LocalizedStrings.ELocale.None));
        SetObjectSprite(roomIconsAtlas, ViewAdapter.Room.IconSpriteName);
        if (!EnableUpgrade)
        {
            popupTemplate.SetInfoLabel(ViewAdapter.Room.GetFullDescription());
        }
        var level0 = ViewAdapter.Room.GetLevelInfo(0);
        popupTemplate.AddPropertyLabel(Constants.HP_ICON,
            LocalizedStrings.Instance.GetString("health", LocalizedStrings.ELocale.None),
            level0.Hp.ToString());
        // The resource derived from the object type picks the icon for the capacity and output
        // rows. For the output label, Paint picks "essence_production" and any other resource
        // picks "gold_production".
        var resource = DungeonObjectState.GetResourceFromDungeonType(ViewAdapter.ObjectType);
        if (level0 is RoomGeneratorLevelInfo)
        {
            popupTemplate.AddPropertyLabel(GetResourceSpriteName(resource),
                LocalizedStrings.Instance.GetString("info_capacity", LocalizedStrings.ELocale.None),
                (level0 as RoomGeneratorLevelInfo).OutputCapacity.ToString());
            popupTemplate.AddPropertyLabel(GetResourceSpriteName(resource),
                LocalizedStrings.Instance.GetString(resource == EResourceType.Paint ? "essence_production" : "gold_production", LocalizedStrings.ELocale.None),
                (level0 as RoomGeneratorLevelInfo).ItemsPerHour.ToString());
        }
        else if (level0 is RoomStorageLevelInfo)
        {
            popupTemplate.AddPropertyLabel(GetResourceSpriteName(resource),
                LocalizedStrings.Instance.GetString("info_capacity", LocalizedStrings.ELocale.None),
                (level0 as RoomStorageLevelInfo).Capacity.ToString());
        }
        // The cost icon comes from Room.UpgradeResource, which can differ from the resource the
        // room produces or stores.
        popupTemplate.AddPropertyLabel(GetResourceSpriteName(ViewAdapter.Room.UpgradeResource),
            LocalizedStrings.Instance.GetString("info_cost", LocalizedStrings.ELocale.None),
            level0.UpgradeCost.ToString());
        popupTemplate.AddPropertyLabel(Constants.CLOCK_ICON,
            LocalizedStrings.Instance.GetString("info_build_time", LocalizedStrings.ELocale.None),
            Formatter.FormatDuration(level0.UpgradeDuration, true));
        // Repositioned only after the last row is added, so the grid lays out the full set of
        // rows.
        popupTemplate.GridReposition();
        popupTemplate.ParentStoreType = ObjectPopupTemplate.EParentStoreType.Buildings;
    }


    /// <summary>
    /// Preview of the monster's current research level, read from the client context by mapping the
    /// monster type to its research type. Despite its name, monsterLevel0Info holds the info for
    /// that current level and not for level 0.
    /// </summary>
    private void ConstructMonsterInfo()
    {
        var level = FarmClient.Instance.Context.GetLevel(ObjectsConfig.MonsterToResearchType(ViewAdapter.ObjectType));
        popupTemplate.SetTitle(LocalizedStrings.Instance.GetString(ViewAdapter.ObjectNameKey, LocalizedStrings.ELocale.None) + " " +
            LocalizedStrings.Instance.GetFormatString("level_n_format", level.ToString()));
        SetObjectSprite(monsterIconsAtlas, ViewAdapter.Monster.IconSpriteName);
        popupTemplate.SetInfoLabel(ViewAdapter.Monster.GetFullDescription());
        // With an as cast, a level info that is not a MonsterLevelInfo becomes null, and the Hp
        // read below throws.
        var monsterLevel0Info = ViewAdapter.Monster.GetLevelInfo(level) as MonsterLevelInfo;
        popupTemplate.AddPropertyLabel(Constants.HP_ICON,
            LocalizedStrings.Instance.GetString("health", LocalizedStrings.ELocale.None),
            monsterLevel0Info.Hp.ToString());
        popupTemplate.AddPropertyLabel(Constants.DAMAGE_ICON,
            LocalizedStrings.Instance.GetString("damage", LocalizedStrings.ELocale.None),
            monsterLevel0Info.GetDefaultSkillInfo().Damage.ToString());
        // The second entry of the level's List supplies the skill shown in the next two rows; a
        // list with fewer than two entries throws here.
        var skillType = monsterLevel0Info.List[1].SkillType;
        var info = ObjectsConfig.Instance.GetSkillInfo(skillType);
        popupTemplate.AddPropertyLabel(ViewAdapter.Monster.SkillIcon,
            LocalizedStrings.Instance.GetString("info_skill", LocalizedStrings.ELocale.None),
            info.GetName(), true);
        popupTemplate.AddPropertyLabel(ViewAdapter.GetSkillActionIcon(skillType),
            ViewAdapter.GetSkillAction(skillType),
            ViewAdapter.GetMonsterSkillActionValue(skillType, level, false));
        // Only Spider, Cobra and Imp get a duration row. Each passes its own fixed skill type
        // rather than the skillType read above.
        if (ViewAdapter.ObjectType == EDungeonObjectType.Spider)
        {
            popupTemplate.AddPropertyLabel(Constants.DURATION_ICON,
                LocalizedStrings.Instance.GetString("duration", LocalizedStrings.ELocale.None),
                ViewAdapter.GetMonsterSkillDuration(ESkillType.SpiderSlowingDownAttack, level, false));
        }
        else if (ViewAdapter.ObjectType == EDungeonObjectType.Cobra)
        {
            popupTemplate.AddPropertyLabel(Constants.DURATION_ICON,
                LocalizedStrings.Instance.GetString("duration", LocalizedStrings.ELocale.None),
                ViewAdapter.GetMonsterSkillDuration(ESkillType.CobraSpellAttack, level, false));
        } else if (ViewAdapter.ObjectType == EDungeonObjectType.Imp)
        {
            popupTemplate.AddPropertyLabel(Constants.DURATION_ICON,
            LocalizedStrings.Instance.GetString("duration", LocalizedStrings.ELocale.None),
            ViewAdapter.GetMonsterSkillDuration(ESkillType.ImpSpellAttack, level, false));
        }
        // Build cost and produce time come from UpgradeCost and UpgradeDuration. The laboratory
        // research cost, LaboratoryUpgradeCost, is shown only on the upgrade button.
        popupTemplate.AddPropertyLabel(GetResourceSpriteName(ViewAdapter.Monster.UpgradeResource),
            LocalizedStrings.Instance.GetString("info_build_cost", LocalizedStrings.ELocale.None),
            monsterLevel0Info.UpgradeCost.ToString());
        popupTemplate.AddPropertyLabel(Constants.CLOCK_ICON,
            LocalizedStrings.Instance.GetString("info_produce_time", LocalizedStrings.ELocale.None),
            Formatter.FormatDuration(monsterLevel0Info.UpgradeDuration, true));
        // This capacity row shows the monster's MonsterSize next to the monster icon.
        popupTemplate.AddPropertyLabel(Constants.MONSTER_ICON,
            LocalizedStrings.Instance.GetString("info_capacity", LocalizedStrings.ELocale.None),
            ViewAdapter.Monster.MonsterSize.ToString());
        popupTemplate.GridReposition();
        popupTemplate.ParentStoreType =
            researchParent ? ObjectPopupTemplate.EParentStoreType.Researches
                : ObjectPopupTemplate.EParentStoreType.CorporationMonsters;
    }


    /// <summary>
    /// Upgrade comparison between the laboratory's current level and the next one. The guard keeps
    /// level + 1 within MaxLevel. For example, with MaxLevel 5, levels 0 to 4 build the popup, but
    /// at level 5 nothing is added: no title, icon, rows, button, reposition or parent store type.
    /// </summary>
    private void ConstructMonsterUpgradeInfo()
    {
        var level = laboratory.GetLevel((ViewAdapter as ResearchViewAdapter).ResearchType);
        if (level <= ViewAdapter.Monster.MaxLevel - 1)
        {
            // The title is given level + 1, the level the research would reach.
            popupTemplate.SetTitle(LocalizedStrings.Instance.GetFormatString("upgrade_popup_room_title",
                LocalizedStrings.Instance.GetString(ViewAdapter.ObjectNameKey, LocalizedStrings.ELocale.None), level + 1));
            SetObjectSprite(monsterIconsAtlas, ViewAdapter.Monster.IconSpriteName);

            var monsterLevel0Info = ViewAdapter.Monster.GetLevelInfo(level) as MonsterLevelInfo;
            var monsterLevel1Info = ViewAdapter.Monster.GetLevelInfo(level + 1) as MonsterLevelInfo;
            // Each compared row gets the current value and the gain. For example, health going
            // from 100 to 120 passes 100 and 20 to "health_upgraded". A drop passes a negative
            // gain as it stands.
            popupTemplate.AddPropertyLabel(Constants.HP_ICON,
                LocalizedStrings.Instance.GetString("health", LocalizedStrings.ELocale.None),
                LocalizedStrings.Instance.GetFormatString("health_upgraded",
                monsterLevel0Info.Hp, monsterLevel1Info.Hp - monsterLevel0Info.Hp));
            popupTemplate.AddPropertyLabel(Constants.DAMAGE_ICON,
                LocalizedStrings.Instance.GetString("damage", LocalizedStrings.ELocale.None),
                LocalizedStrings.Instance.GetFormatString("attack_upgraded",
                monsterLevel0Info.GetDefaultSkillInfo().Damage,
                monsterLevel1Info.GetDefaultSkillInfo().Damage - monsterLevel0Info.GetDefaultSkillInfo().Damage));
            var skillType = monsterLevel0Info.List[1].SkillType;
            var info = ObjectsConfig.Instance.GetSkillInfo(skillType);
            popupTemplate.AddPropertyLabel(ViewAdapter.Monster.SkillIcon,
                LocalizedStrings.Instance.GetString("info_skill", LocalizedStrings.ELocale.None),
                info.GetName(), true);
            // The action value here is asked for with true, while the preview asks for it with
            // false.
            popupTemplate.AddPropertyLabel(ViewAdapter.GetSkillActionIcon(skillType), 
                ViewAdapter.GetSkillAction(skillType), 
                ViewAdapter.GetMonsterSkillActionValue(skillType, level, true));
            if (ViewAdapter.ObjectType == EDungeonObjectType.Spider)
            {
                popupTemplate.AddPropertyLabel(Constants.DURATION_ICON,
                    LocalizedStrings.Instance.GetString("duration", LocalizedStrings.ELocale.None),
                    ViewAdapter.GetMonsterSkillDuration(ESkillType.SpiderSlowingDownAttack, level, false));
            }
            else if (ViewAdapter.ObjectType == EDungeonObjectType.Cobra)
            {
                popupTemplate.AddPropertyLabel(Constants.DURATION_ICON,
                    LocalizedStrings.Instance.GetString("duration", LocalizedStrings.ELocale.None),
                    ViewAdapter.GetMonsterSkillDuration(ESkillType.CobraSpellAttack, level, false));
            }
            else if (ViewAdapter.ObjectType == EDungeonObjectType.Imp)
            {
                popupTemplate.AddPropertyLabel(Constants.DURATION_ICON,
                    LocalizedStrings.Instance.GetString("duration", LocalizedStrings.ELocale.None),
                    ViewAdapter.GetMonsterSkillDuration(ESkillType.ImpSpellAttack, level, false));
            }
            // The cost row compares UpgradeCost across the two levels. This is a separate field
            // from the LaboratoryUpgradeCost shown on the button.
            popupTemplate.AddPropertyLabel(GetResourceSpriteName(ViewAdapter.Monster.UpgradeResource),
                LocalizedStrings.Instance.GetString("info_build_cost", LocalizedStrings.ELocale.None),
                LocalizedStrings.Instance.GetFormatString("cost_upgraded",
                monsterLevel0Info.UpgradeCost, monsterLevel1Info.UpgradeCost - monsterLevel0Info.UpgradeCost));

            // The button shows the current level's laboratory cost and duration. Its last argument
            // is true when the player holds at least that much of the upgrade resource: with cost
            // 250, holding 300 gives true and holding 200 gives false.
            popupTemplate.SetupUpgradeButton("upgrade_button", "upgrade_gears", "info_upgrade_time",
                GetResourceSpriteName(ViewAdapter.Monster.UpgradeResource),
                monsterLevel0Info.LaboratoryUpgradeCost.ToString(),
                Formatter.FormatDuration(monsterLevel0Info.LaboratoryUpgradeDuration, true),
                FarmClient.Instance.Context.Resources[ViewAdapter.Monster.UpgradeResource].CurValue >= monsterLevel0Info.LaboratoryUpgradeCost);

            popupTemplate.GridReposition();
            popupTemplate.ParentStoreType = ObjectPopupTemplate.EParentStoreType.Researches;
        }
    }


    /// <summary>
    /// Skill preview at the current research level, read from the client context. The layout
    /// mirrors the monster preview, with cooldown and slot cost in place of the monster stats.
    /// </summary>
    private void ConstructSkillInfo()
    {
        var level = FarmClient.Instance.Context.GetLevel(ObjectsConfig.SkillToResearchType(ViewAdapter.SkillType));
        popupTemplate.SetTitle(LocalizedStrings.Instance.GetString(ViewAdapter.ObjectNameKey, LocalizedStrings.ELocale.None) + " " +
            LocalizedStrings.Instance.GetFormatString("level_n_format", level.ToString()));
        SetObjectSprite(skillIconsAtlas, ViewAdapter.Skill.IconSpriteName);
        popupTemplate.SetInfoLabel(ViewAdapter.Skill.GetFullDescription());
        var skillLevel0Info = ViewAdapter.Skill.GetLevelInfo(level) as SkillBaseLevelInfo;
        // Shield Bash gets no action row, and Shield Bash, Poison Strike and Sprint get a duration
        // row. So Shield Bash shows duration but no action value, while the other two show both.
        if (ViewAdapter.SkillType != ESkillType.CharacterShieldBash)
        {
            popupTemplate.AddPropertyLabel(ViewAdapter.GetCharacterSkillActionIcon(ViewAdapter.SkillType),
                ViewAdapter.GetCharacterSkillAction(ViewAdapter.SkillType),
                ViewAdapter.GetCharacterSkillActionValue(level, false));
        }
        if (ViewAdapter.SkillType == ESkillType.CharacterShieldBash ||
            ViewAdapter.SkillType == ESkillType.CharacterPoisonStrike ||
            ViewAdapter.SkillType == ESkillType.CharacterSprint)
        {
            popupTemplate.AddPropertyLabel(Constants.DURATION_ICON,
                LocalizedStrings.Instance.GetString("duration", LocalizedStrings.ELocale.None),
                ViewAdapter.GetCharacterSkillDuration(level, false));
        }
        popupTemplate.AddPropertyLabel(Constants.COOLDOWN_ICON,
            LocalizedStrings.Instance.GetString("cooldown", LocalizedStrings.ELocale.None),
            Formatter.FormatFloat(skillLevel0Info.CoolDown));
        popupTemplate.AddPropertyLabel(GetResourceSpriteName(ViewAdapter.Skill.UpgradeResource),
            LocalizedStrings.Instance.GetString("info_build_cost", LocalizedStrings.ELocale.None),
            skillLevel0Info.UpgradeCost.ToString());
        popupTemplate.AddPropertyLabel(Constants.CLOCK_ICON,
            LocalizedStrings.Instance.GetString("info_produce_time", LocalizedStrings.ELocale.None),
            Formatter.FormatDuration(skillLevel0Info.UpgradeDuration, true));
        // This capacity row shows the skill's SlotCost next to the MP icon.
        popupTemplate.AddPropertyLabel(Constants.MP_ICON,
            LocalizedStrings.Instance.GetString("info_capacity", LocalizedStrings.ELocale.None),
            ViewAdapter.Skill.SlotCost.ToString());

        popupTemplate.GridReposition();
        popupTemplate.ParentStoreType =
            researchParent ? ObjectPopupTemplate.EParentStoreType.Researches
                : ObjectPopupTemplate.EParentStoreType.SkillAndTraits;
    }


    /// <summary>
    /// Same guard and empty-popup behaviour as the monster upgrade: a skill already at MaxLevel
    /// gets no title, rows or button.
    /// </summary>
    private void ConstructSkillUpgradeInfo()
    {
        var level = laboratory.GetLevel((ViewAdapter as ResearchViewAdapter).ResearchType);
        if (level <= ViewAdapter.Skill.MaxLevel - 1)
        {
            popupTemplate.SetTitle(LocalizedStrings.Instance.GetFormatString("upgrade_popup_room_title",
                LocalizedStrings.Instance.GetString(ViewAdapter.ObjectNameKey, LocalizedStrings.ELocale.None), level + 1));
            SetObjectSprite(skillIconsAtlas, ViewAdapter.Skill.IconSpriteName);
            var skillLevel0Info = ViewAdapter.Skill.GetLevelInfo(level) as SkillBaseLevelInfo;
            var skillLevel1Info = ViewAdapter.Skill.GetLevelInfo(level + 1) as SkillBaseLevelInfo;
            if (ViewAdapter.SkillType != ESkillType.CharacterShieldBash)
            {
                popupTemplate.AddPropertyLabel(ViewAdapter.GetCharacterSkillActionIcon(ViewAdapter.SkillType),
                    ViewAdapter.GetCharacterSkillAction(ViewAdapter.SkillType),
                    ViewAdapter.GetCharacterSkillActionValue(level, true));
            }
            if (ViewAdapter.SkillType == ESkillType.CharacterShieldBash ||
                ViewAdapter.SkillType == ESkillType.CharacterPoisonStrike ||
                ViewAdapter.SkillType == ESkillType.CharacterSprint)
            {
                popupTemplate.AddPropertyLabel(Constants.DURATION_ICON,
                    LocalizedStrings.Instance.GetString("duration", LocalizedStrings.ELocale.None),
                    ViewAdapter.GetCharacterSkillDuration(level, true));
            }
            // The cooldown change is formatted only when it is positive. For example, 8 to 10
            // passes "2", but 10 to 8 gives -2 and passes an empty string, so a falling or
            // unchanged cooldown shows no change value.
            popupTemplate.AddPropertyLabel(Constants.COOLDOWN_ICON,
                LocalizedStrings.Instance.GetString("cooldown", LocalizedStrings.ELocale.None),
                LocalizedStrings.Instance.GetFormatString("cooldown_upgraded_value",
                Formatter.FormatFloat(skillLevel0Info.CoolDown), 
                skillLevel1Info.CoolDown - skillLevel0Info.CoolDown > 0 ? 
                    Formatter.FormatFloat(skillLevel1Info.CoolDown - skillLevel0Info.CoolDown) : string.Empty));
            popupTemplate.AddPropertyLabel(GetResourceSpriteName(ViewAdapter.Skill.UpgradeResource),
                LocalizedStrings.Instance.GetString("info_build_cost", LocalizedStrings.ELocale.None),
                LocalizedStrings.Instance.GetFormatString("cost_upgraded",
                skillLevel0Info.UpgradeCost, skillLevel1Info.UpgradeCost - skillLevel0Info.UpgradeCost));

            // Same button setup as the monster upgrade, using the skill's upgrade resource and the
            // current level's laboratory cost and duration.
            popupTemplate.SetupUpgradeButton("upgrade_button", "upgrade_gears", "info_upgrade_time",
                GetResourceSpriteName(ViewAdapter.Skill.UpgradeResource),
                skillLevel0Info.LaboratoryUpgradeCost.ToString(),
                 Formatter.FormatDuration(skillLevel0Info.LaboratoryUpgradeDuration, true),
                 FarmClient.Instance.Context.Resources[ViewAdapter.Skill.UpgradeResource].CurValue >= skillLevel0Info.LaboratoryUpgradeCost);

            popupTemplate.GridReposition();
            popupTemplate.ParentStoreType = ObjectPopupTemplate.EParentStoreType.Researches;
        }
    }


    /// <summary>
    /// Shows the big icon and swaps its atlas and sprite. The height is read before the swap and
    /// passed to ScaleSprite, so the new sprite is scaled against the height the icon had before.
    /// </summary>
    private void SetObjectSprite(UIAtlas atlas, string spriteName)
    {
        objectIconBig.SetActive(true);
        UISprite sprite = objectIconBig.GetComponent<UISprite>();
        int height = sprite.height;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        ObjectPopupController.ScaleSprite(sprite, height, true);
    }

    /// <summary>
    /// Maps a resource to its icon constant; Paper maps to GOLD_ICON and Gold to GEM_ICON. Any
    /// resource not listed gives an empty sprite name.
    /// </summary>
    private string GetResourceSpriteName(EResourceType resourceType)
    {
        switch (resourceType)
        {
            case EResourceType.Paper:
                return Constants.GOLD_ICON;
            case EResourceType.Paint:
                return Constants.ESSENCE_ICON;
            case EResourceType.Monsters:
                return Constants.MONSTER_ICON;
            case EResourceType.Gold:
                return Constants.GEM_ICON;
            case EResourceType.SkillSlots:
                return Constants.MP_ICON;
            default:
                return string.Empty;
        }
    }
}
