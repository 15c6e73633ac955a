using UnityEngine;

namespace Timer
{
	// Calls a parameterless method once its time has passed, again each period when it repeats.
	public class ActorTimer
	{
		public System.Action callback;
		public float seconds;
		public bool repeat;
		public float elapsed;

		public ActorTimer(System.Action callback, float seconds, bool repeat)
		{
			this.callback = callback;
			this.seconds = seconds;
			this.repeat = repeat;
		}

		// Advances the timer; true once it is done and should be dropped.
		public bool Tick(float deltaTime)
		{
			elapsed += deltaTime;
			if (elapsed < seconds)
			{
				return false;
			}
			elapsed -= seconds;
			callback();
			return !repeat;
		}
	}
}
