/*
 * Holds one set of section properties for a steel shape as twenty float values, each exposed
 * through a property that implements ICShapeTaperedFlange and the flange members grouped with it.
 * Reads return the backing field directly, while every write goes through the base class's Set
 * helper with the field passed by reference. Equality is defined by a static EqualityBuilder that
 * registers all twenty backing fields, which the base class obtains through the overridden
 * EqualityBuilder property. The only constructor is parameterless, so values are set property by
 * property after construction.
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
    public sealed class CShapeTaperedFlangeProperties : DesignValuesBase<CShapeTaperedFlangeProperties>, ICShapeTaperedFlange
    {
        public CShapeTaperedFlangeProperties() : base(true) { }

        #region ICShapeTaperedFlange
        /// <summary>
        /// Setters call Set(ref field, value) instead of assigning, so any handling the base class
        /// applies on assignment covers every property; a new property should follow the same
        /// pattern and also be added to the equality chain below.
        /// </summary>
        public float WarpingConstant
        {
            get => _cw;
            set => Set(ref _cw, value);
        }

        public float HorizontalDistanceFromEdgeToShearCenter
        {
            get => _e0;
            set => Set(ref _e0, value);
        }

        public float FlexuralConstant
        {
            get => _h;
            set => Set(ref _h, value);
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

        public float PolarRadiusOfGyrationAboutShearCenter
        {
            get => _ro;
            set => Set(ref _ro, value);
        }

        public float ElasticSectionModulusY
        {
            get => _sy;
            set => Set(ref _sy, value);
        }

        public float HorizontalDistanceFromEdgeToCentroidalAxis
        {
            get => _x;
            set => Set(ref _x, value);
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

        public float HorizontalDistanceFromEdgeToPlasticNeutralAxis
        {
            get => _xp;
            set => Set(ref _xp, value);
        }

        public float PlasticSectionModulusY
        {
            get => _zy;
            set => Set(ref _zy, value);
        }
        #endregion
        #region ICShapeFlange
        /// <summary>
        /// These six members come from the shared flange interface; their fields are registered
        /// after the fourteen tapered-flange fields in the equality chain.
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
        /// Excluded from JSON and XML serialization because it returns the shared static builder,
        /// not per-instance data.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<CShapeTaperedFlangeProperties> EqualityBuilder => _equalityBuilder;
        #endregion

        #region Private Members
        /// <summary>
        /// Built once per type and shared by all instances; a field not listed here is not
        /// registered for equality, so the list must track the twenty backing fields one for one.
        /// </summary>
        private static readonly EqualityBuilder<CShapeTaperedFlangeProperties> _equalityBuilder = new EqualityBuilder<CShapeTaperedFlangeProperties>()
            .With(cp => cp._cw)
            .With(cp => cp._e0)
            .With(cp => cp._h)
            .With(cp => cp._iy)
            .With(cp => cp._j)
            .With(cp => cp._kdes)
            .With(cp => cp._kdet)
            .With(cp => cp._ro)
            .With(cp => cp._sy)
            .With(cp => cp._x)
            .With(cp => cp._x1)
            .With(cp => cp._x2)
            .With(cp => cp._xp)
            .With(cp => cp._zy)
            .With(cp => cp._a)
            .With(cp => cp._ix)
            .With(cp => cp._rx)
            .With(cp => cp._ry)
            .With(cp => cp._sx)
            .With(cp => cp._zx);

        /// <summary>
        /// Backing fields start at the float default of 0 until a setter assigns them.
        /// </summary>
        private float _cw;
        private float _e0;
        private float _h;
        private float _iy;
        private float _j;
        private float _kdes;
        private float _kdet;
        private float _ro;
        private float _sy;
        private float _x;
        private float _x1;
        private float _x2;
        private float _xp;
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
