/*
 * Imports a job from a file path. shellId defaults to Guid.Empty and eventAggregator to null.
 */
using System;
using System.Collections.Generic;
using Prism.Events;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IManagementJobImportAPI
    {
        IEnumerable<Result> ImportJob(string filePath, JobType jobType, Guid shellId = new Guid(), IEventAggregator eventAggregator = null);
    }
}
