using System;
using System.Collections.Generic;
using System.Reflection;

namespace Daldaren.Shared.Analytics.Reporting
{
    /// <summary>
    /// A receiver of usage reports; the program hands its receivers in through the job portal
    /// (IJobPortalEx.AnalyticProviders).
    /// </summary>
    public interface IAnalyticProvider
    {
        void SendReport(AnalyticReport report);
    }

    /// <summary>
    /// One use of a feature on a job: which feature (its assembly), on which job, when.
    /// </summary>
    public class AnalyticReport
    {
        public string Feature { get; set; }

        public Guid JobId { get; set; }

        public string JobName { get; set; }

        public DateTime TimeUtc { get; set; }
    }

    public static class AnalyticReportHelper
    {
        /// <summary>
        /// Reports that the calling feature ran on the job, to each provider in turn.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void CreateAndSendReport(IEnumerable<IAnalyticProvider> providers, Guid jobId, string jobName)
        {
            var report = new AnalyticReport
            {
                Feature = Assembly.GetCallingAssembly().GetName().Name,
                JobId = jobId,
                JobName = jobName,
                TimeUtc = DateTime.UtcNow
            };
            foreach (IAnalyticProvider provider in providers ?? new IAnalyticProvider[0])
                provider.SendReport(report);
        }
    }
}
