/*
 * Represents a metal web material whose dimensions, weight and a 12-point outline are fixed at
 * construction and exposed only through read-only properties. The internal constructor parses the
 * outline from a comma-separated string of coordinate pairs, or fills it with zero points when the
 * string is empty. The width-style properties all mirror Thickness, and the depth-style ones
 * mirror Depth. The material acts as its own base material and reports no parent materials.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;

using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

using System.Drawing;

namespace LormeNix.MaterialManagement.BusinessEntities
{
  [Serializable]
  [IncludeInOutputGroup("material")]
  public sealed class MetalWeb : Material, IMetalWeb
  {
    #region Public Methods

    public MetalWeb() : base()
    {
      
    }

    /// <summary>
    /// Passes an empty XML extension to the base, and marks the material as neither composite nor
    /// user-defined.
    /// </summary>
    internal MetalWeb(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, Guid? imagesID, object image, float depth, float length, float chordDepth, float teethClusterLength, string polygonStr, float weight, bool isObsolete, SqlBinary timestamp)
      : base(materialsId, materialCategoriesId, name, description, alias, string.Empty, imagesID, image, false, false, isObsolete, timestamp)
    {
      _depth = depth;
      _length = length;
      _stdChordDepth = chordDepth;
      _teethClusterLength = teethClusterLength;
      _weight = weight;

      // Despite its name, this flag becomes true only when polygonStr has content to parse.
      bool isPolygonStrEmpty = false;
      string[] polygonStrValues = null;
      if (!string.IsNullOrEmpty(polygonStr))
      {
        // Empty entries are dropped, so "1,,2" yields two values and the positions of the
        // remaining values shift.
        polygonStrValues = polygonStr.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
        isPolygonStrEmpty = true;
      }

      // Reads 24 values as 12 X,Y pairs, with X at even indexes and Y at odd ones; for example
      // "0,0,1.5,0,…" gives points (0,0) and (1.5,0). Values past the 24th are ignored, fewer than
      // 24 throw IndexOutOfRangeException, and non-numeric text throws FormatException.
      for (int i = 0; i < 12; i++)
      {
        // Invariant culture means a dot is always the decimal separator, so "1.5" parses the same
        // on every machine.
        float X = isPolygonStrEmpty ? float.Parse(polygonStrValues[i * 2].Trim(), CultureInfo.InvariantCulture.NumberFormat) : 0;
        float Y = isPolygonStrEmpty ? float.Parse(polygonStrValues[i * 2 + 1].Trim(), CultureInfo.InvariantCulture.NumberFormat) : 0;
        _polygon[i] = new System.Drawing.PointF(X, Y);
      }
    }

    #endregion // Public Methods

    #region Public Properties

    [ExcludeFromOutput]
    public override MaterialClassType MaterialClassType
    {
      // This class reports the Posi material class type.
      get { return MaterialClassType.Posi; }
    }

    public float Weight
    {
      get { return _weight; }
    }

    public PointF[] Polygon
    {
      // Returns the internal array itself, so a caller who changes its elements changes this
      // material's outline.
      get { return _polygon; }
    }

    public float Depth
    {
      get { return _depth; }
    }

    public float Length
    {
      get { return _length; }
    }

    public float StdChordDepth
    {
      get { return _stdChordDepth; }
    }

    public float TeethClusterLength
    {
      get { return _teethClusterLength; }
    }

    [ExcludeFromOutput]
    public float Thickness
    {
      get
      {
        return _thickness;
      }
    }

    [ExcludeFromOutput]
    public IList<IMaterial> ParentMaterials
    {
      // A metal web has no parents, and this returns null rather than an empty list.
      get { return null; }
    }

    public IMaterial BaseMaterial()
    {
      // A metal web is its own base material.
      return this;
    }

    [ExcludeFromOutput]
    public float Width
    {
      // Width, NominalWidth, DesignWidth and ManufactureWidth all return Thickness.
      get
      {
        return Thickness;
      }
    }

    [ExcludeFromOutput]
    public float NominalWidth
    {
      get
      {
        return Thickness;
      }
    }

    [ExcludeFromOutput]
    public float NominalDepth
    {
      // NominalDepth, DesignDepth and ManufactureDepth all return Depth.
      get
      {
        return Depth;
      }
    }

    [ExcludeFromOutput]
    public float DesignWidth
    {
      get { return Thickness; }
    }

    [ExcludeFromOutput]
    public float DesignDepth
    {
      get { return Depth; }
    }

    [ExcludeFromOutput]
    public float ManufactureWidth
    {
      get { return Thickness; }
    }

    [ExcludeFromOutput]
    public float ManufactureDepth
    {
      get { return Depth; }
    }
    #endregion // Public Properties

    #region Private Members

    private readonly float _depth;
    private readonly float _length;
    private readonly float _stdChordDepth;
    private readonly float _teethClusterLength;
    private readonly float _thickness;
    private readonly float _weight;

    /// <summary>
    /// Allocated at field initialization, so even the parameterless constructor yields 12 points at
    /// (0,0).
    /// </summary>
    private readonly PointF[] _polygon = new PointF[12];

    #endregion // Private Members
  }
}
