using System.IO;

namespace LormeNix.Persistence.Utilities
{
  /// <summary>
  /// Interface specificiation for settings writer
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public interface IWriter<T>
  {
    /// <summary>
    /// Writes the content to the path specified
    /// </summary>
    /// <param name="t">An object to write a flat file of</param>
    /// <param name="path">the path to write the flat file to</param>
    void Write(T t, string path);

    /// <summary>
    /// Writes the content to the stream specified
    /// </summary>
    /// <param name="t">An object to write a flat file of</param>
    /// <param name="stream">The stream to write the contents to</param>
    void Write(T t, StreamWriter stream);
  }
}
