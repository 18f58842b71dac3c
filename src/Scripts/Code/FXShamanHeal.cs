/*
 * Plays two particle effects one delay apart. After the second delay it spawns the heal prefab at
 * the skill target and parents it to the target so the prefab follows it, then reports completion.
 */
using System.Collections;
using MelroLor;

public class FXShamanHeal : SkillFXBase
{
    public UnityEngine.GameObject healOnTargetPrefab;
    
    protected override IEnumerator playCoroutine()
    {
        constantParticles[0].Play();
        yield return new UnityEngine.WaitForSeconds(delays[0]);
        constantParticles[1].Play();

        yield return new UnityEngine.WaitForSeconds(delays[1]);
        UnityEngine.GameObject fx = UnityEngine.Object.Instantiate(healOnTargetPrefab, skillTargetGO.transform.position, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
        fx.transform.parent = skillTargetGO.transform;
        
        OnCoroutineFinished();
    }

}
