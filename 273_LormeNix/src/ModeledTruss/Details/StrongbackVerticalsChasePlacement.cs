/*
 * Where strongback verticals go relative to a chase. Each value carries a localized display name
 * attribute keyed by a resource enum value.
 */
using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss.Details
{
  public enum StrongbackVerticalsChasePlacement
  {
    /// <summary>
    /// The explicit 0 and 1 keep stored values fixed even if the members are reordered.
    /// </summary>
    [LocDisplayNameAttribute((IntegrationInterfacesString)12)]
    InsideChase = 0,
    [LocDisplayNameAttribute((IntegrationInterfacesString)13)]
    OutsideChase = 1
  }
}
