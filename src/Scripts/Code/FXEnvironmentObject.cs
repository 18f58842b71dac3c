/*
 * Keeps an ambient particle effect moving around the map. After a random 0 to 7 s start delay,
 * Start waits until every child particle system has died, then clears them. It then moves the
 * object to a random spot whose ground footprint misses rooms and small objects, waits 0.1 to 3 s
 * and replays the particles. This repeats while the component exists. UpdateVisibility stops
 * particles whose current spot has become blocked; once they die out, the loop moves the object
 * on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelroLor;

public class FXEnvironmentObject : MonoBehaviour
{
    public float CollisionCheckRadius = 1f;
    public ParticleSystem[] particles;

    int roomLayerMask;

	public IEnumerator Start()
    {
        // The shift binds tighter than |, so the mask holds both layer bits.
        roomLayerMask = 1 << LayerMask.NameToLayer("SmallObjectsVisibilityCheck") | 1 << LayerMask.NameToLayer("SmallObject");
        particles = GetComponentsInChildren<ParticleSystem>();
        yield return new WaitForSeconds(Random.Range(0f, 7f));
        // Unity's bool conversion turns false once the component is destroyed, which ends the
        // loop.
        while (this)
        {
            bool isAlive = true;
            while (isAlive)
            {
                // At least one frame passes before checking. IsAlive(false) checks each system on
                // its own, since the array already contains every child system.
                yield return null;
                isAlive = false;
                for (int i = 0, n = particles.Length; i < n; ++i)
                {
                    isAlive |= particles[i].IsAlive(false);
                }
            }

            for (int i = 0, n = particles.Length; i < n; ++i)
            {
                if (particles[i].isPlaying)
                {
                    particles[i].Stop(false);
                }
                particles[i].Clear(false);
            }
            Transform t = transform;
            Vector3 pos = new Vector3(Random.Range(-100f, 100f), t.position.y, Random.Range(-100f, 100f));

            // The check runs at ground level (y = 0). One new candidate is tried per frame until a
            // free spot turns up.
            while (Physics.CheckSphere(new Vector3(pos.x, 0, pos.z), CollisionCheckRadius, roomLayerMask))
            {
                yield return null;
                pos = new Vector3(Random.Range(-100f, 100f), t.position.y, Random.Range(-100f, 100f));
            }
            t.position = pos;

            yield return new WaitForSeconds(Random.Range(0.1f, 3f));
            for (int i = 0, n = particles.Length; i < n; ++i)
            {
                particles[i].Play(false);
                // A system that is still not alive right after Play is reported as an error.
                if (!particles[i].IsAlive())
                {
                    Debug.LogError("Could not restart particle emitter", particles[i]);
                }
            }
        }
    }

    public void UpdateVisibility()
    {
        Vector3 t = transform.position;
        if (Physics.CheckSphere(new Vector3(t.x, 0, t.z), CollisionCheckRadius, roomLayerMask))
        {
            for (int i = 0, n = particles.Length; i < n; ++i)
            {
                if (particles[i].isPlaying)
                {
                    particles[i].Stop(false);
                }
            }
        }
    }
}
