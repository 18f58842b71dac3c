/*
 * Adds a sideways wobble to falling particles each LateUpdate. It reads the live particles, and
 * for each one moving downward it shifts x by a sine-based amount and z by the same amount in the
 * opposite direction, sets its speed to a value fixed per particle, and writes them all back. The
 * Obsolete attribute with error set to true makes any code that references this type fail to
 * compile.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
[ExecuteInEditMode]
[System.Obsolete("Make sure this heavy custom particle controller is not used", true)]
public class PaperTrajectoryController : MonoBehaviour
{
	public AnimationCurve HorizontalAmplitude;
	public Vector2 amplitudeRange = new Vector2(0.035f, 0.06f);

	ParticleSystem.Particle[] particles = new ParticleSystem.Particle[100];

	public PaperTrajectoryController() : base()
	{
		
	}

	public void Start()
	{
		Debug.LogError("Achtung! Custom particle system! Try to avoid using it!", this);
		// The buffer is sized to maxParticles so GetParticles can return every live particle.
		particles = new ParticleSystem.Particle[particleSystem.maxParticles];
	}

	public void LateUpdate()
	{
		int count = particleSystem.GetParticles(particles);

		for (int i=0; i<count; i++)
		{
			if(particles[i].velocity.y<0f)
			{
				Vector3 finalPos = particles[i].position;

				// lifetime counts down, so this ratio goes from 1 to 0 and 1 minus it is the
				// elapsed fraction. A curve value of 0.5 gives an amplitude of 0.035 + 0.5 × 0.025
				// = 0.0475.
				float percentLifetime = particles[i].lifetime / particles[i].startLifetime;
				float amplitude = HorizontalAmplitude.Evaluate(1-percentLifetime) * (amplitudeRange.y - amplitudeRange.x) + amplitudeRange.x;
				// A phase offset in [-1, 1], seeded by the particle's own seed, makes each
				// particle wobble differently but consistently from frame to frame.
				float perlinX = Mathf.Sin((particles[i].lifetime + FXUtils.RandomRangeWithSeed((int)particles[i].randomSeed, -1f, 1f)) * 10f);
				float deltaH = perlinX * amplitude;

				Vector3 velocityNorm = particles[i].velocity;
				velocityNorm = velocityNorm.normalized;

				// The speed becomes a value between 0.1 and 2, fixed per particle by its seed; the
				// direction is kept.
				particles[i].velocity = velocityNorm * FXUtils.RandomRangeWithSeed((int)particles[i].randomSeed, 0.1f, 2f);

				finalPos.x += deltaH;
				finalPos.z -= deltaH;

				particles[i].position = finalPos;
			}
		}

		particleSystem.SetParticles(particles, count);
	}
}
