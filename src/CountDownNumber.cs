/*
 * Counts down in real time: once StartCount arms it, each Update that comes at least tick seconds
 * after the last firing passes the current value to the callback and then decrements it.
 * PauseCount, ResumeCount and StopCount only flip isStarted.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownNumber : MonoBehaviour {
	private float tick = 0;
	private float lastTimeTick = 0;
	bool isStarted = false;
	
	int seconds = 0;
	
	public CountDownEvent callbackEvent;
	
	public static CountDownNumber CreateClockInstance(bool dontDestroy) {
		GameObject gameObject = new GameObject("[CountDownNumber]");
		
		if (dontDestroy) {
			DontDestroyOnLoad(gameObject);
		}
		
		return gameObject.AddComponent<CountDownNumber>();
	}

	public void StartCount(float tick,int seconds,CountDownEvent callback) {
		this.tick = tick;
		this.callbackEvent = callback;
		this.seconds = seconds;
		
		isStarted = true;
	}
	
	void Update () {
		if (!isStarted) {
			return ;
		}
		if (isStarted && (Time.realtimeSinceStartup - lastTimeTick) >= tick) {
			lastTimeTick = Time.realtimeSinceStartup;
			if (callbackEvent != null) {
				callbackEvent(seconds);
			}
			seconds--;
			
			// Halts only after -1 has been delivered: seconds 3 yields 3, 2, 1, 0, -1, then stops
			// at -2.
			if (seconds<-1) {
				isStarted = false;
			}
		}
	}
	
	public void PauseCount() {
		isStarted = false;
	}
	
	public void ResumeCount() {
		isStarted = true;
	}
	
	public bool IsCounting {
		get {
			return isStarted;
		}
	}
	
	public void StopCount() {
		isStarted = false;
	}
}
