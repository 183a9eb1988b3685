using System;
using System.Collections.Generic;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.ExternalFile;
using Daldaren.Shared;

// The file importers the program finds in its add-ins and offers in its open and import dialogs
// (parts 020, 295, 332; no part declares them).
namespace Daldaren.Interfaces
{
    /// <summary>
    /// Reads files of the given extensions (without the dot), named in the dialogs' filters.
    /// </summary>
    public interface IImporter
    {
        string[] SupportedFileExtensions { get; }

        string FileTypeDescription { get; }
    }

    /// <summary>
    /// Reads a file into a job.
    /// </summary>
    public interface IFileImporter : IImporter
    {
        /// <summary>
        /// Whether the file may be imported; if not, GetLastError tells why.
        /// </summary>
        bool CheckPreImportConditions(string fileName);

        bool SupportsAsyncImport { get; }

        bool ImportFile(string fileName, IJobPortal jobPortal, ReportProgressArgs reportProgressArgs);

        string GetLastError();
    }

    public interface IFileImporterEx : IFileImporter
    {
        bool IsLicensed { get; }

        /// <summary>
        /// The command run after the import (Guid.Empty: none).
        /// </summary>
        Guid PostProcessCommandId { get; }

        /// <summary>
        /// Called once the imported job's view is open.
        /// </summary>
        void AfterFileImport(IJobPortal jobPortal);
    }

    /// <summary>
    /// An importer whose files open as a job of their own (from the file menu, the command line or
    /// the open dialog) rather than into the current job.
    /// </summary>
    public interface IStandaloneFileImporter : IFileImporter
    {
        Strings.ID CommandName { get; }

        Guid FileHandlerID { get; }

        string IconName { get; }

        bool IsFileMenuNavCommand { get; }

        bool IsMRUCommand { get; }

        bool CanCreateNewJob { get; }

        OpenJobOptions JobOptions { get; }

        /// <summary>
        /// How the job the file opens into is made.
        /// </summary>
        NewJobOptions NewJobOptions { get; }

        /// <summary>
        /// The extensions the program opens with this importer (may be more than it imports).
        /// </summary>
        string[] OwnedExtensions { get; }

        /// <summary>
        /// The command line arguments it reads; those found are handed to UpdateViewAfterOpen.
        /// </summary>
        string[] CommandLineArgs { get; }

        void UpdateViewAfterOpen(IViewRouterEx view, Dictionary<string, string> foundCommandLineArgs);
    }

    /// <summary>
    /// How a new job is made.
    /// </summary>
    public partial class NewJobOptions
    {
        public NewJobOptions()
        {
        }

        /// <summary>
        /// A new job of the file, for the program of appID, of the style.
        /// </summary>
        public NewJobOptions(string fileName, string appID, LormeNix.Settings.JobApplicationStyle jobStyle)
        {
            FileName = fileName;
            AppID = appID;
            JobStyle = jobStyle;
        }

        public string FileName { get; set; }

        public string AppID { get; set; }

        /// <summary>Whether the new job takes the current scheme template's settings.</summary>
        public bool UseSchemeTemplate { get; set; }

        /// <summary>Whether the new job's file is locked against other programs.</summary>
        public bool LockFile { get; set; } = true;

        public Guid? StructureId { get; set; }

        /// <summary>Whether the job holds only trusses (no model).</summary>
        public bool OpenTrussesOnly { get; set; }

        public bool SavingIsAllowed { get; set; }

        public LormeNix.Settings.JobApplicationStyle JobStyle { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.ExternalFile
{
    /// <summary>
    /// A file importer whose import is offered as a command (see IExternalCommandProvider).
    /// </summary>
    public interface IFileImporterCommand : Daldaren.Interfaces.IFileImporterEx, IExternalCommandProvider
    {
    }
}
