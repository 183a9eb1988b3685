using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Importing.IFCImportParameters;
using Daldaren.Shared;

namespace LormeNix.Plugin.IFCImporter
{
    /// <summary>
    /// The IFC import that part 062's import command runs: the IFC reader of part 082 (its file
    /// extensions, its check of a file name and its reading of a file), with the import step the
    /// command calls.
    /// </summary>
    public class IFCImporter : IFCAdapter.Import.IFCImporter
    {
        /// <summary>
        /// Reads the file's project, with everything in it, into import arguments. False when the
        /// file can't be read (GetLastError says why), is cancelled or holds no project.
        /// </summary>
        public bool ImportFile(string fileName, IJobPortal jobPortal, ReportProgressArgs reportProgressArgs)
        {
            return OpenIfcFile(fileName, jobPortal, reportProgressArgs, out IFCProjectImportArgs projectArgs) && projectArgs != null;
        }
    }
}
