// Stand-in for More Effective Coroutines (MEC.Timing), which no registry serves: coroutines of
// IEnumerator<float> run by the engine stand-in's frames. A coroutine runs to its first yield at once;
// the float it yields is the game time to resume at (0 means the next frame); WaitForSeconds counts
// scaled game time; a killed coroutine never runs again.
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
	public struct CoroutineHandle
	{
		internal readonly Timing.Routine routine;
		internal CoroutineHandle(Timing.Routine routine) { this.routine = routine; }
	}

	public static class Timing
	{
		internal sealed class Routine
		{
			public IEnumerator<float> body;
			public string tag;
			public float resumeAt;
			public Routine waitingFor;
			public bool done;
		}

		static readonly List<Routine> routines = new List<Routine>();
		static Routine pendingWait;

		public static float LocalTime { get { return Time.time; } }
		public static float DeltaTime { get { return Time.deltaTime; } }
		public static float WaitForOneFrame { get { return float.NegativeInfinity; } }

		public static float WaitForSeconds(float seconds) { return LocalTime + seconds; }

		/// <summary>Makes the running coroutine wait until the handle's coroutine has ended.</summary>
		public static float WaitUntilDone(CoroutineHandle handle)
		{
			pendingWait = handle.routine;
			return float.NaN;
		}

		public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine) { return RunCoroutine(coroutine, null); }

		public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag)
		{
			var routine = new Routine { body = coroutine, tag = tag };
			routines.Add(routine);
			Step(routine);
			return new CoroutineHandle(routine);
		}

		public static int KillCoroutines(string tag)
		{
			int killed = 0;
			if (tag == null) return killed;
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.tag == tag && !routine.done)
				{
					routine.done = true;
					routines.Remove(routine);
					killed++;
				}
			}
			return killed;
		}

		static void Step(Routine routine)
		{
			pendingWait = null;
			bool more = routine.body.MoveNext();
			routine.waitingFor = pendingWait;
			pendingWait = null;
			if (!more || routine.done)
			{
				routine.done = true;
				routines.Remove(routine);
				return;
			}
			routine.resumeAt = routine.body.Current;
		}

		internal static void Update()
		{
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.done) continue;
				if (routine.waitingFor != null && !routine.waitingFor.done) continue;
				if (routine.waitingFor == null && routine.resumeAt > LocalTime) continue;
				routine.waitingFor = null;
				Step(routine);
			}
		}

		internal static void Reset()
		{
			foreach (Routine routine in routines) routine.done = true;
			routines.Clear();
		}
	}
}
