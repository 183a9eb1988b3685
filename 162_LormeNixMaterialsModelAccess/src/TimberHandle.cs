using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess;

/// <summary>
/// Defines lumber material (<c>Timber</c>).
/// </summary>
/// <seealso cref="Timber"/>
/// <seealso cref="UDMRectangularTimber"/>
/// <remarks>
/// Do not confuse this with <c>LormeNix.Lumber</c> or <c>ITimberLike</c>. <i>Timber</i> is a <i>Lumber</i>,
/// but the terms are not synonymous, which is why this class and interface are defined as <c>Timber</c>,
/// but are exposed as <c>Lumber</c>. <i>Lumber</i> is material; <i>Timber</i> is solution geometry.
/// </remarks>
public sealed class TimberHandle : TypedMaterialHandle<Timber>, ILumber, ICloneMaterial
{
    #region Private Fields

    private SpecialNameComparer.SortData _nameSortData;
    private SpecialNameComparer.SortData _sizeSortData;

    private readonly Guid _manufacturerId;

    /// <summary>
    /// The actual depth of the lumber.
    /// </summary>
    /// <value>The actual depth.</value>
    private readonly float _actualDepth;

    /// <summary>
    /// The actual width of the lumber.
    /// </summary>
    /// <value>The actual width.</value>
    private readonly float _actualWidth;

    /// <summary>
    /// The condition under which the lumber is used. IE DRY, GRN, MOIST, etc.
    /// </summary>
    /// <value>The condition.</value>
    private readonly string _condition;

    /// <summary>
    /// Specific gravity at a moisture content of 12%, expressed as a ratio of the weight of the specimen to the weight of an equal volume of water.
    /// </summary>
    /// <value>The density.</value>
    private readonly float _density;

    /// <summary>
    /// The design depth of the lumber.
    /// </summary>
    /// <value>The design depth.</value>
    private readonly float _designDepth;

    /// <summary>
    /// Design usage of the lumber.
    /// </summary>
    /// <value>The design usage.</value>
    private readonly DesignUsageTypes _designUsage;

    /// <summary>
    /// The design width of the lumber.
    /// </summary>
    /// <value>The design width.</value>
    private readonly float _designWidth;

    /// <summary>
    /// The grade of the lumber.
    /// </summary>
    /// <value>The grade.</value>
    private readonly string _grade;

    /// <summary>
    /// The nominal depth of the lumber.
    /// </summary>
    /// <value>The nominal depth.</value>
    private readonly float _nominalDepth;

    /// <summary>
    /// The nominal width of the lumber.
    /// </summary>
    /// <value>The nominal width.</value>
    private readonly float _nominalWidth;

    /// <summary>
    /// The maximum allowable length of the lumber.
    /// </summary>
    /// <value>The maximum length.</value>
    private readonly float _maxLength;

    /// <summary>
    /// The size of the lumber. This is generally just a combination of the nominal width and depth defined on the product.
    /// </summary>
    /// <value>The size.</value>
    private readonly string _size;

    /// <summary>
    /// The short species name.
    /// </summary>
    /// <value>The species abbr.</value>
    private readonly string _speciesAbbr;

    /// <summary>
    /// The species name.
    /// </summary>
    /// <value>The name of the species.</value>
    private readonly string _speciesName;

    /// <summary>
    /// The treatment applied to the lumber.
    /// </summary>
    /// <value>The treatment.</value>
    private readonly string _treatment;

    private DesignDataCollection _designDataCollection;

    /// <summary>
    /// Returns true if the lumber can be rotated.
    /// </summary>
    /// <value><c>true</c> if this instance can be rotated; otherwise, <c>false</c>.</value>
    private readonly bool _canBeRotated;

    #endregion Private Fields
    #region Constructors


    /// <summary>
    /// Read-only snapshot of a catalogue lumber entry. All fields but the lazily built caches are
    /// readonly, so the handle never raises property changes of its own.
    /// </summary>
    internal TimberHandle(ITypedMaterialProvider<Timber> materialProvider) : base(materialProvider)
    {
        Timber material = materialProvider.TypedMaterial;
        // Every value is copied once here; later changes to the provider's material are not seen
        // by this handle, so the properties reflect the catalogue entry as it stood at
        // construction.
        this._manufacturerId = material.ManufacturerId;
        this._actualDepth = material.ActualDepth;
        this._actualWidth = material.ActualWidth;
        this._condition = material.Condition;
        this._density = material.Density;
        this._designDepth = material.DesignDepth;
        this._designUsage = material.DesignUsage;
        this._designWidth = material.DesignWidth;
        this._grade = material.Grade;
        this._nominalDepth = material.NominalDepth;
        this._nominalWidth = material.NominalWidth;
        this._size = material.Size;
        this._speciesAbbr = material.SpeciesAbbr;
        this._speciesName = material.SpeciesName;
        this._treatment = material.Treatment;
        this._canBeRotated = material.CanBeRotated;
        this._maxLength = material.MaxLength;
    }

