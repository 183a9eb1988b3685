using System.IO;

// Whether a recent job is a model of the earlier kind (part 020's recent jobs list shows such a
// model with the program's own icon); written from its caller, no part declares it.
namespace Daldaren.ServiceInterfaces.JobStorage
{
    public static partial class JobUtils
    {
        /// <summary>
        /// Whether the job file is a model of the earlier kind: a file the reader reads that holds
        /// no section of the structure model (the SapphireModel category). A file not there, or no
        /// reader to read it, gives false.
        /// </summary>
        public static bool IsLegacyModel(string fileName, IStructureModelReaderWriter readerWriter)
        {
            if (readerWriter == null || string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return false;
            }
            byte[] header;
            return !readerWriter.TryGetCategoryHeader(fileName, JobStorageSettings.Category.SapphireModel, out header);
        }
    }
}
