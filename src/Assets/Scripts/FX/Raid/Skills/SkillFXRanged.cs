/*
 * Ranged skill effect. doPlay accepts only a ShootSkill and caches its target and apply time
 * before the base playback, so LaunchProjectile can later spawn a projectile aimed at that target
 * and timed to that moment.
 */
using MelroLor;
using UnityEngine;

public abstract class SkillFXRanged : SkillFXBase
{

	public Transform ProjectileSpawnPoint;

	public GameObject ProjectilePrefab;

	private FXLerpProjectileBase launchedProj;

    public GameObject TrackedTarget = null;
    private float eta = 0.0f;

	protected override void doPlay(SkillBase skill)
	{
		// Other skill types are logged and skipped without setting IsPlaying, so LateUpdate calls
		// this again each frame while the window stays open.
		if ( !(skill is ShootSkill))
		{
			Debug.LogError("wrong skill type handler for " + skill.Owner + " " + skill );
			return;
		}

		TrackedTarget = FXUtils.GetSkillTargetGO(skill);
         eta = (skill as ShootSkill).CachedApplyTime;
		base.doPlay(skill);


	}

    public virtual void LaunchProjectile(System.Action OnHitAction = null)
	{
		GameObject bullet =
			Instantiate (ProjectilePrefab, ProjectileSpawnPoint.position, ProjectileSpawnPoint.transform.rotation) as
				GameObject;
		launchedProj = bullet.GetComponent<FXLerpProjectileBase> ();
		launchedProj.Launch (TrackedTarget, eta, OnHitAction);
	}


	public override void Abort()
	{
		base.Abort();
		
	}
}
