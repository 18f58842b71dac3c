// Stand-in for Unity's Animator: keeps its parameters, layer weights, speed and the state last played; plays
// nothing, so the state never advances (normalizedTime stays 0), but a trigger sends the animation event of the clip it
// starts, where the host has set one up.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly int m_NameHash;

		internal AnimatorStateInfo(int nameHash)
		{
			m_NameHash = nameHash;
		}

		public float normalizedTime { get { return 0f; } }

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == m_NameHash;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<int, object> m_Parameters;
		Dictionary<int, float> m_LayerWeights;
		int m_Owner;
		int m_StateHash;

		public Animator()
		{
			speed = 1f;
		}

		public float speed { get; set; }

		public int layerCount { get { return 1; } }

		// CRC-32 of the name, as Unity hashes state and parameter names.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int i = 0; i < 8; i++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		// A copy made by Instantiate (which shares these tables at first) gets its own copies on first use.
		Dictionary<int, object> Parameters
		{
			get
			{
				OwnTables();
				return m_Parameters;
			}
		}

		void OwnTables()
		{
			if (m_Owner != GetInstanceID())
			{
				m_Parameters = m_Parameters == null ? new Dictionary<int, object>() : new Dictionary<int, object>(m_Parameters);
				m_LayerWeights = m_LayerWeights == null ? new Dictionary<int, float>() : new Dictionary<int, float>(m_LayerWeights);
				m_Owner = GetInstanceID();
			}
		}

		public void SetBool(string name, bool value) { Parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { Parameters[id] = value; }
		public bool GetBool(string name)
		{
			object value;
			return Parameters.TryGetValue(StringToHash(name), out value) && value is bool && (bool)value;
		}

		public void SetFloat(string name, float value) { Parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { Parameters[id] = value; }

		public void SetInteger(string name, int value) { Parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { Parameters[id] = value; }

		// The animation event of the clip a trigger starts (what the stand-in keeps of the controller asset, set up by the
		// host): sent to the object's scripts on a later frame, as Unity does when the clip (blank here) reaches it.
		public readonly Dictionary<int, string> TriggerEvents = new Dictionary<int, string>();

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id)
		{
			Parameters[id] = true;
			string function;
			if (!TriggerEvents.TryGetValue(id, out function))
				return;
			MonoBehaviour receiver = GetComponent<MonoBehaviour>();
			if (receiver != null)
				receiver.StartCoroutine(SendEvent(function));
		}

		IEnumerator SendEvent(string function)
		{
			yield return null;
			if (this != null)
				SendMessage(function, SendMessageOptions.DontRequireReceiver);
		}

		public float GetLayerWeight(int layerIndex)
		{
			OwnTables();
			float weight;
			if (m_LayerWeights.TryGetValue(layerIndex, out weight))
				return weight;
			return layerIndex == 0 ? 1f : 0f;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			OwnTables();
			m_LayerWeights[layerIndex] = weight;
		}

		public void Play(string stateName) { m_StateHash = StringToHash(stateName); }
		public void Play(int stateNameHash) { m_StateHash = stateNameHash; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_StateHash);
		}
	}
}
