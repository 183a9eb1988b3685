namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Interface for factoring out certain specific information that can get added to objects from other business libraries.
  /// </summary>
  public interface IBusinessObject
  {
    /// <summary>
    /// Gets a string that identifies the type of business object.
    /// </summary>
    string TypeName { get; }
  }
}
