/*
 * Measures elapsed seconds with the Windows high-resolution counter: Start stores the count and
 * Elapsed divides the counts since then by the ticks-per-second frequency, giving 0 before Start.
 * Example: 500,000 ticks at 10,000,000 per second is 0.05 s.
 */
using System;
using System.Runtime.InteropServices;

namespace TankGameMDX {
    class pTimer {
	private long lMyFrequency;
	private long lMyStart,lMyStop;
	
	[DllImport("Kernel32.dll")]
	private static extern bool QueryPerformanceCounter(
		out long lpPerformanceCount);

	[DllImport("Kernel32.dll")]
	private static extern bool QueryPerformanceFrequency(
		out long lpFrequency);
	
	public pTimer() {
	    lMyStart = 0;
	    lMyStop = 0;
	    QueryPerformanceFrequency(out lMyFrequency);
	}
	
	public void Start() {
	    QueryPerformanceCounter(out lMyStart);
	}
	
	public Double Elapsed() {
	    if(lMyStart == 0)
		return(0.0);
	    QueryPerformanceCounter(out lMyStop);
	    return((Double)(lMyStop-lMyStart)/(Double)lMyFrequency);
	}
    }
}
