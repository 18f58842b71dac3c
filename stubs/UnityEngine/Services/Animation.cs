// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip and AnimationEvent. The clip of a name is
// blank (length 0) and, like a clip asset, shared by every Animation that names it; nothing moves, but Play sends
// the clip's animation events to the object's scripts on a later frame, as Unity does when the clip reaches them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public float length { get { return 0f; } }

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
		}
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip)
		{
			this.clip = clip;
		}

		public AnimationClip clip { get; private set; }
		public float length { get { return clip.length; } }
	}

	public sealed class Animation : Behaviour
	{
		static readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		AnimationState m_Playing;
		float m_StartTime;
		int m_PlayCount;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					AnimationClip blank = new AnimationClip();
					blank.name = name;
					state = new AnimationState(blank);
					states[name] = state;
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get { return m_Playing != null && Time.time - m_StartTime < m_Playing.length; }
		}

		// There is no default clip, so this plays nothing (as in Unity for an Animation without clips).
		public bool Play()
		{
			return false;
		}

		public bool Play(string animation)
		{
			PlayState(this[animation]);
			return true;
		}

		void PlayState(AnimationState state)
		{
			m_Playing = state;
			m_StartTime = Time.time;
			m_PlayCount++;
			if (state.clip.events.Count > 0)
			{
				MonoBehaviour receiver = GetComponent<MonoBehaviour>();
				if (receiver != null)
					receiver.StartCoroutine(SendEvents(state, m_PlayCount));
			}
		}

		IEnumerator SendEvents(AnimationState state, int playCount)
		{
			List<AnimationEvent> pending = new List<AnimationEvent>(state.clip.events);
			while (pending.Count > 0)
			{
				yield return null;
				if (this == null || playCount != m_PlayCount)
					yield break;
				float elapsed = Time.time - m_StartTime;
				for (int i = 0; i < pending.Count; i++)
				{
					if (pending[i].time <= elapsed)
					{
						SendMessage(pending[i].functionName, SendMessageOptions.DontRequireReceiver);
						pending.RemoveAt(i--);
					}
				}
			}
		}
	}
}
