/*
 * Floor strongback data adding the allowed left and right shift, the strongback entity's ID and a
 * location on that strongback.
 */
using System;

namespace LormeNix.ModeledTruss.Details
{
  public interface IFloorStrongbackData : IDetailTrussStrongbackData, ITrussDetailData
  {
    float AllowedLeftShift { get; }
    float AllowedRightShift { get; }
    Guid StrongbackEntityID { get; }
    float LocationOnStrongback { get; }
  }
}
