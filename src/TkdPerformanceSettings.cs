/*
 * Always reports the device as not low-end, so the low-quality note in settings stays hidden.
 */
using UnityEngine;

public static class TkdPerformanceSettings
{
	public static bool GetIsLowEndDevice ()
	{
		return false;
	}
}
