/*
 * Model events and lookups: notifying that a model was saved, and finding a structure's owner
 * facility and engineering file path.
 */
using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Integration.FramingModel;

namespace LormeNix.ManagementApp.Interfaces.Model
{
    public interface IManagementModelAPI
    {
        void ModelSaved(Guid modelId, DateTime modelsavedDateTime);
        /// <summary>
        /// This overload also carries change information through IModelChangeInfoAccessor.
        /// </summary>
        void ModelSaved(Guid modelId, DateTime modelsavedDateTime, IModelChangeInfoAccessor changedInfo);

        Guid GetOwnerFacilityIdForStructure(Guid structureId);
        DirectoryPath GetEngineeringJobFilePath(Guid structureId);
    }
}
