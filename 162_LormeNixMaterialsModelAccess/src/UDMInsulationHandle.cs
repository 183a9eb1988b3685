/*
 * Holds an editable copy of a user-defined insulation material with coverage, length, thickness,
 * mass per area and width. A handle is filled from a stored provider, a key (all values zero),
 * another handle, or explicit values, and each constructor registers the five values for generic
 * property access. Setters raise a change notification only when the value differs. RollbackShape
 * reloads values from the provider, or zeroes them when there is none. CommitShape turns the
 * current values into a UDMInsulation model and updates the provider or inserts through the parent
 * category, and GetModel returns the stored model or one built from the current values.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class UDMInsulationHandle : UserDefinedMaterialHandle<IUDMInsulationProvider>,
        IHasLength,
        IHasArea,
        IHasWidth,
        IHasDepth
    {
        #region Private Data
        /// <summary>
        /// Backing fields for the five measured values. They change without notification in
        /// constructors, and with notification through the properties.
        /// </summary>
        private float _coverage;
        private float _length;
        private float _thickness;
        private float _massPerArea;
        private float _width;
        #endregion Private Data

        #region Static
        public static MaterialType Type => MaterialType.InsulationUDM;
        #endregion Static

        #region IMaterialHandle Implementation
        public override MaterialType MaterialType => Type;
        public override bool HasDesignValues => false;
        public override bool HasDesignUsage => false;
        #endregion IMaterialHandle Implementation

        #region IUSheetHandle Implementation
        public float Coverage
        {
            get { return _coverage; }
            // Like every setter here, an equal value returns early; comparison is exact float
            // equality, so 1.0f against 1.0000001f still notifies.
            set { if (value == _coverage) { return; } _coverage = value; OnPropertyChanged("Coverage"); }
        }

        public float Length
        {
            get { return _length; }
            set { if (value == _length) { return; } _length = value; OnPropertyChanged("Length"); }
        }

        public float Thickness
        {
            get { return _thickness; }
            set { if (value == _thickness) { return; } _thickness = value; OnPropertyChanged("Thickness"); }
        }


        public float MassPerArea
        {
            get { return _massPerArea; }
            set { if (value == _massPerArea) { return; } _massPerArea = value; OnPropertyChanged("MassPerArea"); }
        }


        public float Width
        {
            get { return _width; }
            set { if (value == _width) { return; } _width = value; OnPropertyChanged("Width"); }
        }

        /// <summary>
        /// Area is computed from length and width, not stored; for example length 2400 and width
        /// 1200 give 2,880,000.
        /// </summary>
        float IHasArea.Area => _length * _width;

        /// <summary>
        /// Depth is exposed as the thickness value.
        /// </summary>
        float IHasDepth.Depth => _thickness;

        #endregion IUSheetHandle Implementation

        #region Constructor

        internal UDMInsulationHandle(IUDMInsulationProvider materialProvider)
            : base(materialProvider)
        {
            // Values are copied once from the provider's model; later changes on the provider are
            // not reflected until RollbackShape calls Set.
            UDMInsulation material = materialProvider.UDMInsulation;
            _coverage = material.Coverage;
            _length = material.Length;
            _thickness = material.Thickness;
            _massPerArea = material.MassPerArea;
            _width = material.Width;
            DefinePropertyInfo();
        }

        public UDMInsulationHandle(MaterialKey key)
            : base(key, MaterialType.InsulationUDM)
        {
            // A new key-based handle starts with every measure at zero.
            _coverage = 0;
            _length = 0;
            _thickness = 0;
            _massPerArea = 0;
            _width = 0;
            DefinePropertyInfo();
        }

        public UDMInsulationHandle(UDMInsulationHandle material)
            : base(material)
        {
            _coverage = material._coverage;
            _length = material._length;
            _thickness = material._thickness;
            _massPerArea = material._massPerArea;
            _width = material._width;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Clone material.
        /// </summary>
        public UDMInsulationHandle(string name, UDMInsulationHandle material)
            : base(name, material)
        {
            _coverage = material._coverage;
            _length = material._length;
            _thickness = material._thickness;
            _massPerArea = material._massPerArea;
            _width = material._width;
            DefinePropertyInfo();
        }

        public UDMInsulationHandle(MaterialKey key, string name, string description, ApplicationGroup appCatGroup,
            bool isObsolete, IEnumerable<PropertyValueHandle> properties, float coverage, float length, float thickness, float massPerArea, float width)
            : base(key, name, description, appCatGroup, isObsolete, properties)
        {
            _coverage = coverage;
            _length = length;
            _thickness = thickness;
            _massPerArea = massPerArea;
            _width = width;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Used by RollbackShape when no provider exists; each reset goes through a setter, so only
        /// values that were non-zero raise notifications.
        /// </summary>
        private void Initialize()
        {
            InitializeMaterial();
            Coverage = 0;
            Length = 0;
            Thickness = 0;
            MassPerArea = 0;
            Width = 0;
        }

        /// <summary>
        /// Base material fields are applied first, then each measure through its setter.
        /// </summary>
        public void Set(UDMInsulation material)
        {
            SetUserDefinedMaterial(material);
            Coverage = material.Coverage;
            Length = material.Length;
            Thickness = material.Thickness;
            MassPerArea = material.MassPerArea;
            Width = material.Width;
        }
        #endregion Constructor

        #region UServiceMaterialHandle Implementation
        /// <summary>
        /// The cast throws InvalidCastException when data is another handle type; values go through
        /// setters so bound views are notified.
        /// </summary>
        protected override void SetShape(UserDefinedMaterialHandle data)
        {
            UDMInsulationHandle material = (UDMInsulationHandle)data;
            Coverage = material._coverage;
            Length = material._length;
            Thickness = material._thickness;
            MassPerArea = material._massPerArea;
            Width = material._width;
        }

        private void DefinePropertyInfo()
        {
            // Width is registered under the actual-width id with the ActualWidthSmall type; the
            // other four follow the same getter and setter pattern.
            PropertyInformation.Add(ActualWidthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.ActualWidthSmall,
                    () => Width,
                    v => Width = v));
            PropertyInformation.Add(LengthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.LengthSmall,
                    () => Length,
                    v => Length = v));
            PropertyInformation.Add(ThicknessPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.ThicknessSmall,
                    () => Thickness,
                    v => Thickness = v));
            PropertyInformation.Add(MassPerAreaPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.MassPerArea,
                    () => MassPerArea,
                    v => MassPerArea = v));
            PropertyInformation.Add(CoveragePropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.Coverage,
                    () => Coverage,
                    v => Coverage = v));
        }

        /// <summary>
        /// Unlike the I-shape handle, there is no design data here, so only the five values and the
        /// base fields are restored.
        /// </summary>
        protected override void RollbackShape()
        {
            if (Provider != null)
            {
                Set(Provider.UDMInsulation);
            }
            else
            {
                Initialize();
            }
        }

        protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction,
            IUserDefinedMaterialCategoryProvider parentProviderBase, LormeNix.Materials.Common.Sync.DataSyncInfo syncInfo)
        {
            IUDMInsulationProvider materialProvider;
            // The model is rewritten when the handle was altered or has never been saved;
            // otherwise the existing provider is returned unchanged and no sync change is flagged.
            if (Altered || (Provider == null))
            {
                IUDMInsulationCategoryProvider parentProvider = (IUDMInsulationCategoryProvider)parentProviderBase;
                // The model is built from the current property values and OriginalName.
                UDMInsulation material = new UDMInsulation(Key, OriginalName, Description, ApplicationGroup, IsObsolete, Coverage, Length, Thickness, MassPerArea, Width);
                materialProvider = Provider != null
                    ? Provider.Update(transaction.Provider, material)
                    : parentProvider.InsertInsulation(transaction.Provider, material);
                syncInfo.SetHasChanges();

                // OnCommitComplete is queued on the transaction with the updated or inserted
                // provider.
                transaction.AddCallback<IUDMInsulationProvider>(OnCommitComplete, materialProvider);
            }
            else
            {
                materialProvider = Provider;
            }

            return materialProvider;
        }

        public UDMInsulation GetModel()
        {
            // With a provider, the stored model is returned rather than the current unsaved
            // values.
            if (Provider != null)
            {
                return (UDMInsulation)Provider.Material;
            }

            return new UDMInsulation(Key, OriginalName, Description, ApplicationGroup, IsObsolete, Coverage, Length, Thickness, MassPerArea, Width);
        }

        public override UserDefinedMaterialHandle Copy()
        {
            return new UDMInsulationHandle(this);
        }

        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMInsulationHandle(name, this);
        }

        /// <summary>
        /// dataHandle is not used; the consider-list entry wraps this handle itself, so later edits
        /// to it show through the entry.
        /// </summary>
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialHandle<UDMInsulationHandle>(considerListId, this);
        }
        #endregion UServiceMaterialHandle Implementation
    }
}
