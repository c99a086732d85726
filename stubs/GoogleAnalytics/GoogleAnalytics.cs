// Stand-in for the Google Analytics plugin: GoogleAnalytics.Instance.LogEvent writes each event to the
// log instead of sending it.
using UnityEngine;

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

    public void LogEvent(string eventName)
    {
        Debug.Log("Analytics event: " + eventName);
    }

    public void LogEvent(string category, string action, long value)
    {
        Debug.Log("Analytics event: " + category + " / " + action + " / " + value);
    }
}
