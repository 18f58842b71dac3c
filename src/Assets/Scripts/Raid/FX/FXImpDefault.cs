/*
 * Starts one particle system, launches the projectile after the first delay, then reports
 * completion.
 */
using UnityEngine;
using System.Collections;

public class FXImpDefault : SkillFXRanged
{
	protected override IEnumerator playCoroutine()
	{
		constantParticles[0].Play();
		
		yield return new WaitForSeconds( delays[0] );
		LaunchProjectile();
		
		OnCoroutineFinished();
	}
}
