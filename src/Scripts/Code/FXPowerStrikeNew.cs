/*
 * Steps a strike effect through timed stages: particles, spiral trails, the sprite sheet, and then
 * a camera shake with an impact spawned at the shockwave point. Every wait is divided by
 * AnimatorSpeed, so at speed 2 a delay of 0.4 seconds lasts 0.2 seconds. Abort stops the trails,
 * the sprite sheet and the highlight particles on top of the base cleanup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

public class FXPowerStrikeNew : SkillFXBase
{
    public ParticleSystem impactPrefab;
    public SpiralTrails st;
    public ParticleSystem globalHL;
    public Transform ShockwaveSpawnPoint;
    public AnimateSpriteSheet spriteSheet;

    public override void Awake()
    {
        base.Awake();
    }

    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        yield return new WaitForSeconds(delays[0] / AnimatorSpeed);
        st.Play();
        yield return new WaitForSeconds(delays[1] / AnimatorSpeed);
        spriteSheet.Play();

        yield return new WaitForSeconds(delays[2] / AnimatorSpeed);
        DraggableCamera.Instance.TrackedCamera.GetComponent<CameraShaker>().PowerStrikeShake();
        Instantiate(impactPrefab, ShockwaveSpawnPoint.position, ShockwaveSpawnPoint.rotation);

        OnCoroutineFinished();
    }

    public override void Abort()
    {
        base.Abort();
        st.Abort();
        spriteSheet.Abort();
        globalHL.Stop();
        // Clear removes particles already emitted, which Stop alone would leave to play out.
        globalHL.Clear();
    }
}
