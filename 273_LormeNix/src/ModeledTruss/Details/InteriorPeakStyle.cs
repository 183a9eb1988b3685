using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss.Details
{
  /// <summary>
  /// Display names come from localized resource entries.
  /// </summary>
  public enum InteriorPeakStyle
  {
    [LocDisplayNameAttribute((IntegrationInterfacesString)96)]
    Plumb,
    [LocDisplayNameAttribute((IntegrationInterfacesString)97)]
    PlumbAndLevel,
    // Read by the truss display properties (part 318) under these names.
    None,
    Open,
  } 
}
