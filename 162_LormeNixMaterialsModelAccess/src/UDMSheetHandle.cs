using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.ModelProvider;
using LormeNix.Materials.Security;
using LormeNix.Materials.Model.Interface;
using System.Runtime.CompilerServices;
using LormeNix.Materials.ModelProvider.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Class for client handling of a composite flat sheet material
    /// </summary>
    public sealed class UDMSheetHandle : UserDefinedMaterialHandle<IUDMSheetProvider>,
        IUserDefinedSheet
    {
        #region Static

        /// <summary>
        /// Static functions used to maintain the base data storage class
        /// Do not place overridable methods in this static function
        /// </summary>
        public static MaterialType Type
        {
            get
            {
                return MaterialType.SheetUDM;
            }
        }

        #endregion

        #region Card Material Type

        /// <summary>
        /// Gets the structural product type of the material
        /// </summary>
        /// <remarks>Return from the model material class</remarks>
        public override MaterialType MaterialType
        {
            get
            {
                return UDMSheetHandle.Type;
            }
        }

        #endregion

        #region Data Storage

        private string _grade;
        private float _length;
        private SheetProductType _productType;
        private float _thickness;
        private float _massPerArea;
        private float _width;

        /// <summary>
        /// Gets whether or not this material has design values. False, Always false.
        /// </summary>
        public override Boolean HasDesignValues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets whether or not this material has design usage. False, Always false.
        /// </summary>
        public override Boolean HasDesignUsage
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the grade of the user-defined sheet.
        /// </summary>
        public string Grade
        {
            get
            {
                return _grade;
            }
            set
            {
                // The check is ordinal string equality. An identical value raises no change
                // notification.
                if (value == _grade)
                {
                    return;
                }

                _grade = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the length of the user-defined sheet.
        /// </summary>
        public float Length
        {
            get
            {
                return _length;
            }
            set
            {
                // Exact float comparison. A value that differs only by rounding still counts as a
                // change, and NaN never equals itself, so assigning NaN always notifies.
                if (value == _length)
                {
                    return;
                }

                _length = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the product type of the user-defined sheet.
        /// </summary>
        public SheetProductType ProductType
        {
            get
            {
                return _productType;
            }
            set
            {
                if (value == _productType)
                {
                    return;
                }

                _productType = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the user-defined sheet.
        /// </summary>
        public float Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                if (value == _thickness)
                {
                    return;
                }

                _thickness = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the mass per area of the user-defined sheet.
        /// </summary>
        public float MassPerArea
        {
            get
            {
                return _massPerArea;
            }
            set
            {
                if (value == _massPerArea)
                {
                    return;
                }

                _massPerArea = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the width of the user-defined sheet.
        /// </summary>
        public float Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (value == _width)
                {
                    return;
                }

                _width = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the area of this <see cref="IUserDefinedSheet"/>.
        /// </summary>
        public float Area
        {
            // Derived each time it is read and never stored. For example, Length 2.4 and Width 1.2
            // give 2.88. This uses the same units as the two inputs.
            get { return _length * _width; }
        }

        /// <summary>
        /// Gets the depth of this <see cref="IUserDefinedSheet"/>.
        /// </summary>
        public float Depth
        {
            // Depth and NominalDepth are both the thickness. There is no separate nominal value
            // for a sheet.
            get { return _thickness; }
        }

        /// <summary>
        /// Gets the nominal depth of this <see cref="IUserDefinedSheet"/>.
        /// </summary>
        public float NominalDepth
        {
            get { return _thickness; }
        }

        /// <summary>
        /// Gets the nominal width of this <see cref="IUserDefinedSheet"/>.
        /// </summary>
        public float NominalWidth
        {
            get { return _width; }
        }

        #endregion

        #region Construction

        internal UDMSheetHandle(IUDMSheetProvider materialProvider)
            : base(materialProvider)
        {
            // Loads from a stored record. Fields are assigned directly, not through the setters,
            // so loading raises no property change notifications.
            UDMSheet udmSheet = materialProvider.UDMSheet;
            _grade = udmSheet.Grade;
            _length = udmSheet.Length;
            _productType = udmSheet.ProductType;
            _thickness = udmSheet.Thickness;
            _massPerArea = udmSheet.MassPerArea;
            _width = udmSheet.Width;
            // Runs in every constructor, once per instance, after the fields are set. Each entry's
            // getter and setter go through the public properties, so edits made through the
            // property list raise the same notifications as direct edits.
            DefinePropertyInfo();
        }

        /// <summary>
        /// Create a new user-defined sheet material
        /// </summary>
        public UDMSheetHandle(MaterialKey key)
            : base(key, MaterialType.SheetUDM)
        {
            // These defaults match what Initialize sets. A new handle starts with an empty grade,
            // an Unknown product type and zero sizes, so Area is 0 until both Length and Width are
            // set.
            _grade = string.Empty;
            _length = 0.0f;
            _productType = SheetProductType.None;
            _thickness = 0.0f;
            _massPerArea = 0.0f;
            _width = 0.0f;
            DefinePropertyInfo();
        }


        /// <summary>
        /// Base copy exit
        /// </summary>
        /// <param name="material">Originating material</param>
        public UDMSheetHandle(UDMSheetHandle material)
            : base(material)
        {
            // Copies the values held in the source's fields, including unsaved edits, not the
            // source's stored record.
            _grade = material._grade;
            _length = material._length;
            _productType = material._productType;
            _thickness = material._thickness;
            _massPerArea = material._massPerArea;
            _width = material._width;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Create a copy with a new name
        /// </summary>
        /// <param name="name">New name of the copy</param>
        /// <param name="material">Originating material</param>
        public UDMSheetHandle(string name, UDMSheetHandle material)
            : base(name, material)
        {
            _grade = material._grade;
            _length = material._length;
            _productType = material._productType;
            _thickness = material._thickness;
            _massPerArea = material._massPerArea;
            _width = material._width;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Create a base material with defined properties
        /// </summary>
        public UDMSheetHandle(MaterialKey key,
            string name,
            string description,
            Materials.Model.ApplicationGroup appCatGroup,
            bool isObsolete,
            IEnumerable<PropertyValueHandle> properties,
            string grade,
            float length,
            SheetProductType productType,
            float thickness,
            float massPerArea,
            float width)
            : base(key, name, description, appCatGroup, isObsolete, properties)
        {
            _grade = grade;
            _length = length;
            _productType = productType;
            _thickness = thickness;
            _massPerArea = massPerArea;
            _width = width;
            DefinePropertyInfo();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Resets a handle that has no stored record. Unlike the constructors, it goes through the
        /// setters, so each value that differs from its default raises a change notification.
        /// </summary>
        private void Initialize()
        {
            InitializeMaterial();
            // These values must stay in step with the defaults in the key-only constructor, or a
            // rolled-back new material would differ from a freshly created one.
            Grade = string.Empty;
            Length = 0.0f;
            ProductType = SheetProductType.None;
            Thickness = 0.0f;
            MassPerArea = 0.0f;
            Width = 0.0f;
        }

        /// <summary>
        /// Set the user-defined sheet material for view and editing
        /// </summary>
        /// <param name="material">Copy material</param>
        public void Set(UDMSheet material)
        {
            // Each setter returns early when its value is unchanged, so only the fields that
            // actually differ from the given record raise notifications.
            SetUserDefinedMaterial(material);
            Grade = material.Grade;
            Length = material.Length;
            ProductType = material.ProductType;
            Thickness = material.Thickness;
            MassPerArea = material.MassPerArea;
            Width = material.Width;
        }

        /// <summary>
        /// Copy the product specific user-defined sheet material for editing
        /// </summary>
        /// <param name="data">Copy material</param>
        protected override void SetShape(UserDefinedMaterialHandle data)
        {
            // Throws InvalidCastException if a handle of a different material type is passed in.
            UDMSheetHandle udmSheetHandle = (UDMSheetHandle)data;
            Grade = udmSheetHandle._grade;
            Length = udmSheetHandle._length;
            ProductType = udmSheetHandle._productType;
            Thickness = udmSheetHandle._thickness;
            MassPerArea = udmSheetHandle._massPerArea;
            Width = udmSheetHandle._width;
        }

        private void DefinePropertyInfo()
        {
            // The sheet exposes six editable entries, one per stored field. Area and the nominal
            // values are derived and are not listed.
            PropertyInformation.Add(ActualWidthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(PredefinedPropertyType.ActualWidthSmall, () => Width, v => Width = v));
            PropertyInformation.Add(LengthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(PredefinedPropertyType.LengthSmall, () => Length, v => Length = v));
            PropertyInformation.Add(ThicknessPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(PredefinedPropertyType.ThicknessSmall, () => Thickness, v => Thickness = v));
            PropertyInformation.Add(GradePropertyType.Id, new PropertyInfo<string, PropertyPresentation.StringPresentation, PropertySetter.StringSetter>(PredefinedPropertyType.Grade, () => Grade, v => Grade = v));
            PropertyInformation.Add(MassPerAreaPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(PredefinedPropertyType.MassPerArea, () => MassPerArea, v => MassPerArea = v));
            PropertyInformation.Add(SheetProductTypePropertyType.Id, new PropertyInfo<SheetProductType, PropertyPresentation.EnumPresentation<SheetProductType>, PropertySetter.EnumSetter<SheetProductType>>(PredefinedPropertyType.SheetProductType, () => ProductType, v => ProductType = v));
        }

        /// <summary>
        /// Restore the material product specific data back to when initialized
        /// </summary>
        protected override void RollbackShape()
        {
            // If there is a stored record, restores its values. A handle that was never saved has
            // nothing to go back to, so it falls back to the defaults.
            if (Provider != null)
            {
                Set(Provider.UDMSheet);
                return;
            }

            Initialize();
        }

        /// <summary>
        /// Update the materials data storage based on class changes
        /// </summary>
        /// <param name="transaction">Data package to be changed in the database</param>
        /// <param name="parentProviderBase">The parent card material of this material</param>
        /// <param name="syncInfo">Current data package sync information</param>
        /// <returns>Corresponding data storage for this card material</returns>
        protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction,
            IUserDefinedMaterialCategoryProvider parentProviderBase,
            DataSyncInfo syncInfo)
        {
            IUDMSheetProvider udmSheetProvider;

            // Writes only when something was edited or the material has not been stored yet.
            // Otherwise the transaction and the sync info are left untouched.
            if (Altered || Provider == null)
            {
                IUDMSheetCategoryProvider parentProvider = (IUDMSheetCategoryProvider)parentProviderBase;
                // The record is built from OriginalName, not any pending name, together with the
                // current field values.
                UDMSheet material = new UDMSheet(Key,
                    OriginalName,
                    Description,
                    ApplicationGroup,
                    IsObsolete,
                    Grade,
                    Length,
                    ProductType,
                    Thickness,
                    MassPerArea,
                    Width);

                if (Provider != null)
                {
                    // An existing record is updated. A new one is inserted under the parent
                    // category, and the parent cast throws if the caller passes a category of
                    // another material type.
                    udmSheetProvider = Provider.Update(transaction.Provider, material);
                }
                else
                {
                    udmSheetProvider = parentProvider.InsertSheet(transaction.Provider, material);
                }

                // This is reached only when a write was issued, so the sync info is flagged only
                // for real changes. The callback receives the provider returned by the write.
                syncInfo.SetHasChanges();
                transaction.AddCallback(OnCommitComplete, udmSheetProvider);
            }
            else
            {
                // Nothing was changed, so the existing provider is returned unchanged.
                udmSheetProvider = Provider;
            }

            return udmSheetProvider;
        }


        /// <summary>
        /// Gets the instance model from this <see cref="UDMSheetHandle"/>
        /// </summary>
        public UDMSheet GetModel()
        {
            // When stored, returns the stored model, so edits not yet committed are not reflected.
            // Only an unsaved handle builds a model from its current fields.
            if (Provider != null)
            {
                return (UDMSheet)Provider.Material;
            }


            return new UDMSheet(Key,
                OriginalName,
                Description,
                ApplicationGroup,
                IsObsolete,
                Grade,
                Length,
                ProductType,
                Thickness,
                MassPerArea,
                Width);
        }

        #endregion

        #region User Interface Support

        /// <summary>
        /// Create a base copy of the material
        /// </summary>
        /// <returns>Copy of this material</returns>
        public override UserDefinedMaterialHandle Copy()
        {
            return new UDMSheetHandle(this);
        }

        /// <summary>
        /// Create a base copy of the material
        /// </summary>
        /// <param name="name">New name for copy</param>
        /// <returns>Copy of this material</returns>
        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMSheetHandle(name, this);
        }

        /// <summary>
        /// Create an equivalent material for the consider list
        /// </summary>
        /// <param name="considerListId">Parent consider list ID</param>
        /// <returns>Consider list material</returns>
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            // The consider material wraps this handle. The data handle argument is not used here.
            return new ConsiderMaterialHandle<UDMSheetHandle>(considerListId, this);
        }

        #endregion
    }
}
