/*
 * Holds the section property values of one circular hollow section as thirteen single-precision
 * numbers behind the read-write properties of ICircularHollowSection. Each setter passes its field
 * by ref to the base class's Set. A static EqualityBuilder lists all thirteen fields and is handed
 * to DesignValuesBase through the protected override.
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
    /// Sealed, and named as the type argument of DesignValuesBase so the base class and the builder
    /// are typed to this class.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class RoundColumnProperties : DesignValuesBase<RoundColumnProperties>, ICircularHollowSection
    {
        #region Fields

        /// <summary>
        /// The thirteen fields default to 0f, so a freshly built instance reads zero for every
        /// property.
        /// </summary>
        private float _c;
        private float _dt;
        private float _iy;
        private float _j;
        private float _sy;
        private float _tdes;
        private float _zy;
        private float _a;
        private float _ix;
        private float _rx;
        private float _ry;
        private float _sx;
        private float _zx;
        #endregion

        #region Constructor
        /// <summary>
        /// Assigns nothing here; the true argument goes to the base constructor and all fields stay
        /// 0f.
        /// </summary>
        public RoundColumnProperties()
            : base(true)
        {
        }
        #endregion

        #region ICircularHollowSection Members

        public float TorsionalConstant
        {
            get { return _c; }
            // The field goes by ref to Set, which writes it; every setter in the class follows
            // this pattern.
            set { Set(ref _c, value); }
        }

        public float SlendernessRatio
        {
            get { return _dt; }
            // Nothing checks the value, so a zero or negative ratio is stored unchanged.
            set { Set(ref _dt, value); }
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

        public float ElasticSectionModulusY
        {
            get { return _sy; }
            set { Set(ref _sy, value); }
        }

        /// <summary>
        /// Stored as float, so a value is rounded to about seven significant digits when assigned.
        /// </summary>
        public float DesignThicknessOfWall
        {
            get { return _tdes; }
            set { Set(ref _tdes, value); }
        }

        public float PlasticSectionModulusY
        {
            get { return _zy; }
            set { Set(ref _zy, value); }
        }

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

        #endregion

        /// <summary>
        /// Built once per type and shared by every instance. Its thirteen With calls list every
        /// field in declaration order, so a field added above must also be added here.
        /// </summary>
        private static readonly EqualityBuilder<RoundColumnProperties> _equalityBuilder = new EqualityBuilder<RoundColumnProperties>()
            .With(rp => rp._c)
            .With(rp => rp._dt)
            .With(rp => rp._iy)
            .With(rp => rp._j)
            .With(rp => rp._sy)
            .With(rp => rp._tdes)
            .With(rp => rp._zy)
            .With(rp => rp._a)
            .With(rp => rp._ix)
            .With(rp => rp._rx)
            .With(rp => rp._ry)
            .With(rp => rp._sx)
            .With(rp => rp._zx);

        #region Overridden Properties

        /// <summary>
        /// Json.NET and XmlSerializer skip this member, keeping the builder out of serialized
        /// output.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<RoundColumnProperties> EqualityBuilder
        {
            get
            {
                // Returns the single static builder, so repeated calls yield the same object.
                return _equalityBuilder;
            }
        }

        #endregion
    }
}
