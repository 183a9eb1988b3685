using System.Threading.Tasks;
using LormeNix.Persistence.Utilities;

namespace Daldaren.ServiceInterfaces.JobStorage
{
    /// <summary>
    /// A job's content as the structure job file keeps it: the job itself beside the common sections.
    /// </summary>
    public interface IStructureJobLoadContent : IJobContent
    {
        IJob Job { get; }
    }

    /// <summary>
    /// A job's content read in the background: the job, and the file or data it is read from.
    /// </summary>
    public interface IStructureJobLoadContentAsync : IJobContentAsync, IJobContent
    {
        IJob Job { get; }

        string OriginalFileName { get; }

        byte[] OriginalJobData { get; }

        Task<IJob> GetJobAsync();
    }

    /// <summary>
    /// What the structure job file writer saves: the common sections, the job, the file it came
    /// from, how it is serialized and whether the save is an autosave.
    /// </summary>
    public interface IStructureJobSaveContent : IJobContent
    {
        IJob Job { get; }

        string OriginalFileName { get; }

        Daldaren.Serialization.SerializeHelper.PersistType PersistType { get; }

        bool AutoSaving { get; }
    }

    /// <summary>
    /// The structure job file reader and writer beside the common one: the categories' headers.
    /// </summary>
    public interface IStructureModelReaderWriter : IModelReaderWriter
    {
        bool TryGetCategoryHeader(string fileName, JobStorageSettings.Category category, out byte[] header);

        bool TryGetCategoryHeader(byte[] data, JobStorageSettings.Category category, out byte[] header);

        /// <summary>A job file is protected when it has the image list category.</summary>
        bool IsFileProtected(string fileName);
    }
}

namespace Daldaren.ServiceInterfaces.JobStorage.ProgressCallback
{
    /// <summary>
    /// Part 296 imports this namespace and calls none of its types; this holder makes it exist.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
