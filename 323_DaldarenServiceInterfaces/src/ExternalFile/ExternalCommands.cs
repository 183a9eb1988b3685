using System;
using Daldaren.LocalizedStrings;

namespace Daldaren.ServiceInterfaces.ExternalFile
{
    /// <summary>
    /// An exporter or importer that offers its work as a command of the program (a file menu entry
    /// with its own name, id and icon).
    /// </summary>
    public interface IExternalCommandProvider
    {
        /// <summary>
        /// The command that runs the export or import in the given job.
        /// </summary>
        BaseCommand GetExternalCommand(IJobPortalEx portal, int commandID, IEntityManager manager);

        Strings.ID DisplayName { get; }

        Guid ID { get; }

        string IconName { get; }
    }

    /// <summary>
    /// A file exporter whose export is offered as a command (see IExternalCommandProvider).
    /// </summary>
    public interface IFileExporterCommand
    {
    }

    /// <summary>
    /// An exporter that takes over the job's save for the jobs it handles.
    /// </summary>
    public interface IExporterSupersedesSave
    {
        /// <summary>
        /// Whether this exporter saves the job; if so, fileName is the file it writes.
        /// </summary>
        bool CanHandleJob(IJobPortal jobPortal, out string fileName);

        bool ExportFile(string fileName, IJobPortal portal, bool considerSelection);
    }
}
