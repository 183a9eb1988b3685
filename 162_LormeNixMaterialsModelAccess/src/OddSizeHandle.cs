/*
 * Manages an odd-size lumber record that either comes from storage or is created new. For a loaded
 * handle, the provider is kept in _provider and its OddSize values are copied into fields. A new
 * handle has no provider and starts with default or supplied values. Setters notify only on real
 * changes. Rollback restores values from the provider or resets them to defaults. Commit inserts
 * or updates the record inside a transaction, and the committed state is adopted only when the
 * transaction callback runs. For consider lists, the handle resolves its parent lumber so it can
 * cap the comparison sizes.
 */
using LormeNix.Common.CustLoc;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using System;

namespace LormeNix.Materials.ModelAccess;

public sealed class OddSizeHandle : PredefinedUserMaterialHandle<OddSize>, IOddSize
{
    /// <summary>
    /// Identifies the type of material that an instance is capable of maintaining.
    /// </summary>
    public static MaterialType Type => MaterialType.OddSizeLumber;


    #region IOddSize

    /// <summary>
    /// Gets the type of material that a specialized instance maintains.
    /// </summary>
    public override MaterialType MaterialType => Type;

    /// <inheritdoc />
    public override bool HasDesignValues => false;

    /// <inheritdoc />
    public override bool HasDesignUsage => false;

    /// <summary>
    /// _provider is null for handles built from a key, and Rollback and Commit use that to tell a
    /// new record from a stored one. OnCommitComplete sets it after a commit.
    /// </summary>
    private IOddSizeProvider? _provider;
    private float _depthUndersize;
    private float _nominalDepthUndersize;
    private float _nominalWidthUndersize;
    private MaterialKey? _parentMaterialKey;
    private string? _size;
    private float _widthUndersize;
    private OddSizeTreatmentType _treatmentType;
    private string? _treatmentCode;
    private bool _isCambered;
    private float _camberRadius;

    private float _maxLength;

    /// <summary>
    /// The null check is suppressed here, so for a handle created from a key this returns null
    /// until the first commit completes.
    /// </summary>
    protected override IPredefinedUserMaterialProvider<OddSize> Provider => _provider!;

    public float DepthUndersize
    {
        get => _depthUndersize;
        set
        {
            if (value == _depthUndersize)
                return;

            _depthUndersize = value;
            OnPropertyChanged("DepthUndersize");
        }
    }

    public float NominalDepthUndersize
    {
        get => _nominalDepthUndersize;
        set
        {
            if (value == _nominalDepthUndersize)
                return;

            _nominalDepthUndersize = value;
            OnPropertyChanged("NominalDepthUndersize");
        }
    }

    public float NominalWidthUndersize
    {
        get => _nominalWidthUndersize;
        set
        {
            if (value == _nominalWidthUndersize)
                return;

            _nominalWidthUndersize = value;
            OnPropertyChanged("NominalWidthUndersize");
        }
    }

    public MaterialKey? ParentLumberKey
    {
        get => _parentMaterialKey;
        set
        {
            if (value == _parentMaterialKey)
                return;

            _parentMaterialKey = value;
            OnPropertyChanged("ParentLumberKey");
        }
    }

    public string? Size
    {
        get => _size;
        set
        {
            // Strings are compared by value, so reassigning the same text raises nothing, but null
            // and empty count as different.
            if (value == _size)
                return;

            _size = value;
            OnPropertyChanged("Size");
        }
    }

    public float WidthUndersize
    {
        get => _widthUndersize;
        set
        {
            if (value == _widthUndersize)
                return;

            _widthUndersize = value;
            OnPropertyChanged("WidthUndersize");
        }
    }

    public OddSizeTreatmentType TreatmentType
    {
        get => _treatmentType;
        set
        {
            if (value == _treatmentType)
                return;

            _treatmentType = value;
            OnPropertyChanged("TreatmentType");
        }
    }

    public string? TreatmentCode
    {
        get => _treatmentCode;
        set
        {
            if (value == _treatmentCode)
                return;

            _treatmentCode = value;
            OnPropertyChanged("TreatmentCode");
        }
    }

    public bool IsCambered
    {
        get => _isCambered;
        set
        {
            if (value == _isCambered)
                return;

            _isCambered = value;
            OnPropertyChanged("IsCambered");
        }
    }

    public float CamberRadius
    {
        get => _camberRadius;
        set
        {
            if (value == _camberRadius)
                return;

            _camberRadius = value;
            OnPropertyChanged("CamberRadius");
        }
    }

    public float MaxLength
    {
        get => _maxLength;
        set
        {
            if (value == _maxLength)
                return;

            _maxLength = value;
            OnPropertyChanged("MaxLength");
        }
    }

    #endregion

