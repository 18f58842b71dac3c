/*
 * Plays a poison skill effect: it starts two particle systems and restarts the highlight's
 * position tween, then after the first configured delay spawns impact particles at the spawn
 * point.
 */
using UnityEngine;
using System.Collections;

public class FXCobraPoison : SkillFXBase
{
    public ParticleSystem impactPSPrefab;
    public Transform impactPSSpawnPoint;
    TweenPosition tHL;
    
    public override void Awake()
    {
        base.Awake();
        tHL = constantParticles[0].GetComponent<TweenPosition>();
        // The tween stays off until playback restarts it, and Abort turns it off again.
        tHL.enabled = false;
    }

    public void Play()
    {
        StartCoroutine(playCoroutine());
    }
    
    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        FXUtils.RestartTweener(tHL);
        constantParticles[1].Play();
        yield return new WaitForSeconds( delays[0] );
        Instantiate(impactPSPrefab, impactPSSpawnPoint.position, Quaternion.identity);
        
        yield break;
    }
    
    public override void Abort()
    {
        base.Abort();
        tHL.enabled = false;
    }
}
