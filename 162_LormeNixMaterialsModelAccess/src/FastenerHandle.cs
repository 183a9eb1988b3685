/*
 * Provides a read-only view of a fastener material. The constructor copies the manufacturer id,
 * fastener type, diameter, length and weight from the provider's typed Fastener and derives a
 * display name from the type; the properties only return these values. The static Create method
 * reads the model's FastenerType and chooses the concrete subclass to construct, since this
 * abstract class cannot be instantiated itself.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Foundation.UI.Converters;

namespace LormeNix.Materials.ModelAccess
{
    public abstract class FastenerHandle : TypedMaterialHandle<Fastener>, IFastener, IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasWeight, IHasLength
    {
        #region Variables

        private Guid _manufacturerId;
        private FastenerType _type;
        /// <summary>
        /// Derived from _type once at construction. Because FastenerType has no setter, the name
        /// and the type stay in step.
        /// </summary>
        private string _fastenerTypeName;
        private float _diameter;
        private float _length;
        private float _weight;

        #endregion

        #region Properties

        public override MaterialType MaterialType
        {
            get { return MaterialType.Fastener; }
        }

        /// <summary>
        /// None of these properties has a setter, so this class raises no change notification for
        /// them after construction.
        /// </summary>
        public Guid ManufacturerId
        {
            get { return _manufacturerId; }
        }

        public FastenerType FastenerType
        {
            get { return _type; }
        }

        public string FastenerTypeName
        {
            get { return _fastenerTypeName; }
        }

        public float Diameter
        {
            get { return _diameter; }
        }

        public float Length
        {
            get { return _length; }
        }

        public float Weight
        {
            get { return _weight; }
        }

        #endregion
        #region Constructor

        internal FastenerHandle(ITypedMaterialProvider<Fastener> materialProvider)
            : base(materialProvider)
        {
            Fastener fastener = materialProvider.TypedMaterial;
            this._manufacturerId = fastener.ManufacturerId;
            this._type = fastener.FastenerType;
            // The display string is built from _type, so this line must follow the assignment of
            // _type above it.
            this._fastenerTypeName = EnumToDisplayConverter.ToDisplayString(this._type);
            this._diameter = fastener.Diameter;
            this._length = fastener.Length;
            this._weight = fastener.Weight;
        }

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            // The type argument is FastenerHandle rather than the concrete subclass, so bolts,
            // nails, epoxy and every other fastener all yield
            // ConsiderMaterialHandle<FastenerHandle>.
            return new ConsiderMaterialHandle<FastenerHandle>(considerListId, this);
        }

        public static FastenerHandle Create(ITypedMaterialProvider<Fastener> materialProvider)
        {
            // Tensioner, Epoxy and Misc each get their own handle class. Welding, Screw2 and
            // Collar share OtherFastenerHandle, and any FastenerType with no case here also leaves
            // the switch and reaches OtherFastenerHandle below.
            switch (materialProvider.TypedMaterial.FastenerType)
            {
                case FastenerType.Bolt:
                    return new BoltHandle(materialProvider);
                case FastenerType.Nail:
                    return new NailHandle(materialProvider);
                case FastenerType.Nut:
                    return new NutHandle(materialProvider);
                case FastenerType.Screw:
                    return new ScrewHandle(materialProvider);
                case FastenerType.Washer:
                    return new WasherHandle(materialProvider);
                case FastenerType.Welding:
                case FastenerType.Screw2:
                case FastenerType.Collar:
                    return new OtherFastenerHandle(materialProvider);
                case FastenerType.Tensioner:
                    return new TensionerHandle(materialProvider);
                case FastenerType.Epoxy:
                    return new EpoxyHandle(materialProvider);
				case FastenerType.Misc:
                    return new MiscHandle(materialProvider);
            }
            return new OtherFastenerHandle(materialProvider);
        }

        #endregion
    }
}
