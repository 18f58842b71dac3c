/*
 * Plays a skill's visual effect in a deferred way. Play only records a time window in
 * ShouldBePlaying. LateUpdate starts the effect while the current time is inside that window and
 * nothing is playing. doPlay plays the skill sound, resolves the target, starts the subclass
 * coroutine and sets IsPlaying, which subclasses clear through OnCoroutineFinished. Abort clears
 * the window and, if playing, stops coroutines and clears the constant particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

public abstract class SkillFXBase : MonoBehaviour
{
    public List<ParticleSystem> constantParticles;

    public float[] delays;

	protected GameObject skillTargetGO = null;
	
	protected UITweener[] tweeners;

	[HideInInspector]
	public bool IsPlaying;
	[HideInInspector]
	public RightMoment ShouldBePlaying;
	public float CoroutineDuration
    {
        get
        {
            float summ = 0.0f;
            foreach (var f in delays)
            {
                summ += f;
            }
            return summ;
        }
    }
	public virtual void Awake()
	{
		tweeners = GetComponentsInChildren<UITweener>(true);	
	}
	
	public virtual void Abort()
	{
		ShouldBePlaying = default(RightMoment);
		if (IsPlaying)
		{
			StopAllCoroutines();
			foreach (ParticleSystem ps in constantParticles)
			{
				ps.Stop();
				ps.Clear();
			}
			IsPlaying = false;
		}
	}
	
	public virtual void LateUpdate()
	{
		if (!IsPlaying && ShouldBePlaying)
		{
			doPlay(ShouldBePlaying.Skill);
		}
	}
	
	public float AnimatorSpeed = 1.0f;
	
	public virtual void Play(SkillBase skill)
	{
		ShouldBePlaying.Refresh(TimeManager.CurrentUtcTime, CoroutineDuration, skill);
	}
	
	protected virtual void doPlay(SkillBase skill)
	{
		
		if (!string.IsNullOrEmpty(skill.SkillInfo.Sound))
		{
			SoundManager.Instance.PlaySound(skill.SkillInfo.Sound, .1f, gameObject, false, skill.SkillInfo.SoundDelay);
		}

		skillTargetGO = FXUtils.GetSkillTargetGO(skill);
		
		StartCoroutine(playCoroutine());
		IsPlaying = true;
	}

    protected abstract IEnumerator playCoroutine();

	protected void OnCoroutineFinished()
	{
		IsPlaying = false;
	}
	
	public struct RightMoment
	{
		public long StartTime;
		public long Duration;
		public SkillBase Skill;
		
		public void Refresh(long startTime, float duration, SkillBase skill)
		{
			// A new request is ignored while the previous window is still open, so repeated Play
			// calls do not extend or restart it.
			if (startTime >= StartTime + Duration)
			{
				StartTime = startTime;
				// The window is 90% of the summed delays, in milliseconds; for example, delays
				// totalling 2 s give 1800.
				Duration = (int)(0.9f * duration * 1000);
				Skill = skill;
			}
		}
		
		/// <summary>
		/// True only while the current time is at or past StartTime and before StartTime plus
		/// Duration.
		/// </summary>
		public static implicit operator bool(RightMoment moment)
		{
			var neededTime = TimeManager.CurrentUtcTime;
			return neededTime >= moment.StartTime && neededTime < moment.StartTime + moment.Duration;
		}
	}
}
