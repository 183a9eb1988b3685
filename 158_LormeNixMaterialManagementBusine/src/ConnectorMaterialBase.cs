/*
 * Provides an abstract base for connector materials. It stores depth, weight, width, height,
 * series, container quantity and an ApplicationEnum value. The internal constructor sends the
 * shared material fields to ProprietaryMaterial, with one string fixed to empty and two flags
 * fixed to false. Each Is* property masks the stored application value against one ApplicationEnum
 * member, so a single material can report several roles at once. IsTrussToTruss is the one role
 * built from two other checks.
 */
using System.Data.SqlTypes;
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common;
using LormeNix.Infrastructure.Manager;

namespace LormeNix.MaterialManagement.BusinessEntities
{
  [Serializable]
  [IncludeInOutputGroup("material")]
  public abstract class ConnectorMaterialBase : ProprietaryMaterial, IConnectorMaterial
  {
    private readonly float _depth;
    private readonly float _weight;
    private readonly float _width;
    private readonly string _series;
    private readonly float _height;
    private readonly ApplicationEnum _application;
    private readonly int _containerQuantity;

    /// <summary>
    /// Only the series is set here. _application stays at its default of zero, so each Is* check is
    /// true only for a flag member whose own value is zero.
    /// </summary>
    public ConnectorMaterialBase()
    {
      _series = string.Empty;
    }

    internal ConnectorMaterialBase(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId, string name, string description, string alias, Guid? imagesId,
      object image, bool isObsolete, float depth, float weight, float width, string series, float height, ApplicationEnum application, int containerQuantity, SqlBinary timeStamp)
      : base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, string.Empty, imagesId, image, false, false, isObsolete, timeStamp)
    {
      _depth = depth;
      _weight = weight;
      _width = width;
      _series = series;
      _height = height;
      _application = application;
      _containerQuantity = containerQuantity;
    }

    public float Depth
    {
      get
      {
        return _depth;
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

    /// <summary>
    /// Series is the only virtual member, so subclasses may replace the series value while every
    /// other property stays fixed.
    /// </summary>
    public virtual string Series
    {
      get
      {
        return _series;
      }
    }

    public float Height
    {
      get
      {
        return _height;
      }
    }

    public ApplicationEnum Application
    {
      get
      {
        return _application;
      }
    }

    public int ContainerQuantity
    {
      get
      {
        return _containerQuantity;
      }
    }

    [ExcludeFromOutput]
    public bool IsInFillHanger
    {
      // The test (value & flag) == flag is true only when all bits of the flag are set. If a
      // member combines several bits, a value holding only some of them gives false.
      get
      {
        return ((_application & ApplicationEnum.InFill) == ApplicationEnum.InFill);
      }
    }

    [ExcludeFromOutput]
    public bool IsTrussHanger
    {
      get
      {
        return ((_application & ApplicationEnum.Hanger) == ApplicationEnum.Hanger);
      }
    }

    [ExcludeFromOutput]
    public bool IsTrussToTruss
    {
      // Example: an application of Hanger | InFill makes IsTrussHanger and IsInFillHanger true, so
      // this is false; Hanger alone makes it true.
      get
      {
        return this.IsTrussHanger && !this.IsInFillHanger;
      }
    }

    [ExcludeFromOutput]
    public bool IsTrussToWall
    {
      // Like the other checks, this one is independent, so a value may be both truss-to-wall and
      // top-mount if both sets of bits are present.
      get
      {
        return ((_application & ApplicationEnum.Truss_Wall) == ApplicationEnum.Truss_Wall);
      }
    }

    [ExcludeFromOutput]
    public bool IsTopMount
    {
      get
      {
        return ((_application & ApplicationEnum.TopMount) == ApplicationEnum.TopMount);
      }
    }

    [ExcludeFromOutput]
    public bool IsBottomChord
    {
      get
      {
        return ((_application & ApplicationEnum.BottomChord) == ApplicationEnum.BottomChord);
      }
    }

    [ExcludeFromOutput]
    public bool IsTopChord
    {
      get
      {
        return ((_application & ApplicationEnum.TopChord) == ApplicationEnum.TopChord);
      }
    }

    /// <summary>
    /// Virtual and Custom are tested the same way as the placement flags and do not exclude them.
    /// </summary>
    [ExcludeFromOutput]
    public bool IsVirtual
    {
      get
      {
        return ((_application & ApplicationEnum.Virtual) == ApplicationEnum.Virtual);
      }
    }

    [ExcludeFromOutput]
    public bool IsCustom
    {
      get
      {
        return ((_application & ApplicationEnum.Custom) == ApplicationEnum.Custom);
      }
    }

    [ExcludeFromOutput]
    public bool IsBiDirectional
    {
      get
      {
        return ((_application & ApplicationEnum.BiDirectional) == ApplicationEnum.BiDirectional);
      }
    }

    [ExcludeFromOutput]
    public bool IsStrapTie
    {
      get
      {
        return ((_application & ApplicationEnum.StrapTie) == ApplicationEnum.StrapTie);
      }
    }

    /// <summary>
    /// The last flag check. None of these checks depends on another except IsTrussToTruss, so
    /// adding a new flag needs only a new property of this shape.
    /// </summary>
    [ExcludeFromOutput]
    public bool IsStrip
    {
      get
      {
        return ((_application & ApplicationEnum.Strip) == ApplicationEnum.Strip);
      }
    }
  }
}
