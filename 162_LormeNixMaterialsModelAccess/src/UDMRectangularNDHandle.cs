/*
 * Wraps a user-defined rectangular material that carries nominal depth and width alongside the
 * actual sizes inherited from UDMRectangularHandle. A handle is built from a stored provider, a
 * bare key, another handle or explicit values, and each constructor ends by registering the
 * nominal sizes and a fixed design usage in PropertyInformation. Edits go through the property
 * setters, which raise change notifications. CommitShape writes a fresh UDMRectangularND model
 * through the provider when needed, and RollbackShape restores values from the provider or resets
 * them. A nested ConsiderMaterialItem gives a read-only view for consider lists.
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
    /// Core class for a User Defined Rectangular with Nominal Depth and Width handle
    /// </summary>
    public sealed class UDMRectangularNDHandle : UDMRectangularHandle, IUserDefinedRectangular
    {
        /// <summary>
        /// Gets the material type.
        /// </summary>
        /// <value>The type.</value>
        public static MaterialType Type
        {
            get { return MaterialType.RectangularUDM; }
        }

        /// <summary>
        /// Gets the type of the material.
        /// </summary>
        /// <value>The type.</value>
        public override MaterialType MaterialType
        {
            get { return UDMRectangularNDHandle.Type; }
        }

        /// <summary>
        /// This material type has neither design values nor design usage, which is why
        /// DefinePropertyInfo shows a fixed usage of None.
        /// </summary>
        public override bool HasDesignValues
        {
            get { return false; }
        }

        public override bool HasDesignUsage
        {
            get { return false; }
        }

        /// <summary>
        /// Backing value for NominalDepth; constructors write it directly, so it can hold 0 (the
        /// key constructor does this) even though the setter replaces values of 0 or below with
        /// ActualDepth.
        /// </summary>
        private float _nominalDepth;

        public float NominalDepth
        {
            get
            {
                return _nominalDepth;
            }
            set
            {
                // A value of 0 or below falls back to ActualDepth; for example, setting -1 when
                // ActualDepth is 3.5 stores 3.5.
                if (value <= 0)
                {
                    value = ActualDepth;
                }
                // Exact float comparison; an unchanged value returns early, so no change
                // notification is raised.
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
                // Same fallback as NominalDepth, using ActualWidth: setting 0 with ActualWidth 1.5
                // stores 1.5.
                if (value <= 0)
                {
                    value = ActualWidth;
                }
                if (value == _nominalWidth)
                {
                    return;
                }
                _nominalWidth = value;
                OnPropertyChanged("NominalWidth");
            }
        }


        #region CTORs

        internal UDMRectangularNDHandle(IUDMRectangularProvider materialProvider)
            : base(materialProvider)
        {
            // The cast requires the provider to hold a UDMRectangularND; any other rectangular
            // model throws InvalidCastException.
            UDMRectangularND rectangular = (UDMRectangularND)materialProvider.UDMRectangular;
            // Stored nominal sizes of 0 or below are replaced by the actual sizes, matching the
            // setters but without raising notifications.
            _nominalDepth = rectangular.NominalDepth > 0 ? rectangular.NominalDepth : rectangular.ActualDepth;
            _nominalWidth = rectangular.NominalWidth > 0 ? rectangular.NominalWidth : rectangular.ActualWidth;
            DefinePropertyInfo();
        }

        public UDMRectangularNDHandle(MaterialKey key)
            : base(key, MaterialType.RectangularUDM)
        {
            // A new handle starts with both nominal sizes at 0, bypassing the setter fallback.
            _nominalDepth = 0;
            _nominalWidth = 0;

            DefinePropertyInfo();
        }

        public UDMRectangularNDHandle(UDMRectangularNDHandle material)
            : base(material)
        {
            // The plain copy keeps the source's raw nominal values, including any 0.
            _nominalDepth = material._nominalDepth;
            _nominalWidth = material._nominalWidth;

            DefinePropertyInfo();
        }

        public UDMRectangularNDHandle(string name, UDMRectangularNDHandle material)
            : base(name, material)
        {
            // The named copy applies the actual-size fallback, unlike the plain copy constructor.
            _nominalDepth = material._nominalDepth > 0 ? material._nominalDepth : material.ActualDepth;
            _nominalWidth = material._nominalWidth > 0 ? material._nominalWidth : material.ActualWidth;

            DefinePropertyInfo();
        }

        public UDMRectangularNDHandle(MaterialKey key,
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
                                    float nominalDepth,
                                    float nominalWidth,
                                    float massPerLength,
                                    float maxLength,
                                    bool canBeRotated)
            : base(key, name, description, appCatGroup, isObsolete, properties, actualDepth, actualWidth, condition, grade, massPerLength, size, treatment, maxLength, canBeRotated)
        {
            // Explicit values are stored as given, with no fallback for 0 or below.
            _nominalDepth = nominalDepth;
            _nominalWidth = nominalWidth;

            DefinePropertyInfo();
        }

        /// <summary>
        /// Resets the handle when there is no provider to roll back to; because the setters are
        /// used, both nominal sizes end up equal to ActualDepth and ActualWidth as they stand after
        /// InitializeRectangular, with notifications for any change.
        /// </summary>
        private void Initialize()
        {
            InitializeRectangular();

            NominalDepth = 0;
            NominalWidth = 0;
        }

        /// <summary>
        /// Loads values from a stored model: the model goes to SetRectangular first, then each
        /// nominal size is taken from the model or, when 0 or below, from the model's actual size.
        /// </summary>
        public void Set(UDMRectangularND material)
        {
            SetRectangular(material);
            NominalDepth = material.NominalDepth > 0
                ? material.NominalDepth
                : material.ActualDepth;
            NominalWidth = material.NominalWidth > 0
                ? material.NominalWidth
                : material.ActualWidth;
        }

        /// <summary>
        /// Copies the nominal sizes from another handle of this kind; the cast throws for any other
        /// handle type. Sizes of 0 or below fall back to that handle's actual sizes.
        /// </summary>
        protected override void SetRectangular(UDMRectangularHandle rectangularMaterial)
        {
            UDMRectangularNDHandle rectHandle = (UDMRectangularNDHandle)rectangularMaterial;
            NominalDepth = rectHandle._nominalDepth > 0
                ? rectHandle._nominalDepth
                : rectHandle.ActualDepth;
            NominalWidth = rectHandle._nominalWidth > 0
                ? rectHandle._nominalWidth
                : rectHandle.ActualWidth;
        }

        /// <summary>
        /// Nominal width and depth entries read and write through the properties above, so edits
        /// made there get the same fallback and notifications; the design usage entry has no setter
        /// and always shows the display name of None.
        /// </summary>
        private void DefinePropertyInfo()
        {
            PropertyInformation.Add(NominalWidthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter >(
                PredefinedPropertyType.NominalWidthSmall,
                () => NominalWidth,
                v => NominalWidth = v));
            PropertyInformation.Add(NominalDepthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.NominalDepthSmall,
                () => NominalDepth,
                v => NominalDepth = v));
            PropertyInformation.Add(DesignUsagePropertyType.Id, new PropertyInfo<string, PropertyPresentation.StringPresentation>(
                PredefinedPropertyType.DesignUsage,
                () => DesignUsageBase.None.DisplayName));
        }

        #endregion

        #region Commit, Rollback, and Other

        /// <summary>
        /// Discards edits by reloading from the provider's stored model, or by resetting to
        /// defaults when the handle has never been stored.
        /// </summary>
        protected override void RollbackShape()
        {
            if (Provider != null)
            {
                Set((UDMRectangularND)Provider.UDMRectangular);
            }
            else
            {
                Initialize();
            }
        }

        protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction, IUserDefinedMaterialCategoryProvider parentProviderBase, DataSyncInfo syncInfo)
        {
            IUDMRectangularProvider provider;
            // A write happens when values were altered or the handle has no provider yet;
            // otherwise the existing provider is returned untouched.
            if (Altered || Provider == null)
            {
                IUDMRectangularCategoryProvider parentProvider = (IUDMRectangularCategoryProvider)parentProviderBase;

                // The model is built from the handle's current values, using OriginalName as its
                // name.
                UDMRectangularND udmRectModel = new UDMRectangularND(Key, OriginalName, Description, ApplicationGroup, IsObsolete, Condition, Grade, ActualDepth, ActualWidth, NominalDepth, NominalWidth, Size, Treatment, MassPerLength, MaxLength, CanBeRotated);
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

            return provider;
        }

        /// <summary>
        /// For a stored handle this returns the provider's material, not one built from current
        /// edits; only an unstored handle gets a model built from its current values.
        /// </summary>
        public UDMRectangularND GetModel()
        {
            if (Provider != null)
                return (UDMRectangularND)(Provider as IMaterialProvider).Material;
            else
                return new UDMRectangularND(Key, OriginalName, Description, ApplicationGroup, IsObsolete, Condition, Grade, ActualDepth, ActualWidth, NominalDepth, NominalWidth, Size, Treatment, MassPerLength, MaxLength, CanBeRotated);
        }

        #endregion

        #region Copy
        public override UserDefinedMaterialHandle Copy()
        {
            return new UDMRectangularNDHandle(this);
        }

        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMRectangularNDHandle(name, this);
        }
        #endregion

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialItem(considerListId, this);
        }

        /// <summary>
        /// Read-only consider-list view that forwards sizes, grade, condition, treatment and
        /// maximum length to the wrapped handle.
        /// </summary>
        private class ConsiderMaterialItem : ConsiderMaterialHandle<UDMRectangularNDHandle>
        {
            public override float? ActualWidth
            {
                get { return ((UDMRectangularNDHandle)Material).ActualWidth; }
            }

            public override float? ActualDepth
            {
                get { return ((UDMRectangularNDHandle)Material).ActualDepth; }
            }

            public override string Grade
            {
                get { return ((UDMRectangularNDHandle)Material).Grade; }
            }

            public override string Condition
            {
                get { return ((UDMRectangularNDHandle)Material).Condition; }
            }

            public override string Treatment
            {
                get { return ((UDMRectangularNDHandle)Material).Treatment; }
            }

            public override float? MaxLength
            {
                get { return ((UDMRectangularNDHandle)Material).MaxLength; }
            }

            public ConsiderMaterialItem(Guid considerListId, UDMRectangularNDHandle materialHandle)
                : base(considerListId, materialHandle) { }
        }
    }
}
