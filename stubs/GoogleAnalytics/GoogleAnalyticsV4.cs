// Stand-in for the Google Analytics v4 plugin (GoogleAnalyticsV4): logs screens and events to the console.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;

	void Awake()
	{
		instance = this;
	}

	public void LogScreen(string title)
	{
		Debug.Log("Analytics screen: " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("Analytics event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
