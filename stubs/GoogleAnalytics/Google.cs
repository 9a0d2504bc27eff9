// Stand-in for the Google Analytics Unity plug-in: events are kept and printed, not sent.
public class Google {
    public static GoogleAnalyticsLogger analytics = new GoogleAnalyticsLogger();
}
