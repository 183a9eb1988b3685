/*
 * Describes a selectable truss shape by name, identifier, points for drawing it, From and To
 * integer sequences, and a category from TrussShapeType, a flags enum whose None is zero.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.ModeledTruss.DescriptiveTruss
{
  public interface ITrussShapeIdentifier
  {
    string Name { get; }
    string Identifier { get; }
    IEnumerable<PointF> DrawingPoints { get; }
    IEnumerable<int> From { get; }
    IEnumerable<int> To { get; }
    TrussShapeType TrussType { get; }
  }

  [System.Flags]
  public enum TrussShapeType
  {
    None = 0,
    NoSpecificShape = 1,
    Attic = 3,
    Gambrel = 4,
  }
}
