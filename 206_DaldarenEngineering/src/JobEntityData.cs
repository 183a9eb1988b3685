using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Engineering
{
    /// <summary>
    /// The data of a job that the member export writes: the job's name, its designable members
    /// and the material list lines of its levels.
    /// </summary>
    public class JobEntityData
    {
        private readonly List<EntityMember> members = new List<EntityMember>();
        private readonly List<IMaterialData> materialData = new List<IMaterialData>();

        private JobEntityData(string jobName)
        {
            JobName = jobName;
        }

        public static JobEntityData CreateJobEntityData(IJobPortalEx jobPortal)
        {
            return new JobEntityData(jobPortal.Name);
        }

        public string JobName { get; }

        public IList<EntityMember> Members
        {
            get { return members; }
        }

        public IList<IMaterialData> MaterialData
        {
            get { return materialData; }
        }

        public void AddEntityMember(EntityMember member)
        {
            members.Add(member);
        }

        public void AddMaterialData(IMaterialData[] data)
        {
            if (data != null)
                materialData.AddRange(data);
        }
    }
}
