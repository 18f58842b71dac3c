/*
 * Plays the first particles together with a position tween found on that same particle object.
 * After the first delay it plays the second particles, and after the second delay it spawns the
 * impact at the spawn point. The tween is fetched in Awake after base.Awake, so constantParticles
 * must already hold its first entry by then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

public class FXSkeletonPowerStrike : SkillFXBase
{
    public ParticleSystem impactPrefab;
    public Transform impactSpawnPoint;
    private TweenPosition tGlobalHL;

    public override void Awake()
    {
        base.Awake();
        tGlobalHL = constantParticles[0].GetComponent<TweenPosition>();
    }

    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        FXUtils.RestartTweener(tGlobalHL);

        yield return new WaitForSeconds(delays[0]);
        constantParticles[1].Play();
        yield return new WaitForSeconds(delays[1]);
        Instantiate(impactPrefab, impactSpawnPoint.position, impactSpawnPoint.rotation);

        OnCoroutineFinished();
    }

    public override void Abort()
    {
        base.Abort();
    }
}