    #region Construction
    /// <summary>
    /// Initializes a new instance of the <see cref="OddSizeHandle"/> class.
    /// </summary>
    /// <param name="materialProvider">The provider of the stored odd size material.
    /// </param>
    internal OddSizeHandle(IOddSizeProvider materialProvider)
        : base(materialProvider)
    {
        _provider = materialProvider;

        // Values come from PredefinedUserMaterial here, whereas Rollback reloads them through the
        // provider's OddSize member.
        OddSize oddSize = materialProvider.PredefinedUserMaterial;
        _depthUndersize = oddSize.DepthUndersize;
        _nominalDepthUndersize = oddSize.NominalDepthUndersize;
        _nominalWidthUndersize = oddSize.NominalWidthUndersize;
        _parentMaterialKey = oddSize.ParentLumberKey;
        _size = oddSize.Size;
        _widthUndersize = oddSize.WidthUndersize;
        _treatmentType = oddSize.TreatmentType;
        _treatmentCode = oddSize.TreatmentCode;
        _isCambered = oddSize.IsCambered;
        _camberRadius = oddSize.CamberRadius;
        _maxLength = oddSize.MaxLength;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OddSizeHandle"/> class to be used
    /// when creating a new record.
    /// </summary>
    /// <param name="key">The unique key of the material.</param>
    public OddSizeHandle(MaterialKey key)
        : base(key, Type)
    {
        // A new record starts with zero sizes, no parent, empty strings, no treatment and no
        // camber; Initialize applies the same defaults through the setters.
        _depthUndersize = 0f;
        _nominalDepthUndersize = 0f;
        _nominalWidthUndersize = 0f;
        _parentMaterialKey = null;
        _size = string.Empty;
        _widthUndersize = 0f;
        _treatmentType = OddSizeTreatmentType.None;
        _treatmentCode = string.Empty;
        _isCambered = false;
        _camberRadius = 0f;
        _maxLength = 0f;
    }

    /// <summary>
    /// Everything given is stored as-is, including null strings, and the common details go to the
    /// base. _provider stays null, so the first Commit inserts.
    /// </summary>
    public OddSizeHandle(MaterialKey key, string? name, string? description, string? alias, ApplicationGroup? appCatGroup, bool isObsolete, float depthUndersize, float nominalDepthUndersize, float nominalWidthUndersize, MaterialKey? parentMaterialKey, string? size, float widthUndersize, OddSizeTreatmentType treatmentType, string? treatmentCode, bool isCambered, float camberRadius, float maxLength)
        : base(key, name, description, alias, appCatGroup, isObsolete)
    {
        _depthUndersize = depthUndersize;
        _nominalDepthUndersize = nominalDepthUndersize;
        _nominalWidthUndersize = nominalWidthUndersize;
        _parentMaterialKey = parentMaterialKey;
        _size = size;
        _widthUndersize = widthUndersize;
        _treatmentType = treatmentType;
        _treatmentCode = treatmentCode;
        _isCambered = isCambered;
        _camberRadius = camberRadius;
        _maxLength = maxLength;
    }

    #endregion

    #region Methods

    /// <summary>
    /// The reset goes through the setters rather than the fields, so each value that actually
    /// changes raises its notification; InitializeMaterial resets the inherited details first.
    /// </summary>
    private void Initialize()
    {
        InitializeMaterial();
        DepthUndersize = 0f;
        NominalDepthUndersize = 0f;
        NominalWidthUndersize = 0f;
        ParentLumberKey = null;
        Size = string.Empty;
        WidthUndersize = 0f;
        TreatmentType = OddSizeTreatmentType.None;
        TreatmentCode = string.Empty;
        IsCambered = false;
        CamberRadius = 0f;
        MaxLength = 0f;
    }

    /// <summary>
    /// Copies a whole OddSize in through the setters, so only differing values notify; SetMaterial
    /// applies the inherited details first.
    /// </summary>
    public void Set(OddSize material)
    {
        SetMaterial(material);
        DepthUndersize = material.DepthUndersize;
        NominalDepthUndersize = material.NominalDepthUndersize;
        NominalWidthUndersize = material.NominalWidthUndersize;
        ParentLumberKey = material.ParentLumberKey;
        Size = material.Size;
        WidthUndersize = material.WidthUndersize;
        TreatmentType = material.TreatmentType;
        TreatmentCode = material.TreatmentCode;
        IsCambered = material.IsCambered;
        CamberRadius = material.CamberRadius;
        MaxLength = material.MaxLength;
    }

    /// <summary>
    /// Rolls back property changes made to the instance.
    /// </summary>
    /// <remarks>
    /// This allows a 'dirty' instance to step back to the last loaded state.  The method does nothing if the instance
    /// has not been modified.
    /// </remarks>
    internal override void Rollback()
    {
        // A stored record reloads from its provider, while a record that was never committed falls
        // back to the new-record defaults.
        if (_provider != null)
            Set(_provider.OddSize);
        else
            Initialize();
    }

    internal override IUserMaterialProvider Commit(Transaction transaction, IPredefinedUserMaterialCategoryProvider<OddSize> parentProviderBase, DataSyncInfo syncInfo)
    {
        IOddSizeProvider materialProvider;
        // A write happens only when edits exist or the record was never stored. Otherwise the
        // current provider is returned, and no sync change is flagged and no callback is
        // registered.
        if (Altered || (_provider is null))
        {
            // The cast throws InvalidCastException unless the parent provider is an
            // IOddSizeCategoryProvider.
            var parentProvider = (IOddSizeCategoryProvider)parentProviderBase;
            // The record is rebuilt from the handle's fields plus the base details, using
            // OriginalName for the name.
            OddSize material = new(Key, OriginalName, Description, Alias, ApplicationGroup, IsObsolete,
                _depthUndersize, _nominalDepthUndersize, _nominalWidthUndersize, _parentMaterialKey, _size, _widthUndersize,
                _treatmentType, _treatmentCode, _isCambered, _camberRadius, _maxLength);
            // With no provider, the record is inserted through the parent category; otherwise the
            // existing provider updates it. Either call returns the provider that becomes current.
            materialProvider = _provider is null ?
                parentProvider.InsertOddSize(transaction.Provider, material) :
                _provider.Update(transaction.Provider, material);
            syncInfo.SetHasChanges();
            // _provider and Altered change only when this callback runs, so a repeated Commit
            // before that takes the same insert or update path again.
            transaction.AddCallback<IOddSizeProvider>(OnCommitComplete, materialProvider);
        }
        else
        {
            materialProvider = _provider;
        }

        return materialProvider;
    }

    /// <summary>
    /// Adopts the provider returned by insert or update and clears Altered, so a later unedited
    /// Commit returns it without writing.
    /// </summary>
    private void OnCommitComplete(IOddSizeProvider arg)
    {
        _provider = arg;
        Altered = false;
    }

    #endregion

    /// <summary>
    /// The parent lumber is looked up by category key and then by entity ID. A missing key,
    /// category or material leaves the parent null rather than failing.
    /// </summary>
    public override ConsiderMaterialHandle CreateConsiderMaterial(System.Guid considerListId, DataHandle dataHandle)
    {
        ConsiderMaterialHandle? parentMaterial = null;

        if (_parentMaterialKey is not null)
        {
            MaterialCategoryHandle? materialCategory = dataHandle.MaterialCategoryCollection.Find(_parentMaterialKey.MaterialCategoryKey);
            if (materialCategory is not null)
            {
                MaterialHandle? material = materialCategory.FindMaterial(_parentMaterialKey.EntityID);
                // The parent's entry is built with the same list and data, so its own comparison
                // sizes, already capped by its parent, feed into this one.
                if (material is not null)
                    parentMaterial = material.CreateConsiderMaterial(considerListId, dataHandle);
            }
        }

        return new ConsiderMaterialItem(considerListId, this, parentMaterial);
    }


    /// <summary>
    /// A consider-list entry that reports the odd size's undersize dimensions as its actual sizes.
    /// When a parent is known, the smaller value of each pair becomes the comparison size.
    /// </summary>
    private class ConsiderMaterialItem : ConsiderMaterialHandle<OddSizeHandle>
    {
        public ConsiderMaterialItem(System.Guid considerListId, OddSizeHandle materialHandle, ConsiderMaterialHandle? cmParent) : base(considerListId, materialHandle)
        {
            _width = materialHandle.WidthUndersize;
            _depth = materialHandle.DepthUndersize;
            // Comparison sizes default to this item's own sizes and are narrowed only when the
            // parent supplies both width and depth.
            _comparisonWidth = _width;
            _comparisonDepth = _depth;

            _maxLength = materialHandle.MaxLength;

            if (cmParent is not null)
            {
                if (cmParent.ComparisonWidth.HasValue && cmParent.ComparisonDepth.HasValue)
                {
                    // For example, width 3.0 under a parent comparison width of 3.5 stays 3.0,
                    // while a parent value of 2.5 gives 2.5; width and depth are capped
                    // independently.
                    _comparisonWidth = Math.Min(_width, cmParent.ComparisonWidth.Value);
                    _comparisonDepth = Math.Min(_depth, cmParent.ComparisonDepth.Value);
                }
            }
        }

        private readonly float _width;
        private readonly float _depth;
        private readonly float _comparisonWidth;
        private readonly float _comparisonDepth;
        private readonly float _maxLength;

        public override float? ActualWidth => _width;
        public override float? ActualDepth => _depth;
        public override float? ComparisonWidth => _comparisonWidth;
        public override float? ComparisonDepth => _comparisonDepth;
        /// <summary>
        /// MaxLength always has a value here, and it is 0 for a record created from a key.
        /// </summary>
        public override float? MaxLength => _maxLength;
    }
}
