using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace LormeNix.Foundation.Utilities.Serialization
{
  /// <summary>
  /// Interface for a class that creates instances of <see cref="BinaryFormatter"/>
  /// with specific rules about how to process/validate serialized/deserialized data. 
  /// </summary>
  public interface IBinaryFormatterFactory
  {
    /// <summary>
    /// Creates an instance of the <see cref="BinaryFormatter"/> with the
    /// given serialization binders.
    /// </summary>
    /// <param name="binders"></param>
    /// <returns></returns>
    BinaryFormatter CreateFormatter(params SerializationBinder[] binders);
  }
}
