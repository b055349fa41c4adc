/*
 * Countdown that fires onTimer once after length seconds. Start() sets elapsedTime to 0, and each
 * OnUpdate call adds the frame delta. On reaching length, the timer goes back to the inactive
 * value -1 and then invokes the event. The caller must drive OnUpdate every frame. The
 * parameterless overload uses unscaled time, so changing Time.timeScale does not slow or pause it.
 */
using UnityEngine;

namespace BitStrap
{
	/// <summary>
	/// A timer starts when Start() and will call the events when the given timer length expires.
	/// </summary>
	[System.Serializable]
	public class Timer
	{
		/// <summary>
		/// A timer starts when Start() is called. The timer counts the time until Length is reached and then calls the event.
		/// </summary>
		public float length = 1f;

		/// <summary>
		/// The time left until the timer expires.
		/// </summary>
		public float RemainingTime
		{
			get
			{
				// Example: length 2 and elapsed 0.5 give 1.5. An inactive timer reports 0.
				return elapsedTime >= 0f ? Mathf.Max(length - elapsedTime, 0f) : 0f;
			}
		}

		/// <summary>
		/// The timers progress. Goes from 0 to 1 and is 1 when timer expires.
		/// </summary>
		public float Progress
		{
			get
			{
				// An inactive timer reports 1, the same as one that has just finished.
				return elapsedTime >= 0f ? Mathf.Clamp01(elapsedTime / length) : 1f;
			}
		}

		/// <summary>
		/// Returns true when timer is running, false otherwise.
		/// </summary>
		public bool IsRunning
		{
			get
			{
				return elapsedTime >= 0f;
			}
		}

		/// <summary>
		/// Event called when the timer expires. 
		/// </summary>
		public SafeAction onTimer = new SafeAction();

		/// <summary>
		/// The amount of time the timer has been running. -1 indicates inactive.
		/// </summary>
		private float elapsedTime = -1f;

		/// <summary>
		/// Create a timer with the default length.
		/// </summary>
		public Timer()
		{

		}

		/// <summary>
		/// Create a timer. After the given length expires the event will be called.
		/// </summary>
		/// <param name="length">The length of the timer in seconds.</param>
		public Timer(float length)
		{
			this.length = length;
		}

		/// <summary>
		/// Updates the timer by Time.unscaledDeltaTime when timer is running. Must be called once per frame.
		/// </summary>
		public void OnUpdate()
		{
			OnUpdate(Time.unscaledDeltaTime);
		}

		/// <summary>
		/// Updates the timer when timer is running. Must be called once per frame.
		/// </summary>
		/// <param name="deltaTime">The amount of time that has passed since in the previous frame.</param>
		public void OnUpdate(float deltaTime)
		{
			if (elapsedTime >= 0f)
			{
				elapsedTime += deltaTime;
			}

			// Overshoot is dropped. With length 2, a frame of 0.3 on top of 1.9 fires once and the
			// extra 0.2 is discarded.
			if (elapsedTime >= length)
			{
				// The reset comes before the event call so a handler can call Start() to restart
				// the timer without this line overwriting it.
				elapsedTime = -1f;

				onTimer.Call();
			}
		}

		/// <summary>
		/// Stop the timer without calling the events. Timer will restart when Start() is called.
		/// </summary>
		public void Stop()
		{
			elapsedTime = -1f;
		}

		/// <summary>
		/// Start the timer. Event will be called when the timer's length expires.
		/// </summary>
		public void Start()
		{
			elapsedTime = 0f;
		}
	}
}
