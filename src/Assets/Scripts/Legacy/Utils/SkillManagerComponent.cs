/*
 * Builds and refreshes the raid skill bar for one creature. Start creates a button for each skill
 * that has charges, shows a placeholder group only when none do, then lays out the grid and
 * realigns the UI overlays. Update copies each skill's charges and state onto its button every
 * frame, and a click on a button selects that skill through the owner. Owner must be set before
 * Start runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MelroLor;

public class SkillManagerComponent : MonoBehaviour
{
	public RaidCreatureState Owner
	{
		get { return owner; }
		set 
		{ 
			owner = value;
			// The SkillManager is cached here and again in Start, so the buttons follow the owner
			// set last before Start.
			skillManager = owner.SkillManager;
		}
	}
	
	void Start()
	{
		
		if(Owner == null)
		{
			// Fails at the first frame when no owner was assigned after the component was created.
			throw new NullReferenceException("Owner is null");
		}
		
		skillManager = Owner.SkillManager;
		
		// Skills with zero charges at startup never get a button, even if they gain charges later.
		foreach (var pair  in skillManager.Skills) 
		{
			if(pair.Value.Amount > 0)
			{
				AddSkillButton(pair.Key);
			}
		}
	
		blanksGroup.SetActive(blanksVisible());
		
		UIGrid grid = GetComponent<UIGrid>();
		grid.Reposition();
		UIStackManager stack = GameObject.FindObjectOfType<UIStackManager>();
		stack.AlignOverlays();
	}

	void AddSkillButton(ESkillType skill)
	{
		if(skillManager.Skills.ContainsKey(skill))
		{
			SkillButton skillButton = GameObject.Instantiate(buttonPrefab) as SkillButton;
			// The count is set before the button's own Start, which then writes it to the label.
			skillButton.ChargesAmount = skillManager.Skills[skill].Amount;
			skillButton.SkillType = skill;
			skillButton.transform.parent = this.transform;
			skillButton.transform.localScale = buttonPrefab.transform.localScale * 0.9f;
			skillButtons.Add(skill, skillButton);
			
			UIEventListener.Get(skillButton.gameObject).onClick += (clickedButton) => {
				SkillButton pressedSkillButton = clickedButton.GetComponent<SkillButton>();
				// The click only selects; it doesn't clear other buttons. Update puts them back to
				// Normal once CurrentSkill changes.
				if(pressedSkillButton.State != SkillButton.ESkillButtonState.Selected)
				{
					pressedSkillButton.State = SkillButton.ESkillButtonState.Selected;
					Owner.RaidComponent.SelectSkill(pressedSkillButton.SkillType, false);
				}
			}; 
		}
		else
		{
			Debug.LogWarning(string.Format("There is no {0} skill in skillManager", skill));
		}
	}

	void Update()
	{
		foreach (var pair in skillButtons) 
		{
			SkillButton skillButton = pair.Value;
			ESkillType skillType = pair.Key;
			// Every key in skillButtons must stay in skillManager.Skills, or this indexer throws.
			int charges = skillManager.Skills[skillType].Amount;
			skillButton.ChargesAmount = charges;
			// Out of charges outranks the global timeout, and both outrank the skill's own state.
			if(charges <= 0)
			{
				skillButton.State = SkillButton.ESkillButtonState.Disabled;
			}
			else if(skillManager.State == SkillManager.ESkillManagerState.OverallTimeout)
			{
				skillButton.State = SkillButton.ESkillButtonState.Disabled;
			}
			else 
			{
				SkillBase skill = skillManager.Skills[skillType].Skill;
				switch (skill.State) 
				{
				case ESkillState.ReadyForUse:
					skillButton.State = skill == skillManager.CurrentSkill ? SkillButton.ESkillButtonState.Selected : SkillButton.ESkillButtonState.Normal;
					break;
				case ESkillState.CoolDown:
					skillButton.State = SkillButton.ESkillButtonState.CoolingDown;
					skillButton.SetCoolDownValue(skill.ReadinessPercentage);
					break;
				// Other skill states leave the button as it was last frame.
				default:
					break;
				}

			}
		}

	}
	
	/// <summary>
	/// Returns true only when no skill has a positive charge count, which includes the case of no
	/// skills at all.
	/// </summary>
	bool blanksVisible()
	{
		foreach (var skill in skillManager.Skills)
		{
			Debug.Log(skill.Key + " " + skill.Value.Amount);
			if(skill.Value.Amount > 0)
				return false;
		}
		return true;
	}
	
	[SerializeField]
	private GameObject blanksGroup;
	
	public SkillButton buttonPrefab;
	private RaidCreatureState owner;
	
	protected SkillManager skillManager;
	
	private Dictionary<ESkillType, SkillButton> skillButtons = new Dictionary<ESkillType, SkillButton>();
}
