using System;
using System.Xml.Serialization;
using LormeNix.EngineeringInterfaces.SteelProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using Newtonsoft.Json;

namespace LormeNix.EngineeringProperties.NorthAmerica.SteelProperties;

/// <summary>Stores values related to a single T shape with tapered flange property.</summary>
[PersistentlySerializable]
[Serializable]
public sealed class TShapeTaperedFlangeProperties : DesignValuesBase<TShapeTaperedFlangeProperties>, ITShapeTaperedFlange
{
    /// <summary>Warping constant</summary>
    private float _cw;

    /// <summary>Flexural constant</summary>
    private float _h;

    /// <summary>Slenderness ratio</summary>
    private float _htw;

    /// <summary>Moment of inertia about y axis</summary>
    private float _iy;

    /// <summary>Torsional moment of inertia.</summary>
    private float _j;

    /// <summary>Design distance from outer flange to web toe</summary>
    private float _kdes;

    /// <summary>Detail distance from outer flange to web toe.</summary>
    private float _kdet;

    /// <summary>Reduction factor</summary>
    private float _qs;

    /// <summary>Polar radius of gyration about shear center.</summary>
    private float _ro;

    /// <summary>Elastic section modulus about y axis without capacity reduction factor.</summary>
    private float _sy;

    /// <summary>Vertical distance from edge to centroidal axis</summary>
    private float _y;

    /// <summary>Vertical distance from edge to plastic neutral axis</summary>
    private float _yp;

    /// <summary>Plastic section modulus about y axis without capacity reduction factor</summary>
    private float _zy;

    /// <summary>Cross Sectional area</summary>
    private float _a;

    /// <summary>Moment of inertia about x axis</summary>
    private float _ix;

    /// <summary>Radius of gyration x</summary>
    private float _rx;

    /// <summary>Radius of gyration y</summary>
    private float _ry;

    /// <summary>Elastic section modulus about x axis without capacity reduction factor</summary>
    private float _sx;

    /// <summary>Plastic section modulus about x axis without capacity reduction factor</summary>
    private float _zx;

    /// <summary>Default constructor.</summary>
    public TShapeTaperedFlangeProperties()
        : base(true)
    {
    }

    #region Public Methods and Operators

    /// <summary>Gets or sets the warping constant (6 flange stresses)</summary>
    public float WarpingConstant
    {
        // This holder has the same fields as the parallel-flange T holder but is a distinct type.
        // Its equality builder is typed to this class only.
        get => _cw;
        set => Set(ref _cw, value);
    }

    /// <summary>Gets or sets the flexural constant. (3.6.4)</summary>
    public float FlexuralConstant
    {
        // Listed in _equalityBuilder, so a change here alone makes two holders unequal.
        get => _h;
        set => Set(ref _h, value);
    }

    /// <summary>Gets or sets the slenderness ratio</summary>
    public float SlendernessRatio
    {
        // Any float is stored. Nothing checks the slenderness ratio against limits at set time.
        get => _htw;
        set => Set(ref _htw, value);
    }

    /// <summary>Gets or sets the moment of inertia y.</summary>
    public float MomentOfInertiaY
    {
        get => _iy;
        set => Set(ref _iy, value);
    }

    /// <summary>Gets or sets the moment of torsional inertia</summary>
    public float TorsionalMomentOfInertia
    {
        // Stored and reported through Set. No derived value depends on it inside this class.
        get => _j;
        set => Set(ref _j, value);
    }

    /// <summary>Gets or sets the design distance from outer flange to web toe.</summary>
    public float DesignDistanceFromOuterFlangeToWebToe
    {
        // The design and detail distances to the web toe are kept separately, and both count in
        // equality.
        get => _kdes;
        set => Set(ref _kdes, value);
    }

    /// <summary>Gets or sets the detail distance from outer flange to web toe.</summary>
    public float DetailDistanceFromOuterFlangeToWebToe
    {
        get => _kdet;
        set => Set(ref _kdet, value);
    }

    /// <summary>Gets or sets the reduction factor</summary>
    public float ReductionFactor
    {
        get => _qs;
        set => Set(ref _qs, value);
    }

    /// <summary>Gets or sets the polar radius of gyration about shear center</summary>
    public float PolarRadiusOfGyrationAboutShearCenter
    {
        get => _ro;
        set => Set(ref _ro, value);
    }

    /// <summary>Gets or sets the elastic section modulus y</summary>
    public float ElasticSectionModulusY
    {
        get => _sy;
        set => Set(ref _sy, value);
    }

    /// <summary>Gets or sets the vertical distance from edge to centroidal axis.</summary>
    public float VerticalDistanceFromEdgeToCentroidalAxis
    {
        // The centroidal distance and the plastic neutral axis distance do not constrain each
        // other here.
        get => _y;
        set => Set(ref _y, value);
    }

    /// <summary>Gets or sets the vertical distance from edge to plastic neutral axis.</summary>
    public float VerticalDistanceFromEdgeToPlasticNeutralAxis
    {
        get => _yp;
        set => Set(ref _yp, value);
    }

    /// <summary>Gets or sets the plastic section modulus y</summary>
    public float PlasticSectionModulusY
    {
        get => _zy;
        set => Set(ref _zy, value);
    }

    /// <summary>Gets or sets the cross sectional area</summary>
    public float CrossSectionalArea
    {
        // Area is not tied to the other values in this class. Nothing here checks them against
        // each other.
        get => _a;
        set => Set(ref _a, value);
    }

    /// <summary>Gets or sets the moment of inertia x</summary>
    public float MomentOfInertiaX
    {
        get => _ix;
        set => Set(ref _ix, value);
    }

    /// <summary>Gets or sets the radius of gyration x</summary>
    public float RadiusOfGyrationX
    {
        get => _rx;
        set => Set(ref _rx, value);
    }

    /// <summary>Gets or sets the radius of gyration y</summary>
    public float RadiusOfGyrationY
    {
        get => _ry;
        set => Set(ref _ry, value);
    }

    /// <summary>Gets or sets the elastic section modulus x</summary>
    public float ElasticSectionModulusX
    {
        get => _sx;
        set => Set(ref _sx, value);
    }

    /// <summary>Gets or sets the plastic section modulus x</summary>
    public float PlasticSectionModulusX
    {
        // When adding a value, declare the field, route its setter through Set, and append it to
        // _equalityBuilder. Skipping the last step leaves it out of comparisons.
        get => _zx;
        set => Set(ref _zx, value);
    }
    #endregion

    #region Protected Properties

    /// <summary>The equality builder.</summary>
    [JsonIgnore]
    [XmlIgnore]
    protected override EqualityBuilder<TShapeTaperedFlangeProperties> EqualityBuilder => _equalityBuilder;

    #endregion

    /// <summary>The _equality builder.</summary>
    private static readonly EqualityBuilder<TShapeTaperedFlangeProperties> _equalityBuilder =
        new EqualityBuilder<TShapeTaperedFlangeProperties>().With(tp => tp._cw)
            .With(tp => tp._h)
            .With(tp => tp._htw)
            .With(tp => tp._iy)
            .With(tp => tp._j)
            .With(tp => tp._kdes)
            .With(tp => tp._kdet)
            .With(tp => tp._qs)
            .With(tp => tp._ro)
            .With(tp => tp._sy)
            .With(tp => tp._y)
            .With(tp => tp._yp)
            .With(tp => tp._zy)
            .With(tp => tp._a)
            .With(tp => tp._ix)
            .With(tp => tp._rx)
            .With(tp => tp._ry)
            .With(tp => tp._sx)
            .With(tp => tp._zx);
}
