/*
 * Holds a wall component's dimensions, flags, bundle placement and per-ply framing member counts
 * as entity state. Every stored field is written through the base Set helper. Two values are
 * derived on read: SheathingArea adds the external and internal sheathing areas, and Span returns
 * Length. Setting PanelizedFabricationFg also re-derives WallType and WallFabricationType from the
 * entity type name. CopyContentsTo pushes every field onto another wall through its setters, and
 * CheckIfHasChanges compares every field against another wall after the base class has been
 * consulted, using a tolerance for the floating-point values.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

/// <summary>
/// Both OverallHeight and WallHeight read and write the same _heightDim field, so setting either
/// one changes what the other returns.
/// </summary>
public sealed class ComponentWall : Component
{
    /// <summary>
    /// _areaDim and _heightDim are nullable, so an unknown area or height stays distinct from zero.
    /// CheckIfHasChanges hands them to the tolerance comparison as nullable values.
    /// </summary>
    private double? _areaDim;
    private double? _heightDim;
    private double _thickness;
    private double _lengthDim;
    private double _rakeDim;
    private bool _interiorFg;
    private bool _loadBearingFg;
    private bool _containsStaggeredStudsFg;
    private bool _panelizedFabricationFg;
    private bool _groundedFg;
    private bool _sheathingFg;
    /// <summary>
    /// The two sheathing areas are stored apart and are only added together when SheathingArea is
    /// read.
    /// </summary>
    private double _externalSheathingAreaDim;
    private double _internalSheathingAreaDim;
    /// <summary>
    /// Nothing in this class ties _raked to _rakeDim; each one is set, copied and compared on its
    /// own.
    /// </summary>
    private bool _raked;
    /// <summary>
    /// Both enums are nullable and start null. SetValues is the only code here that derives them
    /// from other state.
    /// </summary>
    private WallType? _wallType;
    private WallFabricationType? _wallFabricationType;
    /// <summary>
    /// Every quantity field is a byte, so each count ranges from 0 to 255. The member counts come
    /// in single, double and triple ply variants for each member kind.
    /// </summary>
    private byte _miterCutQty;
    private byte _manualMemberQty;
    /// <summary>
    /// _bundleName starts null while _studMaterial starts as an empty string, so a fresh wall has
    /// different defaults for its two string fields.
    /// </summary>
    private string _bundleName;
    private short _bundleRow;
    private short _bundlePosition;
    private byte _singlePlyCriticalStudsQty;
    private byte _doublePlyCriticalStudsQty;
    private byte _triplePlyCriticalStudsQty;
    private byte _singlePlyNailingStudsQty;
    private byte _doublePlyNailingStudsQty;
    private byte _triplePlyNailingStudsQty;
    private byte _singlePlyKingStudsQty;
    private byte _doublePlyKingStudsQty;
    private byte _triplePlyKingStudsQty;
    private byte _singlePlyTrimmersQty;
    private byte _doublePlyTrimmersQty;
    private byte _triplePlyTrimmersQty;
    private byte _singlePlyHeadersQty;
    private byte _doublePlyHeadersQty;
    private byte _triplePlyHeadersQty;
    private byte _singlePlyWindowSillsQty;
    private byte _doublePlyWindowSillsQty;
    private byte _triplePlyWindowSillsQty;
    private byte _singlePlyFillerBottomNailersQty;
    private byte _doublePlyFillerBottomNailersQty;
    private byte _triplePlyFillerBottomNailersQty;
    private byte _singleStripBracingQty;
    private byte _crossStripBracingQty;
    private string _studMaterial = string.Empty;

    public ComponentWall()
    {
    }

    #region Copy Constructor
    private ComponentWall( ComponentWall toCopy ) : base( toCopy )
    {
    }
    #endregion

    /// <summary>
    /// The bundle name, row and position are stored as given, with no range or format checks.
    /// </summary>
    public string BundleName
    {
        get => _bundleName;
        set => Set( ref _bundleName, value );
    }

    public short BundleRow
    {
        get => _bundleRow;
        set => Set( ref _bundleRow, value );
    }

    public short BundlePosition
    {
        get => _bundlePosition;
        set => Set( ref _bundlePosition, value );
    }

    /// <summary>
    /// Shares _heightDim with WallHeight, so this property reads whichever value was last written
    /// through either property.
    /// </summary>
    public override double? OverallHeight
    {
        get => _heightDim;
        set => Set( ref _heightDim, value );
    }

    /// <summary>
    /// Computed on each read and never stored. For example, an external area of 120.5 and an
    /// internal area of 80 give 200.5.
    /// </summary>
    public override double SheathingArea => ExternalSheathingAreaDim + InternalSheathingAreaDim;

    public override double Length 
    { 
        get => _lengthDim; 
        set => Set( ref _lengthDim, value ); 
    }

    /// <summary>
    /// For a wall, the span is simply its length, so a Length of 12.0 gives a Span of 12.0.
    /// </summary>
    public override double Span => Length;

    public override double Thickness 
    { 
        get => _thickness; 
        set => Set( ref _thickness, value ); 
    }

    public double? Area
    {
        get => _areaDim;
        set => Set( ref _areaDim, value );
    }

    /// <summary>
    /// Alias of OverallHeight that uses the same _heightDim field.
    /// </summary>
    public double? WallHeight
    {
        get => _heightDim;
        set => Set( ref _heightDim, value );
    }

    public double RakeDim
    {
        get => _rakeDim;
        set => Set( ref _rakeDim, value );
    }

    public bool InteriorFg
    {
        get => _interiorFg;
        set => Set( ref _interiorFg, value );
    }

    public bool LoadBearingFg
    {
        get => _loadBearingFg;
        set => Set( ref _loadBearingFg, value );
    }

    public bool ContainsStaggeredStudsFg
    {
        get => _containsStaggeredStudsFg;
        set => Set( ref _containsStaggeredStudsFg, value );
    }

    public bool PanelizedFabricationFg
    {
        get => _panelizedFabricationFg;
        // Unlike the other setters, this one calls SetValues after storing the value. SetValues
        // runs even when the assigned value equals the stored one, because the result of Set is
        // not checked, so WallType and WallFabricationType are re-derived on every assignment.
        set
        {
            Set( ref _panelizedFabricationFg, value );
            SetValues();
        }
    }

    public bool GroundedFg
    {
        get => _groundedFg;
        set => Set( ref _groundedFg, value );
    }

    public string StudMaterial
    {
        get => _studMaterial;
        // The value is stored only after StringHelper.StandardizeString is applied with a limit
        // argument of 80. CheckIfHasChanges and CopyContentsTo therefore work with the
        // standardized text.
        set => Set( ref _studMaterial, StringHelper.StandardizeString( value, 80 ) );
    }

    public bool SheathingFg
    {
        get => _sheathingFg;
        set => Set( ref _sheathingFg, value );
    }

    public double ExternalSheathingAreaDim
    {
        get => _externalSheathingAreaDim;
        set => Set( ref _externalSheathingAreaDim, value );
    }

    public double InternalSheathingAreaDim
    {
        get => _internalSheathingAreaDim;
        set => Set( ref _internalSheathingAreaDim, value );
    }

    public bool Raked
    {
        get => _raked;
        set => Set( ref _raked, value );
    }

    public WallType? WallType
    {
        get => _wallType;
        set => Set( ref _wallType, value );
    }

    public WallFabricationType? WallFabricationType
    {
        get => _wallFabricationType;
        set => Set( ref _wallFabricationType, value );
    }

    public byte MiterCutQty
    {
        get => _miterCutQty;
        set => Set( ref _miterCutQty, value );
    }

    public byte ManualMemberQty
    {
        get => _manualMemberQty;
        set => Set( ref _manualMemberQty, value );
    }

    /// <summary>
    /// The critical stud counts are kept per ply. Like every count here, each value is copied and
    /// compared individually and is never summed.
    /// </summary>
    public byte SinglePlyCriticalStudsQty
    {
        get => _singlePlyCriticalStudsQty;
        set => Set( ref _singlePlyCriticalStudsQty, value );
    }

    public byte DoublePlyCriticalStudsQty
    {
        get => _doublePlyCriticalStudsQty;
        set => Set( ref _doublePlyCriticalStudsQty, value );
    }

    public byte TriplePlyCriticalStudsQty
    {
        get => _triplePlyCriticalStudsQty;
        set => Set( ref _triplePlyCriticalStudsQty, value );
    }

    public byte SinglePlyNailingStudsQty
    {
        get => _singlePlyNailingStudsQty;
        set => Set( ref _singlePlyNailingStudsQty, value );
    }

    public byte DoublePlyNailingStudsQty
    {
        get => _doublePlyNailingStudsQty;
        set => Set( ref _doublePlyNailingStudsQty, value );
    }

    public byte TriplePlyNailingStudsQty
    {
        get => _triplePlyNailingStudsQty;
        set => Set( ref _triplePlyNailingStudsQty, value );
    }

    public byte SinglePlyKingStudsQty
    {
        get => _singlePlyKingStudsQty;
        set => Set( ref _singlePlyKingStudsQty, value );
    }

    public byte DoublePlyKingStudsQty
    {
        get => _doublePlyKingStudsQty;
        set => Set( ref _doublePlyKingStudsQty, value );
    }

    public byte TriplePlyKingStudsQty
    {
        get => _triplePlyKingStudsQty;
        set => Set( ref _triplePlyKingStudsQty, value );
    }

    public byte SinglePlyTrimmersQty
    {
        get => _singlePlyTrimmersQty;
        set => Set( ref _singlePlyTrimmersQty, value );
    }

    public byte DoublePlyTrimmersQty
    {
        get => _doublePlyTrimmersQty;
        set => Set( ref _doublePlyTrimmersQty, value );
    }

    public byte TriplePlyTrimmersQty
    {
        get => _triplePlyTrimmersQty;
        set => Set( ref _triplePlyTrimmersQty, value );
    }

    public byte SinglePlyHeadersQty
    {
        get => _singlePlyHeadersQty;
        set => Set( ref _singlePlyHeadersQty, value );
    }

    public byte DoublePlyHeadersQty
    {
        get => _doublePlyHeadersQty;
        set => Set( ref _doublePlyHeadersQty, value );
    }

    public byte TriplePlyHeadersQty
    {
        get => _triplePlyHeadersQty;
        set => Set( ref _triplePlyHeadersQty, value );
    }

    public byte SinglePlyWindowSillsQty
    {
        get => _singlePlyWindowSillsQty;
        set => Set( ref _singlePlyWindowSillsQty, value );
    }

    public byte DoublePlyWindowSillsQty
    {
        get => _doublePlyWindowSillsQty;
        set => Set( ref _doublePlyWindowSillsQty, value );
    }

    public byte TriplePlyWindowSillsQty
    {
        get => _triplePlyWindowSillsQty;
        set => Set( ref _triplePlyWindowSillsQty, value );
    }

    public byte SinglePlyFillerBottomNailersQty
    {
        get => _singlePlyFillerBottomNailersQty;
        set => Set( ref _singlePlyFillerBottomNailersQty, value );
    }

    public byte DoublePlyFillerBottomNailersQty
    {
        get => _doublePlyFillerBottomNailersQty;
        set => Set( ref _doublePlyFillerBottomNailersQty, value );
    }

    public byte TriplePlyFillerBottomNailersQty
    {
        get => _triplePlyFillerBottomNailersQty;
        set => Set( ref _triplePlyFillerBottomNailersQty, value );
    }

    public byte SingleStripBracingQty
    {
        get => _singleStripBracingQty;
        set => Set( ref _singleStripBracingQty, value );
    }

    public byte CrossStripBracingQty
    {
        get => _crossStripBracingQty;
        set => Set( ref _crossStripBracingQty, value );
    }

    /// <summary>
    /// Derives WallType and, for walls that are not solid, WallFabricationType. If EntityTypeName
    /// matches the solid wall panel resource text, WallType becomes Solid and WallFabricationType
    /// keeps its previous value. Otherwise WallType becomes Wood and the fabrication type follows
    /// the flag: PanelizedFabricationFg true gives Panelized, and false gives FieldFramed.
    /// </summary>
    private void SetValues()
    {
        // Uses string equality against the resource text, so only an exact match selects the solid
        // branch.
        if( EntityTypeName == Resource.WallPanel_Solid )
        {
            WallType = ProductItemStructures.WallType.Solid;
        }
        else
        {
            WallType = ProductItemStructures.WallType.Wood;
            WallFabricationType = PanelizedFabricationFg ? ProductItemStructures.WallFabricationType.Panelized : ProductItemStructures.WallFabricationType.FieldFramed;
        }
    }

    #region Implementations

    /// <summary>
    /// Builds the new instance through the private copy constructor.
    /// </summary>
    public override object Clone()
    {
        return new ComponentWall( this );
    }

    /// <summary>
    /// The base contents are copied first. The base result is not used, and this override always
    /// returns true.
    /// </summary>
    protected override bool? CopyContentsTo( CopyToEntityContext context, BaseEntity target )
    {
        base.CopyContentsTo( context, target );

        // This is a direct cast, so a target that is not a ComponentWall throws
        // InvalidCastException here.
        ComponentWall wall = (ComponentWall)target;
        // The target's notification flag follows the context's ChangeNotifications option while
        // the assignments below run. It is cleared to false at the end regardless of its earlier
        // value.
        wall._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag( CopyIgnoreFields.ChangeNotifications );
        wall.Area = _areaDim;
        // Writing through OverallHeight also fills the target's WallHeight, because both
        // properties use _heightDim.
        wall.OverallHeight = _heightDim;
        wall.Thickness = _thickness;
        wall.Length = _lengthDim;
        wall.RakeDim = _rakeDim;
        wall.InteriorFg = _interiorFg;
        wall.LoadBearingFg = _loadBearingFg;
        wall.ContainsStaggeredStudsFg = _containsStaggeredStudsFg;
        // This setter runs SetValues on the target, which derives WallType and WallFabricationType
        // from the target's EntityTypeName. The explicit assignments of both properties further
        // down then overwrite those derived values with the source's values, so those two
        // assignments must stay after this line.
        wall.PanelizedFabricationFg = _panelizedFabricationFg;
        wall.GroundedFg = _groundedFg;
        // The target's setter standardizes the stud material again on assignment.
        wall.StudMaterial = _studMaterial;
        wall.SheathingFg = _sheathingFg;
        wall.ExternalSheathingAreaDim = _externalSheathingAreaDim;
        wall.InternalSheathingAreaDim = _internalSheathingAreaDim;
        wall.Raked = _raked;
        wall.WallType = _wallType;
        wall.WallFabricationType = _wallFabricationType;
        wall.MiterCutQty = _miterCutQty;
        wall.ManualMemberQty = _manualMemberQty;
        wall.BundleName = _bundleName;
        wall.BundleRow = _bundleRow;
        wall.BundlePosition = _bundlePosition;
        wall.SinglePlyCriticalStudsQty = _singlePlyCriticalStudsQty;
        wall.DoublePlyCriticalStudsQty = _doublePlyCriticalStudsQty;
        wall.TriplePlyCriticalStudsQty = _triplePlyCriticalStudsQty;
        wall.SinglePlyNailingStudsQty = _singlePlyNailingStudsQty;
        wall.DoublePlyNailingStudsQty = _doublePlyNailingStudsQty;
        wall.TriplePlyNailingStudsQty = _triplePlyNailingStudsQty;
        wall.SinglePlyKingStudsQty = _singlePlyKingStudsQty;
        wall.DoublePlyKingStudsQty = _doublePlyKingStudsQty;
        wall.TriplePlyKingStudsQty = _triplePlyKingStudsQty;
        wall.SinglePlyTrimmersQty = _singlePlyTrimmersQty;
        wall.DoublePlyTrimmersQty = _doublePlyTrimmersQty;
        wall.TriplePlyTrimmersQty = _triplePlyTrimmersQty;
        wall.SinglePlyHeadersQty = _singlePlyHeadersQty;
        wall.DoublePlyHeadersQty = _doublePlyHeadersQty;
        wall.TriplePlyHeadersQty = _triplePlyHeadersQty;
        wall.SinglePlyWindowSillsQty = _singlePlyWindowSillsQty;
        wall.DoublePlyWindowSillsQty = _doublePlyWindowSillsQty;
        wall.TriplePlyWindowSillsQty = _triplePlyWindowSillsQty;
        wall.SinglePlyFillerBottomNailersQty = _singlePlyFillerBottomNailersQty;
        wall.DoublePlyFillerBottomNailersQty = _doublePlyFillerBottomNailersQty;
        wall.TriplePlyFillerBottomNailersQty = _triplePlyFillerBottomNailersQty;
        wall.SingleStripBracingQty = _singleStripBracingQty;
        wall.CrossStripBracingQty = _crossStripBracingQty;
        wall._ignoreChangeNotifications = false;
        return true;
    }

    protected override bool? CheckIfHasChanges( ChangeDetectionContext context, BaseEntity target )
    {
        // Only an explicit true from the base short-circuits here; a false or null result falls
        // through to the wall's own fields.
        if( base.CheckIfHasChanges( context, target ) == true )
        {
            return true;
        }

        // A target of any other type reaches the final return false, so it is reported as
        // unchanged.
        if( target is ComponentWall wall )
        {
            // The doubles, including the nullable area and height, go through
            // PrecisionHelper.IsWithinTolerance, so differences inside its tolerance count as no
            // change. Flags, enums, counts and strings must match exactly, and the strings are
            // compared by value.
            if( PrecisionHelper.IsWithinTolerance( _areaDim, wall._areaDim ) &&
                PrecisionHelper.IsWithinTolerance( _heightDim, wall._heightDim ) &&
                PrecisionHelper.IsWithinTolerance( _thickness, wall._thickness ) &&
                PrecisionHelper.IsWithinTolerance( _lengthDim, wall._lengthDim ) &&
                PrecisionHelper.IsWithinTolerance( _rakeDim, wall._rakeDim ) &&
                _interiorFg == wall._interiorFg &&
                _loadBearingFg == wall._loadBearingFg &&
                _containsStaggeredStudsFg == wall._containsStaggeredStudsFg &&
                _panelizedFabricationFg == wall._panelizedFabricationFg &&
                _groundedFg == wall._groundedFg &&
                _studMaterial == wall._studMaterial &&
                _sheathingFg == wall._sheathingFg &&
                PrecisionHelper.IsWithinTolerance( _externalSheathingAreaDim, wall._externalSheathingAreaDim ) &&
                PrecisionHelper.IsWithinTolerance( _internalSheathingAreaDim, wall._internalSheathingAreaDim ) &&
                _raked == wall._raked &&
                _wallType == wall._wallType &&
                _wallFabricationType == wall._wallFabricationType &&
                _miterCutQty == wall._miterCutQty &&
                _manualMemberQty == wall._manualMemberQty &&
                _bundleName == wall._bundleName &&
                _bundleRow == wall._bundleRow &&
                _bundlePosition == wall._bundlePosition &&
                _singlePlyCriticalStudsQty == wall._singlePlyCriticalStudsQty &&
                _doublePlyCriticalStudsQty == wall._doublePlyCriticalStudsQty &&
                _triplePlyCriticalStudsQty == wall._triplePlyCriticalStudsQty &&
                _singlePlyNailingStudsQty == wall._singlePlyNailingStudsQty &&
                _doublePlyNailingStudsQty == wall._doublePlyNailingStudsQty &&
                _triplePlyNailingStudsQty == wall._triplePlyNailingStudsQty &&
                _singlePlyKingStudsQty == wall._singlePlyKingStudsQty &&
                _doublePlyKingStudsQty == wall._doublePlyKingStudsQty &&
                _triplePlyKingStudsQty == wall._triplePlyKingStudsQty &&
                _singlePlyTrimmersQty == wall._singlePlyTrimmersQty &&
                _doublePlyTrimmersQty == wall._doublePlyTrimmersQty &&
                _triplePlyTrimmersQty == wall._triplePlyTrimmersQty &&
                _singlePlyHeadersQty == wall._singlePlyHeadersQty &&
                _doublePlyHeadersQty == wall._doublePlyHeadersQty &&
                _triplePlyHeadersQty == wall._triplePlyHeadersQty &&
                _singlePlyWindowSillsQty == wall._singlePlyWindowSillsQty &&
                _doublePlyWindowSillsQty == wall._doublePlyWindowSillsQty &&
                _triplePlyWindowSillsQty == wall._triplePlyWindowSillsQty &&
                _singlePlyFillerBottomNailersQty == wall._singlePlyFillerBottomNailersQty &&
                _doublePlyFillerBottomNailersQty == wall._doublePlyFillerBottomNailersQty &&
                _triplePlyFillerBottomNailersQty == wall._triplePlyFillerBottomNailersQty &&
                _singleStripBracingQty == wall._singleStripBracingQty &&
                _crossStripBracingQty == wall._crossStripBracingQty )
            {
                return false;
            }

            // At least one field differs from the target, so the wall counts as changed.
            return true;
        }

        return false;
    }

    #endregion
}
