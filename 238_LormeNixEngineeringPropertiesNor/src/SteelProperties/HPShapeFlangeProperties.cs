/*
 * Holds twenty-one float section properties for a steel shape, exposed through
 * IIShapeParallelFlange and the six flange members grouped under IIShapeFlange. Each getter
 * returns its backing field and each setter writes it through the base class's Set helper by
 * reference. Equality is driven by a static EqualityBuilder that registers all twenty-one fields,
 * which the base class receives through the overridden EqualityBuilder property. The class has
 * only a parameterless constructor, so instances start with every value at 0 and are filled
 * property by property, and it carries the same two serialization attributes as the other property
 * classes in this namespace.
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
    public sealed class HPShapeFlangeProperties : DesignValuesBase<HPShapeFlangeProperties>, IIShapeParallelFlange
    {
        public HPShapeFlangeProperties() : base(true) { }

        #region IIShapeParallelFlange
        /// <summary>
        /// Setters route through Set(ref field, value) rather than assigning the field, so writes
        /// follow whatever the base class does on assignment; new properties should use the same
        /// form.
        /// </summary>
        public float SlendernessRatioOfFlanges
        {
            get => _bf2tf;
            set => Set(ref _bf2tf, value);
        }

        public float WarpingConstant
        {
            get => _cw;
            set => Set(ref _cw, value);
        }

        public float SlendernessRatioOfWeb
        {
            get => _htw;
            set => Set(ref _htw, value);
        }

        public float MomentOfInertiaY
        {
            get => _iy;
            set => Set(ref _iy, value);
        }

        public float TorsionalMomentOfInertia
        {
            get => _j;
            set => Set(ref _j, value);
        }

        public float DesignDistanceFromOuterFlangeToWebToe
        {
            get => _kdes;
            set => Set(ref _kdes, value);
        }

        public float DetailDistanceFromOuterFlangeToWebToe
        {
            get => _kdet;
            set => Set(ref _kdet, value);
        }

        /// <summary>
        /// StaticalMoment and StaticalMomentAtMidDepth are stored in separate fields and set
        /// independently; nothing here derives one from the other or from the section dimensions.
        /// </summary>
        public float StaticalMoment
        {
            get => _qf;
            set => Set(ref _qf, value);
        }

        public float StaticalMomentAtMidDepth
        {
            get => _qw;
            set => Set(ref _qw, value);
        }

        public float WarpingStaticalMoment
        {
            get => _sw;
            set => Set(ref _sw, value);
        }

        public float ElasticSectionModulusY
        {
            get => _sy;
            set => Set(ref _sy, value);
        }

        public float NormalizedWarpingFunction
        {
            get => _wno;
            set => Set(ref _wno, value);
        }

        public float BeamBucklingFactorX1
        {
            get => _x1;
            set => Set(ref _x1, value);
        }

        public float BeamBucklingFactorX2
        {
            get => _x2;
            set => Set(ref _x2, value);
        }

        public float PlasticSectionModulusY
        {
            get => _zy;
            set => Set(ref _zy, value);
        }
        #endregion
        #region IIShapeFlange
        /// <summary>
        /// These six shared flange values are registered last in the equality chain, after the
        /// fifteen parallel-flange fields.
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

        /// <summary>
        /// Ignored by JSON and XML serialization because it exposes the shared static builder
        /// rather than instance data.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<HPShapeFlangeProperties> EqualityBuilder => _equalityBuilder;
        #endregion

        #region Private Members
        /// <summary>
        /// Created once per type; its With calls must cover every backing field, since an unlisted
        /// field is not registered for equality.
        /// </summary>
        private static readonly EqualityBuilder<HPShapeFlangeProperties> _equalityBuilder = new EqualityBuilder<HPShapeFlangeProperties>()
            .With(hp => hp._bf2tf)
            .With(hp => hp._cw)
            .With(hp => hp._htw)
            .With(hp => hp._iy)
            .With(hp => hp._j)
            .With(hp => hp._kdes)
            .With(hp => hp._kdet)
            .With(hp => hp._qf)
            .With(hp => hp._qw)
            .With(hp => hp._sw)
            .With(hp => hp._sy)
            .With(hp => hp._wno)
            .With(hp => hp._x1)
            .With(hp => hp._x2)
            .With(hp => hp._zy)
            .With(hp => hp._a)
            .With(hp => hp._ix)
            .With(hp => hp._rx)
            .With(hp => hp._ry)
            .With(hp => hp._sx)
            .With(hp => hp._zx);

        /// <summary>
        /// Backing fields keep the float default of 0 until assigned.
        /// </summary>
        private float _bf2tf;
        private float _cw;
        private float _htw;
        private float _iy;
        private float _j;
        private float _kdes;
        private float _kdet;
        private float _qf;
        private float _qw;
        private float _sw;
        private float _sy;
        private float _wno;
        private float _x1;
        private float _x2;
        private float _zy;
        private float _a;
        private float _ix;
        private float _rx;
        private float _ry;
        private float _sx;
        private float _zx;
        #endregion
    }
}
