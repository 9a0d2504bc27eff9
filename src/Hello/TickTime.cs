using UnityEngine;
using System.Diagnostics;

namespace Hello {
	public class TickTime
	{
		private long start;
		private float freq;

		public TickTime(){
			Reset();
		}

		/// <summary>
		/// Returns seconds since construction or the last Reset, taken from the Stopwatch tick
		/// count.
		/// </summary>
		public float Now(){
			long now = Stopwatch.GetTimestamp() - start;
			float value = now * freq;
			return value;
		}

		public void Reset(){
			start = Stopwatch.GetTimestamp();
			freq = 1f / Stopwatch.Frequency;
		}
	}
}
