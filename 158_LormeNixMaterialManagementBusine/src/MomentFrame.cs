/*
 * Represents a proprietary moment frame material with nominal span and height, column width, beam
 * depth, frame type, series, holdown distance and weight. All of these are read-only values, set
 * once by the internal constructor and returned unchanged by the getters. Manufacturer handling
 * and the base material data are passed to ProprietaryMaterial.
 */
using System;
using System.Data.SqlTypes;

using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities
{
  [Serializable]
  [IncludeInOutputGroup("material")]
  public sealed class MomentFrame : ProprietaryMaterial, IMomentFrame
  {
    #region Public Methods

    /// <summary>
    /// Leaves every frame value at its default: numbers are zero and Series is null.
    /// </summary>
    public MomentFrame() : base()
    {
      
    }

    internal MomentFrame(Guid materialsId, Guid materialCategoriesId, Guid manufacturerId, string name,
                         string description, string alias, Guid? imagesID, object image, float nominalFrameSpan,
                         float nominalFrameHeight, float columnWidth, float beamDepth,
                         MomentFrameType momentFrameType, string series, float holdownDistance, float weight,
                         bool isObsolete, SqlBinary timestamp)
      : base(materialsId, materialCategoriesId, manufacturerId, name, description, alias, string.Empty, imagesID, image, false, false, isObsolete, timestamp)
    {
      _nominalFrameSpan = nominalFrameSpan;
      _nominalFrameHeight = nominalFrameHeight;
      _columnWidth = columnWidth;
      _beamDepth = beamDepth;
      _momentFrameType = momentFrameType;
      // Stored exactly as given; unlike the base string properties, it is neither trimmed nor
      // converted from null to empty.
      _series = series;
      _holdownDistance = holdownDistance;
      _weight = weight;
    }

    #endregion // Public Methods

    #region Public Properties

    [ExcludeFromOutput]
    public override MaterialClassType MaterialClassType
    {
      // This class reports the MomentFrame material class type.
      get { return MaterialClassType.MomentFrame; }
    }

    public float NominalFrameSpan
    {
      get { return _nominalFrameSpan; }
    }

    public float NominalFrameHeight
    {
      get { return _nominalFrameHeight; }
    }

    public float ColumnWidth
    {
      get { return _columnWidth; }
    }

    public float BeamDepth
    {
      get { return _beamDepth; }
    }

    public MomentFrameType MomentFrameType
    {
      get { return _momentFrameType; }
    }

    public string Series
    {
      get { return _series; }
    }

    public float HoldownDistance
    {
      get { return _holdownDistance; }
    }

    public float Weight
    {
      get { return _weight; }
    }
    #endregion // Public Properties

    #region Private Members

    /// <summary>
    /// These fields are readonly, so the constructor is the only place they can change.
    /// </summary>
    private readonly float _nominalFrameSpan;
    private readonly float _nominalFrameHeight;
    private readonly float _columnWidth;
    private readonly float _beamDepth;
    private readonly MomentFrameType _momentFrameType;
    private readonly string _series;
    private readonly float _holdownDistance;
    private readonly float _weight;

    #endregion // Private Members
  }
}
