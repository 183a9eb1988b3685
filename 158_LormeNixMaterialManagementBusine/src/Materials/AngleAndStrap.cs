/*
 * Read-only model of an angle or strap connector. The internal constructor passes the shared
 * values to ConnectorMaterialBase: ids, names, image, application, obsolete flag, depth, weight,
 * width, series, height, container quantity and timestamp. It keeps the connector's extra
 * dimensions, gauge and group in readonly fields, exposed only through getters. The parameterless
 * constructor leaves these numbers at zero and the group at its default value. MaterialClassType
 * always reports AngleAndStrap.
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
  public sealed class AngleAndStrap : ConnectorMaterialBase, IAngleAndStrap
  {
    private readonly AngleAndStrapGroupEnum _connectorGroup;
    private readonly float _gauge;
    private readonly float _width2;
    private readonly float _length;
    private readonly float _length1;
    private readonly float _length2;
    private readonly float _overStrapLength;
    private readonly float _depth2;
    private readonly float _depth3;
    private readonly float _depth4;

    public AngleAndStrap()
      : base()
    {
    }

    /// <summary>
    /// The base call lists its arguments in a different order from this parameter list: depth,
    /// weight, width, series, height. When adding or moving parameters, match the base's positional
    /// order, because swapped float arguments still compile.
    /// </summary>
    internal AngleAndStrap(Guid materialsId,
                           Guid materialCategoriesId,
                           string name,
                           string description,
                           string alias,
                           Guid? imagesID,
                           object image,
                           ApplicationEnum application,
                           AngleAndStrapGroupEnum connectorGroup,
                           float width,
                           float width2,
                           float height,
                           float length,
                           float length1,
                           float length2,
                           float overStrapLength,
                           float depth,
                           float depth2,
                           float depth3,
                           float depth4,
                           float gauge,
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
             imagesID,
             image,
             isObsolete,
             depth,
             weight,
             width,
             series,
             height,
             application,
             containerQuantity,
             timeStamp)
    {
      // Only values not handed to the base are stored here. Width, height, depth, weight, series
      // and container quantity come back through base members.
      _connectorGroup = connectorGroup;
      _width2 = width2;
      _length = length;
      _length1 = length1;
      _length2 = length2;
      _overStrapLength = overStrapLength;
      _depth2 = depth2;
      _depth3 = depth3;
      _depth4 = depth4;
      _gauge = gauge;
    }

    /// <summary>
    /// The class type is a constant and is excluded from output, as is ConnectorGroupName.
    /// </summary>
    [ExcludeFromOutput]
    public override MaterialClassType MaterialClassType
    {
      get { return MaterialClassType.AngleAndStrap; }
    }

    public float Width2
    {
      get { return _width2; }
    }

    public float Depth2
    {
      get { return _depth2; }
    }

    public float Depth3
    {
      get { return _depth3; }
    }

    public float Depth4
    {
      get { return _depth4; }
    }

    public float Length
    {
      get { return _length; }
    }

    public float Length1
    {
      get { return _length1; }
    }

    public float Length2
    {
      get { return _length2; }
    }

    public float OverStrapLength
    {
      get { return _overStrapLength; }
    }

    public float Gauge
    {
      get { return _gauge; }
    }

    public AngleAndStrapGroupEnum ConnectorGroup
    {
      get { return _connectorGroup; }
    }
    [ExcludeFromOutput]
    public string ConnectorGroupName { get { return EnumToDisplayConverter.ToDisplayString(_connectorGroup); } }
  }
}
