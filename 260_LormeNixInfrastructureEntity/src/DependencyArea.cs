namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Which area a dependency belongs to; Unspecified is the default zero value.
  /// </summary>
  public enum DependencyArea
  {
    Unspecified,
    Organization,
    User,
    System,
    // The structure program's own database (part 292's facility settings).
    StructureDatabase
  }
}
