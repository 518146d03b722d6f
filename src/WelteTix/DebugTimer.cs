/*
 * Simple profiling helper that starts timing on construction and logs elapsed milliseconds with
 * labels. Each trace also shows the time since the previous trace; the first delta equals the
 * total, since the last value starts at zero.
 */
using UnityEngine;
using System.Diagnostics;

namespace WelteTix {
	public class DebugTimer {
		private Stopwatch stopwatch;
		private long lastElapsedTime;

		public DebugTimer() {
	        stopwatch = new Stopwatch();
			stopwatch.Start();
		}

		public void Trace(string desc) {
			long ms = stopwatch.ElapsedMilliseconds;
	        UnityEngine.Debug.Log("DebugTimer: " + desc + " " + ms + "ms (Delta " + (ms - lastElapsedTime) + "ms)");
			lastElapsedTime = ms;
		}

		public long Millisecs {
			get { return stopwatch.ElapsedMilliseconds; }
		}
	}
}
