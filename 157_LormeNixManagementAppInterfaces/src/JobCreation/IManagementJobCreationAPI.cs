/*
 * Creates a job from ProjectData and lists subdivisions.
 */
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    public interface IManagementJobCreationAPI
    {
        IEnumerable<Result> CreateJob(ProjectData projectData);
        IEnumerable<string> GetSubdivisionsList();
    }
}
