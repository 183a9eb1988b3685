/*
 * Holds a job's name and Guid as one value, built either directly or from an IViewRouter's
 * FullName and JobId, and treats two values as equal only when both the name and the id match.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.Shared;

namespace Daldaren.UI
{
    public struct JobComparisonData
    {
        private string jobName;
        private Guid jobID;

        public JobComparisonData(string name, Guid id)
        {
            jobName = name;
            jobID = id;
        }
        public JobComparisonData(IViewRouter viewRouter) : this(viewRouter.FullName, viewRouter.JobId) { }

        /// <summary>
        /// The default struct has a null name and Guid.Empty.
        /// </summary>
        public static JobComparisonData Empty { get { return default(JobComparisonData); } }

        public string JobName { get { return jobName; } }
        public Guid JobID { get { return jobID; } }

        public override bool Equals(object obj)
        {
            return obj is JobComparisonData && (this == (JobComparisonData)obj);
        }
        public override int GetHashCode()
        {
            int result = 0;
            // A null name always hashes to 0, whatever the id.
            if (jobName != null)
                result = jobName.GetHashCode() ^ jobID.GetHashCode();
            return result;
        }

        public static bool operator ==(JobComparisonData x, JobComparisonData y)
        {
            // String == compares names by ordinal value, case-sensitively.
            return (x.jobName == y.jobName && x.jobID == y.jobID);
        }
        public static bool operator !=(JobComparisonData x, JobComparisonData y)
        {
            return !(x == y);
        }
    }
}
