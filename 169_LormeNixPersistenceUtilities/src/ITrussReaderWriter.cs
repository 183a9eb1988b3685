using LormeNix.TrussBase;
using System.IO;

namespace LormeNix.Persistence.Utilities
{
  /// <summary>
  /// Interface definition for reading and writing truss lists.
  /// </summary>
  public interface ITrussReaderWriter : IReaderWriter<ITrussList>
  {
    /// <summary>
    /// Mechanism for reading a truss from a stream.  This is provided instead of a reference to a uri so that truss data may be loaded from relational databases as well.
    /// </summary>
    /// <param name="name">the name of the Truss </param>
    /// <param name="stream">The stream </param>
    /// <returns></returns>
    ITrussList Read(string name, StreamReader stream);
  }
}
