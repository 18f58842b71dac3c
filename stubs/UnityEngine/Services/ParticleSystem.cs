// Stand-in for Unity's ParticleSystem: settings and a play state, no particles (nothing plays by itself, whatever
// playOnAwake says). A playing system that does not loop finishes (isPlaying and IsAlive turn false) once
// `duration` seconds, scaled by playbackSpeed, have passed.
namespace UnityEngine
{
	/// <summary>
	/// Play records Time.time on each selected system that is not already running, isPlaying and
	/// IsAlive read that record, and Stop clears it; with children, the selected systems are those
	/// GetComponentsInChildren returns.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float rotation { get; set; }
			public float angularVelocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public uint randomSeed { get; set; }
		}

		bool m_Playing;
		float m_StartTime;

		public ParticleSystem()
		{
			duration = 5f;
			loop = true;
			playOnAwake = true;
			enableEmission = true;
			playbackSpeed = 1f;
			startLifetime = 5f;
			startSize = 1f;
			startColor = Color.white;
			maxParticles = 1000;
		}

		public float duration { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		public bool enableEmission { get; set; }
		public float playbackSpeed { get; set; }
		public float startLifetime { get; set; }
		public float startSize { get; set; }
		public Color startColor { get; set; }
		public int maxParticles { get; set; }

		public bool isPlaying
		{
			get { return m_Playing && (loop || (Time.time - m_StartTime) * playbackSpeed < duration); }
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (!system.isPlaying)
				{
					system.m_Playing = true;
					system.m_StartTime = Time.time;
				}
			}
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system.m_Playing = false;
		}

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
		}

		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (system.isPlaying)
					return true;
			}
			return false;
		}

		/// <summary>
		/// This always returns 0 and SetParticles ignores its arguments, where Unity copies the
		/// live particles out or in.
		/// </summary>
		public int GetParticles(Particle[] particles) { return 0; }
		public void SetParticles(Particle[] particles, int size) { }

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
		}
	}
}
