#region Using Statements
using System;

using UnityEngine;
#endregion

/// <summary>
/// Accumulates scaled game time from Time.time deltas, counting only while running.
/// </summary>
public class Timer
{
	#region Members & Properties
	private float timeElapsed;
	private float timeCounter;
	private float lastTime;
	private bool isTimerRunning;
	private float currentTime;
	private float timeScaleFactor = 1;
	#endregion

	#region Methods
	public string Serialize()
	{
		// Fields joined with '|' using current-culture ToString; the bool is written as "True" or
		// "False".
		return 
			currentTime.ToString() + "|" +
			timeCounter.ToString() + "|" +
			isTimerRunning.ToString() + "|" +
			timeScaleFactor.ToString()
		;
	}
	
	public void Deserialize(string s)
	{
		string[] timerData = s.Split(new char[]{'|'});
		currentTime = (float)TypeConverter.ConvertType(timerData[0], typeof(float));
		timeCounter = (float)TypeConverter.ConvertType(timerData[1], typeof(float));
		isTimerRunning = (bool)TypeConverter.ConvertType(timerData[2], typeof(bool));
		timeScaleFactor = (float)TypeConverter.ConvertType(timerData[3], typeof(float));
		// Resetting lastTime keeps time spent before loading out of the next Update.
		lastTime = Time.time;
	}
	
	// update the timer, call once per frame
	public void Update()
	{
		// Frozen in the level editor; ForceUpdate still advances the clock.
		if (!ConfigSwitcher.IsLevelEditor)
		{
			timeElapsed = Time.time - lastTime;
			if (isTimerRunning)
			{
				// For example, a 0.5 s frame at scale factor 2 adds 1 s.
				timeCounter += timeElapsed * timeScaleFactor;
			}
			currentTime = timeCounter;
			lastTime = Time.time;	
		}
	}
	
	public bool IsTimerRunning()
	{
		return this.isTimerRunning;	
	}
	
	// forces the timer to update its internal clock
	public void ForceUpdate()
	{
		timeElapsed = Time.time - lastTime;
		if (isTimerRunning)
		{
			this.timeCounter += timeElapsed * timeScaleFactor;
		}
		currentTime = timeCounter;
		lastTime = Time.time;
	}
	
	// changes the rate at which the timer increments
	public void ChangeScaleFactor(float value)
	{
		this.timeScaleFactor = value;	
	}
	
	// forcibly sets the value of the timer counter
	public void forceTime(float time)
	{
		// currentTime, and with it the formatted time, catches up only on the next Update.
		this.timeCounter = time;	
	}
	
	// resets timer counters to 0 and starts up the timer (should be called before using any other function)
	public void setupTimer()
	{
		this.timeElapsed = 0f;
		this.lastTime = 0f;
		this.timeCounter = 0f;
		
		this.currentTime = 0f;
		
		this.lastTime = Time.time;
		this.isTimerRunning = true;
	}
	
	public void startTime()
	{
		this.isTimerRunning = true;
		// Restarting the reference time keeps the paused interval out of the count.
		this.lastTime = Time.time;
	}
	
	public void stopTime()
	{
		// Time since the last Update before stopping is not counted.
		this.isTimerRunning = false;
	}
	
	public void resetTime()
	{
		this.timeElapsed = 0f;
		this.lastTime = 0f;
		this.timeCounter = 0f;
		
		this.currentTime = 0f;
		
		this.lastTime = Time.time;
	}
	
	public void resetTimeRandom(float max)
	{
		this.resetTime();
		this.Update();
		// The random value only affects getFormattedTime until the next Update copies timeCounter
		// back.
		this.currentTime = UnityEngine.Random.value * max;
	}
	
	// returns the current value of the timer in seconds
	public float getTime()
	{
		return timeCounter;
	}
	
	public float getElapsed()
	{
		return timeElapsed;	
	}
	
	// returns the current value of the timer in a mm:ss format
	public string getFormattedTime()
	{
		int minutes, seconds;
		float microseconds;
		
		// For example, 125.7 s gives "02:05"; 100 minutes or more gives three minute digits.
		minutes = (int)(currentTime / 60);
		seconds = (int)(currentTime % 60);
		microseconds = currentTime * 1000;
		microseconds = (int) microseconds % 99;
		
		string a, b, c;
		
		b = seconds.ToString();
		if (b.Length < 2)
		{
			b = "0" + b;
		}
		a = minutes.ToString();
		if (a.Length < 2)
		{
			a = "0" + a;
		}
		c = microseconds.ToString();
		if (c.Length < 2)
		{
			c = "0" + c;
		}
		
		string temp = a + ":" + b;
		
		return temp;
	}
	
	#endregion
}
