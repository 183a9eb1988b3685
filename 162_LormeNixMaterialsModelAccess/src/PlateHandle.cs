/*
 * Serves as the base for plate handles. Create checks the stored Plate's runtime type and builds
 * the matching derived handle, passing in the material it has already read. The constructor copies
 * the plate's values into fields and builds two names, one with the coating and one without.
 * Editable properties notify only on real changes, while Kind and NameWithoutCoating stay as built
 * at construction.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using System;

namespace LormeNix.Materials.ModelAccess;

/// <summary>
/// Provides plate material on an abstract level.
/// </summary>
public abstract class PlateHandle : TypedMaterialHandle<Plate>, IPlate
{
    /// <summary>
    /// _kind is readonly and has no setter, so a handle's plate kind never changes after
    /// construction.
    /// </summary>
    private readonly PlateKinds _kind;
    private System.Guid _manufacturerId;
    private float _area;
    private string _coating;
    private float _length;
    private float _massPerArea;
    private string _nameWithoutCoating;
    private string _plateType;
    private string _size;
    private float _weight;
    private float _width;

    internal PlateHandle(Plate material, ITypedMaterialProvider<Plate> materialProvider)
        : base(materialProvider)
    {
        _kind = material.Kind;
        _manufacturerId = material.ManufacturerId;
        _area = material.Area;
        _coating = material.Coating;
        _length = material.Length;
        _massPerArea = material.MassPerArea;
        // This name is computed once; for example, type A and name N give "A N", and later edits
        // to Type leave it unchanged.
        _nameWithoutCoating = $"{material.Type} {material.Name}";
        _plateType = material.Type;
        _size = material.Size;
        _weight = material.Weight;
        _width = material.Width;

        // The coating goes after the type when it is set, so type A, coating C and name N give
        // "A-C N". A null, empty or blank coating gives "A N".
        var originalName = material.Type;
        if (!string.IsNullOrWhiteSpace(material.Coating))
            originalName += $"-{material.Coating}";
        OriginalName = $"{originalName} {material.Name}";
    }

    #region IPlate

    /// <inheritdoc />
    public override MaterialType MaterialType => MaterialType.Plate;

    /// <inheritdoc />
    public PlateKinds Kind => _kind;

    /// <inheritdoc />
    public System.Guid ManufacturerId
    {
        get => _manufacturerId;

        set
        {
            if (value == _manufacturerId)
                return;

            _manufacturerId = value;
            OnPropertyChanged("ManufacturerId");
        }
    }

    /// <inheritdoc />
    public float Area
    {
        get => _area;

        set
        {
            if (value == _area)
                return;

            _area = value;
            OnPropertyChanged("Area");
        }
    }

    /// <inheritdoc />
    public string Coating
    {
        get => _coating;

        set
        {
            if (value == _coating)
                return;

            _coating = value;
            OnPropertyChanged("Coating");
        }
    }

    /// <inheritdoc />
    public float Length
    {
        get => _length;

        set
        {
            if (value == _length)
                return;

            _length = value;
            OnPropertyChanged("Length");
        }
    }

    /// <inheritdoc />
    public float MassPerArea
    {
        get => _massPerArea;

        set
        {
            if (value == _massPerArea)
                return;

            _massPerArea = value;
            OnPropertyChanged("MassPerArea");
        }
    }

    /// <inheritdoc />
    public string NameWithoutCoating => _nameWithoutCoating;

    /// <inheritdoc />
    public string Type
    {
        get => _plateType;

        set
        {
            // Changing Type notifies but leaves NameWithoutCoating and OriginalName as the
            // constructor built them.
            if (value == _plateType)
                return;

            _plateType = value;
            OnPropertyChanged("Type");
        }
    }

    /// <inheritdoc />
    public string Size
    {
        get => _size;

        set
        {
            if (value == _size)
                return;

            _size = value;
            OnPropertyChanged("Size");
        }
    }

    /// <inheritdoc />
    public float Weight
    {
        get => _weight;

        set
        {
            if (value == _weight)
                return;

            _weight = value;
            OnPropertyChanged("Weight");
        }
    }

    /// <inheritdoc />
    public float Width
    {
        get => _width;

        set
        {
            if (value == _width)
                return;

            _width = value;
            OnPropertyChanged("Width");
        }
    }

    #endregion

    #region Construction

    internal static PlateHandle Create(ITypedMaterialProvider<Plate> materialProvider)
    {
        Plate material = materialProvider.TypedMaterial;

        // Each is-test also matches subclasses and the first matching branch wins, so a subclass
        // must be tested before any class it derives from.
        if (material is DoubleHingePlate)
            return new DoubleHingePlateHandle((DoubleHingePlate)material, materialProvider);
        else if (material is FieldHingePlate)
            return new FieldHingePlateHandle((FieldHingePlate)material, materialProvider);
        else if (material is HingePlate)
            return new HingePlateHandle((HingePlate)material, materialProvider);
        else if (material is RegularPlate)
            return new RegularPlateHandle((RegularPlate)material, materialProvider);
        else if (material is SideStepPlate)
            return new SideStepPlateHandle((SideStepPlate)material, materialProvider);
        else if (material is TPlate)
            return new TPlateHandle((TPlate)material, materialProvider);

        // Any Plate subtype not listed above ends here, so adding a plate class needs a new branch
        // and handle. A null material fails every test and then throws NullReferenceException from
        // GetType.
        throw new ArgumentOutOfRangeException($"Unsupported plate type {material.GetType()}.");
    }

    #endregion

    /// <summary>
    /// Every derived plate handle shares this consider entry typed to PlateHandle; dataHandle is
    /// not used.
    /// </summary>
    public override ConsiderMaterialHandle CreateConsiderMaterial(System.Guid considerListId, DataHandle dataHandle)
    {
        return new ConsiderMaterialHandle<PlateHandle>(considerListId, this);
    }
}
