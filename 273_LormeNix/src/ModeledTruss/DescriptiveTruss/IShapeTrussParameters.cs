/*
 * Pairs a truss shape with the parameter variables that size it.
 */
using System.Collections.Generic;

namespace LormeNix.ModeledTruss.DescriptiveTruss
{
  public interface IShapeTrussParameters
  {
    ITrussShapeIdentifier Shape
    {
      get;
    }

    IEnumerable<ILineParameterVariable> Variables
    {
      get;
    }
  }
}
