/*
 * Plays the first particles, waits the first delay divided by AnimatorSpeed, then launches the
 * projectile and reports completion.
 */
using System.Collections;
using MelroLor;
using UnityEngine;

public class FXPoisonStrikeRanged : SkillFXRanged
{
    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        yield return new WaitForSeconds(delays[0] / AnimatorSpeed);
        LaunchProjectile();
        OnCoroutineFinished();
    }
}
