using Shared.UI.PropertyGrid.OptionManager;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Interface for utilized functionality related to external programs, such as model (REUSES/etc.) and engineering (INENG/ProRule/EAS) applications.
    /// </summary>
    public interface IExternalProgramsService
    {

        /// <summary>
        /// These flags tell whether the model and engineering plug-ins are present before any
        /// external program is launched.
        /// </summary>
        bool IsModelApplicationPlugInAvailable { get; }
        bool IsEngineeringApplicationPlugInAvailable { get; }

        /// <summary>
        /// Checks to see whether the shell is already open in another .NET application.
        /// </summary>
        /// <param name="jobFileNameWithFullPath">The complete path and file name for the .PLM, .IEJOB, or .JOB file (adsorbed through other methods and concontenated)</param>
        /// <param name="useAlternateJobPath">If false (for .PLM or .JOB), use the .IEJOB's job number directory</param>
        /// <returns>A boolean value indicating if the shell is available to be interacted with</returns>
        bool CheckIsJobFileLocked(string jobFileNameWithFullPath, bool useAlternateJobPath);

        ///<summary>
        /// Closes the structure root program and any child elevation or engineeing
        /// processes that have been launched by this structure's root program.
        /// </summary>
        /// <param name="jobInformation"></param>
        void CloseStructureJob(ExternalJobInformation jobInformation);
        /// <summary>
        /// Fills the option manager from the structure. createNew marks a new job, and the returned
        /// information is then passed to the save and process calls.
        /// </summary>
        ExternalJobInformation PopulateOptionManagerFromStructure(OptionManagerControl optionManager, Structure structure, bool createNew);
        /// <summary>
        /// Applies the options changed in the option manager to the job information.
        /// </summary>
        void ProcessChangedOptionsJobData(OptionManagerControl optionManager, ExternalJobInformation jobInformation);
        void SaveStructureJob(ExternalJobInformation jobInformation);
        /// <summary>
        /// Opening by database id and opening by entity are both supported.
        /// </summary>
        void OpenStructure(long structureDbId);
        void OpenStructure(Structure structure);
        /// <summary>
        /// Opens the elevation for a component item of the structure.
        /// </summary>
        void OpenElevation(Structure structure, ComponentItem componentItem);
        /// <summary>
        /// The component item is optional. Without one, engineering opens for the structure.
        /// </summary>
        void OpenEngineering(Structure structure, ComponentItem componentItem = null);
    }
}
