/*
 * Destroys its game object after Delay seconds, or at the end of the frame when Delay is 0 or
 * less. The timer starts on the first LateUpdate, so a Delay set right after AddComponent still
 * takes effect.
 */
using System.Collections;
using UnityEngine;

public class ParticlesSelfDestruct : MonoBehaviour
{
    public float Delay = 1f;
    private bool once = true;

    public ParticlesSelfDestruct()
    {
    }

    public void LateUpdate()
    {
        if (once)
        {
            StartCoroutine(SelfDestructCoroutine());
            once = false;
        }
    }

    private IEnumerator SelfDestructCoroutine()
    {
        if (this.Delay > 0.0f)
        {
            yield return new WaitForSeconds(this.Delay);
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }

        Destroy(gameObject);
    }
}
