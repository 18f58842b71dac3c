using UnityEngine;
using MelroLor;

// The boost FX of a factory room (prefab Prefabs/Farm/FX/BoostFX): its particles play from a boost until the
// boosted process is no longer boosted.
public class BoostFXController : MonoBehaviour
{
	public LastingProcessBoostable BoostableProcess;

	private ParticleSystem[] particles;

	void Awake()
	{
		particles = GetComponentsInChildren<ParticleSystem>(true);
	}

	public void Play()
	{
		foreach (ParticleSystem ps in particles)
		{
			ps.Play();
		}
	}

	void Update()
	{
		if (null != BoostableProcess && !BoostableProcess.IsBoosted())
		{
			foreach (ParticleSystem ps in particles)
			{
				if (ps.isPlaying)
				{
					ps.Stop();
				}
			}
		}
	}
}
