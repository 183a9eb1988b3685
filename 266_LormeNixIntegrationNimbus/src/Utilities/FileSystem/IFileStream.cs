namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
    /// <summary>
    /// Abstraction for IO.FileStream
    /// </summary>
    public interface IFileStream : IStream
    {
        /// <summary>
        /// Gives access to the wrapped IO.FileStream where the abstraction is not enough.
        /// </summary>
        System.IO.FileStream FileStream { get; }
    }
}
