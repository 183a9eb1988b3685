/*
 * Models a cap-and-post column assembly as a read-only material. The constructor sends the shared
 * identity fields to SystemMaterial and copies the rest into readonly fields: manufacturer,
 * series, weight, column type, a resistance figure, the assembly's height range, and shape, colour
 * and size data for the tube, collar, shaft, base and top parts. Each property returns one field
 * unchanged, and MaterialType always reports CapAndPost. Nothing is validated, so null strings,
 * zero sizes and a minimum height above the maximum are all kept as passed.
 */
using LormeNix.Materials.Common;
using System;


namespace LormeNix.Materials.Model
{
    public class CapAndPost : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        private readonly string _series;
        private readonly float _weight;
        /// <summary>
        /// Column type is a raw int rather than an enum, so any integer is accepted.
        /// </summary>
        private readonly int _columnType;
        private readonly float _lsdColumnFactoredResistance;
        /// <summary>
        /// Minimum and maximum assembly heights are two independent fields that the class never
        /// compares.
        /// </summary>
        private readonly float _assemblyMinHeight;
        private readonly float _assemblyMaxHeight;
        /// <summary>
        /// The tube and top parts each carry three numbered dimensions, the base two, and the
        /// collar and shaft one each; the shaft has no height field. Shapes and colours are
        /// free-form strings with no fixed set of values.
        /// </summary>
        private readonly string _tubeShape;
        private readonly float _tubeHeight;
        private readonly string _tubeColor;
        private readonly float _tubeDim1;
        private readonly float _tubeDim2;
        private readonly float _tubeDim3;
        private readonly string _collarShape;
        private readonly float _collarHeight;
        private readonly string _collarColor;
        private readonly float _collarDim1;
        private readonly float _shaftDim1;
        private readonly string _shaftShape;
        private readonly string _shaftColor;
        private readonly string _baseShape;
        private readonly float _baseHeight;
        private readonly string _baseColor;
        private readonly float _baseDim1;
        private readonly float _baseDim2;
        private readonly string _topShape;
        private readonly float _topHeight;
        private readonly string _topColor;
        private readonly float _topDim1;
        private readonly float _topDim2;
        private readonly float _topDim3;
        /// <summary>
        /// The 37 parameters map one to one, in declaration order, onto the base call and the
        /// fields. Many neighbours share a type, such as tubeDim1 to tubeDim3, so a misordered call
        /// still compiles and silently swaps values.
        /// </summary>
        public CapAndPost(
            MaterialKey key,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            Guid manufacturerId,
            string series,
            float weight,
            int columnType,
            float lsdColumnFactoredResistance,
            float assemblyMinHeight,
            float assemblyMaxHeight,
            string tubeShape,
            float tubeHeight,
            string tubeColor,
            float tubeDim1,
            float tubeDim2,
            float tubeDim3,
            string collarShape,
            float collarHeight,
            string collarColor,
            float collarDim1,
            float shaftDim1,
            string shaftShape,
            string shaftColor,
            string baseShape,
            float baseHeight,
            string baseColor,
            float baseDim1,
            float baseDim2,
            string topShape,
            float topHeight,
            string topColor,
            float topDim1,
            float topDim2,
            float topDim3)
            : base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _series = series;
            _weight = weight;
            _columnType = columnType;
            _lsdColumnFactoredResistance = lsdColumnFactoredResistance;
            _assemblyMinHeight = assemblyMinHeight;
            _assemblyMaxHeight = assemblyMaxHeight;
            _tubeShape = tubeShape;
            _tubeHeight = tubeHeight;
            _tubeColor = tubeColor;
            _tubeDim1 = tubeDim1;
            _tubeDim2 = tubeDim2;
            _tubeDim3 = tubeDim3;
            _collarShape = collarShape;
            _collarHeight = collarHeight;
            _collarColor = collarColor;
            _collarDim1 = collarDim1;
            _shaftDim1 = shaftDim1;
            _shaftShape = shaftShape;
            _shaftColor = shaftColor;
            _baseShape = baseShape;
            _baseHeight = baseHeight;
            _baseColor = baseColor;
            _baseDim1 = baseDim1;
            _baseDim2 = baseDim2;
            _topShape = topShape;
            _topHeight = topHeight;
            _topColor = topColor;
            _topDim1 = topDim1;
            _topDim2 = topDim2;
            _topDim3 = topDim3;
        }

        /// <summary>
        /// Overrides the base discriminator so code holding a SystemMaterial can branch to this
        /// type.
        /// </summary>
        public override MaterialType MaterialType => MaterialType.CapAndPost;

        public Guid ManufacturerId => _manufacturerId;
        public string Series => _series;
        public float Weight => _weight;
        public int ColumnType => _columnType;
        /// <summary>
        /// The property name capitalises LSD while the field uses lsd; both refer to the same
        /// stored value.
        /// </summary>
        public float LSDColumnFactoredResistance => _lsdColumnFactoredResistance;
        public float AssemblyMinHeight => _assemblyMinHeight;
        public float AssemblyMaxHeight => _assemblyMaxHeight;
        public string TubeShape => _tubeShape;
        public float TubeHeight => _tubeHeight;
        public string TubeColor => _tubeColor;
        public float TubeDim1 => _tubeDim1;
        public float TubeDim2 => _tubeDim2;
        public float TubeDim3 => _tubeDim3;
        public string CollarShape => _collarShape;
        public float CollarHeight => _collarHeight;
        public string CollarColor => _collarColor;
        public float CollarDim1 => _collarDim1;
        public float ShaftDim1 => _shaftDim1;
        public string ShaftShape => _shaftShape;
        public string ShaftColor => _shaftColor;
        public string BaseShape => _baseShape;
        public float BaseHeight => _baseHeight;
        public string BaseColor => _baseColor;
        public float BaseDim1 => _baseDim1;
        public float BaseDim2 => _baseDim2;
        public string TopShape => _topShape;
        public float TopHeight => _topHeight;
        public string TopColor => _topColor;
        public float TopDim1 => _topDim1;
        public float TopDim2 => _topDim2;
        public float TopDim3 => _topDim3;
    }
}
