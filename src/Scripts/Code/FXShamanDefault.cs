/*
 * Plays the first particles, waits the first delay without scaling, then launches the projectile
 * and reports completion.
 */
using System.Collections;
using MelroLor;

public class FXShamanDefault : SkillFXRanged
{
    //shaman ranged default attack
    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        yield return new UnityEngine.WaitForSeconds(delays[0]);
        LaunchProjectile();
        OnCoroutineFinished();
    }
}
