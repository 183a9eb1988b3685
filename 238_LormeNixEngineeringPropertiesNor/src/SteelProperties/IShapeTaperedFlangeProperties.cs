/*
 * Holds the section property values of one I-shape with tapered flanges as twenty-two
 * single-precision numbers, each exposed through a read-write property of IIShapeTaperedFlange.
 * Every setter writes its backing field through the base class's Set helper rather than by direct
 * assignment, so whatever that helper does on a write applies to all values alike. One static
 * EqualityBuilder is built once for the type, lists all twenty-two fields, and is handed to
 * DesignValuesBase through the protected EqualityBuilder override.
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
    /// Sealed, and passed to DesignValuesBase as its own type argument so the base class works with
    /// this exact type; the public parameterless constructor lets serializers create an empty
    /// instance before filling it.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class IShapeTaperedFlangeProperties : DesignValuesBase<IShapeTaperedFlangeProperties>, IIShapeTaperedFlange
    {
        /// <summary>
        /// Every backing field starts at 0f, so a property that was never set reads as zero and
        /// cannot be told apart from one set to zero on purpose.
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
        /// Passes true to the base constructor and assigns no field, so all twenty-two values stay
        /// 0f until their setters run.
        /// </summary>
        public IShapeTaperedFlangeProperties()
            : base(true)
        {
        }

        public float SlendernessRatioOfFlanges
        {
            get { return _bf2tf; }
            // Like every setter in the class, this hands the field to Set by ref so the base class
            // writes it; a plain assignment here would skip whatever Set does.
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
            // Values are stored as float, so only about seven significant digits survive: 16777217
            // assigned here would be held and read back as 16777216.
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
            set
            {
                // This block-bodied setter does the same single Set call as the one-line setters
                // around it.
                Set(ref _kdet, value);
            }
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
        /// CrossSectionalArea and the five X/Y values that follow use the same backing names (_a,
        /// _ix, _rx, _ry, _sx, _zx) in all four section classes in this namespace.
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
        /// Static readonly, so it is built once when the type initializes and is shared by every
        /// instance. Each With call names one private field, and all twenty-two fields appear in
        /// declaration order. A field added to the class but not to this chain is left out of the
        /// builder.
        /// </summary>
        private static readonly EqualityBuilder<IShapeTaperedFlangeProperties> _equalityBuilder = new EqualityBuilder<IShapeTaperedFlangeProperties>()
            .With(ip => ip._bf2tf)
            .With(ip => ip._cw)
            .With(ip => ip._fy3p)
            .With(ip => ip._htw)
            .With(ip => ip._iy)
            .With(ip => ip._j)
            .With(ip => ip._kdes)
            .With(ip => ip._kdet)
            .With(ip => ip._qf)
            .With(ip => ip._qw)
            .With(ip => ip._sw)
            .With(ip => ip._sy)
            .With(ip => ip._wno)
            .With(ip => ip._x1)
            .With(ip => ip._x2)
            .With(ip => ip._zy)
            .With(ip => ip._a)
            .With(ip => ip._ix)
            .With(ip => ip._rx)
            .With(ip => ip._ry)
            .With(ip => ip._sx)
            .With(ip => ip._zx);

        /// <summary>
        /// Json.NET and XmlSerializer are told to skip this member, so the builder is not written
        /// out with the section values.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<IShapeTaperedFlangeProperties> EqualityBuilder
        {
            get
            {
                // Returns the shared static instance, so every call and every object of this type
                // gets the same builder.
                return _equalityBuilder;
            }
        }
    }
}
