/*
 * Holds job containers in a linked list and finds them by linear search on their current ID, so a
 * container rekeyed through its ID property is found under the new value.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common;

namespace LormeNix.Engineering.JobManager
{
    internal class JobManager
    {
        #region Private Members

        private LinkedList<JobContainer> _jobList = new LinkedList<JobContainer>();

        #endregion

        #region Constructors
        public JobManager()
        {

        }
        #endregion

        #region Public Members


        /// <summary>
        /// Gets an IJob collection.
        /// </summary>
        /// <value>The current IJob collection</value>
        public IEnumerable<JobContainer> JobList
        {
            get { return _jobList; }
        }

        public JobContainer GetJob(Guid jobID)
        {
            // Returns the first container with that ID; an empty ID always gives null.
            if (jobID != Guid.Empty && _jobList != null)
            {

                for(var job = _jobList.First; job != null; job = job.Next)
                {
                    if (job.Value.ID == jobID)
                    {
                        return job.Value;
                    }
                }
            }

            return null;
        }

        public bool AddJob(JobContainer job)
        {
            bool successfulAdd = false;
            // Rejects null and any job whose ID is already present, returning false.
            if (job != null && GetJob(job.ID) == null)
            {
                _jobList.AddLast(job);
                successfulAdd = true;
            }

            return successfulAdd;
        }

        public bool RemoveJob(JobContainer job)
        {
            bool successfulRemoval = false;
            // Returns true for any non-null job, whether or not it was in the list.
            if( job != null )
            {
                _jobList.Remove(job);

                successfulRemoval = true;
            }

            return successfulRemoval;
        }

        #endregion
    }
}
