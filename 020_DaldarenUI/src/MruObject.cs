using System;

namespace Daldaren.UI
{
    /// <summary>
    /// One entry of the most recently used jobs (UISettings.MRUJobNames): the job file, the
    /// facility and structure it was opened for and, for a job from the cloud, its Dordatix
    /// project (0 for a local job).
    /// </summary>
    [Serializable]
    public class MruObject
    {
        public string JobLocation { get; set; }
        public Guid? FacilityID { get; set; }
        public Guid? StructureID { get; set; }
        public int DordatixProjectID { get; set; }

        public MruObject()
        {
        }

        public MruObject(string jobLocation, Guid? facilityID, Guid? structureID)
            : this(jobLocation, facilityID, structureID, 0)
        {
        }

        public MruObject(string jobLocation, Guid? facilityID, Guid? structureID, int dordatixProjectID)
        {
            JobLocation = jobLocation;
            FacilityID = facilityID;
            StructureID = structureID;
            DordatixProjectID = dordatixProjectID;
        }

        public override string ToString()
        {
            return JobLocation;
        }
    }
}
