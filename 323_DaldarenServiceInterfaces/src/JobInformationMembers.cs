using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>What part 283's export reads of a job: its information (part 325's
    /// JobInformationProperties, which the job report of part 186 lists too).</summary>
    public static class JobInformationMembers
    {
        extension(IJob job)
        {
            /// <summary>The job's information among its settings; an empty one (no designer
            /// recorded) when the job keeps none.</summary>
            public JobInformationProperties JobInfoProperties
            {
                get { return (job.GetSettings<DisplayJobInformationProperties>() ?? new DisplayJobInformationProperties()).ContainedProperties; }
            }
        }
    }
}
