/*
 * Presents a stored MomentFrame as a read-only handle. The constructor copies each of the
 * material's values into readonly fields. The public properties return those copies and have no
 * setters, so this class raises no change notifications. A different frame needs a new handle.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using System;

namespace LormeNix.Materials.ModelAccess;

/// <summary>
/// Provides access to navigate manufacture information for an moment frame.
/// </summary>
public sealed class MomentFrameHandle : TypedMaterialHandle<MomentFrame>, IMomentFrame
{
    #region Construction

    internal MomentFrameHandle(ITypedMaterialProvider<MomentFrame> materialProvider)
        : base(materialProvider)
    {
        // Readonly fields can be assigned only here, so the material is read once, at
        // construction.
        MomentFrame internalMaterial = materialProvider.TypedMaterial;

        _manufacturerId = internalMaterial.ManufacturerId;
        _nominalFrameSpan = internalMaterial.NominalFrameSpan;
        _nominalFrameHeight = internalMaterial.NominalFrameHeight;
        _columnWidth = internalMaterial.ColumnWidth;
        _beamDepth = internalMaterial.BeamDepth;
        _momentFrameType = internalMaterial.MomentFrameType;
        _series = internalMaterial.Series;
        _holdownDistance = internalMaterial.HoldownDistance;
        _weight = internalMaterial.Weight;
    }

    #endregion

    #region Fields

    private readonly System.Guid _manufacturerId;
    private readonly float _nominalFrameSpan;
    private readonly float _nominalFrameHeight;
    private readonly float _columnWidth;
    private readonly float _beamDepth;
    private readonly MomentFrameType _momentFrameType;
    private readonly string _series;
    private readonly float _holdownDistance;
    private readonly float _weight;

    #endregion

    #region Properties

    public override MaterialType MaterialType => MaterialType.MomentFrame;
    public System.Guid ManufacturerId => _manufacturerId;
    public float NominalFrameSpan => _nominalFrameSpan;
    public float NominalFrameHeight => _nominalFrameHeight;
    public float ColumnWidth => _columnWidth;
    public float BeamDepth => _beamDepth;
    public MomentFrameType MomentFrameType => _momentFrameType;
    public string Series => _series;
    public float HoldownDistance => _holdownDistance;
    public float Weight => _weight;

    #endregion

    /// <summary>
    /// dataHandle is ignored here; OddSizeHandle, by contrast, uses it to look up a parent material
    /// for its consider entry.
    /// </summary>
    public override ConsiderMaterialHandle CreateConsiderMaterial(System.Guid considerListId, DataHandle dataHandle)
    {
        return new ConsiderMaterialHandle<MomentFrameHandle>(considerListId, this);
    }
}
