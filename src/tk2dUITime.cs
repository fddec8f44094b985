using UnityEngine;

/// <summary>
/// Deals with Time.deltaTime being 0 in some cases, such as when the game is paused.
/// </summary>
public static class tk2dUITime 
{
	private static double lastRealTime = 0;
	private static float _deltaTime = 1.0f/60.0f;
	
	public static float deltaTime
	{
		get
		{
			return _deltaTime;
		}
	}
	
	public static void Init()
	{
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}
	
	public static void Update()
	{
		float currentRealTime = Time.realtimeSinceStartup;
		
		if (Time.timeScale < 0.001f)
		{
			// When paused, use real elapsed time, capped at 1/15 s so a long stall doesn't skip
			// animation ahead.
			_deltaTime = Mathf.Min(1f/15f, (float)(currentRealTime - lastRealTime));
		}
		else
		{
			// For example, timeScale 0.5 with Time.deltaTime 0.008 gives 0.016.
			_deltaTime = Time.deltaTime / Time.timeScale; // correct back in the influence of time scale
		}

		lastRealTime = currentRealTime;
	}
}
