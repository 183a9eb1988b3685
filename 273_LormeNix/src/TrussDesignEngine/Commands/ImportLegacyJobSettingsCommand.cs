using LormeNix.IntegrationInterfaces.Resources;
using System.Collections.Generic;
using LormeNix.Settings;
using LormeNix.Defaults;
using LormeNix.Defaults.Interfaces;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command for importing Legacy Job Settings into the layouts.
    /// </summary>
    public abstract class ImportLegacyJobSettingsCommand : TrussDesignEngineCommand
    {
        #region Abstract Methods
        /// <summary>
        /// Determines the type of file to be imported.
        /// </summary>
        /// <returns></returns>
        public abstract ImportFileTypeInformation GetImportFileTypeInformation();


        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public abstract bool CanExecute(string fileName);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="currentJobSettings"></param>
        /// <param name="settingsToImport"></param>
        /// <param name="plateOptionsFileName">Plate options file to import settings.</param>
        /// <returns></returns>
        public abstract bool Execute(string fileName, ISettingsContainer<ICommonJobSettings> currentJobSettings, out IEnumerable<ICommonJobSettings> settingsToImport, string plateOptionsFileName);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="gfp"></param>
        /// <returns></returns>
        public abstract bool ExecuteImportInfillProperties(string fileName, out IGableFillerSettings gfp);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="trussToTrussConnectionOptions"></param>
        /// <param name="trussToWallConnectionOptions"></param>
        /// <returns></returns>
        public abstract bool ExecuteImportHangerJobProperties(string fileName, out LormeNix.ConnectionDesign.Interfaces.IConnectionOptions trussToTrussConnectionOptions, out LormeNix.ConnectionDesign.Interfaces.IConnectionOptions trussToWallConnectionOptions);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="materialSettings"></param>
        /// <returns></returns>
        public abstract bool ExecuteImportMaterialSettings(string fileName, out ITrussMaterialSettings materialSettings);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="overhangType"></param>
        /// <param name="verticalOffset"></param>
        /// <param name="heelReductionType"></param>
        /// <returns></returns>
        public abstract bool ExecuteImportRoofTrussEndDetails(string fileName, out OverhangTypes overhangType, out float verticalOffset, out HeelReductionMethod heelReductionType);
        #endregion
        #region Methods
        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports ImportLegacyJobSettings.
            get { return TrussDesignEngineCommandIdentifier.ImportLegacyJobSettings; }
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
            /// struct therefore has all three strings null.
            /// </summary>
            public ImportFileTypeInformation(string filter, string defaultJobFileName, string defaultJobSchemeFileName)
            {
                this.FileFilter = filter;
                this.DefaultJobFileName = defaultJobFileName;
                this.DefaultJobSchemeFileName = defaultJobSchemeFileName;
            }

            public string FileFilter { get; private set; }
            public string DefaultJobFileName { get; private set; }
            public string DefaultJobSchemeFileName { get; private set; }
        }
        #endregion
    }
}
