/*
 * Holds an editable user-defined rectangular material that adds a design usage, a series string
 * and a design data collection to the rectangular fields kept by UDMRectangularHandle. It is
 * loaded from a provider, built from explicit values or copied from another handle. Each
 * constructor registers Series and DesignUsage in the shared PropertyInformation table.
 * RollbackShape reloads the stored model or resets to defaults. CommitShape writes a
 * UDMRectangularEWP definition through the providers only when the handle is altered or has never
 * been stored, then commits the design data against the resulting provider.
 */
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.Security;
using LormeNix.MaterialManagement.Resources;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class UDMRectangularEWPHandle : UDMRectangularHandle, IUserDefinedRectangularEWP, IDesignMaterialHandle, IDesignUsageMaterialHandle
    {
        /// <summary>
        /// Passed to the base constructor for new materials and returned by the MaterialType
        /// override, so both report the same type.
        /// </summary>
        public static MaterialType Type => MaterialType.RectangularEWPUDM;

        private DesignUsageTypes _designUsage = DesignUsageTypes.SingleMember;
        private string _series = string.Empty;
        /// <summary>
        /// Stays null until DesignDataCollection is read or a constructor or SetRectangular fills
        /// it; Rollback and Commit use ?. so a null collection is simply skipped.
        /// </summary>
        private DesignDataCollection _designDataCollection = null;

        /// <summary>
        /// The base constructor has already copied the rectangular fields; the cast requires the
        /// provider's UDMRectangular to be a UDMRectangularEWP and throws InvalidCastException
        /// otherwise.
        /// </summary>
        internal UDMRectangularEWPHandle(IUDMRectangularProvider materialProvider)
            : base(materialProvider)
        {
            UDMRectangularEWP material = (UDMRectangularEWP)materialProvider.UDMRectangular;

            _designUsage = material.DesignUsage;
            _series = material.Series;

            DefinePropertyInfo();
        }

        /// <summary>
        /// With no designData the collection is left null and is created from Provider on first
        /// access to DesignDataCollection.
        /// </summary>
        public UDMRectangularEWPHandle(MaterialKey key, IEnumerable<DesignDataHandle> designData = null)
            : base(key, Type)
        {
            _designDataCollection = designData == null ? null : new DesignDataCollection(Id, designData);

            DefinePropertyInfo();
        }

        /// <summary>
        /// Reading material.DesignDataCollection creates the source's collection if it was still
        /// null, so copying can change the source.
        /// </summary>
        public UDMRectangularEWPHandle(UDMRectangularEWPHandle material)
            : base(material)
        {
            _designUsage = material._designUsage;
            _series = material._series;
            _designDataCollection = new DesignDataCollection(Id, material.DesignDataCollection);

            DefinePropertyInfo();
        }

        /// <summary>
        /// Same copy as the single-argument constructor, but the base receives the new name.
        /// </summary>
        public UDMRectangularEWPHandle(string name, UDMRectangularEWPHandle material)
            : base(name, material)
        {
            _designUsage = material._designUsage;
            _series = material._series;
            _designDataCollection = new DesignDataCollection(Id, material.DesignDataCollection);

            DefinePropertyInfo();
        }

        /// <summary>
        /// The base call takes massPerLength before size and treatment, unlike this parameter list,
        /// so arguments are reordered on the way through.
        /// </summary>
        public UDMRectangularEWPHandle(
            MaterialKey key,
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
            DesignUsageTypes designUsage,
            string series,
            float massPerLength,
            IEnumerable<DesignDataHandle> designDataCollection,
            float maxLength,
            bool canBeRotated)
            : base(key, name, description, appCatGroup, isObsolete, properties, actualDepth, actualWidth, condition, grade, massPerLength, size, treatment, maxLength, canBeRotated)
        {
            _designUsage = designUsage;
            _series = series;
            _designDataCollection = new DesignDataCollection(Id, designDataCollection);

            DefinePropertyInfo();
        }

        #region Initialization

        /// <summary>
        /// Resets to the same defaults as the field initialisers, through the setters so change
        /// notifications fire; the design data collection is left alone.
        /// </summary>
        private void Initialize()
        {
            InitializeRectangular();
            DesignUsage = DesignUsageTypes.SingleMember;
            Series = string.Empty;
        }

        /// <summary>
        /// Loads shape values from a stored model; RollbackShape uses it to discard edits when a
        /// provider exists.
        /// </summary>
        public void Set(UDMRectangularEWP material)
        {
            SetRectangular(material);
            DesignUsage = material.DesignUsage;
            Series = material.Series;
        }

        /// <summary>
        /// Called at the end of the base SetShape after the shared rectangular fields are copied;
        /// the cast requires the other handle to be of this class. An existing collection is
        /// refilled with Replace rather than swapped, so references to it stay valid.
        /// </summary>
        protected override void SetRectangular(UDMRectangularHandle rectangularMaterial)
        {
            UDMRectangularEWPHandle material = (UDMRectangularEWPHandle)rectangularMaterial;
            DesignUsage = material._designUsage;
            Series = material._series;

            if (_designDataCollection == null)
            {
                _designDataCollection = new DesignDataCollection(Id, material.DesignDataCollection);
            }
            else
            {
                _designDataCollection.Replace(material.DesignDataCollection);
            }
        }
        #endregion

        #region Property Information

        /// <summary>
        /// The base class registers its own entries through its private method of the same name;
        /// both run for each instance.
        /// </summary>
        private void DefinePropertyInfo()
        {
            PropertyInformation.Add(
                SeriesPropertyType.Id,
                new PropertyInfo<string, PropertyPresentation.StringPresentation, PropertySetter.StringSetter>(
                    PredefinedPropertyType.Series,
                    () => Series,
                    v => Series = v));

            // Registered without a setter, so the table shows the display name of the design usage
            // but cannot change it.
            PropertyInformation.Add(
                DesignUsagePropertyType.Id,
                new PropertyInfo<string, PropertyPresentation.StringPresentation>(
                    PredefinedPropertyType.DesignUsage,
                    () => DesignUsageBase.GetDisplayName(DesignUsage)));
        }

        #endregion

        #region IDesignUsageMaterial Implementation

        public DesignUsageTypes DesignUsage
        {
            get { return _designUsage; }
            set
            {
                // Returning early on an unchanged value keeps OnPropertyChanged from firing for
                // no-op assignments.
                if (value == _designUsage)
                    return;

                _designUsage = value;
                OnPropertyChanged("DesignUsage");
            }
        }

        public string Series
        {
            get { return _series; }
            set
            {
                // String == compares ordinally, so a change in letter case still counts as a
                // change and raises a notification.
                if (value == _series)
                    return;

                _series = value;
                OnPropertyChanged("Series");
            }
        }

        #endregion

        #region Overrides

        public override bool HasDesignValues
        {
            get { return true; }
        }

        public override bool HasDesignUsage
        {
            get { return true; }
        }

        public override MaterialType MaterialType
        {
            get { return Type; }
        }

        /// <summary>
        /// Created lazily from the provider cast to IDesignMaterialProvider; the cast throws if a
        /// non-null Provider does not implement that interface.
        /// </summary>
        public DesignDataCollection DesignDataCollection
        {
            get
            {
                if (_designDataCollection == null)
                    _designDataCollection = new DesignDataCollection((IDesignMaterialProvider)Provider);

                return _designDataCollection;
            }
        }

        #endregion

        #region Wood Overrides

        #region IHasDesignDimensions Implementation

        /// <summary>
        /// Design, manufacture and nominal dimensions all report the actual depth and width; this
        /// material has no separate sizing.
        /// </summary>
        float IHasDesignDimensions.DesignDepth
        {
            get { return ActualDepth; }
        }

        float IHasDesignDimensions.DesignWidth
        {
            get { return ActualWidth; }
        }

        #endregion

        #region IHasManufactureDimensions Implementation

        float IHasManufactureDimensions.ManufactureDepth
        {
            get { return ActualDepth; }
        }

        float IHasManufactureDimensions.ManufactureWidth
        {
            get { return ActualWidth; }
        }

        #endregion

        #region IHasNominals Implementation

        float IHasNominals.NominalDepth
        {
            get { return ActualDepth; }
        }

        float IHasNominals.NominalWidth
        {
            get { return ActualWidth; }
        }

        #endregion

        #region IHasSpecies Implementation

        /// <summary>
        /// No species is kept for this material, so the abbreviation is always empty.
        /// </summary>
        string IHasSpecies.SpeciesAbbr
        {
            get { return string.Empty; }
        }

        #endregion

        #endregion

        #region Method Overrides

        #region Rollback

        /// <summary>
        /// Restores the stored model when one exists, otherwise the defaults from Initialize;
        /// design data is rolled back in either case.
        /// </summary>
        protected override void RollbackShape()
        {
            if (Provider != null)
            {
                Set((UDMRectangularEWP)Provider.UDMRectangular);
            }
            else
            {
                Initialize();
            }

            _designDataCollection?.Rollback();
        }

        #endregion

        #region Commit

        /// <summary>
        /// Shape data is written only when Altered is set or nothing has been stored yet; otherwise
        /// the existing provider is reused. Design data is committed after the provider is settled,
        /// so a newly inserted material already has a provider for its design data.
        /// </summary>
        protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction, IUserDefinedMaterialCategoryProvider parentProviderBase, DataSyncInfo syncInfo)
        {
            IUDMRectangularProvider provider;

            if (Altered || Provider == null)
            {
                IUDMRectangularCategoryProvider parentProvider = (IUDMRectangularCategoryProvider)parentProviderBase;

                // The definition uses OriginalName rather than a current name value.
                UDMRectangularEWP definition = new UDMRectangularEWP(
                    Key,
                    OriginalName,
                    Description,
                    ApplicationGroup,
                    IsObsolete,
                    Condition,
                    DesignUsage,
                    Grade,
                    ActualDepth,
                    ActualWidth,
                    Series,
                    Size,
                    Treatment,
                    MassPerLength,
                    MaxLength,
                    CanBeRotated);

                // An existing provider is updated in place; a first commit inserts the material
                // under the parent category provider instead.
                if (Provider != null)
                {
                    provider = Provider.Update(transaction.Provider, definition);
                }
                else
                {
                    provider = parentProvider.InsertRectangular(transaction.Provider, definition);
                }
                syncInfo.SetHasChanges();
                // OnCommitComplete runs through the transaction with the new or updated provider.
                transaction.AddCallback<IUDMRectangularProvider>(OnCommitComplete, provider);
            }
            else
            {
                provider = Provider;
            }

            _designDataCollection?.Commit(transaction, provider, syncInfo);

            return provider;
        }

        #endregion
        #endregion

        #region GetModel

        /// <summary>
        /// With a provider this returns the stored model, not the handle's unsaved edits; only a
        /// never-stored handle gets a model built from its current values.
        /// </summary>
        public UDMRectangularEWP GetModel()
        {
            if (Provider != null)
                return (UDMRectangularEWP)Provider.Material;
            else
                return new UDMRectangularEWP(
                    Key,
                    OriginalName,
                    Description,
                    ApplicationGroup,
                    IsObsolete,
                    Condition,
                    DesignUsage,
                    Grade,
                    ActualDepth,
                    ActualWidth,
                    Series,
                    Size,
                    Treatment,
                    MassPerLength,
                    MaxLength,
                    CanBeRotated);
        }

        #endregion

        #region CopyMaterial();

        /// <summary>
        /// Copies through the copy constructor, which also copies the design data collection.
        /// </summary>
        public override UserDefinedMaterialHandle Copy()
        {
            return new UDMRectangularEWPHandle(this);
        }

        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMRectangularEWPHandle(name, this);
        }

        /// <summary>
        /// The returned item reads its values from this handle on every access rather than taking a
        /// snapshot.
        /// </summary>
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialItem(considerListId, this);
        }

        #endregion

        #region Consider material

        /// <summary>
        /// Each override reads the wrapped handle live, widening its floats to nullable floats.
        /// </summary>
        private class ConsiderMaterialItem : ConsiderMaterialHandle<UDMRectangularEWPHandle>
        {
            #region Properties and Fields

            /// <summary>
            /// Material is set by the base constructor to the handle passed in, so this cast holds
            /// for items made by CreateConsiderMaterial.
            /// </summary>
            private UDMRectangularEWPHandle ThisMaterial
            {
                get { return (UDMRectangularEWPHandle)Material; }
            }

            public override float? ActualWidth
            {
                get { return ThisMaterial.ActualWidth; }
            }

            public override float? ActualDepth
            {
                get { return ThisMaterial.ActualDepth; }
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

            #endregion

            #region Constructors

            public ConsiderMaterialItem(Guid considerListId, UDMRectangularEWPHandle materialHandle)
                : base(considerListId, materialHandle)
            { }
            #endregion
        }

        #endregion
    }
}
