/*
 * Wraps a user-defined rectangular timber material: on top of the actual sizes from
 * UDMRectangularHandle it keeps design and nominal sizes, a design usage, a species abbreviation
 * and a lazily built collection of design data. Constructors take a stored provider, a key,
 * another handle or explicit values, and each finishes by registering species, nominal, design and
 * usage entries in PropertyInformation. Edits run through setters that raise change notifications.
 * CommitShape writes a UDMRectangularTimber model through the provider when needed and then
 * commits the design data against that provider; RollbackShape reloads or resets the fields and
 * rolls the design data back.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Core class for a User Defined Rectangular Timber handle
    /// </summary>
    public sealed class UDMRectangularTimberHandle : UDMRectangularHandle, IUserDefinedLumber
    {
        /// <summary>
        /// Gets the material type.
        /// </summary>
        /// <value>The type.</value>
        public static MaterialType Type
        {
            get { return MaterialType.DimensionalLumberUDM; }
        }

        /// <summary>
        /// Gets the type of the material.
        /// </summary>
        /// <value>The type.</value>
        public override MaterialType MaterialType
        {
            get { return UDMRectangularTimberHandle.Type; }
        }

        /// <summary>
        /// Timber carries both design values and a design usage, so DefinePropertyInfo shows the
        /// current usage rather than a fixed one.
        /// </summary>
        public override bool HasDesignValues
        {
            get { return true; }
        }

        public override bool HasDesignUsage
        {
            get { return true; }
        }

        /// <summary>
        /// Backing value for DesignDepth; its setter has no fallback, so 0 or a negative value is
        /// stored as given.
        /// </summary>
        private float _designDepth;

        public float DesignDepth
        {
            get
            {
                return _designDepth;
            }
            set
            {
                // Unchanged values return early without a notification; the comparison is exact
                // float equality.
                if (value == _designDepth)
                {
                    return;
                }
                _designDepth = value;
                OnPropertyChanged("DesignDepth");
            }
        }

        /// <summary>
        /// Defaults to Truss, the same value Initialize resets to.
        /// </summary>
        private DesignUsageTypes _designUsage = DesignUsageTypes.Truss;

        public DesignUsageTypes DesignUsage
        {
            get
            {
                return _designUsage;
            }
            set
            {
                if (value == _designUsage)
                {
                    return;
                }

                _designUsage = value;
                OnPropertyChanged("DesignUsage");
            }
        }

        private float _designWidth;

        public float DesignWidth
        {
            get
            {
                return _designWidth;
            }
            set
            {
                // A value of 0 or below falls back to ActualWidth; for example, setting 0 with
                // ActualWidth 1.5 stores 1.5.
                if (value <= 0)
                {
                    value = ActualWidth;
                }
                if (value == _designWidth)
                {
                    return;
                }
                _designWidth = value;
                OnPropertyChanged("DesignWidth");
            }
        }

        private float _nominalDepth;

        public float NominalDepth
        {
            get
            {
                return _nominalDepth;
            }
            set
            {
                // A value of 0 or below falls back to ActualDepth.
                if (value <= 0)
                {
                    value = ActualDepth;
                }
                if (value == _nominalDepth)
                {
                    return;
                }
                _nominalDepth = value;
                OnPropertyChanged("NominalDepth");
            }
        }

        private float _nominalWidth;

        public float NominalWidth
        {
            get
            {
                return _nominalWidth;
            }
            set
            {
                // This setter has no fallback, so a NominalWidth of 0 or below is stored and
                // notified as given.
                if (value == _nominalWidth)
                {
                    return;
                }
                _nominalWidth = value;
                OnPropertyChanged("NominalWidth");
            }
        }

        /// <summary>
        /// Starts empty; the same value is reported as the species name through ILumber.
        /// </summary>
        private string _speciesAbbr = string.Empty;

        public string SpeciesAbbr
        {
            get
            {
                return _speciesAbbr;
            }
            set
            {
                if (value == _speciesAbbr)
                {
                    return;
                }
                _speciesAbbr = value;
                OnPropertyChanged("SpeciesAbbr");
            }
        }

        private DesignDataCollection _designDataCollection;

        /// <summary>
        /// The design data collection for the material.
        /// </summary>
        public DesignDataCollection DesignDataCollection
        {
            get
            {
                // Built on first access from Provider cast to IDesignMaterialProvider, so a handle
                // created without design data gets its collection from whatever Provider is at
                // that moment.
                if (_designDataCollection == null)
                {
                    _designDataCollection = new DesignDataCollection((IDesignMaterialProvider)Provider);
                }
                return _designDataCollection;
            }
        }

        /// <summary>
        /// Manufacture sizes are simply the actual sizes.
        /// </summary>
        float IHasManufactureDimensions.ManufactureDepth
        {
            get { return ActualDepth; }
        }

        float IHasManufactureDimensions.ManufactureWidth
        {
            get { return ActualWidth; }
        }

        /// <summary>
        /// Timber has no series, so an empty string is returned.
        /// </summary>
        string IHasSeries.Series
        {
            get { return string.Empty; }
        }

        string ILumber.SpeciesName
        {
            get { return _speciesAbbr; }
        }

        #region CTORs

        internal UDMRectangularTimberHandle(IUDMRectangularProvider materialProvider)
            : base(materialProvider)
        {
            // Requires the provider to hold a UDMRectangularTimber; any other model throws
            // InvalidCastException.
            UDMRectangularTimber timber = (UDMRectangularTimber)materialProvider.UDMRectangular;
            // Design and nominal sizes of 0 or below fall back to the matching actual size; the
            // design data collection is left null here and built on first access.
            _designDepth = timber.DesignDepth > 0 ? timber.DesignDepth : timber.ActualDepth;
            _designUsage = timber.DesignUsage;
            _designWidth = timber.DesignWidth > 0 ? timber.DesignWidth : timber.ActualWidth;
            _nominalDepth = timber.NominalDepth > 0 ? timber.NominalDepth : timber.ActualDepth;
            _nominalWidth = timber.NominalWidth > 0 ? timber.NominalWidth : timber.ActualWidth;
            _speciesAbbr = timber.SpeciesAbbr;

            DefinePropertyInfo();
        }

        public UDMRectangularTimberHandle(MaterialKey key, IEnumerable<DesignDataHandle> designData = null)
            : base(key, MaterialType.DimensionalLumberUDM)
        {
            // With no design data given, the collection stays null and the getter later builds it
            // from Provider; otherwise it is created under this handle's Id.
            _designDataCollection = designData == null ? null : new DesignDataCollection(Id, designData);
            DefinePropertyInfo();
        }

        public UDMRectangularTimberHandle(UDMRectangularTimberHandle material)
            : base(material)
        {
            // Both copy constructors apply the actual-size fallback to every design and nominal
            // size.
            _designDepth = material._designDepth > 0 ? material._designDepth : material.ActualDepth;
            _designUsage = material._designUsage;
            _designWidth = material._designWidth > 0 ? material._designWidth : material.ActualWidth;
            _nominalDepth = material._nominalDepth > 0 ? material._nominalDepth : material.ActualDepth;
            _nominalWidth = material._nominalWidth > 0 ? material._nominalWidth : material.ActualWidth;
            _speciesAbbr = material._speciesAbbr;
            // Reading material.DesignDataCollection may first build the source's collection; the
            // copy gets a new collection object created under this handle's Id from the source's.
            _designDataCollection = new DesignDataCollection(Id, material.DesignDataCollection);

            DefinePropertyInfo();
        }

        public UDMRectangularTimberHandle(string name, UDMRectangularTimberHandle material)
            : base(name, material)
        {
            _designDepth = material._designDepth > 0 ? material._designDepth : material.ActualDepth;
            _designUsage = material._designUsage;
            _designWidth = material._designWidth > 0 ? material._designWidth : material.ActualWidth;
            _nominalDepth = material._nominalDepth > 0 ? material._nominalDepth : material.ActualDepth;
            _nominalWidth = material._nominalWidth > 0 ? material._nominalWidth : material.ActualWidth;
            _speciesAbbr = material._speciesAbbr;
            _designDataCollection = new DesignDataCollection(Id, material.DesignDataCollection);

            DefinePropertyInfo();
        }

        public UDMRectangularTimberHandle(MaterialKey key,
                                    string name,
                                    string description,
                                    ApplicationGroup appCatGroup,
                                    bool isObsolete,
                                    IEnumerable<PropertyValueHandle> properties,
                                    float actualDepth,
                                    float actualWidth,
                                    string condition,
                                    string grade,
                                    string size,
                                    string treatment,
                                    float designDepth,
                                    DesignUsageTypes designUsage,
                                    float designWidth,
                                    float nominalDepth,
                                    float nominalWidth,
                                    string speciesAbbr,
                                    float massPerLength,
                                    IEnumerable<DesignDataHandle> designDataCollection,
                                    float maxLength,
                                    bool canBeRotated)
            : base(key, name, description, appCatGroup, isObsolete, properties,
                    actualDepth, actualWidth, condition, grade, massPerLength, size, treatment, maxLength, canBeRotated)
        {
            // Explicit values are stored as given, without any fallback, and a collection is
            // always created from designDataCollection here.
            _designDepth = designDepth;
            _designUsage = designUsage;
            _designWidth = designWidth;
            _nominalDepth = nominalDepth;
            _nominalWidth = nominalWidth;
            _designDataCollection = new DesignDataCollection(Id, designDataCollection);
            _speciesAbbr = speciesAbbr;

            DefinePropertyInfo();
        }

        /// <summary>
        /// Resets when there is no provider; through the setters, DesignWidth and NominalDepth
        /// become the actual sizes while DesignDepth and NominalWidth become 0, each change raising
        /// a notification.
        /// </summary>
        private void Initialize()
        {
            InitializeRectangular();

            DesignDepth = 0;
            DesignUsage = DesignUsageTypes.Truss;
            DesignWidth = 0;
            NominalDepth = 0;
            NominalWidth = 0;
            SpeciesAbbr = string.Empty;
        }

        /// <summary>
        /// Loads from a stored model: the model goes to SetRectangular first, then each design and
        /// nominal size is taken from the model or, at 0 or below, from the model's actual size;
        /// MassPerLength is also reapplied.
        /// </summary>
        public void Set(UDMRectangularTimber material)
        {
            SetRectangular(material);
            DesignDepth = material.DesignDepth > 0
                ? material.DesignDepth
                : material.ActualDepth;
            DesignUsage = material.DesignUsage;
            DesignWidth = material.DesignWidth > 0
                ? material.DesignWidth
                : material.ActualWidth;
            NominalDepth = material.NominalDepth > 0
                ? material.NominalDepth
                : material.ActualDepth;
            NominalWidth = material.NominalWidth > 0
                ? material.NominalWidth
                : material.ActualWidth;
            SpeciesAbbr = material.SpeciesAbbr;
            MassPerLength = material.MassPerLength;
        }

        /// <summary>
        /// Copies timber fields from another timber handle; the cast throws for any other handle
        /// type. Raw fields are passed to the setters, so only DesignWidth and NominalDepth get the
        /// fallback here, and it uses this handle's actual sizes.
        /// </summary>
        protected override void SetRectangular(UDMRectangularHandle rectangularMaterial)
        {
            UDMRectangularTimberHandle timberHandle = (UDMRectangularTimberHandle)rectangularMaterial;
            DesignDepth = timberHandle._designDepth;
            DesignUsage = timberHandle._designUsage;
            DesignWidth = timberHandle._designWidth;
            NominalDepth = timberHandle._nominalDepth;
            NominalWidth = timberHandle._nominalWidth;
            SpeciesAbbr = timberHandle._speciesAbbr;

            // An existing collection is kept as the same object with its contents replaced; a
            // missing one is created from the source's collection.
            if (_designDataCollection == null)
            {
                _designDataCollection = new DesignDataCollection(Id, timberHandle.DesignDataCollection);
            }
            else
            {
                _designDataCollection.Replace(timberHandle.DesignDataCollection);
            }
        }

        /// <summary>
        /// Each writable entry goes through the matching setter, so edits made through
        /// PropertyInformation get that setter's fallback and notification. The design usage entry
        /// has no setter and shows the display name of the current DesignUsage.
        /// </summary>
        private void DefinePropertyInfo()
        {
            PropertyInformation.Add(SpeciesPropertyType.Id, new PropertyInfo<string, PropertyPresentation.SpeciesPresentation, PropertySetter.SpeciesSetter >(
                PredefinedPropertyType.Species,
                () => SpeciesAbbr,
                v => SpeciesAbbr = v));
            PropertyInformation.Add(NominalWidthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter >(
                PredefinedPropertyType.NominalWidthSmall,
                () => NominalWidth,
                v => NominalWidth = v));
            PropertyInformation.Add(NominalDepthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.NominalDepthSmall,
                () => NominalDepth,
                v => NominalDepth = v));
            PropertyInformation.Add(DesignWidthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter >(
                PredefinedPropertyType.DesignWidthSmall,
                () => DesignWidth,
                v => DesignWidth = v));
            PropertyInformation.Add(DesignDepthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.DesignDepthSmall,
                () => DesignDepth,
                v => DesignDepth = v));
            PropertyInformation.Add(DesignUsagePropertyType.Id, new PropertyInfo<string, PropertyPresentation.StringPresentation>(
                PredefinedPropertyType.DesignUsage,
                () => DesignUsageBase.GetDisplayName(DesignUsage)));
        }

        #endregion

        #region Commit, Rollback, and Other

        /// <summary>
        /// Reloads fields from the stored model, or resets them for a handle that has never been
        /// stored.
        /// </summary>
        protected override void RollbackShape()
        {
            if (Provider != null)
            {
                Set((UDMRectangularTimber)Provider.UDMRectangular);
            }
            else
            {
                Initialize();
            }
            // Design data is rolled back only if its collection has been created.
            if (_designDataCollection != null) _designDataCollection.Rollback();
        }

        protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction, IUserDefinedMaterialCategoryProvider parentProviderBase, DataSyncInfo syncInfo)
        {
            IUDMRectangularProvider provider;
            // A write happens when values were altered or the handle is not yet stored; otherwise
            // the current provider is reused.
            if (Altered || Provider == null)
            {
                IUDMRectangularCategoryProvider parentProvider = (IUDMRectangularCategoryProvider)parentProviderBase;

                // The model is built from the handle's current values, with OriginalName as its
                // name.
                UDMRectangularTimber udmRectModel = new UDMRectangularTimber(Key, OriginalName, Description, ApplicationGroup, IsObsolete, ActualDepth, ActualWidth, Condition, DesignDepth, DesignUsage, DesignWidth, Grade, NominalDepth, NominalWidth, Size, SpeciesAbbr, Treatment, MassPerLength, MaxLength, CanBeRotated);

                // An existing provider is updated; a new handle is inserted under the parent
                // category provider.
                provider = Provider != null
                    ? Provider.Update(transaction.Provider, udmRectModel)
                    : parentProvider.InsertRectangular(transaction.Provider, udmRectModel);
                // Marks the sync as changed and registers OnCommitComplete on the transaction with
                // the resulting provider.
                syncInfo.SetHasChanges();
                transaction.AddCallback<IUDMRectangularProvider>(OnCommitComplete, provider);
            }
            else
            {
                provider = Provider;
            }

            // Design data commits after the shape so that it targets the resulting provider,
            // whether newly inserted, updated or unchanged; this step is skipped if the collection
            // was never created.
            if (_designDataCollection != null)
                _designDataCollection.Commit(transaction, provider, syncInfo);

            return provider;
        }

        /// <summary>
        /// For a stored handle this returns the provider's material, not one built from current
        /// edits; only an unstored handle gets a model built from its current values.
        /// </summary>
        public UDMRectangularTimber GetModel()
        {
            if (Provider != null)
                return (UDMRectangularTimber)(Provider as IMaterialProvider).Material;
            else
                return new UDMRectangularTimber(Key, OriginalName, Description, ApplicationGroup, IsObsolete, ActualDepth, ActualWidth, Condition, DesignDepth, DesignUsage, DesignWidth, Grade, NominalDepth, NominalWidth, Size, SpeciesAbbr, Treatment, MassPerLength, MaxLength, CanBeRotated);
        }

        #endregion

        #region Copy
        public override UserDefinedMaterialHandle Copy()
        {
            return new UDMRectangularTimberHandle(this);
        }
        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMRectangularTimberHandle(name, this);
        }
        #endregion

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialItem(considerListId, this);
        }

        /// <summary>
        /// Read-only consider-list view; its comparison width and depth report the design sizes,
        /// while the other members forward to the wrapped handle.
        /// </summary>
        private class ConsiderMaterialItem : ConsiderMaterialHandle<UDMRectangularTimberHandle>
        {
            public override float? ActualWidth
            {
                get { return ThisMaterial.ActualWidth; }
            }

            public override float? ActualDepth
            {
                get { return ThisMaterial.ActualDepth; }
            }

            public override float? ComparisonWidth
            {
                get { return ThisMaterial.DesignWidth; }
            }

            public override float? ComparisonDepth
            {
                get { return ThisMaterial.DesignDepth; }
            }

            public override string Grade
            {
                get { return ThisMaterial.Grade; }
            }

            public override string Condition
            {
                get { return ThisMaterial.Condition; }
            }

            public override string Treatment
            {
                get { return ThisMaterial.Treatment; }
            }

            public override float? MaxLength
            {
                get { return ThisMaterial.MaxLength; }
            }

            /// <summary>
            /// Typed access to the wrapped handle; the cast throws if Material is not a timber
            /// handle.
            /// </summary>
            private UDMRectangularTimberHandle ThisMaterial
            {
                get { return (UDMRectangularTimberHandle)Material; }
            }

            public ConsiderMaterialItem(Guid considerListId, UDMRectangularTimberHandle materialHandle)
                : base(considerListId, materialHandle) { }
        }
    }
}
