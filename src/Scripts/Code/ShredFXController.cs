/*
 * Plays a shredding effect for a monster. It disables the parent's collider and works out the
 * resources returned for the monster's level. A coroutine then starts the particles after 0.1 s,
 * hides the model and shadow 3.3 s later, and after another 0.6 s adds a resource label under the
 * UI overlays. The effect object destroys itself 5 s after that.
 */
using MelroLor;
using UnityEngine;
using System.Collections;

public class ShredFXController : MonoBehaviour
{
    private EResourceType returnResourceType;

    [SerializeField]
    private ParticleSystem shredPS;

    public float EffectDuration = 5f;
    private GameObject model;
    private GameObject shadow;

    public void Init(FarmMonsterObject monsterComponent)
    {
        model = monsterComponent.Model;
        // The monster must have a child named "shadow", or this line throws.
        shadow = TransformUtils.FindChildWithName(monsterComponent.transform, "shadow").gameObject;
    }

    public void Play(FarmMonsterObject monsterComponent)
    {
        this.Init(monsterComponent);
        transform.parent.collider.enabled = false;
        var resourcesReturned = (monsterComponent.StateOfObject.ObjectInfo as MonsterInfo).ShredCost(monsterComponent.StateOfObject.ObjectLevel);
        StartCoroutine(shredSequence(resourcesReturned));
    }

    private IEnumerator shredSequence(int resourcesReturned)
    {
        yield return new WaitForSeconds(0.1f);
        shredPS.gameObject.SetActive(true);
        shredPS.Play();

        yield return new WaitForSeconds(3.3f);
        model.SetActive(false);
        shadow.SetActive(false);

        yield return new WaitForSeconds(0.6f);
        var collectResourceEffectsObject = Instantiate(Resources.Load("Prefabs/UI/CollectInfoEffectsLabel", typeof (GameObject))) as GameObject;
        collectResourceEffectsObject.transform.parent = UIStackManager.Instance.OverlaysRoot.transform;
        collectResourceEffectsObject.transform.localScale = Vector3.one;
        // The label follows this effect object, which stays alive for another 5 s.
        collectResourceEffectsObject.GetComponent<OffsetScaler>().ObjectToFollow = this.gameObject;
        var collectResourceEffects = collectResourceEffectsObject.GetComponentInChildren<CollectResourceEffects>();
        collectResourceEffects.PlayEffects(returnResourceType, resourcesReturned, this.gameObject);
        yield return new WaitForSeconds(5f);
        Destroy(gameObject);
    }
}
