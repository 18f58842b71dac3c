/*
 * Plays the warrior's skill effects. Awake finds the four effect components in children, and each
 * skill-applied event plays the one matching the skill type, only when RightMoment holds. The
 * class also pulses the door-breach animator flag, runs the level-win pose with the shadow
 * following the animated group, and copies animator speed to the equipped skills every LateUpdate.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using MelroLor;

public class WarriorFXController : CharacterFXController
{
	[SerializeField]
	protected FXPowerStrikeNew powerStrike;
	[SerializeField]
	protected FXWhirlwindNew whirlwind;
	[SerializeField]
	protected FXShieldBashNew shieldBash;

	[SerializeField]
	protected FXPoisonStrikeRanged poisonRanged;

	// Make shadow move with op
	[SerializeField]
	protected GameObject mainAnimatedGroup = null;
	private int breachHash;
	
	public override void Awake()
	{
		base.Awake();
		breachHash     = Animator.StringToHash("DoorBreach");

		// These lookups replace any references assigned in the inspector.
		powerStrike = GetComponentInChildren<FXPowerStrikeNew>();
		whirlwind = GetComponentInChildren<FXWhirlwindNew>();
		poisonRanged = GetComponentInChildren<FXPoisonStrikeRanged>();
		shieldBash = GetComponentInChildren<FXShieldBashNew>();
	}
	
	public void BreachDoor()
	{
		StartCoroutine(breachCoroutine());
	}
	
	/// <summary>
	/// Holds the breach flag true for 0.2 seconds, so the animator sees a short pulse.
	/// </summary>
	private IEnumerator breachCoroutine()
	{
		animator.SetBool(breachHash, true);
		yield return new WaitForSeconds(0.2f);
		animator.SetBool(breachHash, false);
	}
	
	public void PlayLevelWin()
	{
		animator.SetBool("EndRaidHappy", true);
		StartCoroutine("animateShadow");
	}
	 
	/// <summary>
	/// Runs while EndRaidHappy stays true, placing the shadow 2 units above the group's local
	/// position each frame.
	/// </summary>
	IEnumerator animateShadow()
	{
		while (animator.GetBool("EndRaidHappy"))
		{
			shadow.transform.localPosition = mainAnimatedGroup.transform.localPosition + Vector3.up * 2.0f;
			yield return null;
		}
	}

	public void LateUpdate()
	{
		// equippedSkills is filled in Start, so this null check skips frames before it.
		if(null != equippedSkills)
		foreach(var skill in equippedSkills)
		{
			skill.AnimatorSpeed = animator.speed;
		}
	}

	protected override void OnSkillAppliedFX(SkillBase skill, bool defaultSkill)
	{
		if (RightMoment)
        {
			base.OnSkillAppliedFX(skill, defaultSkill);
			switch (skill.SkillType)
			{
				// The default melee attack adds nothing beyond the base handling.
				case ESkillType.CharacterMeleeDefault:
					break;
				case ESkillType.CharacterPowerStrike:
					powerStrike.Play(skill);
					break;
				case ESkillType.CharacterPoisonStrike:
					poisonRanged.Play(skill);
					break;
				case ESkillType.CharacterWhirlwind:
					whirlwind.Play(skill);
					break;
				case ESkillType.CharacterShieldBash:
					shieldBash.Play(skill);
					break;
				default:
					break;
			}
		}
	}

	public enum ETrailTextures
    {
        Default,
        Power,
        Poison
    }
}
