// Stand-in for the Google Analytics v4 plugin (GoogleAnalyticsV4): logs screens and events to the console and keeps the last of each.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;

	public string lastScreen;
	public string lastEventCategory, lastEventAction, lastEventLabel;
	public long lastEventValue;
	public int hits;

	void Awake()
	{
		instance = this;
	}

	public void LogScreen(string title)
	{
		lastScreen = title;
		hits++;
		Debug.Log("Analytics screen: " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		lastEventCategory = eventCategory;
		lastEventAction = eventAction;
		lastEventLabel = eventLabel;
		lastEventValue = value;
		hits++;
		Debug.Log("Analytics event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