    #endregion Constructors
    #region Public Properties

    /// <summary>
    /// Exposed as Lumber rather than a timber type; lists and filters keyed on MaterialType group
    /// this handle with other lumber.
    /// </summary>
    public override MaterialType MaterialType => Common.MaterialType.DimensionalLumber;


    /// <summary>
    /// Gets the manufacturer identifier.
    /// </summary>
    /// <value>The manufacturer identifier.</value>
    public Guid ManufacturerId => this._manufacturerId;

    /// <summary>
    /// Gets the actual depth of the lumber.
    /// </summary>
    /// <value>The actual depth.</value>
    public float ActualDepth => this._actualDepth;

    /// <summary>
    /// Gets the actual width of the lumber.
    /// </summary>
    /// <value>The actual width.</value>
    public float ActualWidth => this._actualWidth;

    /// <summary>
    /// Gets the condition under which the lumber is used. IE DRY, GRN, MOIST, etc.
    /// </summary>
    /// <value>The condition.</value>
    public string Condition => this._condition;

    /// <summary>
    /// Gets the specific gravity at a moisture content of 12%, expressed as a ratio of the weight of the specimen to the weight of an equal volume of water.
    /// </summary>
    /// <value>The density.</value>
    public float Density => this._density;

    /// <summary>
    /// Gets the design depth of the lumber.
    /// </summary>
    /// <value>The design depth.</value>
    public float DesignDepth => this._designDepth;

    /// <summary>
    /// Gets the design usage of the lumber.
    /// </summary>
    /// <value>The design usage.</value>
    public DesignUsageTypes DesignUsage => this._designUsage;

    /// <summary>
    /// Gets the design width of the lumber.
    /// </summary>
    /// <value>The design width.</value>
    public float DesignWidth => this._designWidth;

    /// <summary>
    /// Gets the grade of the lumber.
    /// </summary>
    /// <value>The grade.</value>
    public string Grade => this._grade;

    /// <summary>
    /// Gets the nominal depth of the lumber.
    /// </summary>
    /// <value>The nominal depth.</value>
    public float NominalDepth => this._nominalDepth;

    /// <summary>
    /// Gets the nominal width of the lumber.
    /// </summary>
    /// <value>The nominal width.</value>
    public float NominalWidth => this._nominalWidth;

    /// <summary>
    /// Gets the maximum allowable length of the lumber.
    /// </summary>
    /// <value>The maximum length.</value>
    public float MaxLength => this._maxLength;

    /// <summary>
    /// Gets the size of the lumber. This is generally just a combination of the nominal width and depth defined on the product.
    /// </summary>
    /// <value>The size.</value>
    public string Size => this._size;

    /// <summary>
    /// Gets the short species name.
    /// </summary>
    /// <value>The species abbr.</value>
    public string SpeciesAbbr => this._speciesAbbr;

    /// <summary>
    /// Gets the species name.
    /// </summary>
    /// <value>The name of the species.</value>
    public string SpeciesName => this._speciesName;

    /// <summary>
    /// Gets the treatment applied to the lumber.
    /// </summary>
    /// <value>The treatment.</value>
    public string Treatment => this._treatment;

    /// <summary>
    /// Built on first access and kept for the life of the handle. The cast assumes the provider
    /// passed to the constructor also implements IDesignMaterialProvider; if it does not, the first
    /// read throws InvalidCastException.
    /// </summary>
    public DesignDataCollection DesignDataCollection
    {
        get
        {
            if (this._designDataCollection is null)
            {
                this._designDataCollection = new DesignDataCollection((IDesignMaterialProvider) this.Provider);
            }

            return this._designDataCollection;
        }
    }

    /// <summary>
    /// Returns true if the lumber can be rotated.
    /// </summary>
    /// <value><c>true</c> if this instance can be rotated; otherwise, <c>false</c>.</value>
    public bool CanBeRotated => this._canBeRotated;

    #endregion Public Properties
    #region Interface Implementations
    #region IHasDepth Members

    /// <summary>
    /// The interface dimensions report actual, not nominal or design, sizes, so generic depth and
    /// width consumers see the dressed size.
    /// </summary>
    float IHasDepth.Depth => this._actualDepth;

    #endregion

    #region IHasManufactureDimensions Members

    float IHasManufactureDimensions.ManufactureDepth => this._actualDepth;

