/*
 * Drives one skill button's visuals from two properties. ChargesAmount keeps the charge label
 * current and sends an analytics event whenever the count drops. State swaps between the pressed,
 * unpressed and cooldown sprites and toggles the collider so clicks are refused while cooling down
 * or disabled. Start finds the child widgets by name, sets their sprite names from the skill's
 * config entry, and then forces the Normal state. An external manager is expected to set both
 * properties every frame.
 */
using UnityEngine;
using MelroLor;

public class SkillButton : MonoBehaviour
{
	
	public UISprite CooldownSprite;
	public UISprite SkillSpriteUnpressed;
	public UISprite SkillSpritePressed;
	public UILabel ChargesAmountLabel;
	public ESkillType SkillType;
	
	public int ChargesAmount
	{
		get
		{
			return chargesAmount;
		}
		// A decrease counts as a use and is logged, but a first assignment from the default 0 up
		// to a positive count is not.
		set
		{
			if(value < chargesAmount)
			{
				LogPopularSkillEvent();
			}
			
			chargesAmount = value;
			if(null != ChargesAmountLabel)
			{
				ChargesAmountLabel.text = chargesAmount.ToString();
			}
		}
	}
	
	public ESkillButtonState State
	{
		get
		{
			return state;
		}
		set
		{
			// Reassigning the current state does nothing, which keeps the label's scale and offset
			// changes below from piling up.
			if (value != state)
			{
				switch(value)
				{
				case ESkillButtonState.Normal:
					SkillSpriteUnpressed.gameObject.SetActive(true);
					SkillSpritePressed.gameObject.SetActive(false);
					CooldownSprite.gameObject.SetActive(false);
					collider.enabled = true;
					break;
				case ESkillButtonState.Selected:
					SkillSpriteUnpressed.gameObject.SetActive(false);
					SkillSpritePressed.gameObject.SetActive(true);
					// The label shrinks and drops 5 units while the button is selected, for
					// example scale 1 to about 0.667; the block below undoes both when the button
					// leaves Selected.
					ChargesAmountLabel.transform.localScale /= 1.5f;
					ChargesAmountLabel.transform.localPosition += Vector3.down * 5f;
					CooldownSprite.gameObject.SetActive(false);
					collider.enabled = true;
					break;
				case ESkillButtonState.CoolingDown:
					SkillSpriteUnpressed.gameObject.SetActive(true);
					SkillSpritePressed.gameObject.SetActive(false);
					CooldownSprite.gameObject.SetActive(true);
					collider.enabled = false;
					break;
				case ESkillButtonState.Disabled:
					SkillSpriteUnpressed.gameObject.SetActive(true);
					SkillSpritePressed.gameObject.SetActive(false);
					CooldownSprite.gameObject.SetActive(true);
					// Disabled shows a fully covered cooldown overlay no matter what the last
					// cooldown value was.
					CooldownSprite.fillAmount = 1f;
					collider.enabled = false;
					break;
				default:
					break;
				}

				// This compares against the old state, so it runs only on the transition out of
				// Selected, and it runs after the switch has applied the new case.
				if(state == ESkillButtonState.Selected && value != ESkillButtonState.Selected)
				{
					ChargesAmountLabel.transform.localScale *= 1.5f;
					ChargesAmountLabel.transform.localPosition += Vector3.up * 5f;
				}
				
				state = value;
			}
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		SkillInfo skillInfo = ObjectsConfig.Instance.GetSkillInfo(SkillType);
		
		CooldownSprite = transform.FindChild("CooldownSprite").GetComponent<UISprite>();
		SkillSpriteUnpressed = transform.FindChild("SkillSpriteUnpressed").GetComponent<UISprite>();
		SkillSpriteUnpressed.spriteName = skillInfo.IconSpriteName + "_unpressed";
		
		SkillSpritePressed = transform.FindChild("SkillSpritePressed").GetComponent<UISprite>();
		SkillSpritePressed.spriteName = skillInfo.IconSpriteName + "_unpressed";
		
		ChargesAmountLabel = transform.FindChild("ChargesAmountLabel").GetComponent<UILabel>();
		ChargesAmountLabel.text = chargesAmount.ToString();
		
		// The backing field is serialized, so if the inspector already holds Normal this
		// assignment is a no-op and the sprites keep their scene setup.
		State = ESkillButtonState.Normal;
	}
	
	public void SetCoolDownValue(float coolDown)
	{
		// The value goes straight to the sprite's fill, so the caller decides the scale.
		CooldownSprite.fillAmount = coolDown;
	}
	
	
	private void LogPopularSkillEvent()
	{
		AnalyticsApi analytics = ApplicationManager.Instance.AnalyticsApi;
		// The enum name is placed between the text "Raid " and " used", so each skill type gets
		// its own event.
		string eventName = "Raid " + SkillType.ToString() + " used";
		
		var eventData = new SerializableDictionary<string, object>();
		eventData.Add("Hero level", NetworkClient.Instance.Context.PlayerCharacter.CharacterLevel);
						
		analytics.LogRaidEvent(eventName, eventData);
	}
	
	public enum ESkillButtonState
	{
		None,
		Normal,
		Selected,
		CoolingDown,
		Disabled
	}
	
	private int chargesAmount;
	[SerializeField]
	private ESkillButtonState state;
}
