/*
 * Reworks each emitted particle every frame. Particles at or below height 0.2 are pinned there,
 * stopped and given a seeded random rotation, while falling particles sway sideways and change
 * speed. The class is marked obsolete as an error, so any code that references it fails to
 * compile, and it logs an error on Start. With SelfDestruct set, the object is destroyed once its
 * particle system is no longer alive.
 */
using UnityEngine;

[System.Obsolete("Make sure this heavy custom particle controller is not used", true)]
[ExecuteInEditMode]
public class PaperParticlesController : MonoBehaviour
{
    /// <summary>
    /// The buffer holds at most 100 particles, so GetParticles fills no more than that.
    /// </summary>
    private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[100];

    public AnimationCurve HorizontalAmplitude;
    private Vector2 heightRange = new Vector2(0.2f, 4.0f);
    private Vector2 amplitudeRange = new Vector2(5.0f, 40.0f);

    public bool SelfDestruct = true;
    
    public void Start()
    {
        Debug.LogError("Achtung! Custom particle system! Try to avoid using it!", this);
        particleSystem.Stop();
        particleSystem.Play();
    }

    private void LateUpdate()
    {
        if(SelfDestruct && !particleSystem.IsAlive())
            Destroy(this.gameObject);

        int length = particleSystem.GetParticles(particles);
        for (int i = 0; i < length; ++i)
        {
            if (particles[i].position.y <= heightRange.x)
            {
                particles[i].velocity = Vector3.zero;
                particles[i].angularVelocity = 0.0f;
                particles[i].rotation = FXUtils.RandomRangeWithSeed((int)particles[i].randomSeed, 0f, 360f);
                var pos = particles[i].position;
                pos.y = heightRange.x;
                particles[i].position = pos;
            }
            else if (particles[i].velocity.y < 0.0f)
            {
                var pos = particles[i].position;
                // Normalized height within the range: at y 2.1, coeff is (2.1 - 0.2) / 3.8 = 0.5.
                float coeff = (pos.y - heightRange.x) / (heightRange.y - heightRange.x);
                // The curve output is mapped into 5 to 40, so a curve value of 0 gives 5 and 1
                // gives 40. Because the offset divides by amplitude, a larger amplitude means a
                // smaller sway.
                float amplitude = HorizontalAmplitude.Evaluate(coeff) * (amplitudeRange.y - amplitudeRange.x) + amplitudeRange.x;
                float sin = Mathf.Sin((particles[i].lifetime + FXUtils.RandomRangeWithSeed((int)particles[i].randomSeed, -1.0f, 1.0f)) * 10f);
                float horOffset = sin / amplitude;
                Vector3 vel = particles[i].velocity;
                vel = vel.normalized;
                float scaleH = 4;
                float absSin = Mathf.Abs(sin);
                // The speed multiplier runs from 4 when the sine is 0 down to 1 at its peaks, so
                // particles move fastest mid-swing.
                float sc = Mathf.Lerp(scaleH, 1.0f, absSin);
                particles[i].velocity = vel * sc * FXUtils.RandomRangeWithSeed((int)particles[i].randomSeed, 0.1f, 2f);
                pos.x += horOffset;
                particles[i].position = pos;
            }
        }

        particleSystem.SetParticles(particles, length);
    }
}
