/*
 * Declares a regional building-code interface whose only member is the read-only float
 * NotchForBracing. It does not extend IBuildingCode.
 */
using LormeNix.Engineering.BuildingCode;

using LormeNix.Common.Software;

using LormeNix.Common.BuildingCode.Interfaces;
using LormeNix.Common.Inputs.IA;
using LormeNix.Common;
using LormeNix.Engineering.BuildingCode.Regional;

namespace LormeNix.Engineering.BuildingCode.Regional
{
  public interface IBuildingCodeAP
  {
    float NotchForBracing
    { get; }
  }
}
