/*
 * Starts three particle systems, launches the projectile after the first delay, then reports
 * completion.
 */
using UnityEngine;
using System.Collections;

public class FXImpSpell : SkillFXRanged
{
	protected override IEnumerator playCoroutine()
	{
		constantParticles[0].Play();
		constantParticles[1].Play();
		constantParticles[2].Play();
		
		yield return new WaitForSeconds( delays[0] );
		LaunchProjectile();
		
		OnCoroutineFinished();
	}
}
