/*
 * Fills the info popup for the dungeon object selected in TownManager. InitAndRepositionItems sets
 * the title to a name plus a localized level, sets the description, and sets the big icon from the
 * monster or room atlas. It then adds property rows that depend on the object's state type:
 * generators list capacity, current fill and hourly output; storages list capacity; monsters list
 * damage, skill, skill effect and, for three types, a duration. Entrances hide the info group and
 * get only a re-centered icon, while the human hero uses the user's name in its title and an
 * offset icon.
 */
using System.Collections.Generic;
using MelroLor;
using UnityEngine;

public class ObjectInfoPanel : ObjectPopupController {

    FarmDungeonObject selectedDungeonObject = null;

    protected override void Start()
    {
        // Set before base.Start so the selection is available to anything base.Start runs.
        selectedDungeonObject = TownManager.Instance.SelectedDungeonObject;
        base.Start();
        popupTemplate.PopupType = ObjectPopupTemplate.EPopupType.EInfo;
    }

	protected override void InitAndRepositionItems () 
	{
        // The human hero's title uses the player's user name rather than the object's configured
        // name.
        if (selectedDungeonObject.StateOfObject.ObjectType == EDungeonObjectType.HumanHeroMonster)
        {
            popupTemplate.SetTitle(NetworkClient.Instance.Context.UserName + " " + LocalizedStrings.Instance.GetFormatString("level_n_format", selectedDungeonObject.StateOfObject.ObjectLevel));
        }
		else
        {
            popupTemplate.SetTitle(selectedDungeonObject.ObjectInfo.GetName() + " " + LocalizedStrings.Instance.GetFormatString("level_n_format", selectedDungeonObject.StateOfObject.ObjectLevel));
        }
        
        popupTemplate.SetInfoLabel(selectedDungeonObject.ObjectInfo.GetFullDescription());

        SetObjectSprite();

        if (selectedDungeonObject.StateOfObject.ObjectType == EDungeonObjectType.Entrance)
        {
            popupTemplate.HideInfoGroup();
            UISprite spr = objectIconBig.GetComponent<UISprite>();
            // Moves the icon half its width left and half its height up; a 128x96 sprite goes to
            // (-64, 48).
            objectIconBig.transform.localPosition = new Vector3(-spr.width/2, spr.height/2, 0);
        }
        else if (selectedDungeonObject.StateOfObject.ObjectType == EDungeonObjectType.HumanHeroMonster)
        {
            UISprite spr = objectIconBig.GetComponent<UISprite>();
            // The hero's icon moves two full widths left; a 128-wide sprite goes to x = -256.
            objectIconBig.transform.localPosition = new Vector3(-spr.width * 2, spr.height / 2, 0);
            SetPropertiesUI();
        }
        else
        {
            SetPropertiesUI();
        }

		// The base call comes last so it lays out the items added above.
		base.InitAndRepositionItems();
	}

    private void SetObjectSprite()
    {
        objectIconBig.SetActive(true);
        UISprite sprite = objectIconBig.GetComponent<UISprite>();
        // Width is captured before the atlas and sprite change, then passed to ScaleSprite along
        // with whether the object is the human hero.
        int width = sprite.width;
        
        if (selectedDungeonObject.StateOfObject.ObjectKind == EObjectKind.Monster)
        {
            sprite.atlas = monsterIconsAtlas;
        }
        else
        {
            sprite.atlas = roomIconsAtlas;
        }

		sprite.spriteName = selectedDungeonObject.ObjectInfo.IconSpriteName;
        ScaleSprite(sprite, width, MelroLor.EDungeonObjectType.HumanHeroMonster == selectedDungeonObject.StateOfObject.ObjectType);
    }

