// Stand-in for UnityEngine.AnimationCurve: keys sorted by time, cubic Hermite between them, clamped outside.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		private List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public AnimationCurve()
		{
		}

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys.Clear();
				if (value == null)
					return;
				m_Keys.AddRange(value);
				m_Keys.Sort(delegate(Keyframe a, Keyframe b) { return a.time.CompareTo(b.time); });
			}
		}

		public int length { get { return m_Keys.Count; } }

		public Keyframe this[int index] { get { return m_Keys[index]; } }

		// Inserts in time order; refuses (-1) a key at a time already used.
		public int AddKey(Keyframe key)
		{
			int index = 0;
			while (index < m_Keys.Count && m_Keys[index].time < key.time)
				index++;
			if (index < m_Keys.Count && m_Keys[index].time == key.time)
				return -1;
			m_Keys.Insert(index, key);
			return index;
		}

		// The new key gets smooth tangents (as SmoothTangents with weight 0).
		public int AddKey(float time, float value)
		{
			int index = AddKey(new Keyframe(time, value));
			if (index >= 0)
				SmoothTangents(index, 0f);
			return index;
		}

		// Both tangents of the key take the slope towards its neighbours; an inner key blends the two slopes,
		// weight -1..1 leaning to the left or the right one.
		public void SmoothTangents(int index, float weight)
		{
			if (m_Keys.Count < 2)
				return;
			float slope;
			if (index == 0)
				slope = Slope(m_Keys[0], m_Keys[1]);
			else if (index == m_Keys.Count - 1)
				slope = Slope(m_Keys[index - 1], m_Keys[index]);
			else
				slope = (1f + weight) * 0.5f * Slope(m_Keys[index - 1], m_Keys[index]) + (1f - weight) * 0.5f * Slope(m_Keys[index], m_Keys[index + 1]);
			Keyframe key = m_Keys[index];
			key.inTangent = slope;
			key.outTangent = slope;
			m_Keys[index] = key;
		}

		private static float Slope(Keyframe a, Keyframe b)
		{
			float dt = b.time - a.time;
			return dt == 0f ? 0f : (b.value - a.value) / dt;
		}

		public void RemoveKey(int index)
		{
			m_Keys.RemoveAt(index);
		}

		public float Evaluate(float time)
		{
			int count = m_Keys.Count;
			if (count == 0)
				return 0f;
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			if (time >= m_Keys[count - 1].time)
				return m_Keys[count - 1].value;
			int i = 1;
			while (m_Keys[i].time < time)
				i++;
			Keyframe k0 = m_Keys[i - 1];
			Keyframe k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
				return k0.value;
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
