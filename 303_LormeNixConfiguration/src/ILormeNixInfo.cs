namespace LormeNix.Configuration
{
    /// <summary>
    /// Folders and programs of LormeNix.
    /// </summary>
    public interface ILormeNixInfo
    {
        string DataPath { get; }

        string EngineeringExecutable { get; }
    }
}