    private void SetPropertiesUI()
    {
        ObjectBaseLevelInfo objectBaseLevelInfo = selectedDungeonObject.ObjectLevelInfo;
        // Every object that gets property rows gets the HP row first.
        popupTemplate.AddPropertyLabel(Constants.HP_ICON, LocalizedStrings.Instance.GetString("health"), objectBaseLevelInfo.Hp.ToString());

        if (selectedDungeonObject.StateOfObject is RoomCollectableState)
        {
            // The level info is cast to the generator type to read its capacity and hourly output.
            RoomGeneratorLevelInfo generatorInfo = objectBaseLevelInfo as RoomGeneratorLevelInfo;
            popupTemplate.AddPropertyLabel(GetResourceSpriteName(), LocalizedStrings.Instance.GetString("info_capacity"), generatorInfo.OutputCapacity.ToString());
            // Chooses the label key by the resource the object type produces: Paint uses the
            // essence keys and any other resource the gold keys. This row also passes the state as
            // an extra argument.
            popupTemplate.AddPropertyLabel(GetResourceSpriteName(), LocalizedStrings.Instance.GetString(DungeonObjectState.GetResourceFromDungeonType(selectedDungeonObject.StateOfObject.ObjectType) == EResourceType.Paint ? "essence_generator_fill" : "gold_generator_fill"), (selectedDungeonObject.StateOfObject as RoomCollectableState).OutputContainer.CurValue.ToString(), false, selectedDungeonObject.StateOfObject);
            popupTemplate.AddPropertyLabel(GetResourceSpriteName(), LocalizedStrings.Instance.GetString(DungeonObjectState.GetResourceFromDungeonType(selectedDungeonObject.StateOfObject.ObjectType) == EResourceType.Paint ? "essence_production" : "gold_production"), generatorInfo.ItemsPerHour.ToString());

        }
        else if (selectedDungeonObject.StateOfObject is RoomStorageState)
        {
            RoomStorageLevelInfo storageInfo = objectBaseLevelInfo as RoomStorageLevelInfo;
            popupTemplate.AddPropertyLabel(GetResourceSpriteName(), LocalizedStrings.Instance.GetString("info_capacity"), storageInfo.Capacity.ToString());
        }
        else if (selectedDungeonObject.StateOfObject.ObjectKind == EObjectKind.Monster)
        {
            popupTemplate.AddPropertyLabel(Constants.DAMAGE_ICON, LocalizedStrings.Instance.GetString("damage"), (selectedDungeonObject.StateOfObject as BasicMonsterState).AttackMax.ToString());
			// The adapter is built from the object type alone and supplies the skill action's
			// icon, label and value for the current level.
			ShopViewAdapter adapter = new ShopViewAdapter(new DungeonObjectToBuild(){Type = selectedDungeonObject.StateOfObject.ObjectType});
            
			MonsterInfo monsterInfo = selectedDungeonObject.ObjectInfo as MonsterInfo;
            MonsterLevelInfo monsterLevelInfo = objectBaseLevelInfo as MonsterLevelInfo;
            byte curLevel = selectedDungeonObject.StateOfObject.ObjectLevel;

            // The skill type is read from the second entry of the level info's list.
            ESkillType skillType = monsterLevelInfo.List[1].SkillType;
            SkillInfo skillInfo = ObjectsConfig.Instance.GetSkillInfo(skillType);

            popupTemplate.AddPropertyLabel(monsterInfo.SkillIcon, LocalizedStrings.Instance.GetString("info_skill"), skillInfo.GetName(), true);
            popupTemplate.AddPropertyLabel(adapter.GetSkillActionIcon(skillType), adapter.GetSkillAction(skillType), adapter.GetMonsterSkillActionValue(skillType, curLevel));
            // Only these three monster types get a duration row, each with its own fixed skill
            // type rather than skillType.
            if (adapter.ObjectType == EDungeonObjectType.Spider)
            {
                popupTemplate.AddPropertyLabel(Constants.DURATION_ICON, LocalizedStrings.Instance.GetString("duration"), adapter.GetMonsterSkillDuration(ESkillType.SpiderSlowingDownAttack, curLevel));
            }
            else if (adapter.ObjectType == EDungeonObjectType.Cobra)
            {
                popupTemplate.AddPropertyLabel(Constants.DURATION_ICON, LocalizedStrings.Instance.GetString("duration"), adapter.GetMonsterSkillDuration(ESkillType.CobraSpellAttack, curLevel));
            }
            else if (adapter.ObjectType == EDungeonObjectType.Imp)
            {
                popupTemplate.AddPropertyLabel(Constants.DURATION_ICON, LocalizedStrings.Instance.GetString("duration"), adapter.GetMonsterSkillDuration(ESkillType.ImpSpellAttack, curLevel));
            }      
        }
        
        // Repositions the grid once all rows have been added.
        popupTemplate.GridReposition();
    }

    /// <summary>
    /// Picks the icon for resource rows. Storages and generators get the gold icon for Paper and
    /// the essence icon for any other resource; monster and skill factories get fixed tags; all
    /// other types get an empty string.
    /// </summary>
    private string GetResourceSpriteName()
    {
        EDungeonObjectType vType = selectedDungeonObject.StateOfObject.ObjectType;
        if(vType == EDungeonObjectType.PaperStorage || vType == EDungeonObjectType.PaintStorage)
        {
            return (selectedDungeonObject.StateOfObject as RoomStorageState).Resource == EResourceType.Paper ? Constants.GOLD_ICON : Constants.ESSENCE_ICON;
        }
        else if (vType == EDungeonObjectType.PaperGenerator || vType == EDungeonObjectType.PaintGenerator)
        {
            return (selectedDungeonObject.StateOfObject as RoomCollectableState).Resource == EResourceType.Paper ? Constants.GOLD_ICON : Constants.ESSENCE_ICON;
        }
        else if (vType == EDungeonObjectType.MonsterFactory)
        {
            return "(monster_icon)";
        }
        else if (vType == EDungeonObjectType.SkillFactory)
        {
            return "(mp_icon)";
        }

        return string.Empty;


    }
}
