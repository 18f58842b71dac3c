// Stand-in for Unity's coroutine types: what a coroutine may yield to wait.
namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Engine treats this like null, resuming next frame; Unity resumes it after the next
	/// FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.Generic.List<System.Collections.IEnumerator> stack = new System.Collections.Generic.List<System.Collections.IEnumerator>();
		internal string methodName;
		internal float resumeTime;
		internal int resumeFrame;
		internal bool endOfFrame;
		internal Coroutine waitFor;
		internal bool done;
	}
}
