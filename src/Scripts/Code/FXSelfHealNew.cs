/*
 * Plays the first particles, and after the first delay spawns a spiral at the cross particle
 * position, parented under this effect. After the second delay it plays the second particles and
 * reports completion. Abort also destroys the spawned spiral.
 */
using UnityEngine;
using System.Collections;

public class FXSelfHealNew : SkillFXBase
{
    public ParticleSystem effectPS;
    public GameObject spiralPrefab;
    public GameObject spiralObj;
    public ParticleSystem crossPS;

    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        yield return new WaitForSeconds(delays[0]);
        spiralObj = Instantiate(spiralPrefab, crossPS.transform.position, Quaternion.identity) as GameObject;
        // Parenting the spiral here makes it move with the effect.
        spiralObj.transform.parent = transform;
        spiralObj.SetActive(true);
        yield return new WaitForSeconds(delays[1]);
        constantParticles[1].Play();
        OnCoroutineFinished();
    }

    public override void Abort()
    {
        base.Abort();
        if (null != spiralObj)
            Destroy(spiralObj);
    }
}
