namespace LormeNix.ConnectionDesign.Objects
{
  /// <summary>
  /// SupportMaterial enum is used by hangers to keep track of 
  /// if the hanger is to be connected to wood, nailer, or 
  /// steel supports. Hangers may be connected to one or many 
  /// SupportMaterial types.
  /// </summary>
  public enum SupportMaterial
  {
    /// <summary>
    /// Plain values, not flags, so one field holds a single material; several supports need a
    /// collection.
    /// </summary>
    Unknown = 0,
    Wood = 1,
    Nailer = 2,
    Lvl = 3,
    Steel = 4,
    Masonry = 5,
    Concrete = 6,
    Combination = 7
  }
}
