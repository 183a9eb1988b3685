/*
 * Holds an editable copy of a user-defined receptacle material: its shape plus its length, width,
 * depth, diameter and weight. The constructors start from defaults, another handle, a provider's
 * stored model or explicit values, and each registers the six properties in PropertyInformation
 * with lambdas that go through the public setters. CommitShape turns the current values into a
 * UDMReceptacle model and updates or inserts it through the provider layer within a transaction.
 * RollbackShape and SetShape return the fields to stored, default or copied values. Each setter
 * raises a change notification only when the value changes.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.ModelProvider;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class UDMReceptacleHandle : UserDefinedMaterialHandle<IUDMReceptacleProvider>, Interface.IUserDefinedReceptacle
    {
        #region Private Variables

        /// <summary>
        /// New and reset handles default to ReceptacleShapeEnum.Void, with every dimension at 0.
        /// </summary>
        private ReceptacleShapeEnum _shape;
        private float _length;
        private float _width;
        private float _depth;
        private float _diameter;
        private float _weight;

        #endregion

        #region Constructors

        #region Null

        /// <summary>
        /// Empty material: ConstructorHelper(null) applies the Void/zero defaults before
        /// registering the properties.
        /// </summary>
        internal UDMReceptacleHandle(MaterialKey key)
            : base(key, Type)
        {
            ConstructorHelper(null);
        }

        #endregion

        #region Material

        /// <summary>
        /// Copy constructor; the values come from the other handle through ConstructorHelper.
        /// </summary>
        internal UDMReceptacleHandle(UDMReceptacleHandle material)
            : base(material)
        {
            ConstructorHelper(material);
        }

        internal UDMReceptacleHandle(string name, UDMReceptacleHandle material)
            : base(name, material)
        {
            ConstructorHelper(material);
        }

        #endregion

        #region Load

        /// <summary>
        /// Unlike the other constructors, this one uses Set, which goes through the property
        /// setters. Change notifications can therefore fire for values that differ from the zero
        /// defaults while the handle is still being built.
        /// </summary>
        internal UDMReceptacleHandle(IUDMReceptacleProvider materialProvider)
            : base(materialProvider)
        {
            Set(materialProvider.UDMReceptacle);
            DefinePropertyInfo();
        }

        /// <summary>
        /// Assigns the fields directly, so no notifications fire.
        /// </summary>
        public UDMReceptacleHandle(MaterialKey key, string name, string description, ApplicationGroup appCatGroup,
            bool isObsolete, IEnumerable<PropertyValueHandle> properties, ReceptacleShapeEnum shape, float length,
            float width, float depth, float diameter, float weight)
            : base(key, name, description, appCatGroup, isObsolete, properties)
        {
            _shape = shape;
            _length = length;
            _width = width;
            _depth = depth;
            _diameter = diameter;
            _weight = weight;
            DefinePropertyInfo();
        }

        #endregion

        #endregion

        #region Properties
        public static MaterialType Type => MaterialType.ReceptacleUDM;
        public override MaterialType MaterialType => Type;
        public ReceptacleShapeEnum Shape
        {
            get { return _shape; }
            set
            {
                // The enum is compared by value, so an unchanged shape raises no notification.
                if (_shape == value)
                    return;

                _shape = value;
                OnPropertyChanged("Shape");
            }
        }

        public float Length
        {
            get { return _length; }
            set
            {
                // Returns early on an equal value. Setting Length to 2.0 when it already holds 2.0
                // raises nothing, while setting 3.0 stores it and raises "Length".
                if (_length == value)
                    return;

                _length = value;
                OnPropertyChanged("Length");
            }
        }

        public float Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                    return;

                _width = value;
                OnPropertyChanged("Width");
            }
        }

        public float Depth
        {
            get { return _depth; }
            set
            {
                if (_depth == value)
                    return;

                _depth = value;
                OnPropertyChanged("Depth");
            }
        }

        public float Diameter
        {
            get { return _diameter; }
            set
            {
                if (_diameter == value)
                    return;

                _diameter = value;
                OnPropertyChanged("Diameter");
            }
        }

        public float Weight
        {
            get { return _weight; }
            set
            {
                if (_weight == value)
                    return;

                _weight = value;
                OnPropertyChanged("Weight");
            }
        }

        #endregion

        #region Methods

        public override UserDefinedMaterialHandle Copy()
        {
            return new UDMReceptacleHandle(this);
        }

        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMReceptacleHandle(name, this);
        }

        protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction,
            IUserDefinedMaterialCategoryProvider parentProviderBase, DataSyncInfo syncInfo)
        {
            IUDMReceptacleProvider materialProvider;
            // A UDMReceptacle is built from the current values and written only when the handle is
            // Altered or has never been saved; otherwise the existing provider is returned
            // untouched.
            if (Altered || Provider == null)
            {
                IUDMReceptacleCategoryProvider parentProvider = (IUDMReceptacleCategoryProvider)parentProviderBase;
                UDMReceptacle udmReceptacle = new UDMReceptacle(Key, OriginalName, Description, ApplicationGroup, IsObsolete, Shape, Length, Width,
                    Depth, Diameter, Weight);

                // Update replaces the stored model; InsertReceptacle adds it under the parent
                // category and returns its new provider.
                materialProvider = Provider != null
                    ? Provider.Update(transaction.Provider, udmReceptacle)
                    : parentProvider.InsertReceptacle(transaction.Provider, udmReceptacle);

                // Flags the sync info and registers OnCommitComplete, together with the resulting
                // provider, on the transaction.
                syncInfo.SetHasChanges();
                transaction.AddCallback<IUDMReceptacleProvider>(OnCommitComplete, materialProvider);
            }
            else
            {
                materialProvider = Provider;
            }
            return materialProvider;
        }

        /// <summary>
        /// A saved handle reloads from its provider through the notifying setters. An unsaved
        /// handle resets its base data, then sets the receptacle fields straight to Void/zero,
        /// which raises no per-field notifications.
        /// </summary>
        protected override void RollbackShape()
        {
            if (Provider != null)
                Set(Provider.UDMReceptacle);
            else
            {
                InitializeMaterial();
                CopyProperties(null);
            }
        }

        protected override void SetShape(UserDefinedMaterialHandle userMaterial)
        {
            // The as-cast yields null for a handle of another type, and CopyProperties(null) then
            // resets the fields to their defaults rather than throwing. The field writes bypass
            // notifications.
            CopyProperties(userMaterial as UDMReceptacleHandle);
        }

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            // Uses the generic consider-list wrapper directly, without the property overrides that
            // the I-shape handle supplies.
            return new ConsiderMaterialHandle<UDMReceptacleHandle>(considerListId, this);
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Loads a stored model: base material data first, then each receptacle field through its
        /// setter.
        /// </summary>
        public void Set(UDMReceptacle material)
        {
            SetMaterial(material);
            Shape = material.Shape;
            Length = material.Length;
            Width = material.Width;
            Depth = material.Depth;
            Diameter = material.Diameter;
            Weight = material.Weight;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Null means reset: the shape becomes Void and every dimension 0. Otherwise the values are
        /// read from the other handle's public properties.
        /// </summary>
        private void CopyProperties(UDMReceptacleHandle material)
        {
            if (material == null)
            {
                _shape = ReceptacleShapeEnum.Void;
                _length = 0.0f;
                _width = 0.0f;
                _depth = 0.0f;
                _diameter = 0.0f;
                _weight = 0.0f;
            }
            else
            {
                _shape = material.Shape;
                _length = material.Length;
                _width = material.Width;
                _depth = material.Depth;
                _diameter = material.Diameter;
                _weight = material.Weight;
            }
        }

        /// <summary>
        /// Shared by the default and copy constructors: the values are set first, then the property
        /// table is built.
        /// </summary>
        private void ConstructorHelper(UDMReceptacleHandle material)
        {
            CopyProperties(material);
            DefinePropertyInfo();
        }

        /// <summary>
        /// Each entry keys a predefined property type to getter/setter lambdas over the public
        /// properties. Width and Depth are registered under the actual-width and actual-depth ids,
        /// and Shape uses an enum presentation and setter.
        /// </summary>
        private void DefinePropertyInfo()
        {
            PropertyInformation.Add(PredefinedPropertyType.ReceptacleShape.PropertyTypeID, new PropertyInfo<ReceptacleShapeEnum, PropertyPresentation.EnumPresentation<ReceptacleShapeEnum>, PropertySetter.EnumSetter<ReceptacleShapeEnum>>(
                    PredefinedPropertyType.ReceptacleShape, () => Shape, v => Shape = v));

            PropertyInformation.Add(LengthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.LengthSmall, () => Length, v => Length = v));

            PropertyInformation.Add(ActualWidthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.ActualWidthSmall, () => Width, v => Width = v));

            PropertyInformation.Add(ActualDepthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.ActualDepthSmall, () => Depth, v => Depth = v));

            PropertyInformation.Add(DiameterPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.Diameter, () => Diameter, v => Diameter = v));

            PropertyInformation.Add(WeightPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.Weight, () => Weight, v => Weight = v));
        }

        #endregion
    }
}
