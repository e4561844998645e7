/*
 * Waits frame by frame in real time, so it keeps running while Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections;

public static class StaticCoroutine {

	public static IEnumerator WaitForRealTime(float delay)
	{
	    float pauseEndTime = Time.realtimeSinceStartup + delay;
	    while (Time.realtimeSinceStartup < pauseEndTime)
	    {
	        yield return 0;
	    }
	}
}
