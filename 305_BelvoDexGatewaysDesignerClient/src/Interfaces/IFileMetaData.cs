namespace BelvoDex.Gateways.Designer.Client.Interfaces
{
    /// <summary>
    /// Metadata that travels with a downloaded file (TemporaryFileConfig&lt;TMetaData&gt;); each kind
    /// of file has its own (model file, config file, sales item attachment).
    /// </summary>
    public interface IFileMetaData
    {
    }
}
