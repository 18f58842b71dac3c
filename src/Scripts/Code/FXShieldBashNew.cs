/*
 * Runs three particle stages spaced by delays divided by AnimatorSpeed, restarting this effect's
 * tweeners with the second stage, then launches the projectile and reports completion. Abort is
 * overridden to do nothing and does not call the base version.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

public class FXShieldBashNew : SkillFXRanged
{
    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        yield return new WaitForSeconds(delays[0] / AnimatorSpeed);
        constantParticles[1].Play();
        FXUtils.RestartTweeners(tweeners);
        yield return new WaitForSeconds(delays[1] / AnimatorSpeed);
        constantParticles[2].Play();
        yield return new WaitForSeconds(delays[2] / AnimatorSpeed);
        LaunchProjectile();

        OnCoroutineFinished();
    }
    public override void Abort()
    {
    }
}
