namespace Daldaren.Configuration
{
    /// <summary>
    /// This Interface provides the writable properties of the LormenixInfo
    /// class provided via ILormenixInfo.  Every property here is "readable"
    /// in the base, but here, we provide "settable" capabilities
    /// as well.
    /// </summary>
    public interface IUpdateLormenixInfo : ILormenixInfo
    {
        /// <summary>
        /// Readable from ILormenixInfo, but here, it
        /// is writable as well.
        /// </summary>
        string EngineeringExecutable { get; set;}

        /// <summary>
        /// This is the directory root where all the data is.
        /// The files are in the root and the subdirectories.
        /// </summary>
        string DataPath { get; set; }
    }
}
