/*
 * Holds an immutable concrete-and-masonry material record. The internal constructor passes the
 * shared material fields to ProprietaryMaterial, fixing one string argument to empty and two flags
 * to false, and keeps the rest in readonly fields: connector group, nine dimensions, gauge,
 * weight, series and container quantity. The properties return those values unchanged. The one
 * derived value is ConnectorGroupName, which is formatted from the group on every read.
 */
using System.Data.SqlTypes;
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.Common;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.Manager;

namespace LormeNix.MaterialManagement.BusinessEntities
{
  /// <summary>
  /// Nothing can change an instance after construction, since every field is readonly and no
  /// property has a setter.
  /// </summary>
  [Serializable]
  [IncludeInOutputGroup("material")]
  public sealed class ConcreteAndMasonry : ProprietaryMaterial, IConcreteAndMasonry
  {
    /// <summary>
    /// This is the only source for both ConnectorGroup and the formatted ConnectorGroupName.
    /// </summary>
    private readonly ConcreteAndMasonryGroupEnum _connectorGroup;
    private readonly string _series;
    private readonly int _containerQuantity;
    private readonly float _weight;
    private readonly float _gauge;
    private readonly float _width;
    private readonly float _height;
    private readonly float _length;
    private readonly float _depth;
    private readonly float _embedmentLength;
    private readonly float _thickness;
    private readonly float _seatLength;
    private readonly float _diameter;

    /// <summary>
    /// Only the series is set here, so Series reads as an empty string rather than null. Every
    /// dimension, weight and quantity stays 0 and the group stays at its enum default, so a zero
    /// here can't be told apart from a real zero value.
    /// </summary>
    public ConcreteAndMasonry()
    {
      _series = string.Empty;
    }

    /// <summary>
    /// Note the order: manufacturersId comes late in this list, after gauge, but is passed third to
    /// the base. Nothing is range-checked, so negative sizes, a null series or a zero quantity are
    /// stored exactly as given.
    /// </summary>
    internal ConcreteAndMasonry(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias,
    Guid? imagesID, object image, ConcreteAndMasonryGroupEnum connectorGroup, float width,
    float height, float length, float depth, float embedmentLength, float thickness, float seatLength, float diameter,
    float gauge, Guid manufacturersId, float weight, bool isObsolete, string series, int containerQuantity,
    SqlBinary timeStamp)
    : base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, string.Empty, imagesID, image, false, false, isObsolete, timeStamp)
    {
      _connectorGroup = connectorGroup;
      _width = width;
      _height = height;
      _length = length;
      _depth = depth;
      _embedmentLength = embedmentLength;
      _thickness = thickness;
      _seatLength = seatLength;
      _diameter = diameter;
      _gauge = gauge;
      _weight = weight;
      _series = series;
      _containerQuantity = containerQuantity;
    }

    /// <summary>
    /// This is a constant, so every instance reports ConcreteAndMasonry whatever data it holds.
    /// </summary>
    [ExcludeFromOutput]
    public override MaterialClassType MaterialClassType
    {
      get
      {
        return MaterialClassType.ConcreteAndMasonry;
      }
    }

    public float Weight
    {
      get
      {
        return _weight;
      }
    }

    public float Width
    {
      get
      {
        return _width;
      }
    }

    public float Height
    {
      get
      {
        return _height;
      }
    }

    public float Length
    {
      get
      {
        return _length;
      }
    }

    public float Depth
    {
      get
      {
        return _depth;
      }
    }

    public float Gauge
    {
      get
      {
        return _gauge;
      }
    }

    public float EmbedmentLength
    {
      get
      {
        return _embedmentLength;
      }
    }

    public float Thickness
    {
      get
      {
        return _thickness;
      }
    }

    public float SeatLength
    {
      get
      {
        return _seatLength;
      }
    }

    public float Diameter
    {
      get
      {
        return _diameter;
      }
    }

    public ConcreteAndMasonryGroupEnum ConnectorGroup
    {
      get
      {
        return _connectorGroup;
      }
    }

    /// <summary>
    /// The display string is not cached; it is produced from _connectorGroup through
    /// EnumToDisplayConverter on each read.
    /// </summary>
    [ExcludeFromOutput]
    public string ConnectorGroupName
    {
      get
      {
        return EnumToDisplayConverter.ToDisplayString(_connectorGroup);
      }
    }

    public string Series
    {
      get
      {
        return _series;
      }
    }

    /// <summary>
    /// This is an int with no bounds check; the value from the constructor is returned as is,
    /// including 0 or a negative number.
    /// </summary>
    public int ContainerQuantity
    {
      get
      {
        return _containerQuantity;
      }
    }
  }
}
