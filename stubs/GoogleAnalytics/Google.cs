// Stand-in for the Google Analytics Unity plug-in: events are kept and printed, not sent.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Google {
    public static GoogleAnalyticsLogger analytics;
}
