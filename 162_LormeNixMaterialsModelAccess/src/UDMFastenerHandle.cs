/*
 * Wraps one user-defined fastener material, defined by diameter, length and weight, and follows
 * the same editing lifecycle as the other user-defined shape handles. Constructors fill the fields
 * from a provider model, another handle or explicit arguments. Each constructor then computes the
 * fixed fastener type name and registers three property table entries. CommitShape writes a
 * UDMFastener model through the provider or the parent category provider only when needed, and
 * RollbackShape restores from the provider or resets to zero. As a proprietary material it always
 * reports an empty manufacturer id and an undefined fastener type.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.Common.Sync;
using LormeNix.Foundation.UI.Converters;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// This UDMFastenerHandle class is designed to act as the access component of a UserDefinedMaterial of
    /// type UDMFastener.  
    /// </summary>
    public sealed class UDMFastenerHandle : UserDefinedMaterialHandle<IUDMFastenerProvider>, IUserDefinedFastener
    {
        #region Fields

        /// <summary>
        /// Dimensions start at 0, the same values Initialize restores on rollback without a
        /// provider.
        /// </summary>
        private Single _diameter = 0;
        private Single _length = 0;
        private Single _weight = 0;
        /// <summary>
        /// Set once in every constructor from FastenerType and never changed afterward, since it
        /// has no setter.
        /// </summary>
        private String _fastenerTypeName;

        #endregion

        #region Properties

        public static MaterialType Type
        {
            get { return MaterialType.FastenerUDM; }
        }

        public override MaterialType MaterialType
        {
            get { return Type; }
        }

        public override bool HasDesignValues
        {
            get { return false; }
        }

        public override bool HasDesignUsage
        {
            get { return false; }
        }

        public Single Diameter
        {
            get { return _diameter; }
            set
            {
                // Single == is exact, so only a different value raises a notification, except NaN,
                // which raises one on every assignment.
                if (value == _diameter)
                    return;

                _diameter = value;
                OnPropertyChanged(nameof(Diameter));
            }
        }

        public Single Length
        {
            get { return _length; }
            set
            {
                if (value == _length)
                    return;

                _length = value;
                OnPropertyChanged(nameof(Length));
            }
        }

        public Single Weight
        {
            get { return _weight; }
            set
            {
                if (value == _weight)
                    return;

                _weight = value;
                OnPropertyChanged(nameof(Weight));
            }
        }

        #endregion

        #region IProprietaryMaterial Members

        /// <summary>
        /// Explicit interface member; user-defined fasteners have no manufacturer, so it is always
        /// Guid.Empty.
        /// </summary>
        Guid IProprietaryMaterial.ManufacturerId
        {
            get { return Guid.Empty; }
        }

        public FastenerType FastenerType
        {
            get
            {
                // Always Undefined, so FastenerTypeName holds the display text of Undefined in
                // every instance.
                return FastenerType.Undefined;
            }
        }

        public String FastenerTypeName
        {
            get
            {
                return _fastenerTypeName;
            }
        }

        #endregion

        /// <summary>
        /// Initialize a new instance of the <see cref="UDMFastenerHandle" /> class.
        /// </summary>
        /// <param name="materialProvider"></param>
        internal UDMFastenerHandle(IUDMFastenerProvider materialProvider)
            : base(materialProvider)
        {
            // Copies the stored model into the fields without going through the setters, so
            // construction raises no notifications.
            UDMFastener model = materialProvider.UDMFastener;
            _diameter = model.Diameter;
            _length = model.Length;
            _weight = model.Weight;
            _fastenerTypeName = EnumToDisplayConverter.ToDisplayString(FastenerType);
            DefinePropertyInfo();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="UDMFastenerHandle" /> class.
        /// </summary>
        /// <param name="key">The unique key for this material.</param>
        public UDMFastenerHandle(MaterialKey key)
            : base(key, MaterialType.FastenerUDM)
        {
            // Re-zeroing matches the field initializers; the base receives only the key and the
            // fastener type.
            _diameter = 0;
            _length = 0;
            _weight = 0;
            _fastenerTypeName = EnumToDisplayConverter.ToDisplayString(FastenerType);
            DefinePropertyInfo();
        }

        public UDMFastenerHandle(UDMFastenerHandle material)
            : base(material)
        {
            // Reads the source's private fields directly, then recomputes the type name instead of
            // copying it.
            _diameter = material._diameter;
            _length = material._length;
            _weight = material._weight;
            _fastenerTypeName = EnumToDisplayConverter.ToDisplayString(FastenerType);
            DefinePropertyInfo();
        }

        public UDMFastenerHandle(String name, UDMFastenerHandle material)
            : base(name, material)
        {
            _diameter = material._diameter;
            _length = material._length;
            _weight = material._weight;
            _fastenerTypeName = EnumToDisplayConverter.ToDisplayString(FastenerType);
            DefinePropertyInfo();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="UDMFastenerHandle" /> class.
        /// </summary>
        /// <param name="key">The unique key for this material.</param>
        /// <param name="name">The name of this material.</param>
        /// <param name="description">The detailed description of this material.</param>
        /// <param name="appCatGroup">Relationship of this material to an application category.</param>
        /// <param name="isObsolete">Flag defining whether or not to hide.</param>
        /// <param name="properties">The group of Properties that define this material.</param>
        /// <param name="diameter">The Diameter of this fastener.</param>
        /// <param name="length">The Length of this fastener.</param>
        /// <param name="weight">The Weight of this fastener.</param>
        public UDMFastenerHandle(MaterialKey key, String name, String description, ApplicationGroup appCatGroup, bool isObsolete,
                                 IEnumerable<PropertyValueHandle> properties, Single diameter, Single length, Single weight)
            : base(key, name, description, appCatGroup, isObsolete, properties)
        {
            // Explicit values bypass the setters; properties go to the base before
            // DefinePropertyInfo builds this instance's table.
            _diameter = diameter;
            _length = length;
            _weight = weight;
            _fastenerTypeName = EnumToDisplayConverter.ToDisplayString(FastenerType);
            DefinePropertyInfo();
        }

        /// <summary>
        /// Leaves _fastenerTypeName alone, because it depends only on the constant FastenerType.
        /// </summary>
        private void Initialize()
        {
            InitializeMaterial();
            Diameter = 0;
            Length = 0;
            Weight = 0;
        }

        /// <summary>
        /// Calls SetUserDefinedMaterial for the shared data, then assigns each dimension through
        /// its setter, so only changed values raise notifications.
        /// </summary>
        public void Set(UDMFastener material)
        {
            SetUserDefinedMaterial(material);
            Diameter = material.Diameter;
            Length = material.Length;
            Weight = material.Weight;
        }

        protected override void SetShape(UserDefinedMaterialHandle data)
        {
            // The cast requires a UDMFastenerHandle; any other handle type throws
            // InvalidCastException.
            UDMFastenerHandle source = (UDMFastenerHandle)data;

            Diameter = source._diameter;
            Length = source._length;
            Weight = source._weight;
        }

        /// <summary>
        /// Registers three entries binding property type ids to this handle's notifying properties,
        /// so table edits pass through the same equality checks.
        /// </summary>
        private void DefinePropertyInfo()
        {
            PropertyInformation.Add(
                DiameterPropertyType.Id,
                new PropertyInfo<Single, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.Diameter,
                    () => this.Diameter,
                    v => this.Diameter = v));

            PropertyInformation.Add(
                LengthPropertyType.Id,
                new PropertyInfo<Single, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.LengthSmall,
                    () => this.Length,
                    v => this.Length = v));


            PropertyInformation.Add(
                 WeightPropertyType.Id,
                 new PropertyInfo<Single, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                     PredefinedPropertyType.Weight,
                     () => this.Weight,
                     v => this.Weight = v));
        }

        protected override void RollbackShape()
        {
            // Without a provider the fastener was never stored, so Initialize zeroes it instead of
            // reloading it.
            if (Provider != null)
                Set(Provider.UDMFastener);
            else
                Initialize();
        }

        protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction, IUserDefinedMaterialCategoryProvider parentProviderBase, DataSyncInfo syncInfo)
        {
            IUDMFastenerProvider response;

            // Writes only when altered or not yet stored; otherwise it returns the current
            // provider and syncInfo stays unchanged.
            if (Altered || Provider == null)
            {
                // The cast requires a fastener category provider; any other type throws
                // InvalidCastException.
                IUDMFastenerCategoryProvider parentProvider = (IUDMFastenerCategoryProvider)parentProviderBase;
                UDMFastener model = new UDMFastener(Key, OriginalName, Description, ApplicationGroup, IsObsolete, Diameter, Length, Weight);
                response = Provider != null ? Provider.Update(transaction.Provider, model) :
                                              parentProvider.InsertFastener(transaction.Provider, model);

                // Registers OnCommitComplete on the transaction with the updated or inserted
                // provider as its argument.
                syncInfo.SetHasChanges();
                transaction.AddCallback<IUDMFastenerProvider>(OnCommitComplete, response);
            }
            else
                response = Provider;

            return response;
        }

        public UDMFastener GetModel()
        {
            // Returns the provider's stored Material when one exists, not a model built from the
            // current fields.
            if (Provider != null)
                return (UDMFastener)Provider.Material;
            else
                return new UDMFastener(Key, OriginalName, Description, ApplicationGroup, IsObsolete, Diameter, Length, Weight);
        }

        public override UserDefinedMaterialHandle Copy()
        {
            return new UDMFastenerHandle(this);
        }

        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMFastenerHandle(name, this);
        }

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            // Uses the generic consider handle directly, with no fastener-specific overrides, and
            // ignores dataHandle.
            return new ConsiderMaterialHandle<UDMFastenerHandle>(considerListId, this);
        }
    }
}
