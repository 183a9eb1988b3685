namespace LormeNix.Utilities
{
  /// <summary>
  /// Notifies serializers that the class being serialized is being handled.
  /// Does not include any handling of the serialized stream - only notifies
  /// the class that it is serializing or has been succcessfully serialized.
  /// </summary>
  public interface IPersistSerializationEvents
  {
    /// <summary>
    /// Used as a serialization notification registration point for classes.
    /// </summary>
    void ObjectSerializing();

    /// <summary>
    /// Used as a serialization notification registration point for classes.
    /// </summary>
    void ObjectSerialized();
  }
}
