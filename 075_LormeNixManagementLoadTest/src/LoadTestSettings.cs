/*
 * Holds one test's parsed settings as read-only properties, set once by the constructor. Fields
 * that a given test type does not use keep the parser's defaults of empty strings and Guid.Empty.
 */
using System;

namespace LormeNix.Management.LoadTest
{
    public class LoadTestSettings
    {
        /// <summary>
        /// The argument order differs from the assignment order: waitTime comes before
        /// importPatternId here.
        /// </summary>
        public LoadTestSettings(string testName, string modelPath, int loopCount, int waitTime, Guid importPatternId, string syncStructureReference, string syncOtReference, string reportName, string structureId)
        {
            this.TestName = testName;
            this.ModelPath = modelPath;
            this.LoopCount = loopCount;
            this.ImportPatternId = importPatternId;
            this.WaitTime = waitTime;
            this.SyncStructureReference = syncStructureReference;
            this.SyncOtReference = syncOtReference;
            this.ReportName = reportName;
            this.StructureId = structureId;
        }
        /// <summary>
        /// Seconds to pause after the test; the runner multiplies it by 1000 for Thread.Sleep.
        /// </summary>
        public int WaitTime { get; }
        public string SyncStructureReference { get; }
        public string SyncOtReference { get; }
        public string ReportName { get; }
        public string StructureId { get; }
        public string TestName { get; }
        public string ModelPath { get; }
        public int LoopCount { get; }
        public Guid ImportPatternId { get; }
    }
}
