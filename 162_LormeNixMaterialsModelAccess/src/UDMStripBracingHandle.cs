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
    /// Class for client handling of a strip bracing material
    /// </summary>
    public sealed class UDMStripBracingHandle : UserDefinedMaterialHandle<IUDMStripBracingProvider>,
        IUserDefinedStrip,
        IHasNominals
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
                return MaterialType.StripUDM;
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
                return UDMStripBracingHandle.Type;
            }
        }

        #endregion

        #region Data Storage

        /// <summary>
        /// A strip has no length field. Its size is width and thickness, with weight given per
        /// length.
        /// </summary>
        private string _grade;
        private float _thickness;
        private float _massPerLength;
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
        /// Gets or sets the grade of the bracing.
        /// </summary>
        public string Grade
        {
            get
            {
                return _grade;
            }
            set
            {
                // Ordinal string equality. Assigning the same grade raises no notification.
                if (value == _grade)
                {
                    return;
                }

                _grade = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the bracing.
        /// </summary>
        public float Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                // Exact float comparison. Any bit difference notifies, and NaN always does.
                if (value == _thickness)
                {
                    return;
                }

                _thickness = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the mass per length of the bracing.
        /// </summary>
        public float MassPerLength
        {
            get
            {
                return _massPerLength;
            }
            set
            {
                if (value == _massPerLength)
                {
                    return;
                }

                _massPerLength = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the width of the bracing.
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

        /// <inheritdoc />
        float IHasDepth.Depth
        {
            // These are explicit interface members. They are reachable only through IHasDepth or
            // IHasNominals, not on the class itself.
            get { return _thickness; }
        }

        /// <inheritdoc />
        float IHasNominals.NominalDepth
        {
            // Nominal depth is the thickness, and nominal width is the actual width.
            get { return _thickness; }
        }

        /// <inheritdoc />
        float IHasNominals.NominalWidth
        {
            get { return _width; }
        }

        #endregion

        #region Construction

        internal UDMStripBracingHandle(IUDMStripBracingProvider materialProvider)
            : base(materialProvider)
        {
            // Fields are assigned directly, so loading a stored record raises no notifications.
            UDMStripBracing udmStrip = materialProvider.UDMStripBracing;
            _grade = udmStrip.Grade;
            _thickness = udmStrip.Thickness;
            _massPerLength = udmStrip.MassPerLength;
            _width = udmStrip.Width;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Create a new strip bracing material
        /// </summary>
        public UDMStripBracingHandle(MaterialKey key)
            : base(key, MaterialType.StripUDM)
        {
            // Same defaults as Initialize, so rolling back an unsaved strip matches a new one.
            _grade = string.Empty;
            _thickness = 0.0f;
            _massPerLength = 0.0f;
            _width = 0.0f;
            DefinePropertyInfo();
        }


        /// <summary>
        /// Base copy exit
        /// </summary>
        /// <param name="material">Originating material</param>
        UDMStripBracingHandle(UDMStripBracingHandle material)
            : base(material)
        {
            // Takes the source's current field values, including unsaved edits.
            _grade = material._grade;
            _massPerLength = material._massPerLength;
            _thickness = material._thickness;
            _width = material._width;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Create a copy with a new name
        /// </summary>
        /// <param name="name">New name of the copy</param>
        /// <param name="material">Originating material</param>
        UDMStripBracingHandle(string name, UDMStripBracingHandle material)
            : base(name, material)
        {
            _grade = material._grade;
            _massPerLength = material._massPerLength;
            _thickness = material._thickness;
            _width = material._width;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Create a base material with defined properties
        /// </summary>
        public UDMStripBracingHandle(MaterialKey key,
            string name,
            string description,
            Materials.Model.ApplicationGroup appCatGroup,
            bool isObsolete,
            IEnumerable<PropertyValueHandle> properties,
            string grade,
            float thickness,
            float massPerLength,
            float width)
            : base(key, name, description, appCatGroup, isObsolete, properties)
        {
            _grade = grade;
            _thickness = thickness;
            _massPerLength = massPerLength;
            _width = width;
            DefinePropertyInfo();
        }

        #endregion

        #region Initialization

        private void Initialize()
        {
            // Goes through the setters, so each reset value that differs raises a notification.
            InitializeMaterial();
            Grade = string.Empty;
            Thickness = 0.0f;
            MassPerLength = 0.0f;
            Width = 0.0f;
        }

        /// <summary>
        /// Set the strip bracing material for view and editing
        /// </summary>
        /// <param name="material">Copy material</param>
        public void Set(UDMStripBracing material)
        {
            // Only fields that differ from the given record raise notifications.
            SetUserDefinedMaterial(material);
            Grade = material.Grade;
            Thickness = material.Thickness;
            MassPerLength = material.MassPerLength;
            Width = material.Width;
        }

        /// <summary>
        /// Copy the product specific strip bracing material for editing
        /// </summary>
        /// <param name="data">Copy material</param>
        protected override void SetShape(UserDefinedMaterialHandle data)
        {
            // Throws InvalidCastException if the given handle is not a strip bracing handle.
            UDMStripBracingHandle udmStripHandle = (UDMStripBracingHandle)data;
            Grade = udmStripHandle._grade;
            Thickness = udmStripHandle._thickness;
            // This reads through the property rather than the field. The property getter returns
            // the same field, so the result is the same.
            MassPerLength = udmStripHandle.MassPerLength;
            Width = udmStripHandle._width;
        }

        private void DefinePropertyInfo()
        {
            // The strip exposes four editable entries. There is no length entry because a strip
            // has no length.
            PropertyInformation.Add(ActualWidthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(PredefinedPropertyType.ActualWidthSmall, () => Width, v => Width = v));
            PropertyInformation.Add(ThicknessPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(PredefinedPropertyType.ThicknessSmall, () => Thickness, v => Thickness = v));
            PropertyInformation.Add(GradePropertyType.Id, new PropertyInfo<string, PropertyPresentation.StringPresentation, PropertySetter.StringSetter>(PredefinedPropertyType.Grade, () => Grade, v => Grade = v));
            PropertyInformation.Add(MassPerLengthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(PredefinedPropertyType.MassPerLength, () => MassPerLength, v => MassPerLength = v));
        }

        /// <summary>
        /// Restore the material product specific data back to when initialized
        /// </summary>
        protected override void RollbackShape()
        {
            // Restores the stored values when a record exists. Otherwise resets the fields to the
            // defaults.
            if (Provider != null)
            {
                Set(Provider.UDMStripBracing);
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
            IUDMStripBracingProvider udmStripProvider;

            // Writes only when edited or not yet stored. An unchanged stored strip leaves the
            // transaction and sync info alone.
            if (Altered || Provider == null)
            {
                IUDMStripBracingCategoryProvider parentProvider = (IUDMStripBracingCategoryProvider)parentProviderBase;
                // Built from OriginalName and the current fields.
                UDMStripBracing material = new UDMStripBracing(Key,
                    OriginalName,
                    Description,
                    ApplicationGroup,
                    IsObsolete,
                    Grade,
                    Thickness,
                    MassPerLength,
                    Width);

                if (Provider != null)
                {
                    // Updates the existing record, or inserts under the parent category. The
                    // parent cast throws for a category of another type.
                    udmStripProvider = Provider.Update(transaction.Provider, material);
                }
                else
                {
                    udmStripProvider = parentProvider.InsertStripBracing(transaction.Provider, material);
                }

                // Flagged only after a write was issued. The callback gets the provider from that
                // write.
                syncInfo.SetHasChanges();
                transaction.AddCallback(OnCommitComplete, udmStripProvider);
            }
            else
            {
                udmStripProvider = Provider;
            }

            return udmStripProvider;
        }


        /// <summary>
        /// Gets the instance model from this <see cref="UDMStripBracingHandle"/>
        /// </summary>
        public UDMStripBracing GetModel()
        {
            if (Provider != null)
            {
                // The stored model is returned when present, so uncommitted edits are not
                // included.
                return (UDMStripBracing)Provider.Material;
            }


            return new UDMStripBracing(Key,
                OriginalName,
                Description,
                ApplicationGroup,
                IsObsolete,
                Grade,
                Thickness,
                MassPerLength,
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
            return new UDMStripBracingHandle(this);
        }

        /// <summary>
        /// Create a base copy of the material
        /// </summary>
        /// <param name="name">New name for copy</param>
        /// <returns>Copy of this material</returns>
        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMStripBracingHandle(name, this);
        }

        /// <summary>
        /// Create an equivalent material for the consider list
        /// </summary>
        /// <param name="considerListId">Parent consider list ID</param>
        /// <returns>Consider list material</returns>
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            // Wraps this handle. The data handle argument is not used.
            return new ConsiderMaterialHandle<UDMStripBracingHandle>(considerListId, this);
        }

        #endregion
    }
}
