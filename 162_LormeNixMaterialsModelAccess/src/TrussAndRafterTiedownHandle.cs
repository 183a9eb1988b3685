/*
 * Wraps a truss and rafter tiedown record from a typed material provider as an editable handle.
 * The constructor reads the record from the provider once and copies its fifteen values into
 * private fields. From then on the getters read those copies and the setters replace them. Each
 * setter returns early when the value is unchanged; otherwise it stores the value and raises a
 * change notification with the property name. The type also reports a fixed material kind and
 * builds a generic consider-list entry for itself.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using System;

namespace LormeNix.Materials.ModelAccess;

/// <summary>
/// The handle to a truss and rafter tiedown.
/// </summary>
/// <seealso cref="LormeNix.Materials.ModelAccess.MaterialHandle" />
/// <seealso cref="LormeNix.Materials.ModelAccess.Interface.ITrussAndRafterTiedown" />
public sealed class TrussAndRafterTiedownHandle : TypedMaterialHandle<TrussAndRafterTiedown>, ITrussAndRafterTiedown
{
    #region Fields

    /// <summary>
    /// None of these fields is readonly, unlike the copies in TimberHandle, so each one can be
    /// changed after construction through its property setter.
    /// </summary>
    private Guid _manufacturerId;
    private TrussAndRafterTiedownGroupType _connectorGroup;
    private string _connectorGroupName;
    private int _containerQuantity;
    private float _depth;
    private float _embedmentLength;
    private float _gauge;
    private float _gaugeBase;
    private float _height;
    private float _height2;
    private float _length;
    private string _series;
    private float _weight;
    private float _width;
    private float _width2;

    #endregion Fields
    #region Constructors

    /// <summary>
    /// The base constructor runs with the provider before this body, so the base part of the handle
    /// is set up before any tiedown value is copied.
    /// </summary>
    internal TrussAndRafterTiedownHandle(ITypedMaterialProvider<TrussAndRafterTiedown> materialProvider) : base(materialProvider)
    {
        // TypedMaterial is read once into a local and every value is taken from it. The value-type
        // fields then hold their own copies, so later changes to the record do not show here, and
        // the code in this class never writes setter changes back to it.
        TrussAndRafterTiedown trussAndRafterTiedown = materialProvider.TypedMaterial;
        this._manufacturerId = trussAndRafterTiedown.ManufacturerId;
        this._connectorGroup = trussAndRafterTiedown.ConnectorGroup;
        this._connectorGroupName = trussAndRafterTiedown.ConnectorGroupName;
        this._containerQuantity = trussAndRafterTiedown.ContainerQuantity;
        this._depth = trussAndRafterTiedown.Depth;
        this._embedmentLength = trussAndRafterTiedown.EmbedmentLength;
        this._gauge = trussAndRafterTiedown.Gauge;
        this._gaugeBase = trussAndRafterTiedown.GaugeBase;
        this._height = trussAndRafterTiedown.Height;
        this._height2 = trussAndRafterTiedown.Height2;
        this._length = trussAndRafterTiedown.Length;
        this._series = trussAndRafterTiedown.Series;
        this._weight = trussAndRafterTiedown.Weight;
        this._width = trussAndRafterTiedown.Width;
        this._width2 = trussAndRafterTiedown.Width2;
    }

    #endregion Constructors
    #region Public Properties

    /// <summary>
    /// A constant rather than a value read from the record, so every instance reports the same kind
    /// whatever its data holds.
    /// </summary>
    public override MaterialType MaterialType => Common.MaterialType.TrussAndRafterTiedown;

    public Guid ManufacturerId
    {
        get => this._manufacturerId;
        set
        {
            if (value == this._manufacturerId)
            {
                return;
            }

            this._manufacturerId = value;
            // nameof keeps the notified name in step with the property if it is renamed; the same
            // pattern is used by every setter below.
            this.OnPropertyChanged(nameof(this.ManufacturerId));
        }
    }

    /// <summary>
    /// The particular integrated tiedown group that the tiedown belongs to.
    /// </summary>
    /// <value>The connector group.</value>
    public TrussAndRafterTiedownGroupType ConnectorGroup
    {
        get => this._connectorGroup;
        set
        {
            if (value == this._connectorGroup)
            {
                return;
            }

            this._connectorGroup = value;
            this.OnPropertyChanged(nameof(this.ConnectorGroup));
        }
    }

    /// <summary>
    /// The name of the connector group that the <c>TrussAndRafterTiedown</c> belongs to.
    /// </summary>
    /// <value>The connector group name.</value>

    public string ConnectorGroupName
    {
        get => this._connectorGroupName;
        set
        {
            // String == compares by value, so assigning an equal string held in a different
            // instance raises no notification. Setting null when the field is already null is also
            // treated as unchanged.
            if (value == this._connectorGroupName)
            {
                return;
            }

            this._connectorGroupName = value;
            this.OnPropertyChanged(nameof(this.ConnectorGroupName));
        }
    }

    public int ContainerQuantity
    {
        get => this._containerQuantity;
        set
        {
            // Integer comparison is exact, so any different count, including zero or a negative
            // number, is stored and notified without a range check.
            if (value == this._containerQuantity)
            {
                return;
            }

            this._containerQuantity = value;
            this.OnPropertyChanged(nameof(this.ContainerQuantity));
        }
    }

    public float Depth
    {
        get => this._depth;
        set
        {
            // Float equality is exact here and in the other float setters. For example, 1.5f
            // against 1.5000001f counts as a change, and NaN never equals itself, so assigning NaN
            // notifies on every set.
            if (value == this._depth)
            {
                return;
            }

            this._depth = value;
            this.OnPropertyChanged(nameof(this.Depth));
        }
    }

    public float EmbedmentLength
    {
        get => this._embedmentLength;
        set
        {
            if (value == this._embedmentLength)
            {
                return;
            }

            this._embedmentLength = value;
            this.OnPropertyChanged(nameof(this.EmbedmentLength));
        }
    }

    public float Gauge
    {
        get => this._gauge;
        set
        {
            if (value == this._gauge)
            {
                return;
            }

            this._gauge = value;
            this.OnPropertyChanged(nameof(this.Gauge));
        }
    }

    public float GaugeBase
    {
        get => this._gaugeBase;
        set
        {
            if (value == this._gaugeBase)
            {
                return;
            }

            this._gaugeBase = value;
            this.OnPropertyChanged(nameof(this.GaugeBase));
        }
    }

    public float Height
    {
        get => this._height;
        set
        {
            if (value == this._height)
            {
                return;
            }

            this._height = value;
            this.OnPropertyChanged(nameof(this.Height));
        }
    }

    public float Height2
    {
        get => this._height2;
        set
        {
            if (value == this._height2)
            {
                return;
            }

            this._height2 = value;
            this.OnPropertyChanged(nameof(this.Height2));
        }
    }

    public float Length
    {
        get => this._length;
        set
        {
            if (value == this._length)
            {
                return;
            }

            this._length = value;
            this.OnPropertyChanged(nameof(this.Length));
        }
    }

    /// <summary>
    /// Unlike TimberHandle, which reports an empty Series through IHasSeries, this handle stores
    /// and edits the value taken from the record.
    /// </summary>
    public string Series
    {
        get => this._series;
        set
        {
            if (value == this._series)
            {
                return;
            }

            this._series = value;
            this.OnPropertyChanged(nameof(this.Series));
        }
    }

    public float Weight
    {
        get => this._weight;
        set
        {
            if (value == this._weight)
            {
                return;
            }

            this._weight = value;
            this.OnPropertyChanged(nameof(this.Weight));
        }
    }

    public float Width
    {
        get => this._width;
        set
        {
            if (value == this._width)
            {
                return;
            }

            this._width = value;
            this.OnPropertyChanged(nameof(this.Width));
        }
    }

    public float Width2
    {
        get => this._width2;
        set
        {
            if (value == this._width2)
            {
                return;
            }

            this._width2 = value;
            this.OnPropertyChanged(nameof(this.Width2));
        }
    }

    #endregion Public Properties

    #region ConsiderMaterialProduct

    /// <summary>
    /// Builds the plain ConsiderMaterialHandle bound to this handle under the given list id. Unlike
    /// TimberHandle's nested item, no subclass overrides sizes, grade or species.
    /// </summary>
    public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
    {
        return new ConsiderMaterialHandle<TrussAndRafterTiedownHandle>(considerListId, this);
    }

    #endregion
}
