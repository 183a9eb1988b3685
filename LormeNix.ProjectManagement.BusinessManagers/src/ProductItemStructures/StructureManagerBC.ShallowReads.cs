using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Structures read shallow (only part of their data): their job site information (the
    /// schedulable group screens of part 182 read it before showing it) and the saving of the
    /// fields a shallow read carries (the projects controller, part 182).
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// Reads the structure's job site information where it has not been read (a shallow
        /// structure holds only its id): the site it names is read and set on it. A structure with
        /// its site, or naming none, is left as it is.
        /// </summary>
        public void RealizeJobSiteInfo(Structure structure)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            if (structure.JobSiteInfo != null || structure.JobSiteInfoId == Guid.Empty)
            {
                return;
            }

            JobSiteInfo jobSiteInfo = ManagerBCMapper.Instance.GetManagerBC<JobSiteInfoManagerBC, JobSiteInfo>()
                .Get(structure.JobSiteInfoId, structure.JobSiteInfoDbId == 0 ? null : structure.JobSiteInfoDbId);
            if (jobSiteInfo != null)
            {
                structure.JobSiteInfo = jobSiteInfo;
            }
        }

        /// <summary>
        /// Saves the fields a shallow-read structure carries (name, reference, import pattern,
        /// level, category, estimates, building consent) through the structure DAC: its new time
        /// stamp.
        /// </summary>
        public SqlBinary UpdateShallowLoadedStructure(Structure structure)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            return ((StructureDAC)DAC).UpdateShallowLoadedStructure(structure);
        }
    }
}
