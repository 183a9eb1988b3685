using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The structures' job names (the facility's job name configuration), kept in the database.
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// Each structure of the facility with the references, job name and number its engineering
        /// job file is named by.
        /// </summary>
        public List<EngineeringFileProperties> GetEngineeringFilePropertiesForAllStructures(Guid facilityId)
        {
            return (List<EngineeringFileProperties>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetEngineeringFilePropertiesForAllStructures, typeof(Structure), facilityId);
        }

        /// <summary>
        /// Gives every structure of the facility the job name that the configuration builds.
        /// </summary>
        public void UpdateAllStructuresWithCurrentJobNames(JobNameConfigurationSettings settings, Guid facilityId)
        {
            TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.UpdateAllStructuresWithCurrentJobNames, typeof(Structure), settings, facilityId);
        }
    }
}
