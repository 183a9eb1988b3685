/*
 * Groups one fastener application's nailing lines into four collections, split into primary or
 * secondary and internal or perimeter, alongside a quantity and a detail record. The collections
 * are created once in the constructor and have no setters. Callers fill them by adding to the
 * collection instance each getter returns.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.FramingModel
{
  [System.Serializable]
  public class FastenerSet : IFastenerSet
  {
    private readonly ICollection<INailingLine> _primaryInternalNailingLines;
    private readonly ICollection<INailingLine> _primaryPerimeterNailingLines;
    private readonly ICollection<INailingLine> _secondaryInternalNailingLines;
    private readonly ICollection<INailingLine> _secondaryPerimeterNailingLines;

    public FastenerSet()
    {
      _primaryInternalNailingLines = new List<INailingLine>();

      _secondaryInternalNailingLines = new List<INailingLine>();

      _primaryPerimeterNailingLines = new List<INailingLine>();

      _secondaryPerimeterNailingLines = new List<INailingLine>();
    }

    public int Quanitity { get; set; }

    public IFastenerSetDetail Detail { get; set; }

    /// <summary>
    /// Reads through Detail, so Detail must be assigned before Material is read; if Detail is null,
    /// this getter throws a NullReferenceException.
    /// </summary>
    public IMaterial Material
    {
      get { return Detail.Material; }
    }

    public ICollection<INailingLine> PrimaryInternalNailingLines
    {
      get { return _primaryInternalNailingLines; }
    }

    public ICollection<INailingLine> PrimaryPerimeterNailingLines
    {
      get { return _primaryPerimeterNailingLines; }
    }

    public ICollection<INailingLine> SecondaryInternalNailingLines
    {
      get { return _secondaryInternalNailingLines; }
    }

    public ICollection<INailingLine> SecondaryPerimeterNailingLines
    {
      get { return _secondaryPerimeterNailingLines; }
    }
  }
}
