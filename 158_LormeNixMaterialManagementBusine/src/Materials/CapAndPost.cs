/*
 * Read-only model of a cap-and-post column assembly. The internal constructor hands ids, names,
 * image, obsolete flag and timestamp to ProprietaryMaterial, with an empty extension and two false
 * flags. It stores the assembly's own data in readonly fields. That data covers weight, series,
 * column type and a factored resistance. It also covers the allowed assembly height range, plus
 * shape, colour, height and numbered dimensions for the tube, collar, shaft, base and top parts.
 * Values are exposed only through getters, so nothing changes after construction. The
 * parameterless constructor leaves every string null and every number zero.
 */
using System;
using System.Data.SqlTypes;

using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities.Materials
{
  [Serializable]
  [IncludeInOutputGroup("material")]
  public sealed class CapAndPost : ProprietaryMaterial, ICapAndPost
  {
    /// <summary>
    /// Unlike ColumnCapAndBase, no constructor here defaults the series to empty, so it is null on
    /// a parameterless instance.
    /// </summary>
    private readonly string _series;
    private readonly float _weight;
    private readonly int _columnType;
    /// <summary>
    /// The value is stored as given, with no range check.
    /// </summary>
    private readonly float _lsdColumnFactoredResistance;
    private readonly float _assemblyMinHeight;
    private readonly float _assemblyMaxHeight;
    private readonly string _tubeShape;
    private readonly float _tubeHeight;
    private readonly string _tubeColor;
    private readonly float _tubeDim1;
    private readonly float _tubeDim2;
    private readonly float _tubeDim3;
    private readonly string _collarShape;
    private readonly float _collarHeight;
    private readonly string _collarColor;
    private readonly float _collarDim1;
    private readonly float _shaftDim1;
    private readonly string _shaftShape;
    private readonly string _shaftColor;
    private readonly string _baseShape;
    private readonly float _baseHeight;
    private readonly string _baseColor;
    private readonly float _baseDim1;
    private readonly float _baseDim2;
    private readonly string _topShape;
    private readonly float _topHeight;
    private readonly string _topColor;
    private readonly float _topDim1;
    private readonly float _topDim2;
    private readonly float _topDim3;

    public CapAndPost()
      : base()
    {
    }

    /// <summary>
    /// Many neighbouring floats and strings are positional, so swapped arguments compile silently.
    /// Groups run tube, collar, shaft, base, top, each with its shape and colour strings. Shaft
    /// lists its dimension before its shape and colour, while the other parts put dimensions last.
    /// </summary>
    internal CapAndPost(Guid materialsId,
                        Guid materialCategoriesId,
                        string name,
                        string description,
                        string alias,
                        Guid? imagesID,
                        object image,
                        Guid manufacturersId,
                        bool isObsolete,
                        float weight,
                        string series,
                        int columnType,
                        float lsdColumnFactoredResistance,
                        float assemblyMinHeight,
                        float assemblyMaxHeight,
                        string tubeShape,
                        float tubeHeight,
                        string tubeColor,
                        float tubeDim1,
                        float tubeDim2,
                        float tubeDim3,
                        string collarShape,
                        float collarHeight,
                        string collarColor,
                        float collarDim1,
                        float shaftDim1,
                        string shaftShape,
                        string shaftColor,
                        string baseShape,
                        float baseHeight,
                        string baseColor,
                        float baseDim1,
                        float baseDim2,
                        string topShape,
                        float topHeight,
                        string topColor,
                        float topDim1,
                        float topDim2,
                        float topDim3,
                        SqlBinary timeStamp)
      : base(materialsId,
             materialCategoriesId,
             manufacturersId,
             name,
             description,
             alias,
             string.Empty,
             imagesID,
             image,
             false,
             false,
             isObsolete,
             timeStamp)
    {
      _weight = weight;
      _series = series;
      _columnType = columnType;
      _lsdColumnFactoredResistance = lsdColumnFactoredResistance;
      // The constructor enforces no relation between the minimum and maximum height.
      _assemblyMinHeight = assemblyMinHeight;
      _assemblyMaxHeight = assemblyMaxHeight;
      _tubeShape = tubeShape;
      _tubeHeight = tubeHeight;
      _tubeColor = tubeColor;
      _tubeDim1 = tubeDim1;
      _tubeDim2 = tubeDim2;
      _tubeDim3 = tubeDim3;
      _collarShape = collarShape;
      _collarHeight = collarHeight;
      _collarColor = collarColor;
      _collarDim1 = collarDim1;
      _shaftDim1 = shaftDim1;
      _shaftShape = shaftShape;
      _shaftColor = shaftColor;
      _baseShape = baseShape;
      _baseHeight = baseHeight;
      _baseColor = baseColor;
      _baseDim1 = baseDim1;
      _baseDim2 = baseDim2;
      _topShape = topShape;
      _topHeight = topHeight;
      _topColor = topColor;
      _topDim1 = topDim1;
      _topDim2 = topDim2;
      _topDim3 = topDim3;
    }

    /// <summary>
    /// The class type is a constant, excluded from output.
    /// </summary>
    [ExcludeFromOutput]
    public override MaterialClassType MaterialClassType
    {
      get { return MaterialClassType.CapAndPost; }
    }

    public float Weight
    {
      get { return _weight; }
    }

    public string Series
    {
      get { return _series; }
    }

    /// <summary>
    /// The column type is a plain int, stored without mapping to an enum.
    /// </summary>
    public int ColumnType
    {
      get { return _columnType; }
    }

    /// <summary>
    /// The attribute's second argument spells the name lsdColumnFactoredResistance in lower camel
    /// case, whereas the property name starts with the capitals LSD.
    /// </summary>
    [IncludeInOutput(null, "lsdColumnFactoredResistance")]
    public float LSDColumnFactoredResistance
    {
      get { return _lsdColumnFactoredResistance; }
    }

    /// <summary>
    /// Together with AssemblyMaxHeight, this gives the range of assembly heights, returned as
    /// passed in.
    /// </summary>
    public float AssemblyMinHeight
    {
      get { return _assemblyMinHeight; }
    }

    public float AssemblyMaxHeight
    {
      get { return _assemblyMaxHeight; }
    }

    /// <summary>
    /// The shape and colour getters return the stored strings as is; for a parameterless instance
    /// they are null.
    /// </summary>
    public string TubeShape
    {
      get { return _tubeShape; }
    }

    public float TubeHeight
    {
      get { return _tubeHeight; }
    }

    public string TubeColor
    {
      get { return _tubeColor; }
    }

    /// <summary>
    /// The tube carries three numbered dimensions. The collar and shaft carry one each, the base
    /// two, and the top three.
    /// </summary>
    public float TubeDim1
    {
      get { return _tubeDim1; }
    }

    public float TubeDim2
    {
      get { return _tubeDim2; }
    }

    public float TubeDim3
    {
      get { return _tubeDim3; }
    }

    public string CollarShape
    {
      get { return _collarShape; }
    }

    public float CollarHeight
    {
      get { return _collarHeight; }
    }

    public string CollarColor
    {
      get { return _collarColor; }
    }

    public float CollarDim1
    {
      get { return _collarDim1; }
    }

    /// <summary>
    /// The shaft has no height value, only a single dimension with its shape and colour.
    /// </summary>
    public float ShaftDim1
    {
      get { return _shaftDim1; }
    }

    public string ShaftShape
    {
      get { return _shaftShape; }
    }

    public string ShaftColor
    {
      get { return _shaftColor; }
    }

    public string BaseShape
    {
      get { return _baseShape; }
    }

    /// <summary>
    /// The base carries a height and two dimensions.
    /// </summary>
    public float BaseHeight
    {
      get { return _baseHeight; }
    }

    public string BaseColor
    {
      get { return _baseColor; }
    }

    public float BaseDim1
    {
      get { return _baseDim1; }
    }

    public float BaseDim2
    {
      get { return _baseDim2; }
    }

    public string TopShape
    {
      get { return _topShape; }
    }

    /// <summary>
    /// The top mirrors the tube, with a height and three dimensions.
    /// </summary>
    public float TopHeight
    {
      get { return _topHeight; }
    }

    public string TopColor
    {
      get { return _topColor; }
    }

    public float TopDim1
    {
      get { return _topDim1; }
    }

    public float TopDim2
    {
      get { return _topDim2; }
    }

    public float TopDim3
    {
      get { return _topDim3; }
    }
  }
}
