// Stand-in for the Google Analytics Unity plug-in: events are printed, not sent.
public class GoogleAnalyticsLogger {
    public void logEvent(string page, string category, string action, string label, int value) {
        string text = page + "/" + category + "/" + action + "/" + label + "/" + value;
        UnityEngine.Debug.Log("Analytics event (not sent): " + text);
    }
}