    float IHasManufactureDimensions.ManufactureWidth => this._actualWidth;

    #endregion

    #region IHasSeries Members

    /// <summary>
    /// Lumber has no series; an empty string is returned rather than null so callers can compare or
    /// concatenate without a null check.
    /// </summary>
    string IHasSeries.Series => string.Empty;

    #endregion

    #region IHasWidth Members

    float IHasWidth.Width => this._actualWidth;

    #endregion

    #endregion Interface Implementations

    /// <summary>
    /// Cached on first read from OriginalName and the actual sizes. If OriginalName could change
    /// afterwards, the cached sort key would keep the old name.
    /// </summary>
    public SpecialNameComparer.SortData NameSortData
    {
        get
        {
            if (this._nameSortData == null)
            {
                this._nameSortData = new SpecialNameComparer.SortData(this.OriginalName, this._actualWidth, this._actualDepth);
            }

            return this._nameSortData;
        }
    }

    /// <summary>
    /// Same caching as NameSortData, keyed on Size instead of the name; both share the actual width
    /// and depth as secondary keys.
    /// </summary>
    public SpecialNameComparer.SortData SizeSortData
    {
        get
        {
            if (this._sizeSortData == null)
            {
                this._sizeSortData = new SpecialNameComparer.SortData(this.Size, this._actualWidth, this._actualDepth);
            }

            return this._sizeSortData;
        }
    }

    #region Public Methods

    /// <summary>
    /// Copies this lumber into a new user-defined rectangular timber under catalogue matCatId with
    /// a fresh Guid, so the copy never shares a key with the source.
    /// </summary>
    public UserDefinedMaterialHandle Clone(string name, Guid matCatId, bool shallow)
    {
        // A shallow clone passes null and carries no design data; a deep clone passes the design
        // data collection, which builds it if not yet built.
        IEnumerable<DesignDataHandle> designDataList = shallow ? null : this.DesignDataCollection;
        return new UDMRectangularTimberHandle(new MaterialKey(matCatId, Guid.NewGuid()), designDataList)
        {
            // The supplied name replaces the original; the description is copied unchanged.
            OriginalName = name,

            Description = this.Description,

            ActualDepth = this._actualDepth,
            ActualWidth = this._actualWidth,
            Condition = this._condition,
            DesignDepth = this._designDepth,
            DesignUsage = this._designUsage,
            DesignWidth = this._designWidth,
            Grade = this._grade,
            NominalDepth = this._nominalDepth,
            NominalWidth = this._nominalWidth,
            Size = this._size,
            SpeciesAbbr = this._speciesAbbr,
            Treatment = this._treatment,
            MassPerLength = this._density * this._actualWidth * this._actualDepth,
            CanBeRotated = this._canBeRotated,
            MaxLength = this._maxLength
        };
    }

    #endregion Public Methods

    #region ConsiderMaterialProduct

    /// <summary>
    /// The dataHandle argument is not used; the entry reads everything from this handle.
    /// </summary>
    public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
    {
        return new ConsiderMaterialItem(considerListId, this);
    }

    /// <summary>
    /// Candidate-list entry that maps lumber fields onto the generic list columns.
    /// </summary>
    private class ConsiderMaterialItem : ConsiderMaterialHandle<TimberHandle>
    {
        private TimberHandle ThisMaterial => (TimberHandle) this.Material;

        public override float? ActualWidth => this.ThisMaterial.ActualWidth;

        public override float? ActualDepth => this.ThisMaterial.ActualDepth;

        public override float? NominalWidth => this.ThisMaterial.NominalWidth;

        public override float? NominalDepth => this.ThisMaterial.NominalDepth;

        /// <summary>
        /// Comparison uses the design sizes, not actual or nominal, so candidates are ranked by the
        /// dimensions used in design.
        /// </summary>
        public override float? ComparisonWidth => this.ThisMaterial.DesignWidth;

        public override float? ComparisonDepth => this.ThisMaterial.DesignDepth;

        /// <summary>
        /// The short species name is shown, not the full name.
        /// </summary>
        public override string Species => this.ThisMaterial.SpeciesAbbr;

        public override string Grade => this.ThisMaterial.Grade;

        public override string Condition => this.ThisMaterial.Condition;

        public override string Treatment => this.ThisMaterial.Treatment;

        /// <summary>
        /// The enum is shown through its display name rather than its raw value.
        /// </summary>
        public override string DesignUsage => DesignUsageBase.GetDisplayName(this.ThisMaterial.DesignUsage);

        public ConsiderMaterialItem(Guid considerListId, TimberHandle materialHandle) : base(considerListId, materialHandle)
        {}
    }

    #endregion
}
