/*
 * Editable handle for a roll material. The constructor seeds six fields from the provider's
 * TypedMaterial. Each public setter then changes its field and raises OnPropertyChanged with the
 * property name, but only when the new value differs from the stored one. Listeners therefore see
 * one notification per real change, and none for values set during construction.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class RollHandle : TypedMaterialHandle<Roll>, IRoll
    {
        private Guid _manufacturerId;
        private RollProductType _productType;
        private float _length;
        private float _width;
        private float _thickness;
        private float _weight;

        #region Public Properties
        public override MaterialType MaterialType => MaterialType.Roll;

        public Guid ManufacturerId
        {
            get { return _manufacturerId; }
            set
            {
                // Exact equality returns early with no notification. The float setters below use
                // the same pattern, so a NaN never compares equal and always raises a change, even
                // when NaN is already stored.
                if (value == _manufacturerId)
                    return;

                _manufacturerId = value;
                // The string passed must match the property name for bound listeners to react.
                OnPropertyChanged("ManufacturerId");
            }
        }

        public RollProductType ProductType
        {
            get { return _productType; }
            set
            {
                if (value == _productType)
                    return;

                _productType = value;
                OnPropertyChanged("ProductType");
            }
        }

        public float Length
        {
            get { return _length; }
            set
            {
                if (value == _length)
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
                if (value == _width)
                    return;

                _width = value;
                OnPropertyChanged("Width");
            }
        }

        public float Thickness
        {
            get { return _thickness; }
            set
            {
                if (value == _thickness)
                    return;

                _thickness = value;
                OnPropertyChanged("Thickness");
            }
        }

        /// <summary>
        /// Weight of a roll.
        /// </summary>
        public float Weight
        {
            get { return _weight; }
            set
            {
                if (value == _weight)
                    return;

                _weight = value;
                OnPropertyChanged("Weight");
            }
        }
        #endregion

        /// <summary>
        /// Writes the fields directly rather than through the setters, so building the handle
        /// raises no property changes.
        /// </summary>
        internal RollHandle(ITypedMaterialProvider<Roll> materialProvider) : base(materialProvider)
        {
            var tm = materialProvider.TypedMaterial;
            _manufacturerId = tm.ManufacturerId;
            _productType = tm.ProductType;
            _weight = tm.Weight;
            _length = tm.Length;
            _width = tm.Width;
            _thickness = tm.Thickness;
        }

        /// <summary>
        /// Wraps the handle in the generic consider item, and dataHandle is not used.
        /// </summary>
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialHandle<RollHandle>(considerListId, this);
        }
    }
}
