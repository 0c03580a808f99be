// Stand-in for the game engine (UnityEngine): coroutine handles and what a coroutine can wait for.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal object Wait;
		internal int Since;
		internal float ResumeAt;
		internal bool Done;
	}

	/// <summary>
	/// Progress jumps from 0 to 1 in this stub; Unity also reports values in between.
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress => isDone ? 1f : 0f;
	}
}
