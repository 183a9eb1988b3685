using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Integration.FramingModel;

namespace LormeNix.ModelApp.Interfaces
{
    /// <summary>
    /// Exposes the methods for the LormeNix.ModelApp.RunTime to work.
    /// </summary>
    public interface IModelApp
    {
        /// <summary>
        /// Displays an existing model in BC.
        /// </summary>
        /// <param name="modelId">The model ID of the model to be displayed.</param>
        /// <param name="structureId">The structure ID of the structure to be displayed.</param>
        /// <param name="engineeringJobFile">The DKS engineering job associated with the model to be displayed.</param>
        void DisplayModel(Guid modelId, Guid structureId, string engineeringJobFile);

        /// <summary>
        /// Displays an existing model in BC.
        /// </summary>
        /// <param name="modelId">The model ID of the model to be displayed.</param>
        /// <param name="modelFilePath">The fully qualified path of the model to be displayed.</param>
        /// <param name="engineeringJobFile">The DKS engineering job associated with the model to be displayed.</param>
        void DisplayModel(Guid modelId, string modelFilePath, string engineeringJobFile);

        /// <summary>
        /// Display an existing model in BC.
        /// </summary>
        /// <param name="options">A DisplayModelOptions object.</param>
        void DisplayModel(DisplayModelOptions options);

        /// <summary>
        /// Display an existing model in BC with a specific configuration code.
        /// </summary>
        /// <param name="options">A DisplayModelOptions object.</param>
        /// <param name="configurationCode">The configuration code that determines the behavior of BC when opening the job.</param>
        void DisplayModel(DisplayModelOptions options, string configurationCode);
        
        /// <summary>
        /// Gets the framing model for the specified model ID.
        /// </summary>
        /// <param name="modelId">The model ID for which to retrieve the framing model.</param>
        /// <param name="creationArgs">Envoking the constructor for the ModelXmlFileFramingModel object type with User Interaction Arguements 'creationArgs'.
        ///     Can also be an empty set. </param>
        [Obsolete("This interface function is obsolete.  Please use GetModelInfo instead.  This can be removed once changes are made so all programs compile and it is verified that no other programs will be broken by it's removal.")]  
        IFramingModel GetFramingModel(Guid modelId, FramingModelCreationArgs creationArgs = null);

        /// <summary>
        /// Gets the framing model, design properties, and broken rules for the specified model ID.
        /// </summary>
        /// <param name="modelId">The model ID for which model information is to be retrieved.</param>
        /// <param name="useOpenJobCache">Optional: optimizes processing time, if true, if the model is open, the model will not be reloaded from disk to memory.</param>
        /// <param name="creationArgs">Envoking the constructor for the ModelXmlFileFramingModel object type with User Interaction Arguements 'creationArgs'.
        ///     Can also be an empty set. </param>
        IModelInfo GetModelInfo(Guid modelId, bool useOpenJobCache = false, FramingModelCreationArgs creationArgs = null);

        /// <summary>
        /// Gets the framing model, design properties, and broken rules for the specified model ID.
        /// </summary>
        /// <param name="fileName">The source model file to retrieve information from.</param>
        /// <param name="useOpenJobCache">Optional: optimizes processing time, if true, if the model is open, the model will not be reloaded from disk to memory.</param>
        /// <param name="creationArgs">Envoking the constructor for the ModelXmlFileFramingModel object type with User Interaction Arguements 'creationArgs'.
        ///     Can also be an empty set. </param>
        IModelInfo GetModelInfo(string fileName, bool useOpenJobCache = false, FramingModelCreationArgs creationArgs = null);

        /// <summary>
        /// The file name is the design model file whose site-specific options are read.
        /// </summary>
        IModelSiteSpecificOptionsInfo GetModelSiteSpecificOptions(string filename);

        IEnumerable<string> GetTMDLAvailableTractGroups(string filename);

        /// <summary>
        /// Only the framing models named in the second argument are requested from the file.
        /// </summary>
        IMultiModelInfo GetTMDLModelInfo(string filepath, IEnumerable<string> specificFramingModels);
        IMultiModelInfo GetOptionsModelInfo(string filepath);
        void ExportSiteSpecificTractFile(string sourceFile, string destinationFile, string selectedOptionGroup);

        /// <summary>
        /// The job portal is passed as an object, so callers must supply the instance the
        /// implementation expects.
        /// </summary>
        void ExportSiteSpecificOptionModel(object jobPortal, string fileName, List<Guid> exportOptions);

        bool CheckIsJobLocked(string jobFileNameWithFullPath);

        void CloseSiteSpecificJob(object jobPortal, string fileName);

        void CloseJob(object jobPortal, string fileName);

        void SaveJob(object jobPortal);

        /// <summary>
        /// The control is passed and returned as an object, which keeps this contract free of a
        /// specific UI type.
        /// </summary>
        object PopulateOptionManagerControl(object control, string fileName, bool createNew);

        void ProcessChangedOptionsJobData(object control, object jobPortal);
       
        /// <summary>
        /// Clears what GetModelInfo keeps when useOpenJobCache is true.
        /// </summary>
        void ReleaseOpenJobCache();

