/*
 * One detail on a truss: its type, a provider for its data, a 2D location, a width and an ID.
 */
using LormeNix.Geometry;
using System;

namespace LormeNix.ModeledTruss.Details
{
  public interface ITrussDetail
  {
    TrussDetailType DetailType { get; }
    ITrussDetailDataProvider DetailDataProvider { get; }

    Point2D Location { get; }
    float DetailWidth { get; }
    Guid DetailID { get; }
  }
}
