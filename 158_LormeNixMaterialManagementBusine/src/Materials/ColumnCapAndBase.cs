/*
 * Read-only model of a column cap or base connector. The internal constructor gives
 * ProprietaryMaterial the ids, names, image, obsolete flag and timestamp, with an empty extension
 * and two false flags. It keeps group, dimensions, both gauges, weight, series and container
 * quantity in readonly fields behind getters. ConnectorGroupName derives display text from the
 * group on each read.
 */
using System;
using System.Data.SqlTypes;

using LormeNix.Foundation.UI.Converters;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities.Materials
{
  [Serializable]
  [IncludeInOutputGroup("material")]
  public sealed class ColumnCapAndBase : ProprietaryMaterial, IColumnCapAndBase
  {
    private readonly ColumnCapAndBaseGroupEnum _connectorGroup;
    private readonly string _series;
    /// <summary>
    /// This class stores the container quantity itself, because the ProprietaryMaterial constructor
    /// call here takes no such argument; AngleAndStrap passes it to its base instead.
    /// </summary>
    private readonly int _containerQuantity;
    private readonly float _weight;
    private readonly float _gauge;
    private readonly float _gaugeBase;
    private readonly float _width;
    private readonly float _width2;
    private readonly float _height;
    private readonly float _height2;
    private readonly float _length;
    private readonly float _length1;

    public ColumnCapAndBase()
      : base()
    {
      // Only the series gets a default, so it is empty rather than null on a parameterless
      // instance; the numbers stay zero.
      _series = string.Empty;
    }

    /// <summary>
    /// Weight, series and container quantity follow the manufacturer id and obsolete flag, after
    /// all the dimensions. Callers must keep this positional order.
    /// </summary>
    internal ColumnCapAndBase(Guid materialsId,
                              Guid materialCategoriesId,
                              string name,
                              string description,
                              string alias,
                              Guid? imagesID,
                              object image,
                              ColumnCapAndBaseGroupEnum connectorGroup,
                              float width,
                              float width2,
                              float height,
                              float height2,
                              float length,
                              float length1,
                              float gauge,
                              float gaugeBase,
                              Guid manufacturersId,
                              float weight,
                              bool isObsolete,
                              string series,
                              int containerQuantity,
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
      _connectorGroup = connectorGroup;
      _width = width;
      _width2 = width2;
      _height = height;
      _height2 = height2;
      _length = length;
      _length1 = length1;
      _gauge = gauge;
      _gaugeBase = gaugeBase;
      _weight = weight;
      _series = series;
      _containerQuantity = containerQuantity;
    }

    /// <summary>
    /// The class type is a constant, excluded from output.
    /// </summary>
    [ExcludeFromOutput]
    public override MaterialClassType MaterialClassType
    {
      get { return MaterialClassType.ColumnCapAndBase; }
    }

    public float Weight
    {
      get { return _weight; }
    }

    public float Width
    {
      get { return _width; }
    }

    public float Width2
    {
      get { return _width2; }
    }

    public float Height
    {
      get { return _height; }
    }

    public float Height2
    {
      get { return _height2; }
    }

    public float Length
    {
      get { return _length; }
    }

    /// <summary>
    /// Only Length and Length1 exist here, unlike AngleAndStrap's three lengths.
    /// </summary>
    public float Length1
    {
      get { return _length1; }
    }

    public float Gauge
    {
      get { return _gauge; }
    }

    /// <summary>
    /// The attribute's output name baseGauge reverses the word order of the property name
    /// GaugeBase.
    /// </summary>
    [IncludeInOutput(null, "baseGauge")]
    public float GaugeBase
    {
      get { return _gaugeBase; }
    }

    public ColumnCapAndBaseGroupEnum ConnectorGroup
    {
      get { return _connectorGroup; }
    }
    /// <summary>
    /// The blank line does not matter: the attribute still applies to ConnectorGroupName, the next
    /// member.
    /// </summary>
    [ExcludeFromOutput]

    public string ConnectorGroupName { get { return EnumToDisplayConverter.ToDisplayString(_connectorGroup); } }

    public string Series
    {
      get { return _series; }
    }

    /// <summary>
    /// The value is returned as given; no check keeps it positive.
    /// </summary>
    public int ContainerQuantity
    {
      get { return _containerQuantity; }
    }
  }
}
