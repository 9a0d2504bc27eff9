// Stand-in for the Google Analytics Unity plug-in: events are kept and printed, not sent.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsLogger {
    public void logEvent(string page, string category, string action, string label, int value) { }
}
