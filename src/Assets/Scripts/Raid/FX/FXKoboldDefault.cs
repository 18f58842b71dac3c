/*
 * Launches the projectile after the first delay, then reports completion.
 */
using UnityEngine;
using System.Collections;

public class FXKoboldDefault : SkillFXRanged
{
	protected override IEnumerator playCoroutine()
	{
		yield return new WaitForSeconds( delays[0] );
		LaunchProjectile();
		
		OnCoroutineFinished();
	}
}
