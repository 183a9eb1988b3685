/*
 * Holds the section property values of one M-shape as twenty-two single-precision numbers, exposed
 * through the read-write properties of IIShapeParallelFlange. The field set and member names match
 * IShapeTaperedFlangeProperties one for one; only the class name and the interface differ. Each
 * setter passes its field by ref to the base class's Set, and a single static EqualityBuilder
 * lists every field and is returned to DesignValuesBase through the protected override.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;
using LormeNix.EngineeringInterfaces.SteelProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica.SteelProperties
{
    /// <summary>
    /// Sealed, and named as the type argument of DesignValuesBase, so the base class and the
    /// builder are both typed to this class alone.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class MShapeFlangeProperties : DesignValuesBase<MShapeFlangeProperties>, IIShapeParallelFlange
    {
        /// <summary>
        /// All backing fields default to 0f; nothing here checks ranges or signs, so negative or
        /// zero values are stored exactly as given.
        /// </summary>
        private float _bf2tf;
        private float _cw;
        private float _fy3p;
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

        /// <summary>
        /// Assigns no field itself, leaving every value at 0f; the true argument goes straight to
        /// the base constructor.
        /// </summary>
        public MShapeFlangeProperties()
            : base(true)
        {
        }

        public float SlendernessRatioOfFlanges
        {
            get { return _bf2tf; }
            // Every setter routes through Set with the field by ref instead of assigning it, so
            // any handling in the base class applies the same way to each property.
            set { Set(ref _bf2tf, value); }
        }

        public float WarpingConstant
        {
            get { return _cw; }
            set { Set(ref _cw, value); }
        }

        public float MaximumYieldStress
        {
            get { return _fy3p; }
            set { Set(ref _fy3p, value); }
        }

        public float SlendernessRatioOfWeb
        {
            get { return _htw; }
            set { Set(ref _htw, value); }
        }

        public float MomentOfInertiaY
        {
            get { return _iy; }
            // Stored as float, so a value with more than about seven significant digits is rounded
            // on assignment.
            set { Set(ref _iy, value); }
        }

        public float TorsionalMomentOfInertia
        {
            get { return _j; }
            set { Set(ref _j, value); }
        }

        public float DesignDistanceFromOuterFlangeToWebToe
        {
            get { return _kdes; }
            set { Set(ref _kdes, value); }
        }

        public float DetailDistanceFromOuterFlangeToWebToe
        {
            get { return _kdet; }
            // Unlike the tapered-flange class, this setter is written on one line, but the call is
            // the same.
            set { Set(ref _kdet, value); }
        }

        public float StaticalMoment
        {
            get { return _qf; }
            set { Set(ref _qf, value); }
        }

        public float StaticalMomentAtMidDepth
        {
            get { return _qw; }
            set { Set(ref _qw, value); }
        }

        public float WarpingStaticalMoment
        {
            get { return _sw; }
            set { Set(ref _sw, value); }
        }

        public float ElasticSectionModulusY
        {
            get { return _sy; }
            set { Set(ref _sy, value); }
        }

        public float NormalizedWarpingFunction
        {
            get { return _wno; }
            set { Set(ref _wno, value); }
        }

        public float BeamBucklingFactorX1
        {
            get { return _x1; }
            set { Set(ref _x1, value); }
        }

        public float BeamBucklingFactorX2
        {
            get { return _x2; }
            set { Set(ref _x2, value); }
        }

        public float PlasticSectionModulusY
        {
            get { return _zy; }
            set { Set(ref _zy, value); }
        }

        /// <summary>
        /// The area and X/Y axis values from here down are the members this class shares with the
        /// hollow-section classes as well as the tapered-flange class.
        /// </summary>
        public float CrossSectionalArea
        {
            get { return _a; }
            set { Set(ref _a, value); }
        }

        public float MomentOfInertiaX
        {
            get { return _ix; }
            set { Set(ref _ix, value); }
        }

        public float RadiusOfGyrationX
        {
            get { return _rx; }
            set { Set(ref _rx, value); }
        }

        public float RadiusOfGyrationY
        {
            get { return _ry; }
            set { Set(ref _ry, value); }
        }

        public float ElasticSectionModulusX
        {
            get { return _sx; }
            set { Set(ref _sx, value); }
        }

        public float PlasticSectionModulusX
        {
            get { return _zx; }
            set { Set(ref _zx, value); }
        }

        /// <summary>
        /// Created once per type and shared by all instances. Its twenty-two With calls match the
        /// twenty-two fields declared above, in the same order, so adding or removing a field means
        /// editing both lists.
        /// </summary>
        private static readonly EqualityBuilder<MShapeFlangeProperties> _equalityBuilder = new EqualityBuilder<MShapeFlangeProperties>()
            .With(mp => mp._bf2tf)
            .With(mp => mp._cw)
            .With(mp => mp._fy3p)
            .With(mp => mp._htw)
            .With(mp => mp._iy)
            .With(mp => mp._j)
            .With(mp => mp._kdes)
            .With(mp => mp._kdet)
            .With(mp => mp._qf)
            .With(mp => mp._qw)
            .With(mp => mp._sw)
            .With(mp => mp._sy)
            .With(mp => mp._wno)
            .With(mp => mp._x1)
            .With(mp => mp._x2)
            .With(mp => mp._zy)
            .With(mp => mp._a)
            .With(mp => mp._ix)
            .With(mp => mp._rx)
            .With(mp => mp._ry)
            .With(mp => mp._sx)
            .With(mp => mp._zx);

        /// <summary>
        /// Ignored by Json.NET and XmlSerializer so that the builder never appears in serialized
        /// output.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<MShapeFlangeProperties> EqualityBuilder
        {
            get
            {
                // Hands back the static field rather than building a new builder on each call.
                return _equalityBuilder;
            }
        }
    }
}
