// Stand-in for the Google Analytics Unity plug-in: events are kept and printed, not sent.
using System.Collections.Generic;

public class GoogleAnalyticsLogger {
    /// <summary>Every event logged so far, as "page/category/action/label/value".</summary>
    public readonly List<string> events = new List<string>();

    public void logEvent(string page, string category, string action, string label, int value) {
        string text = page + "/" + category + "/" + action + "/" + label + "/" + value;
        lock (events) events.Add(text);
        UnityEngine.Debug.Log("Analytics event (not sent): " + text);
    }
}
