/*
 * Holds ten float section properties for a steel shape, implementing IDoubleLShapeFlange together
 * with the members grouped under ILShapeFlange. Each property reads its backing field and writes
 * through the base class's Set helper by reference. A static EqualityBuilder registers all ten
 * fields and is handed to the base class through the overridden EqualityBuilder property, so two
 * instances are compared on these values.
 */
using System;
using System.Xml.Serialization;
using LormeNix.EngineeringInterfaces.SteelProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using Newtonsoft.Json;

namespace LormeNix.EngineeringProperties.NorthAmerica.SteelProperties
{
    /// <summary> North American steel properties
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class DoubleLShapeFlangeProperties : DesignValuesBase<DoubleLShapeFlangeProperties>, IDoubleLShapeFlange
    {
        public DoubleLShapeFlangeProperties() : base(true) { }

        #region IDoubleLShapeFlange
        /// <summary>
        /// Like every property here, the setter passes the field by ref to Set rather than
        /// assigning it, keeping writes on the base class's path.
        /// </summary>
        public float FlexuralConstant
        {
            get => _h;
            set => Set(ref _h, value);
        }

        public float ReductionFactor
        {
            get => _qs;
            set => Set(ref _qs, value);
        }

        public float PolarRadiusOfGyrationAboutShearCenter
        {
            get => _ro;
            set => Set(ref _ro, value);
        }

        public float VerticalDistanceFromEdgeToCentroidalAxis
        {
            get => _y;
            set => Set(ref _y, value);
        }
        #endregion
        #region ILShapeFlange
        /// <summary>
        /// The six members below are shared with other flange shapes and are registered after the
        /// four shape-specific fields in the equality chain.
        /// </summary>
        public float CrossSectionalArea
        {
            get => _a;
            set => Set(ref _a, value);
        }

        public float MomentOfInertiaX
        {
            get => _ix;
            set => Set(ref _ix, value);
        }

        public float RadiusOfGyrationX
        {
            get => _rx;
            set => Set(ref _rx, value);
        }

        public float RadiusOfGyrationY
        {
            get => _ry;
            set => Set(ref _ry, value);
        }

        public float ElasticSectionModulusX
        {
            get => _sx;
            set => Set(ref _sx, value);
        }

        public float PlasticSectionModulusX
        {
            get => _zx;
            set => Set(ref _zx, value);
        }
        #endregion
        #region Overrides 

        [JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<DoubleLShapeFlangeProperties> EqualityBuilder => _equalityBuilder;
        #endregion

        #region Private Members
        /// <summary>
        /// Static and shared by all instances; adding a field without a matching With call leaves
        /// it out of equality.
        /// </summary>
        private static readonly EqualityBuilder<DoubleLShapeFlangeProperties> _equalityBuilder = new EqualityBuilder<DoubleLShapeFlangeProperties>()
            .With(dp => dp._h)
            .With(dp => dp._qs)
            .With(dp => dp._ro)
            .With(dp => dp._y)
            .With(dp => dp._a)
            .With(dp => dp._ix)
            .With(dp => dp._rx)
            .With(dp => dp._ry)
            .With(dp => dp._sx)
            .With(dp => dp._zx);

        private float _h;
        private float _qs;
        private float _ro;
        private float _y;
        private float _a;
        private float _ix;
        private float _rx;
        private float _ry;
        private float _sx;
        private float _zx;
        #endregion
    }
}
