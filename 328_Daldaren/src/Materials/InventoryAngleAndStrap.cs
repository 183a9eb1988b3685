using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    /// <summary>
    /// An inventory angle or strap read from the materials model (AngleAndStrapHandle), with the
    /// sizes that a placed angle or strap reports.
    /// </summary>
    [Serializable]
    class InventoryAngleAndStrap : InventoryMaterial, IAngleAndStrap
    {
        private float _gauge;
        private float _height;
        private float _width2;
        private float _length;
        private float _length1;
        private float _length2;
        private float _overStrapLength;
        private float _depth2;
        private float _depth3;
        private float _depth4;
        private AngleAndStrapGroup _connectorGroup;
        private string _connectorGroupName;
        private string _series;
        private int _containerQuantity;

        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.AngleAndStrap; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.AngleAndStrap; }
        }

        public float Gauge { get { return _gauge; } }
        public float Height { get { return _height; } }
        public float Width2 { get { return _width2; } }
        public float Length { get { return _length; } }
        public float Length1 { get { return _length1; } }
        public float Length2 { get { return _length2; } }
        public float OverStrapLength { get { return _overStrapLength; } }
        public float Depth2 { get { return _depth2; } }
        public float Depth3 { get { return _depth3; } }
        public float Depth4 { get { return _depth4; } }
        public AngleAndStrapGroup ConnectorGroup { get { return _connectorGroup; } }
        public string ConnectorGroupName { get { return _connectorGroupName; } }
        public string Series { get { return _series; } }
        public int ContainerQuantity { get { return _containerQuantity; } }

        private InventoryAngleAndStrap(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public InventoryAngleAndStrap(InventoryAngleAndStrap material)
            : base(material)
        {
            Update(material);
        }

        public InventoryAngleAndStrap(AngleAndStrapHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            // Gauge is a gauge number; the other sizes are lengths in suite units.
            _gauge = mat.Gauge;
            _height = unitConverter.DistanceFromSuite(mat.Height);
            _width2 = unitConverter.DistanceFromSuite(mat.Width2);
            _length = unitConverter.DistanceFromSuite(mat.Length);
            _length1 = unitConverter.DistanceFromSuite(mat.Length1);
            _length2 = unitConverter.DistanceFromSuite(mat.Length2);
            _overStrapLength = unitConverter.DistanceFromSuite(mat.OverStrapLength);
            _depth2 = unitConverter.DistanceFromSuite(mat.Depth2);
            _depth3 = unitConverter.DistanceFromSuite(mat.Depth3);
            _depth4 = unitConverter.DistanceFromSuite(mat.Depth4);
            // The model's group values are in the same order as AngleAndStrapGroup.
            _connectorGroup = (AngleAndStrapGroup)(int)mat.ConnectorGroup;
            _connectorGroupName = mat.ConnectorGroupName;
            _series = mat.Series;
            _containerQuantity = mat.ContainerQuantity;
            ActualWidth = unitConverter.DistanceFromSuite(mat.Width);
            ActualDepth = unitConverter.DistanceFromSuite(mat.Depth);

            MaterialType = MaterialType.AngleAndStrap;
            MaterialCategory = MaterialCategory.AngleAndStrap;
            Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);
        }

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            InventoryAngleAndStrap mat = src as InventoryAngleAndStrap;
            if (mat != null)
            {
                _gauge = mat._gauge;
                _height = mat._height;
                _width2 = mat._width2;
                _length = mat._length;
                _length1 = mat._length1;
                _length2 = mat._length2;
                _overStrapLength = mat._overStrapLength;
                _depth2 = mat._depth2;
                _depth3 = mat._depth3;
                _depth4 = mat._depth4;
                _connectorGroup = mat._connectorGroup;
                _connectorGroupName = mat._connectorGroupName;
                _series = mat._series;
                _containerQuantity = mat._containerQuantity;
            }
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryAngleAndStrap(this);
        }
    }
}
