/*
 * Extends the plate handle with editable nail positions, a perpendicular offset and a shape. Each
 * of these raises a property-changed notification only when its value actually changes. The
 * constructor takes these three values from the side-step model, while the provider goes to the
 * base class.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.ModelAccess.Interface;
using SideStepPlate = LormeNix.Materials.Model.SideStepPlate;
using Plate = LormeNix.Materials.Model.Plate;
using NailPosition = LormeNix.Materials.Model.NailPosition;
using Shape = LormeNix.Materials.Model.Shape;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class SideStepPlateHandle : PlateHandle, IHingePlate
    {
        private NailPosition[] _nailPositions;
        private float _perpOffset;
        private Shape _shape;

        /// <summary>
        /// The new modifier hides the inherited NailPositions, so code holding the object as
        /// PlateHandle reaches the base member and not this one.
        /// </summary>
        public new IEnumerable<NailPosition> NailPositions
        {
            get { return _nailPositions; }
            set
            {
                // This is a reference comparison. Assigning the same sequence object does nothing,
                // while a different sequence with equal contents is still copied and still
                // notifies. A null value makes ToArray throw ArgumentNullException.
                if (value == _nailPositions)
                    return;

                _nailPositions = value.ToArray();

                OnPropertyChanged("NailPositions");
            }
        }

        public float PerpOffset
        {
            get { return _perpOffset; }
            set
            {
                if (value == _perpOffset)
                    return;

                _perpOffset = value;

                OnPropertyChanged("PerpOffset");
            }
        }

        public Shape Shape
        {
            get { return _shape; }
            set
            {
                if (value == _shape)
                    return;

                _shape = value;

                OnPropertyChanged("Shape");
            }
        }

        internal SideStepPlateHandle(SideStepPlate sideStepPlate, Model.ITypedMaterialProvider<Plate> materialProvider)
            : base(sideStepPlate, materialProvider)
        {
            // ToArray copies the positions into a new array, so later changes to the model's
            // collection itself do not show here.
            _nailPositions = sideStepPlate.NailPositions.ToArray();
            _perpOffset = sideStepPlate.PerpOffset;
            _shape = sideStepPlate.Shape;
        }
    }
}
