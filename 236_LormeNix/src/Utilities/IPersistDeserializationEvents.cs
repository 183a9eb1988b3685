namespace LormeNix.Utilities
{
  /// <summary>
  /// Notifies serializers that the class is restoring from a serialized formats (i.e. xml).
  /// </summary>
  public interface IPersistDeserializationEvents
  {
    /// <summary>
    /// Called while the object is being restored from a serialized form such as XML.
    /// </summary>
    void ObjectDeserializing();
  }
}
