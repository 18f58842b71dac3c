/*
 * Fills one battle log row from LogEntry in Start. It finds its child grids, labels and sprites by
 * name, writes the localized title, attacker, elapsed time, losses, medals and destruction ratio,
 * then instantiates a skill panel for each skill used and a BattleLogObject for each destroyed
 * object type. The star row and background colour follow LogEntry.Stars, and overlays are
 * realigned at the end. LogEntry must be assigned before Start runs, as BattleLogPanel does right
 * after instantiating.
 */
using UnityEngine;
using System;
using MelroLor;

public class BattleLogItem : MonoBehaviour
{
    public GameObject SkillPrefab;
    public GameObject ObjectPrefab;
    /// <summary>
    /// Read only in Start, so later changes are not shown.
    /// </summary>
    public BattleLogEntry LogEntry;

    public Color BackgroundWinColor;
    public Color BackgroundLoseColor;

    private UIGrid skillsGrid;
    private UIGrid monstersGrid;
    private UIGrid roomsGrid;

    private UILabel titleLabel;
    private UILabel attackerLabel;
    private UILabel timeLabel;
    private UILabel killedDefensesLabel;
    private UILabel lossesLabel;
    private UILabel medalsLabel;
    private UILabel destroyedRatioLabel;
    private UILabel skillsLabel;
    private UISprite background;
    private UISprite star1;
    private UISprite star2;
    private UISprite star3;

    public void Start()
    {
        skillsGrid = transform.FindChild("SkillsGrid").GetComponent<UIGrid>();
        monstersGrid = transform.FindChild("MonstersGrid").GetComponent<UIGrid>();
        roomsGrid = transform.FindChild("RoomsGrid").GetComponent<UIGrid>();

        titleLabel = transform.FindChild("TitleLabel").GetComponent<UILabel>();
        attackerLabel = transform.FindChild("AttackerLabel").GetComponent<UILabel>();
        timeLabel = transform.FindChild("TimeLabel").GetComponent<UILabel>();
        killedDefensesLabel = transform.FindChild("KilledDefensesLabel").GetComponent<UILabel>();
        lossesLabel = transform.FindChild("LossesLabel").GetComponent<UILabel>();
        medalsLabel = transform.FindChild("MedalsLabel").GetComponent<UILabel>();
        destroyedRatioLabel = transform.FindChild("DestroyedRatioLabel").GetComponent<UILabel>();
        skillsLabel = transform.FindChild("SkillsLabel").GetComponent<UILabel>();

        background = transform.FindChild("StarsBackground").GetComponent<UISprite>();
        star1 = transform.FindChild("Star1").GetComponent<UISprite>();
        star2 = transform.FindChild("Star2").GetComponent<UISprite>();
        star3 = transform.FindChild("Star3").GetComponent<UISprite>();

        // Any star means the defense was lost, and zero stars means it was won.
        titleLabel.text = LocalizedStrings.Instance.GetString(LogEntry.Stars > 0 ? "battle_log_defense_lost" : "battle_log_defense_won");
        attackerLabel.text = LocalizedStrings.Instance.GetFormatString("battle_log_attacker_format", LogEntry.AttackerName, LogEntry.AttackerLevel);
        // The entry time and the current UTC time are both taken as milliseconds, so a difference
        // of 90000 becomes a 90-second TimeSpan for FormatDuration.
        timeLabel.text = LocalizedStrings.Instance.GetFormatString("battle_log_time_stamp", Formatter.FormatDuration(TimeSpan.FromMilliseconds(TimeManager.CurrentUtcTime - LogEntry.Time)));
        lossesLabel.text = Constants.GOLD_ICON + LogEntry.DefenseResource + " " + Constants.ESSENCE_ICON + LogEntry.AttackResource;
        medalsLabel.text = LogEntry.Medals.ToString();
        // Negative medal counts are tinted light red.
        if (LogEntry.Medals < 0)
            medalsLabel.color = new Color(1f, 0.5f, 0.5f);
        destroyedRatioLabel.text = LogEntry.DestroyedRatio + "%";
        // The unused text stays unless a skill with a positive count is found, which switches the
        // label to the info text.
        skillsLabel.text = LocalizedStrings.Instance.GetString("battle_log_skills_unused");

        foreach (var skill in LogEntry.Skills)
        {
            if (skill.Value > 0)
            {
                skillsLabel.text = LocalizedStrings.Instance.GetString("battle_log_skills_info");
                var skillItem = Instantiate(SkillPrefab) as GameObject;
                skillItem.transform.parent = skillsGrid.transform;
                skillItem.transform.position = Vector3.zero;
                // Skill panels reuse QueueItemPanel at 0.4 scale. The last argument to
                // UpdateSkillObject is true here, while the build queue passes false.
                skillItem.transform.localScale = Vector3.one * 0.4f;
                var panel = skillItem.GetComponent<QueueItemPanel>();
                panel.UpdateSkillObject(skill.Key, skill.Value, true);
            }
        }

        killedDefensesLabel.text = LocalizedStrings.Instance.GetString("battle_log_monsters_survived");
        foreach (var obj in LogEntry.DestroyedObjects)
        {
            if (obj.Value > 0)
            {
                killedDefensesLabel.text = LocalizedStrings.Instance.GetString("battle_log_monsters_info");
                var objItem = Instantiate(ObjectPrefab) as GameObject;
                // Objects whose config info is a MonsterInfo go to the monsters grid, and every
                // other type goes to the rooms grid.
                objItem.transform.parent = ObjectsConfig.Instance.GetObjectInfo(obj.Key) is MonsterInfo ? monstersGrid.transform : roomsGrid.transform;
                objItem.transform.position = Vector3.zero;
                objItem.transform.localScale = Vector3.one;
                var logObject = objItem.GetComponent<BattleLogObject>();
                logObject.ObjectType = obj.Key;
                logObject.Amount = obj.Value;
            }
        }

        // Stars fill in order. With Stars = 2, stars one and two are full, the third is empty, and
        // the background uses BackgroundLoseColor.
        background.color  = LogEntry.Stars > 0 ? BackgroundLoseColor : BackgroundWinColor;
        star1.spriteName = LogEntry.Stars > 0 ? "star_full" : "star_empty";
        star2.spriteName = LogEntry.Stars > 1 ? "star_full" : "star_empty";
        star3.spriteName = LogEntry.Stars > 2 ? "star_full" : "star_empty";

        var uiManager = FindObjectOfType<UIStackManager>();
        uiManager.AlignOverlays();
    }
}
