/*
 * Starts two particle systems, then launches the projectile after the first delay.
 */
using UnityEngine;
using System.Collections;

public class FXKoboldPower : SkillFXRanged
{
	protected override IEnumerator playCoroutine()
	{
		constantParticles[0].Play();
		constantParticles[1].Play();
		yield return new WaitForSeconds( delays[0] );
		LaunchProjectile();
	}
}
