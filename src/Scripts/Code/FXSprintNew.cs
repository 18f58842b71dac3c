/*
 * When the skill plays, the trail time of two trail renderers grows from 0 to 0.5 over 0.3
 * seconds, and Stop shrinks it back, using a tween that drives the TrailTime property. The
 * coroutine plays the first particles, waits, then plays the second particles and reports
 * completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

public class FXSprintNew : SkillFXBase
{
    public TrailRenderer trailLeft;
    public TrailRenderer trailRight;
    public ParticleSystem prewarm;
    public ParticleSystem aura;
    public ParticleSystem globalHL;

    /// <summary>
    /// The getter reads the left trail only, while the setter keeps both trails equal.
    /// </summary>
    public float TrailTime
    {
        get { return trailLeft.time; }
        set
        {
            trailLeft.time = value;
            trailRight.time = value;
        }
    }

    private TweenFloatProperty tTrailTime;

    public override void Awake()
    {
        base.Awake();
        tTrailTime = gameObject.AddComponent<TweenFloatProperty>();
        tTrailTime.component = this;
        tTrailTime.PropertyName = "TrailTime";
        tTrailTime.duration = 0.3f;
        tTrailTime.enabled = false;
    }

    public override void Play(SkillBase skill)
    {
        base.Play(skill);
        // From and to are set again on each call because Stop reverses them.
        tTrailTime.from = 0;
        tTrailTime.to = 0.5f;
        FXUtils.RestartTweener(tTrailTime);
    }

    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        yield return new WaitForSeconds(delays[1]);
        constantParticles[1].Play();

        OnCoroutineFinished();
    }

    public void Stop()
    {
        tTrailTime.from = 0.5f;
        tTrailTime.to = 0;
        FXUtils.RestartTweener(tTrailTime);
    }

    public override void Abort()
    {
        base.Abort();
    }
}
