using MacroHelpers.UserTest;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace MacroHelpers.Helpers
{
    /// <summary>
    /// Assists getting the RAM and CPU Before and After a Test Step. 
    /// </summary>
    internal static class PerformanceTrackingHelper
    {
        private static PerformanceSnapshot _startingSnapshot = null;
        private static PerformanceMetrics _backgroundResult = null;
        private static Thread _thread = null; 
        private static readonly object _lockObj = new object();

        /// <summary>
        /// Start Monitoring CPU and RAM for some spawned thread. 
        /// </summary>
        public static void StartTracking()
        {
            // Save the beginning snapshot.
            _startingSnapshot = PerformanceSnapshot.TakeSnapshot();

            // Monitor CPU and RAM.
            _thread = new Thread(BackgroundThreadOnDoWork);
            _thread.Start();
        }

        private static void BackgroundThreadOnDoWork()
        {
            // background thread to track things.
            float memory = 0;
            int cpu = 0;

            try
            {
                // Samples peaks until aborted; each pass takes over a second because the CPU
                // sample itself sleeps.
                while (true)
                {
                    memory = Math.Max(GetMemoryInMB(), memory);
                    cpu = Math.Max(GetCPUUsage(), cpu);

                    Thread.Sleep(200);
                }
            }
            catch (Exception ex)
            {
                // Results are saved only on abort; any other exception ends the thread with no
                // result and StopTracking then waits forever.
                if (ex is ThreadAbortException)
                {
                    // Save the results of the thread. 
                    PerformanceMetrics metrics = new PerformanceMetrics();
                    metrics.PeakRAMUsage = memory;
                    metrics.PeakCPUUsage = cpu;

                    lock (_lockObj)
                    {
                        _backgroundResult = metrics;
                    }
                }
            }
        }

        private static float GetMemoryInMB()
        {
            Process proc = Process.GetCurrentProcess();
            try
            {
                // Bytes to megabytes: 1048576 bytes gives 1.0.
                return (float)(proc.WorkingSet64 / 1024f) / 1024f;
            }
            catch (Exception ex)
            {
                if (ex is ThreadAbortException) { throw ex; }
            }

            return 0f;
        }

        private static int GetCPUUsage()
        {
            string processName = Process.GetCurrentProcess().ProcessName;

            // The first NextValue of a counter is always 0, so a second reading a second later
            // gives the real rate. The value is per core summed, so it can exceed 100 on
            // multi-core machines.
            PerformanceCounter cpuCounter = new PerformanceCounter("Process", "% Processor Time", processName);

            cpuCounter.NextValue();
            Thread.Sleep(1000);

            return (int)cpuCounter.NextValue();
        }

        /// <summary>
        /// Stop Monitoring CPU and RAM.
        /// </summary>
        /// <returns>Info to be saved in the TestStep. </returns>
        public static TestStepPerformanceInfo StopTracking()
        {
            // Force canceling the thread and capturing its results.
            _thread.Abort();

            // If the background tasks haven't set the metrics result, wait for them.
            while (true)
            {
                lock(_lockObj)
                {
                    if (_backgroundResult != null)
                    {
                        break;
                    }
                }
                Thread.Sleep(200);
            }

            // Save the ending snapshot.
            PerformanceSnapshot endingSnapshot = PerformanceSnapshot.TakeSnapshot();

            // Start and end memory count toward the peak, since sampling can miss short spikes.
            _backgroundResult.PeakRAMUsage = Math.Max(_backgroundResult.PeakRAMUsage, Math.Max(_startingSnapshot.RAMUsage, endingSnapshot.RAMUsage));

            TestStepPerformanceInfo snapshot = _startingSnapshot.GetSnapshotDifferent(endingSnapshot, _backgroundResult);

            // Reset so the next StartTracking begins with no stale result.
            _startingSnapshot = null;
            _backgroundResult = null;
            _thread = null;

            return snapshot;
        }

        /// <summary>
        /// An initial compilation of the maximum CPU and RAM usage overall.
        /// </summary>
        private class PerformanceMetrics
        {
            // Peak Usage of the RAM, in MB. 
            public float PeakRAMUsage { get; set; }

            // Peak Usage of the CPU, in percent. 
            public int PeakCPUUsage { get; set; }
        }

        /// <summary>
        /// Point in time snapshot of CPU and RAM. 
        /// Calculates the difference between when this instance was made, and a new one (via GetSnapshotDifferent).
        /// </summary>
        private class PerformanceSnapshot
        {
            // When this snapshot was created. 
            public DateTime TimeStamp { get; set; }
            
            // Ram usage when this snapshot was created.
            public float RAMUsage { get; set; }

            private PerformanceSnapshot()
            {
            }

            public static PerformanceSnapshot TakeSnapshot()
            {
                return new PerformanceSnapshot()
                {
                    TimeStamp = DateTime.Now, 
                    RAMUsage = GetMemoryInMB(),
                };
            }

            /// <summary>
            /// Get the difference between the calling snapshot and the given snapshot.
            /// </summary>
            /// <param name="endingSnapshot">Ending snapshot to get the different for. </param>
            /// <returns>Difference as a TestStepPerformanceInfo.</returns>
            public TestStepPerformanceInfo GetSnapshotDifferent(PerformanceSnapshot endingSnapshot, PerformanceMetrics metrics)
            {
                return new TestStepPerformanceInfo()
                {
                    EndingRAMUsage = endingSnapshot.RAMUsage, 
                    StartingRAMUsage = this.RAMUsage, 
                    PeakRAMUsage = metrics.PeakRAMUsage,
                    PeakCPUUsage = metrics.PeakCPUUsage,
                    Time = endingSnapshot.TimeStamp - this.TimeStamp
                };
            }
        }
    }
}
