using UnityEngine;

/// <summary>
/// Stopwatch on Time.time. Start restarts from zero; Stop keeps the elapsed time until the next
/// Start; never started reads 0.
/// </summary>
public class Timer
{
	float startTime;
	float stopTime;
	bool started;

	public bool running
	{
		get;
		private set;
	}

	public void Start()
	{
		startTime = Time.time;
		started = true;
		running = true;
	}

	public void Stop()
	{
		// Stopping a stopped timer keeps the time it was first stopped at.
		if (running)
		{
			stopTime = Time.time;
			running = false;
		}
	}

	public double GetElapsedTimeSecs()
	{
		if (!started)
		{
			return 0.0;
		}

		if (running)
		{
			return (double)Time.time - startTime;
		}

		return (double)stopTime - startTime;
	}
}
