/*
 * Starts two particle effects in turn, pausing a configured delay after each, then launches the
 * projectile.
 */
using System.Collections;
using MelroLor;

public class FXSpiderWebSpit : SkillFXRanged
{
    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        yield return new UnityEngine.WaitForSeconds(delays[0]);
        constantParticles[1].Play();
        yield return new UnityEngine.WaitForSeconds(delays[1]);
        // Total wait before launch is delays[0] plus delays[1].
        LaunchProjectile();
        OnCoroutineFinished();
    }
}
