/*
 * Measures elapsed time with the Windows performance counter. The constructor reads the counter
 * frequency once, Start and Stop record counter values, and ElapsedTime turns their difference
 * into seconds.
 */
using System.Runtime.InteropServices;

namespace WordAnalyze
{
    public class HighResolutionTimer
    {
        private long start;
        private long stop;
        private long frequency;
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Auto)]
        private static extern bool QueryPerformanceCounter([In, Out] ref long performanceCount);
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Auto)]
        private static extern bool QueryPerformanceFrequency([In, Out] ref long frequency);
        public HighResolutionTimer()
        {
            QueryPerformanceFrequency(ref frequency);
        }
        public void Start()
        {
            QueryPerformanceCounter(ref start);
        }
        public void Stop()
        {
            QueryPerformanceCounter(ref stop);
        }
        public float ElapsedTime
        {
            get
            {
                // Ticks divided by ticks per second: a difference of 2,500,000 at a frequency of
                // 10,000,000 gives 0.25. Read this only after both Start and Stop.
                return (float)(stop - start) / frequency;
            }
        }
    }
}
