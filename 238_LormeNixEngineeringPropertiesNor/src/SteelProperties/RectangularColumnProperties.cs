/*
 * Holds the section property values of one rectangular hollow section as fourteen single-precision
 * numbers behind the read-write properties of IRectangularHollowSection. Each setter passes its
 * field by ref to the base class's Set. A static EqualityBuilder lists all fourteen fields and is
 * returned to DesignValuesBase through the protected override.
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
    /// Sealed, and given to DesignValuesBase as its own type argument, so the overridden
    /// EqualityBuilder is typed to this class.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class RectangularColumnProperties : DesignValuesBase<RectangularColumnProperties>,
                                                      IRectangularHollowSection
    {
        #region Fields

        /// <summary>
        /// The fourteen fields start at 0f; a section that was never filled in reads zero for every
        /// property.
        /// </summary>
        private float _bt;
        private float _c;
        private float _ht;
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
        /// The constructor only forwards true to the base class and assigns no field.
        /// </summary>
        public RectangularColumnProperties()
            : base(true)
        {
        }

        #endregion

        #region IRectangularHollowSection Members

        public float SlendernessRatioBT
        {
            get { return _bt; }
            // Set receives the field by ref, so the base class does the write; the same holds for
            // every setter in this class.
            set { Set(ref _bt, value); }
        }

        public float TorsionalConstant
        {
            get { return _c; }
            // A float keeps roughly seven significant digits, so assigning 1234567.8 here reads
            // back as about 1234568.
            set { Set(ref _c, value); }
        }

        public float SlendernessRatioHT
        {
            get { return _ht; }
            set { Set(ref _ht, value); }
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

        public float DesignThicknessOfWall
        {
            get { return _tdes; }
            // No field is checked when set, so zero or negative wall thickness is accepted and
            // stored as given.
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
        /// Built once per type and shared by every instance. Its fourteen With calls cover every
        /// field in declaration order; a new field must be added here too or the builder will not
        /// include it.
        /// </summary>
        private static readonly EqualityBuilder<RectangularColumnProperties> _equalityBuilder = new EqualityBuilder<RectangularColumnProperties>()
            .With(rp => rp._bt)
            .With(rp => rp._c)
            .With(rp => rp._ht)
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
        /// Json.NET and XmlSerializer skip this member, so only the section values, not the
        /// builder, are serialized.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<RectangularColumnProperties> EqualityBuilder
        {
            get
            {
                // Always returns the one static builder, never a fresh one.
                return _equalityBuilder;
            }
        }

        #endregion
    }
}
