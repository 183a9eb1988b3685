using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using System.Collections.Generic;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Contract for truss-to-truss loading. The abstract members must be implemented. The manual
    /// library members below are virtual and by default do nothing, so a plug-in that does not
    /// override them has no library loading support.
    /// </summary>
    public abstract class EditUserDefinedTrussToTrussLoadingCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the user-defined truss to truss loading can be edited.
        /// </summary>
        /// <param name="modeledTruss">Modeled truss</param>
        /// <param name="allTrusses">All modeled trusses contained in the job</param>
        /// <param name="dispPropList">Display load properties</param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTruss, List<IModeledTrussFrame> allTrusses, out List<DisplayLoadProperties> dispPropList);


        /// <summary>
        /// Creates new UDF loading.
        /// </summary>
        /// <param name="modeledTruss">Modeled truss</param>
        /// <param name="allTrusses">All modeled trusses contained in the job</param>
        /// <param name="loadingData">Does the user have UDF loading they are wanting to save at the time of calling?</param>
        /// <returns></returns>
        public abstract DisplayLoadProperties NewLoadProperties(IModeledTrussFrame modeledTruss, List<IModeledTrussFrame> allTrusses, PropertiesBase loadingData = null);


        /// <summary>
        /// Provides a list of trusses that can be supported by UDF loading. 
        /// </summary>
        /// <param name="modeledTruss">Modeled truss</param>
        /// <returns>List of trusses supported by the modeledTruss UDF loading</returns>
        public abstract List<string> GetUserDefinedSupportedTrusses(IModeledTrussFrame modeledTruss);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTruss">Modeled truss</param>
        /// <param name="allTrusses">All modeled trusses contained in the job</param>
        /// <param name="dispPropList">Display load properties</param>
        /// <param name="isLibraryJob">Job is a library job</param>
        /// <param name="libraryJobName">Name of the library job</param>
        /// <returns>True if the user accepted the changes, otherwise false</returns>
        public abstract bool Execute(IModeledTrussFrame modeledTruss, List<IModeledTrussFrame> allTrusses, List<DisplayLoadProperties> dispPropList, bool isLibraryJob = false, string libraryJobName = "");


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports EditUserDefinedTrussToTrussLoading.
            get { return TrussDesignEngineCommandIdentifier.EditUserDefinedTrussToTrussLoading; }
        }

        /// <summary>Provides a dictionary of trusses that can be supported by truss loading. </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <returns>Dictionary of girders as the key and library name as the value</returns>
        public virtual Dictionary<string, string> GetManualLibrarySupportedTrusses(IModeledTrussFrame modeledTrussFrame)
        {
            // Default is an empty dictionary rather than null, so callers can enumerate it without
            // a null check when no plug-in overrides it.
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// For Library jobs, create a virtual supported chord load in the remote job regarding the given girderTruss.
        /// </summary>
        /// <param name="modeledTrussFrame">Truss frame, girder setting the manual library loading</param>
        /// <param name="allSupportedTrusses">List of trusses supported by the girder in this job</param>
        /// <param name="allGirderAndSupportedModeledTrusses">List of girder and its supported trusses in the complete library list</param>
        /// <param name="libraryName">Name of the library job containing the original loading</param>
        /// <returns>True if the loading is successfully applied, false other</returns>
        public virtual bool AddManualLibraryLoadingForGirder(IModeledTrussFrame modeledTrussFrame,
                                                             IEnumerable<IModeledTrussFrame> allSupportedTrusses,
                                                             IEnumerable<IModeledTrussFrame> allGirderAndSupportedModeledTrusses,
                                                             string libraryName)
        {
            // Default returns false: with no override, no library loading is applied and the
            // caller sees a failure.
            return false;
        }

        /// <summary>
        /// Provides the necessary information to determine if the given truss needs to have its supporting loading updated.
        /// </summary>
        /// <param name="modeledTrussFrame">The input modeled truss frame to check for manual library UDF loading.</param>
        /// <param name="allModeledTrussesInJob">List of all trusses in the current job to be checked for supported trusses.</param>
        /// <param name="isLibraryJob">Is the given job a library job.</param>
        /// <param name="allSupportedTrusses">A list of trusses supported by the given girder modeled truss frame.</param>
        /// <param name="allGirderAndSupportedModeledTrusses">List of girder and its supported trusses in the complete library list.</param>
        /// <returns>True if there are trusses supported by the girder that need to be updated.</returns>
        public virtual bool ShouldAddManualLibraryLoadingForGirder(IModeledTrussFrame modeledTrussFrame,
                                                                          List<IModeledTrussFrame> allModeledTrussesInJob,
                                                                          bool isLibraryJob,
                                                                          out IEnumerable<IModeledTrussFrame> allSupportedTrusses,
                                                                          out IEnumerable<IModeledTrussFrame> allGirderAndSupportedModeledTrusses)
        {
            // Both out parameters are set to empty lists, never null, so a caller can enumerate
            // them even though the method returns false.
            allSupportedTrusses              = new List<IModeledTrussFrame>();
            allGirderAndSupportedModeledTrusses = new List<IModeledTrussFrame>();
            // Default reports that no supported trusses need updating, so callers that check this
            // first never reach AddManualLibraryLoadingForGirder unless it is overridden.
            return false;
        }

        /// <summary>
        /// For Library jobs, add a virtual chord load to a remote job truss supported by a girder truss defined in a different part of the library job.
        /// </summary>
        /// <param name="supportedTrussFrame"></param>
        /// <param name="libraryTrussIDOfGirder"></param>
        /// <returns></returns>
        public virtual bool AddManualLibraryLoadingForSupportedTruss(IModeledTrussFrame supportedTrussFrame, System.Guid libraryTrussIDOfGirder)
        {
            // Default returns false, so without an override no loading is added to the supported
            // truss.
            return false;
        }

        /// <summary>
        /// Removes the manual loading within the given truss, assuming it is a UDF-loaded truss.
        /// </summary>
        /// <param name="trussObject">Truss to remove the user defined UDF loading from</param>
        /// <param name="convertLoadingToUser">If true, the UDF loading is carried forward as user defined UDF, otherwise the coordinates are cleared</param>
        /// <returns>True if the user defined UDF loading is removed</returns>
        public virtual bool RemoveManualLibraryLoading(IDesignTruss trussObject, bool convertLoadingToUser)
        {
            // Default returns false, so without an override the manual loading is left in place
            // whatever convertLoadingToUser is.
            return false;
        }
    }
}
