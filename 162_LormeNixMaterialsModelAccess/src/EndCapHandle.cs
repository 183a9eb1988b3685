/*
 * Wraps an end cap material in an editable handle, copying its manufacturer id, height, length,
 * series and width from the provider's typed EndCap at construction. Each setter stores a changed
 * value in the handle's own field and raises a notification with the property's name, skipping the
 * update when the value is equal. The EndCap model itself is not written here.
 * CreateConsiderMaterial pairs the handle with a consider list id.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class EndCapHandle : TypedMaterialHandle<EndCap>, IEndCap, IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength, IHasWidth, IHasSeries, IHasHeight
    {
        #region Variables

        private Guid _manufacturerId;
        private float _height;
        private float _length;
        /// <summary>
        /// This is the only reference-typed field, and it holds null when the model's Series is
        /// null.
        /// </summary>
        private string _series;
        private float _width;

        #endregion

        #region Properties

        public override MaterialType MaterialType
        {
            get { return MaterialType.EndCap; }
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

        public float Height
        {
            get { return _height; }
            set
            {
                if (value == _height) return;
                _height = value;
                OnPropertyChanged("Height");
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

        public string Series
        {
            get { return _series; }
            set
            {
                // String == compares text, so a new string with the same characters raises
                // nothing, and null replacing null is skipped. Null replacing "A1", or "A1"
                // replacing null, raises Series.
                if (value == _series) return;
                _series = value;
                OnPropertyChanged("Series");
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
        /// Fields are assigned directly, so construction raises no change notifications;
        /// TypedMaterial is read once.
        /// </summary>
        internal EndCapHandle(ITypedMaterialProvider<EndCap> materialProvider) : base(materialProvider)
        {
            EndCap endCap = materialProvider.TypedMaterial;
            this._manufacturerId = endCap.ManufacturerId;
            this._height = endCap.Height;
            this._length = endCap.Length;
            this._series = endCap.Series;
            this._width = endCap.Width;
        }

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialHandle<EndCapHandle>(considerListId, this);
        }

        #endregion
    }
}
