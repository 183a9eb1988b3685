/*
 * Sides on which strongback verticals are placed. LeftSide and RightSide carry localized display
 * name attributes, and Centered has none.
 */
using LormeNix.DisplayProperties;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.ModeledTruss.Details
{
  public enum StrongbackVerticalsHorizontalPlacement
  {
    [LocDisplayNameAttribute((IntegrationInterfacesString)14)]
    LeftSide,
    [LocDisplayNameAttribute((IntegrationInterfacesString)15)]
    RightSide,
    // Part 204's truss headers: centred.
    Centered
  }
}
