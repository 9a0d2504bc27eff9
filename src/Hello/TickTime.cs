/*
 * Measures seconds elapsed since construction or the last Reset by reading the Stopwatch timestamp
 * and scaling ticks by the inverse of its frequency.
 */
using UnityEngine;
using System.Diagnostics;

namespace Hello {
	public class TickTime
	{
		private long start;
		private float secondsPerTick;

		public TickTime(){
			Reset();
		}

		public float Now(){
			long elapsedTicks = Stopwatch.GetTimestamp() - start;
			return elapsedTicks * secondsPerTick;
		}

		public void Reset(){
			start = Stopwatch.GetTimestamp();
			secondsPerTick = 1f / Stopwatch.Frequency;
		}
	}
}
