/*
 * Interior bottom chord bearing data for floors, tied to the Guid of a load source.
 */
using System;

namespace LormeNix.ModeledTruss.Details
{
  public interface IFloorLoadSupportData : IFloorBottomChordIntermediateData, IDetailTrussBottomChordIntermediateData, ITrussDetailData
  {
    Guid LoadSourceId { get; }
  }
}
