/*
 * Groups a truss's details into left, right and intermediate sequences.
 */
using System.Collections.Generic;

namespace LormeNix.ModeledTruss.Details
{
  public interface ITrussDetailCollection
  {
    IEnumerable<ITrussDetail> LeftDetails {get;}
    IEnumerable<ITrussDetail> RightDetails { get; }
    IEnumerable<ITrussDetail> IntermediateDetails { get; }
  }
}
