/*
 * Holds a stabilizer material's manufacturer id and dimensions in an editable handle. The
 * constructor copies the values from the provider's typed model straight into the backing fields,
 * so no change notifications fire during construction. Each setter afterwards compares the new
 * value against the stored one and returns early when they are equal. Otherwise it stores the
 * value and raises OnPropertyChanged with the property's name. CreateConsiderMaterial passes this
 * instance to a generic consider item.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;
using Stabilizer = LormeNix.Materials.Model.Stabilizer;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class StabilizerHandle : TypedMaterialHandle<Stabilizer>, IStabilizer
    {
        private Guid _manufacturerId;
        private float _depth;
        private float _length;
        private float _thickness;
        private float _weight;
        private float _width;

        public override MaterialType MaterialType => MaterialType.Stabilizer;

        public Guid ManufacturerId
        {
            get { return _manufacturerId; }
            set
            {
                if (value == _manufacturerId)
                    return;

                _manufacturerId = value;

                // The literal string must match the property name exactly. If the property is
                // renamed and the string is not, listeners are notified under the old name.
                OnPropertyChanged("ManufacturerId");
            }
        }

        public float Depth
        {
            get { return _depth; }
            set
            {
                // The float properties use ==, so 0 and -0 count as equal and raise nothing when
                // swapped. NaN never equals itself, so assigning NaN notifies on every set.
                if (value == _depth)
                    return;

                _depth = value;

                OnPropertyChanged("Depth");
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

        internal StabilizerHandle(Model.ITypedMaterialProvider<Stabilizer> materialProvider) : base(materialProvider)
        {
            Stabilizer stabilizer = materialProvider.TypedMaterial;
            _manufacturerId = stabilizer.ManufacturerId;
            _depth = stabilizer.Depth;
            _length = stabilizer.Length;
            _thickness = stabilizer.Thickness;
            _weight = stabilizer.Weight;
            _width = stabilizer.Width;
        }
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
            => new ConsiderMaterialHandle<StabilizerHandle>(considerListId, this);
    }
}
