/*
 * Before playing, sizes the main sprite sheet to the skill's reach, then plays particles and both
 * sprite sheets at successive delays. Abort also stops both sprite sheets.
 */
using System.Collections;
using System.Collections.Generic;
using MelroLor;
using UnityEngine;

public class FXWhirlwindNew : SkillFXBase
{
    public AnimateSpriteSheet spriteSheet;
    public AnimateSpriteSheet spriteSheet2;

    public override void Awake()
    {
        base.Awake();
    }

    protected override void doPlay(SkillBase skill)
    {
        // Reach is the owner's radius plus the area radius, and the cast requires the skill to be
        // an AreaOfEffectSkill. Doubling turns the reach into a diameter: radii of 0.5 and 2 give
        // a scale of 5.
        float areaRadius = skill.Owner.StaticObject.Radius + (skill as AreaOfEffectSkill).AreaRadius;
        spriteSheet.transform.localScale = Vector3.one * 2f * areaRadius;

        base.doPlay(skill);
    }

    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        yield return new WaitForSeconds(delays[0]);
        constantParticles[1].Play();

        yield return new WaitForSeconds(delays[1]);
        spriteSheet2.Play();

        yield return new WaitForSeconds(delays[2]);
        spriteSheet.Play();

        OnCoroutineFinished();
    }

    public override void Abort()
    {
        base.Abort();
        spriteSheet.Abort();
        spriteSheet2.Abort();
    }
}
