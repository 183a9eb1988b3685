using System;
using System.Collections.Generic;
using System.IO;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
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

        /// <summary>
        /// Removes each structure's engineering job file (named after its job name, in its model's
        /// folder); a file that is not there is passed over.
        /// </summary>
        public void DeleteEngineeringJobFiles(IEnumerable<EngineeringFileProperties> engineeringFiles)
        {
            foreach (EngineeringFileProperties properties in engineeringFiles)
            {
                string path = GetEngineeringJobFile(properties);
                if (path != null && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// Writes each structure's engineering job file in its model's folder: its job name and
        /// number and the transaction and structure references the engineering program shows.
        /// A structure with no model folder or no job name gets none.
        /// </summary>
        public void CreateEngineeringJobFiles(IEnumerable<EngineeringFileProperties> engineeringFiles)
        {
            foreach (EngineeringFileProperties properties in engineeringFiles)
            {
                string path = GetEngineeringJobFile(properties);
                if (path != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllLines(path, new[]
                    {
                        "JobName=" + properties.JobName,
                        "JobNumber=" + properties.JobNumber,
                        "TransactionReference=" + properties.TransactionReference,
                        "StructureReference=" + properties.StructureReference
                    });
                }
            }
        }

        private static string GetEngineeringJobFile(EngineeringFileProperties properties)
        {
            if (string.IsNullOrWhiteSpace(properties.JobName))
            {
                return null;
            }

            DirectoryPath modelPath = ModelRetrievalAPI.GetModelPathByOwnerId(properties.StructureDatabaseId);
            if (modelPath == null || string.IsNullOrEmpty(modelPath.FullPath))
            {
                return null;
            }

            string fileName = string.Join("_", properties.JobName.Split(Path.GetInvalidFileNameChars()));
            return Path.Combine(modelPath.FullPath, fileName + EngineeringJobFileExtension);
        }

        /// <summary>
        /// The extension of an engineering job file.
        /// </summary>
        public const string EngineeringJobFileExtension = ".job";
    }
}
