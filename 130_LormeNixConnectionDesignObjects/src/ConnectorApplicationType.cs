using System;

namespace LormeNix.ConnectionDesign.Objects
{
  /// <summary>
  /// Flags: values combine bitwise, so Slanted | NoPenetrationReduction is 3; Unknown is zero and
  /// means no flag is set.
  /// </summary>
  [Flags]
  public enum ConnectorApplicationType
  {
    /// <summary>
    /// Unknown describes that the type of connector application is not known.
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Slanted describes that the connector is applied on a slanted nailer.
    /// </summary>
    Slanted = 1,
    /// <summary>
    /// NoPenetrationReduction describes that the connector has no penetration reduction.
    /// </summary>
    NoPenetrationReduction = 2,
  }
}
