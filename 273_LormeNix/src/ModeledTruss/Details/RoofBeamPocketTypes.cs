namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Roof Beam Pocket Types Definitions
  /// </summary>
  public enum RoofBeamPocketTypes
  {
    /// <summary>
    /// No Beam Pocket is selected
    /// </summary>
    None,

    /// <summary>
    /// A Beam Pocket connects to the truss's panel.
    /// </summary>
    BeamPocket,
    // Read by the truss display properties (part 318) under these names.
    Standard,
    Telescopic,
  }
}
