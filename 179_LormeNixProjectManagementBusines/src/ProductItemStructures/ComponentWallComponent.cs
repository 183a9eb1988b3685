/*
 * Describes one framing component inside a wall: its component type, ply count, source template
 * names, length, height and opening size, all stored through the base Set helper. HeightDim and
 * OverallHeight share one backing field. CopyContentsTo assigns every field to another instance
 * through its setters. CheckIfHasChanges reports a change when the base class does or when any
 * field differs, allowing a tolerance for the dimensions.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Shared;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

public sealed class ComponentWallComponent : Component
{
    /// <summary>
    /// Enum from the framing model. WallComponentTypeInt exposes it as a byte.
    /// </summary>
    private LormeNix.Integration.FramingModel.WoodWallComponentType _wallComponentType;
    private byte _pliesQty;
    private string _templateLibraryName = string.Empty;
    private string _templateLibraryItemName = string.Empty;
    private double _lengthDim;
    private double? _heightDim;
    private bool _isSavedAsOpening;
    /// <summary>
    /// The opening width and height are non-nullable doubles, kept separately from the component's
    /// own Length and height.
    /// </summary>
    private double _openingWidth;
    private double _openingHeight;

    public ComponentWallComponent()
    {
    }

    #region Copy Constructor
    private ComponentWallComponent( ComponentWallComponent toCopy ) : base( toCopy )
    {
    }
    #endregion

    public override double? OverallHeight
    {
        get => _heightDim;
        set => Set( ref _heightDim, value );
    }

    public override double Length
    {
        get => _lengthDim;
        set => Set( ref _lengthDim, value );
    }

    /// <summary>
    /// Property of the type of component within the wall
    /// </summary>
    public LormeNix.Integration.FramingModel.WoodWallComponentType WallComponentType
    {
        get => _wallComponentType;
        set =>Set( ref _wallComponentType, value );
    }

    /// <summary>
    /// Property of the int object of WallComponentType
    /// </summary>
    public byte WallComponentTypeInt
    {
        // Read-only projection with no field of its own, so it changes whenever WallComponentType
        // changes.
        get => (byte)WallComponentType;
    }

    /// <summary>
    /// Property of how many plys in wall component
    /// </summary>
    public byte PliesQty
    {
        get => _pliesQty;
        set => Set( ref _pliesQty, value );
    }

    /// <summary>
    /// Property of the template filename where the component was taken from
    /// </summary>
    public string TemplateLibraryName
    {
        get => _templateLibraryName;
        // Both template names are stored only after StringHelper.StandardizeString is applied with
        // a limit argument of 255.
        set => Set( ref _templateLibraryName, StringHelper.StandardizeString( value, 255 ) );
    }

    /// <summary>
    /// Property of specific template item
    /// </summary>
    public string TemplateLibraryItemName
    {
        get => _templateLibraryItemName;
        set => Set( ref _templateLibraryItemName, StringHelper.StandardizeString( value, 255 ) );
    }

    /// <summary>
    /// Uses the same backing field as OverallHeight, so writing either one updates both.
    /// </summary>
    public double? HeightDim
    {
        get => _heightDim;
        set => Set( ref _heightDim, value );
    }

    /// <summary>
    /// Indicates if the opening was saved as an opening
    /// </summary>
    public bool IsSavedAsOpening
    {
        get => _isSavedAsOpening;
        set => Set( ref _isSavedAsOpening, value );
    }

    /// <summary>
    /// The dimension property for the opening width
    /// </summary>
    public double OpeningWidth
    {
        get => _openingWidth;
        set => Set( ref _openingWidth, value );
    }

    /// <summary>
    /// The dimension property for the opening height
    /// </summary>
    public double OpeningHeight
    {
        get => _openingHeight;
        set => Set( ref _openingHeight, value );
    }

    #region Implementations

    public override object Clone()
    {
        return new ComponentWallComponent( this );
    }

    protected override bool? CopyContentsTo( CopyToEntityContext context, BaseEntity target )
    {
        // The base contents are copied first and the base result is ignored. The cast below throws
        // InvalidCastException for a target of another type.
        base.CopyContentsTo( context, target );
       
        ComponentWallComponent wallComp = (ComponentWallComponent)target;
        // The target's notification flag follows the context option during the assignments and is
        // always cleared to false afterwards.
        wallComp._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag( CopyIgnoreFields.ChangeNotifications );
        wallComp.WallComponentType = _wallComponentType;
        wallComp.PliesQty = _pliesQty;
        wallComp.TemplateLibraryName = _templateLibraryName;
        wallComp.TemplateLibraryItemName = _templateLibraryItemName;
        wallComp.Length = _lengthDim;
        // Copying through HeightDim also sets the target's OverallHeight.
        wallComp.HeightDim = _heightDim;
        wallComp.IsSavedAsOpening = _isSavedAsOpening;
        wallComp.OpeningWidth = _openingWidth;
        wallComp.OpeningHeight = _openingHeight;
        wallComp._ignoreChangeNotifications = false;
        return true;
    }

    protected override bool? CheckIfHasChanges( ChangeDetectionContext context, BaseEntity target )
    {
        if( base.CheckIfHasChanges( context, target ) == true )
        {
            return true;
        }

        // Targets of another type fall through to false.
        if( target is ComponentWallComponent wc )
        {
            // The enum, count, flag and string fields need exact equality. The dimensions count as
            // different only when PrecisionHelper.IsWithinTolerance rejects them.
            if( _wallComponentType != wc._wallComponentType ||
                _pliesQty != wc._pliesQty ||
                _templateLibraryName != wc._templateLibraryName ||
                _templateLibraryItemName != wc._templateLibraryItemName ||
                !PrecisionHelper.IsWithinTolerance( _lengthDim, wc._lengthDim ) ||
                !PrecisionHelper.IsWithinTolerance( _heightDim, wc._heightDim ) ||
                _isSavedAsOpening != wc._isSavedAsOpening ||
                !PrecisionHelper.IsWithinTolerance( _openingHeight, wc._openingHeight ) ||
                !PrecisionHelper.IsWithinTolerance( _openingWidth, wc._openingWidth ) )
            {
                return true;
            }
        }
        return false;
    }

    #endregion
}
