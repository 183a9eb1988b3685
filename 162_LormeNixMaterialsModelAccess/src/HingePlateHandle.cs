/*
 * Extends the plate handle with hinge geometry: inner and outer ring radii, a perpendicular offset
 * and a shape. These are copied from the HingePlate given to the constructor, which also passes
 * that object and the plate provider to PlateHandle. Each setter stores a differing value and
 * raises a change notification under the property's name.
 */
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class HingePlateHandle:PlateHandle, IHingePlate, IPlate, IMaterial, ISimpleProduct, IMaterialProduct, IHasArea, IHasWeight, IHasWidth, IHasLength, IHasSize
    {
        #region Variables

        private float _innerRingRadius;
        private float _outerRingRadius;
        private float _perpOffset;
        private Shape _shape;

        #endregion

        #region Properties

        public float InnerRingRadius
        {
            get { return _innerRingRadius;}
            set
            {
                if (value == _innerRingRadius) return;
                _innerRingRadius = value;
                OnPropertyChanged("InnerRingRadius");
            }
        }

        public float OuterRingRadius
        {
            get { return _outerRingRadius;}
            set
            {
                if (value == _outerRingRadius) return;
                _outerRingRadius = value;
                OnPropertyChanged("OuterRingRadius");
            }
        }

        public float PerpOffset
        {
            get { return _perpOffset;}
            set
            {
                if (value == _perpOffset) return;
                _perpOffset = value;
                OnPropertyChanged("PerpOffset");
            }
        }
        
        /// <summary>
        /// Shape is compared with ==, so what counts as equal depends on Shape's equality operator.
        /// A value judged equal leaves both the field and the listeners untouched.
        /// </summary>
        public Shape Shape
        {
            get { return _shape;}
            set
            {
                if (value == _shape) return;
                _shape = value;
                OnPropertyChanged("Shape");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Unlike FieldHingePlateHandle, this constructor takes no nail positions. Fields are set
        /// directly, so construction raises no notifications.
        /// </summary>
        internal HingePlateHandle(HingePlate hingePlate, ITypedMaterialProvider<Plate> materialProvider)
            : base(hingePlate, materialProvider)
        {
            _innerRingRadius = hingePlate.InnerRingRadius;
            _outerRingRadius = hingePlate.OuterRingRadius;
            _perpOffset = hingePlate.PerpOffset;
            _shape = hingePlate.Shape;
        }

        #endregion
    }
}
