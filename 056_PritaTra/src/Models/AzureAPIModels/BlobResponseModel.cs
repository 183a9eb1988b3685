namespace PritaTra.Models.AzureAPIModels
{
    /// <summary>
    /// The storage service's answer (JSON) to an upload; a non-null answer means the file was taken.
    /// </summary>
    public class BlobResponseModel
    {
    }

    /// <summary>
    /// The storage service's answer (JSON) to a request for its file list.
    /// </summary>
    public class FileListResponseModel
    {
    }
}
