/*
 * Exposes an eliminator material as an editable handle. The constructor copies the manufacturer id
 * and six dimensions from the provider's typed Eliminator into private fields, and each property
 * then reads and writes only those fields. A setter that receives a different value stores it and
 * raises a change notification named after the property; an equal value is ignored.
 * CreateConsiderMaterial wraps the handle for a consider list.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class EliminatorHandle : TypedMaterialHandle<Eliminator>, IEliminator, IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength, IHasWidth, IHasDepth, IHasThickness
    {
        #region Variables

        /// <summary>
        /// These fields are a snapshot taken in the constructor. After that they change only
        /// through the setters below, which never write back to the Eliminator model that was read.
        /// </summary>
        private Guid _manufacturerId;
        private float _depth;
        private float _length;
        private float _lipLength;
        private float _thickness;
        private float _webLength;
        private float _width;

        #endregion

        #region Properties

        /// <summary>
        /// The value is fixed per class, so every EliminatorHandle reports MaterialType.Eliminator
        /// regardless of the data it was built from.
        /// </summary>
        public override MaterialType MaterialType
        {
            get { return MaterialType.Eliminator; }
        }

        public Guid ManufacturerId
        {
            get { return _manufacturerId; }
            set
            {
                if (value == _manufacturerId) return;
                _manufacturerId = value;
                OnPropertyChanged("ManufacturerId");
            }
        }

        public float Depth
        {
            get { return _depth; }
            set
            {
                // Float comparison is exact: 2.0 replacing 2.0 raises nothing, and 2.0001
                // replacing 2.0 raises Depth. NaN never equals itself, so assigning NaN raises the
                // notification every time.
                if (value == _depth) return;
                _depth = value;
                OnPropertyChanged("Depth");
            }
        }

        public float Length
        {
            get { return _length; }
            set
            {
                if (value == _length) return;
                _length = value;
                OnPropertyChanged("Length");
            }
        }

        public float LipLength
        {
            get { return _lipLength; }
            set
            {
                if (value == _lipLength) return;
                _lipLength = value;
                OnPropertyChanged("LipLength");
            }
        }

        public float Thickness
        {
            get { return _thickness; }
            set
            {
                if (value == _thickness) return;
                _thickness = value;
                OnPropertyChanged("Thickness");
            }
        }

        public float WebLength
        {
            get { return _webLength; }
            set
            {
                if (value == _webLength) return;
                _webLength = value;
                OnPropertyChanged("WebLength");
            }
        }

        public float Width
        {
            get { return _width; }
            set
            {
                if (value == _width) return;
                _width = value;
                OnPropertyChanged("Width");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// TypedMaterial is read once here. Fields are assigned directly rather than through the
        /// properties, so building the handle raises no property-change notifications.
        /// </summary>
        internal EliminatorHandle(ITypedMaterialProvider<Eliminator> materialProvider) : base(materialProvider)
        {
            Eliminator eliminator = materialProvider.TypedMaterial;
            _manufacturerId = eliminator.ManufacturerId;
            _depth = eliminator.Depth;
            _length = eliminator.Length;
            _lipLength = eliminator.LipLength;
            _thickness = eliminator.Thickness;
            _webLength = eliminator.WebLength;
            _width = eliminator.Width;
        }

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            // Pairs the consider list id with this handle; the type argument fixes the wrapper as
            // ConsiderMaterialHandle<EliminatorHandle>.
            return new ConsiderMaterialHandle<EliminatorHandle>(considerListId, this);
        }

        #endregion
    }
}
