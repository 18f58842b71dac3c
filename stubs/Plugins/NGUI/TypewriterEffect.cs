// Stand-in for NGUI's TypewriterEffect: the label's text is shown whole at once, so the effect is never running.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public bool isActive { get { return false; } }

	public void Finish() { }
}
