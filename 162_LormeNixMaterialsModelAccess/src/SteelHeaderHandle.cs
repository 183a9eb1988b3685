/*
 * Editable handle for a steel header. It keeps the manufacturer id, grade, size and series, plus
 * width, depth, weight and length. The constructor copies these from the provider's typed model
 * directly into the fields, so building the handle raises no notifications. Afterwards each setter
 * ignores an equal value and otherwise stores it and raises OnPropertyChanged under the property's
 * name. CreateConsiderMaterial returns a private item that also exposes the header length as the
 * maximum length.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;
using SteelHeader = LormeNix.Materials.Model.SteelHeader;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class SteelHeaderHandle : TypedMaterialHandle<SteelHeader>, ISteelHeader
    {
        private Guid _manufacturerId;
        private string _grade;
        private float _width;
        private float _depth;
        private float _weight;
        private string _size;
        private string _series;
        private float _length;

        public override MaterialType MaterialType => MaterialType.SteelHeader;

        public Guid ManufacturerId
        {
            get => _manufacturerId;
            set
            {
                if (value == _manufacturerId)
                    return;

                _manufacturerId = value;

                OnPropertyChanged("ManufacturerId");
            }
        }

        public string Grade
        {
            get { return _grade; }
            set
            {
                // String == compares contents, so a different string object with the same text
                // raises nothing, and neither does null over null. A case-only change such as "a"
                // to "A" does notify.
                if (value == _grade)
                    return;

                _grade = value;

                OnPropertyChanged("Grade");
            }
        }

        public float Width
        {
            get { return _width; }
            set
            {
                // For the float properties, 0 and -0 count as equal, and NaN never does, so
                // reassigning NaN notifies every time.
                if (value == _width)
                    return;

                _width = value;

                OnPropertyChanged("Width");
            }
        }

        public float Depth
        {
            get => _depth;
            set
            {
                if (value == _depth)
                    return;

                _depth = value;

                OnPropertyChanged("Depth");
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

        public float Length
        {
            get => _length;
            set
            {
                if (value == _length)
                    return;

                _length = value;

                OnPropertyChanged("Length");
            }
        }

        public string Size
        {
            get { return _size; }
            set
            {
                if (value == _size)
                    return;

                _size = value;

                OnPropertyChanged("Size");
            }
        }

        public string Series
        {
            get { return _series; }
            set
            {
                if (value == _series)
                    return;

                _series = value;

                OnPropertyChanged("Series");
            }
        }

        internal SteelHeaderHandle(Model.ITypedMaterialProvider<SteelHeader> materialProvider) : base(materialProvider)
        {
            SteelHeader steelheader = materialProvider.TypedMaterial;
            // On this model the source property is named ManufactureId, unlike ManufacturerId on
            // the other models here. Its value goes into the same _manufacturerId field.
            _manufacturerId = steelheader.ManufactureId;
            _grade = steelheader.Grade;
            _width = steelheader.Width;
            _depth = steelheader.Depth;
            _weight = steelheader.Weight;
            _size = steelheader.Size;
            _series = steelheader.Series; ;
            _length = steelheader.Length;
        }

        /// <summary>
        /// Creates the ConsiderMaterialItem below, with its grade, width,
        /// depth and maximum length.
        /// </summary>
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
                => new ConsiderMaterialItem(considerListId, this);

        /// <summary>
        /// Unlike the steel beam item, this one also overrides MaxLength, taking it from the
        /// header's Length. All four overrides read Material on each access rather than caching a
        /// value.
        /// </summary>
        private class ConsiderMaterialItem : ConsiderMaterialHandle<SteelHeaderHandle>
        {
            public override string Grade => Material.Grade;

            public override float? ActualWidth => Material.Width;

            public override float? ActualDepth => Material.Depth;

            public override float? MaxLength => Material.Length;

            public ConsiderMaterialItem(Guid considerListId, SteelHeaderHandle materialHandle)
                : base(considerListId, materialHandle)
            {
            }
        }
    }
}