        /// <summary>
        /// Imports model info into the root folder of a job specified in the fileName.
        /// </summary>
        /// <param name="fileName">The file to import model info from.</param>
        /// <param name="modelID">The model ID for the model to be imported.</param>
        /// <param name="filesToKeep">List of files to not delete when copying files.</param>
        /// <param name="copyModelFilesOnly">True to copy only model files.</param>
        /// <param name="creationArgs">Envoking the constructor for the ModelXmlFileFramingModel object type with User Interaction Arguements 'creationArgs'.
        ///     Can also be an empty set. </param>
        IModelInfo ImportModelInfo(string fileName, Guid modelID, IList<string> filesToKeep, bool copyModelFilesOnly, FramingModelCreationArgs creationArgs = null);

        /// <summary>
        /// Imports model info into the root folder of a job specified in the fileName.
        /// </summary>
        /// <param name="fileName">The file to import model info from.</param>
        /// <param name="modelID">The model ID for the model to be imported.</param>
        /// <param name="modelFilePath">The path and file name of the model to import. This can be different than the fileName. Such as when
        /// importing a downloaded TMDL file.</param>
        /// <param name="filesToKeep">List of files to not delete when copying files.</param>
        /// <param name="copyModelFilesOnly">True to copy only model files.</param>
        /// <param name="creationArgs">Envoking the constructor for the ModelXmlFileFramingModel object type with User Interaction Arguements 'creationArgs'.
        ///     Can also be an empty set. </param>
        IModelInfo ImportModelInfo(string fileName, Guid modelID, string modelFilePath, IList<string> filesToKeep, bool copyModelFilesOnly, FramingModelCreationArgs creationArgs = null);

        /// <summary>
        /// Gets the library groups and member groups for the specified organization.
        /// </summary>
        /// <param name="org">The organization for which to retrieve library groups.</param>
        /// <param name="type">Required: Used to determine which library group element type to load.  Wall, Floor, or Roof</param>
        IEnumerable<ILibraryGroup> GetLibraryGroups(Common.IOrganization org, WoodWallComponentType type);

        /// <summary>
        /// Returns the job properties grouped by category for the given model.
        /// </summary>
        IEnumerable<IJobPropertyGroup> GetJobPropertyData(Guid modelId);

        void TurnOffTrussLibraries(string modelFilePath);

        IEnumerable<IJobPropertyGroup> GetJobProperties();

        /// <summary>
        /// Get the alias for all of the entity types that are supported in compliance
        /// </summary>
        /// <returns>A collection of alias names keyed by the entity type that will use the name</returns>
        IDictionary<EntityTypes.EntityTypeMember, string> GetMemberTypeAlias();
        
        /// <summary>
        /// The two flags decide whether the engineering job files and anything beyond the model are
        /// copied along with it.
        /// </summary>
        bool CopyModel(string sourceModelFile, string destinationModelFile, Guid modelId, bool copyEngineeringJobFiles, bool copyModelOnly);

        /// <summary>
        /// Gets the filters to use (based on membership) when determining if any models should be automatically synchronized in a job portal.
        /// </summary>
        /// <param name="fileName">The filename into which the models were synchronized.</param>
        /// <returns>The configured filters to use when determining if models can be synchronized.</returns>
        IModelSyncFilters GetSynchronizationFilters(string fileName);

        /// <summary>
        /// The model is chosen by ID, so it has to be open already.
        /// </summary>
        bool SaveOpenModel(Guid modelId);

        bool CheckForUnsavedModelChanges(Guid modelId);

        /// <summary>
        /// The truss names pick which trusses in the model are exported.
        /// </summary>
        bool ExportTrussesToTres(Guid modelId, List<string> trussNames);

        /// <summary>
        /// Tells if the current model has collaboration rules configured.
        /// </summary>
        /// <param name="modelFilePath"></param>
        /// <returns></returns>
        bool CollaborationRulesAreSet(string modelFilePath);

        /// <summary>
        /// Returns the walls which are modeled on the plan level, in the given design model.
        /// </summary>
        /// <param name="modelFilePath">A valid design model file.</param>
        /// <param name="wallIds">A valid collection of walls to be found.</param>
        /// <returns>A collection of walls found. Null if nothing found or upon an error condition.</returns>
        Dictionary<Guid, object> GetModeledWalls(string modelFilePath, List<Guid> wallIds);

        /// <summary>
        /// Loads the names that GetMemberTypeAlias returns.
        /// </summary>
        void LoadAliases();

        /// <summary>
        /// Gets horizontal member payload (connections, etc.) for a job in which post and beam
        /// design is performed.
        /// </summary>
        /// <param name="modelFilePath">The source model file to retrieve information from.</param>
        /// <returns>HorizontalMemberPayloadCollection</returns>
        IEnumerable<Object> GetHorizontalMemberPayloadCollection(string modelFilePath);

        /// <summary>
        /// Retrieves the Job Connection and Building Code information from a model file.
        /// </summary>
        /// <param name="modelFilePath">The model file.</param>
        /// <param name="buildingCode">Out: The Building Code information.</param>
        /// <param name="jobId">Out: The Job ID.</param>
        /// <param name="facilityId">Out: The Facility ID.</param>
        /// <returns>The Job Connection List.</returns>
        List<ConnectionData> GetJobConnectionData(string modelFilePath, out IBuildingCode buildingCode, out Guid jobId, out Guid facilityId);

        /// <summary>
        /// Gets the user defined shared material lists in a model file.
        /// </summary>
        /// <param name="modelFilePath">The model file to read.</param>
        /// <returns>The list of names of the user defined shared material lists.</returns>
        IEnumerable<string> GetUserDefinedMaterialLists(string modelFilePath);
    }
}
