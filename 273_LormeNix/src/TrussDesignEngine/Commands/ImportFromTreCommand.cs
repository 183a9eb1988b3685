using LormeNix.Settings;
using LormeNix.FabricatedItems;
using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command for importing data from the specified manufacture. Execution occurs through the IModeledTruss interface or against the TrussFrames
    /// collection in the IModeledTrussContainer.
    /// </summary>
    public abstract class ImportFromTreCommand : TrussDesignEngineCommand
    {
        #region Abstract Methods
        /// <summary>
        /// Determines if the command can execute.
        /// </summary>
        /// <returns></returns>
        public abstract bool CanExecute();

        /// <summary>
        /// Determines if the file can be imported.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="jobSettingsContainer"></param>
        /// <param name="importFromTreData"></param>
        /// <returns></returns>
        public abstract bool CanExecute(string fileName, ISettingsContainer<ICommonJobSettings> jobSettingsContainer, out IImportFromTreData importFromTreData);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTruss"></param>
        /// <param name="fileName"></param>
        /// <param name="importFromTreData"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTruss modeledTruss, string fileName, IImportFromTreData importFromTreData);
        #endregion
        #region Methods
        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports ImportFromTre.
            get { return TrussDesignEngineCommandIdentifier.ImportFromTre; }
        }
        
        /// <summary>
        /// File kinds for an import. Unknown is the last member, so default(TreFileType) is Roof,
        /// not Unknown.
        /// </summary>
        public enum TreFileType
        {
            Roof,
            Floor,
            RoofDetail,
            Unknown,
        }
        #endregion
    }
}
