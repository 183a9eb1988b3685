namespace LormeNix.Configuration
{
    /// <summary>
    /// Folders of Daldaren/Opticalc.
    /// </summary>
    public interface IDaldarenPathInfo
    {
        string DataPath { get; }

        string DefaultOpenJobLocation { get; }
    }
}
