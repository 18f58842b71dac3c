/*
 * Shows one entry of a skill production queue. Awake finds the child widgets by name and hooks the
 * remove button, so it must run before UpdateSkillObject. UpdateSkillObject fills in type, count
 * and icon. In used-skill mode, which is the default, it also hides the progress bar and remove
 * button, moves the count label and unhooks the cancel handler.
 */
using MelroLor;
using UnityEngine;

public class QueueItemPanel : MonoBehaviour
{
  public ESkillType skillType;
  private UILabel countLabel;
  private UISprite skillSprite;
  private GameObject removeSkillButton;
  public UISlider progressBar;

  public void Awake()
  {
    countLabel = transform.FindChild("CountLabel").GetComponent<UILabel>();
    skillSprite = transform.FindChild("SpriteSkillIcon").GetComponent<UISprite>();
    progressBar = transform.FindChild("Progress Bar").GetComponent<UISlider>();
    removeSkillButton = transform.FindChild("RemoveSkill").gameObject;
    UIEventListener.Get(removeSkillButton).onClick += new UIEventListener.VoidDelegate(OnCancelButtonClick);
  }

  private void OnCancelButtonClick(GameObject go)
  {
    // Cancels one unit of whichever skill type UpdateSkillObject last assigned, then saves the
    // preset so the shorter queue is stored.
    TownManager.Instance.SkillFactory.CancelProduction(skillType, 1U);
    TownManager.Instance.SkillFactory.SaveSkillPreset();
  }

  public void UpdateSkillObject(ESkillType skill, int count, bool usedSkillMode = true)
  {
    skillType = skill;
    countLabel.text = count.ToString();
    skillSprite.spriteName = ObjectsConfig.Instance.GetSkillInfo(skillType).IconSpriteName;
    if (!usedSkillMode)
      return;
    progressBar.gameObject.SetActive(false);
    countLabel.transform.localPosition = new Vector3(-10f, 80f, 0f);
    removeSkillButton.SetActive(false);
    UIEventListener.Get(removeSkillButton).onClick -= new UIEventListener.VoidDelegate(OnCancelButtonClick);
  }
}
