/*
 * Extends the plate handle with hinge-plate geometry: ring radii, a perpendicular offset, a shape
 * and a list of nail positions. These are read from the FieldHingePlate passed to the constructor,
 * while the base PlateHandle receives the same object along with the plate provider. Setters raise
 * a change notification only when the value differs.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    // ReSharper disable once InconsistentNaming
    public sealed class FieldHingePlateHandle:PlateHandle, IHingePlate, IPlate, IMaterial, ISimpleProduct, IMaterialProduct, IHasArea, IHasWeight, IHasWidth, IHasLength, IHasSize
    {
        #region Variables

        private float _innerRingRadius;
        /// <summary>
        /// This array belongs to the handle. Both the constructor and the setter copy the incoming
        /// sequence with ToArray, so later changes to the source sequence are not seen here.
        /// </summary>
        private NailPosition[] _nailPositions;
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

        public IEnumerable<NailPosition> NailPositions
        {
            get { return _nailPositions; }
            set
            {
                // This is a reference comparison. Writing back the array obtained from the getter
                // is skipped, while any other sequence, even one with equal contents, is copied
                // and raises NailPositions. A null value passes this check, and ToArray then
                // throws ArgumentNullException, leaving the field unchanged and raising nothing.
                if (value == _nailPositions) return;
                _nailPositions = value.ToArray();
                OnPropertyChanged("NailPositions");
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

        internal FieldHingePlateHandle(FieldHingePlate fieldHingePlate, ITypedMaterialProvider<Plate> materialProvider)
            : base(fieldHingePlate, materialProvider)
        {
            _innerRingRadius = fieldHingePlate.InnerRingRadius;
            _nailPositions = fieldHingePlate.NailPositions.ToArray();
            _outerRingRadius = fieldHingePlate.OuterRingRadius;
            _perpOffset = fieldHingePlate.PerpOffset;
            _shape = fieldHingePlate.Shape;
        }

        #endregion
    }
}
