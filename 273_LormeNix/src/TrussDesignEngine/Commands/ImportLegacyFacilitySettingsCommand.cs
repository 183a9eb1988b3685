using LormeNix.IntegrationInterfaces.Resources;
using System.Collections.Generic;
using LormeNix.Settings;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command for importing Legacy Job Settings into the layouts.
    /// </summary>
    public abstract class ImportLegacyFacilitySettingsCommand : TrussDesignEngineCommand
    {
        #region Abstract Methods
        /// <summary>
        /// Determines the type of file to be imported.
        /// </summary>
        /// <returns></returns>
        public abstract ImportFileTypeInformation[] GetImportFileTypeInformation();


        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <param name="fileNames"></param>
        /// <returns></returns>
        public abstract bool CanExecute(string[] fileNames);


        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public abstract bool CanExecute(string folderName);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="fileNames"></param>
        /// <param name="settingsToImport"></param>
        /// <returns></returns>
        public abstract bool Execute(string[] fileNames, out IEnumerable<ICommonFacilitySettings> settingsToImport);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="folderName"></param>
        /// <param name="settingsToImport"></param>
        /// <returns></returns>
        public abstract bool Execute(string folderName, out IEnumerable<ICommonFacilitySettings> settingsToImport);
        #endregion
        #region Methods
        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports ImportLegacyFacilitySettings.
            get { return TrussDesignEngineCommandIdentifier.ImportLegacyFacilitySettings; }
        }
        #endregion
        #region Structure Declarations
        /// <summary>
        /// Import file type information.
        /// </summary>
        public struct ImportFileTypeInformation
        {
            /// <summary>
            /// The properties have private setters and are set only here. A default-constructed
            /// struct therefore has all three strings null. This struct is separate from the
            /// job-settings struct of the same name and adds a title.
            /// </summary>
            public ImportFileTypeInformation(string title, string filter, string defaultFileName)
            {
                this.FileTypeTitle = title;
                this.FileFilter = filter;
                this.DefaultFileName = defaultFileName;
            }

            public string FileTypeTitle { get; private set; }
            public string FileFilter { get; private set; }
            public string DefaultFileName { get; private set; }
        }
        #endregion
    }
}
