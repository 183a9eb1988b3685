namespace LormeNix.Foundation.Utilities.Serialization
{
  /// <summary>
  /// Interface for a class that validates deserialized object instances.
  /// </summary>
  public interface ISerializationValidator
  {
    /// <summary>
    /// Validates the given object.
    /// </summary>
    /// <param name="value"></param>
    void Validate(object value);
  }
}
