// Stand-in for UnityEngine's MonoBehaviour and coroutine types (the engine can't be had here).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Returns null without a message for an inactive object; Unity also logs an error in
			// that case.
			if (routine == null || go == null || !Engine.IsLive(go) || !go.activeInHierarchy) return null;
			var co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			co.Advance();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
			return m == null ? null : StartCoroutine(m.Invoke(this, null) as IEnumerator);
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, due = Time.timeD + time, rate = repeatRate });
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class Coroutine
	{
		enum Wait { Frame, Seconds, EndOfFrame }

		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		Wait wait;
		int yieldFrame;
		double until;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready(bool endOfFrame)
		{
			if (done) return false;
			switch (wait)
			{
				case Wait.EndOfFrame: return endOfFrame;
				case Wait.Seconds: return !endOfFrame && Time.frameCount > yieldFrame && Time.timeD >= until - 1e-6;
				default: return !endOfFrame && Time.frameCount > yieldFrame;
			}
		}

		// runs the routine until its next yield
		internal void Advance()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e)
			{
				Engine.LogException(e);
				more = false;
			}
			if (done) return;
			if (!more)
			{
				done = true;
				return;
			}
			yieldFrame = Time.frameCount;
			// Any other yielded value waits one frame here, including a Coroutine, whereas Unity
			// waits for a yielded Coroutine to finish.
			if (routine.Current is WaitForSeconds w)
			{
				wait = Wait.Seconds;
				until = Time.timeD + w.seconds;
			}
			else if (routine.Current is WaitForEndOfFrame) wait = Wait.EndOfFrame;
			else wait = Wait.Frame;
		}
	}
}
