using System;
using System.Xml.Serialization;
using LormeNix.EngineeringInterfaces.SteelProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using Newtonsoft.Json;

namespace LormeNix.EngineeringProperties.NorthAmerica.SteelProperties;

/// <summary>Stores values related to a single L shape.</summary>
[PersistentlySerializable]
[Serializable]
public sealed class SingleLShapeFlangeProperties : DesignValuesBase<SingleLShapeFlangeProperties>, ISingleLShapeFlange
{
    /// <summary>Warping constant</summary>
    private float _cw;

    /// <summary>Flexural constant</summary>
    private float _h;

    /// <summary>Moment of inertia about y axis</summary>
    private float _iy;

    /// <summary>Torsional moment of inertia</summary>
    private float _j;

    /// <summary>Design distance from outer flange to web toe</summary>
    private float _kdes;

    /// <summary>Detail distance from outer flange to web toe</summary>
    private float _kdet;

    /// <summary>Reduction factor</summary>
    private float _qs;

    /// <summary>Polar radius of gyration about shear center</summary>
    private float _ro;

    /// <summary>Radius of gyration z</summary>
    private float _rz;

    /// <summary>Elastic section modulus about y axis without capacity reduction factor for vector index r property YX</summary>
    private float _sy;

    /// <summary>Tangent of angle yz</summary>
    private float _tanAlpha;

    /// <summary>
    ///     Horizontal distance from edge to centroidal axis without capacity reduction factor for vector index r property
    ///     YX
    /// </summary>
    private float _x;

    /// <summary>
    ///     Horizontal distance from edge to plastic neutral axis without capacity reduction factor for vector index r
    ///     property YX
    /// </summary>
    private float _xp;

    /// <summary>
    ///     Vertical distance from edge to centroidal axis without capacity reduction factor for vector index r property
    ///     YX
    /// </summary>
    private float _y;

    /// <summary>
    ///     Vertical distance from edge to plastic neutral axis without capacity reduction factor for vector index r
    ///     property YX
    /// </summary>
    private float _yp;

    /// <summary>Plastic section modulus about y axis without capacity reduction factor for vector index r property()</summary>
    private float _zy;

    /// <summary>Cross sectional area</summary>
    private float _a;

    /// <summary>Moment of inertia about x axis</summary>
    private float _ix;

    /// <summary>Radius of gyration x</summary>
    private float _rx;

    /// <summary>Radius of gyration y</summary>
    private float _ry;

    /// <summary>Elastic section modulus about x axis without capacity reduction factor for vector index r property YX</summary>
    private float _sx;

    /// <summary>Plastic section modulus about x axis without capacity reduction factor for vector index r property xy</summary>
    private float _zx;

    /// <summary>Default constructor.</summary>
    public SingleLShapeFlangeProperties()
        : base(true)
    {
    }

    #region Public Methods and Operators

    /// <summary>Gets or sets the warping constant (6 flange stresses)</summary>
    public float WarpingConstant
    {
        // Every setter goes through Set on the base rather than assigning the field directly, so
        // the change is reported. A direct write to _cw would skip that report. A new instance
        // holds 0 here until something sets it.
        get => _cw;
        set => Set(ref _cw, value);
    }

    /// <summary>Gets or sets the flexural constant. (3.6.4)</summary>
    public float FlexuralConstant
    {
        // _h is listed in the equality builder below, so changing it makes two otherwise matching
        // holders unequal.
        get => _h;
        set => Set(ref _h, value);
    }

    /// <summary>Gets or sets the moment of inertia y.</summary>
    public float MomentOfInertiaY
    {
        // Each backing field read here must stay listed in _equalityBuilder. A field dropped from
        // that list would no longer affect whether two holders compare equal.
        get => _iy;
        set => Set(ref _iy, value);
    }

    /// <summary>Gets or sets the moment of torsional inertia</summary>
    public float TorsionalMomentOfInertia
    {
        // The getter returns the stored float unchanged. No value is derived from other
        // properties, so consistency between _j and the rest is up to whoever fills the holder.
        get => _j;
        set => Set(ref _j, value);
    }

    /// <summary>Gets or sets the design distance from outer flange to web toe.</summary>
    public float DesignDistanceFromOuterFlangeToWebToe
    {
        // The design and detail distances to the web toe are stored separately and never derived
        // from each other. Both take part in equality.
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
        // Nothing here limits the range. Any float, including 0 or negative, is stored and
        // reported as given.
        get => _qs;
        set => Set(ref _qs, value);
    }

    /// <summary>Gets or sets the polar radius of gyration about shear center.</summary>
    public float PolarRadiusOfGyrationAboutShearCenter
    {
        // Polar radius _ro is not recomputed from the radii of gyration. Setting RadiusOfGyrationX
        // or RadiusOfGyrationY leaves it as it was.
        get => _ro;
        set => Set(ref _ro, value);
    }

    /// <summary>Gets or sets the radius of gyration z.</summary>
    public float RadiusOfGyrationZ
    {
        get => _rz;
        set => Set(ref _rz, value);
    }

    /// <summary>Gets or sets the elastic section modulus y</summary>
    public float ElasticSectionModulusY
    {
        get => _sy;
        set => Set(ref _sy, value);
    }

    /// <summary>Gets or sets the tangent of angle yz.</summary>
    public float TangentOfAngleYZ
    {
        // The field is _tanAlpha although the property says YZ. Equality and change reporting both
        // go through _tanAlpha, so rename them together.
        get => _tanAlpha;
        set => Set(ref _tanAlpha, value);
    }

    /// <summary>Gets or sets the horizontal distance from edge to centroidal axis</summary>
    public float HorizontalDistanceFromEdgeToCentroidalAxis
    {
        // The centroidal distance _x and the plastic neutral axis distance _xp are independent
        // fields. Equality compares each on its own.
        get => _x;
        set => Set(ref _x, value);
    }

    /// <summary>Gets or sets the horizontal distance from edge to plastic neutral axis.</summary>
    public float HorizontalDistanceFromEdgeToPlasticNeutralAxis
    {
        get => _xp;
        set => Set(ref _xp, value);
    }

    /// <summary>Gets or sets the vertical distance from edge to centroidal axis.</summary>
    public float VerticalDistanceFromEdgeToCentroidalAxis
    {
        get => _y;
        set => Set(ref _y, value);
    }

    /// <summary>Gets or sets the vertical distance from edge to plastic neutral axis</summary>
    public float VerticalDistanceFromEdgeToPlasticNeutralAxis
    {
        get => _yp;
        set => Set(ref _yp, value);
    }

    /// <summary>Gets or sets the plastic section modulus y</summary>
    public float PlasticSectionModulusY
    {
        // The y-axis plastic modulus sits between _yp and _a in the equality order. Order there
        // only affects which field is compared first, not the result.
        get => _zy;
        set => Set(ref _zy, value);
    }

    /// <summary>Gets or sets the cross sectional area</summary>
    public float CrossSectionalArea
    {
        // Area is not derived from any other value here. A holder with area 0 still compares equal
        // to another whose values all match.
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
        get => _zx;
        set => Set(ref _zx, value);
    }
    #endregion

    #region Protected Properties

    /// <summary>The equality builder.</summary>
    [JsonIgnore]
    [XmlIgnore]
    protected override EqualityBuilder<SingleLShapeFlangeProperties> EqualityBuilder => _equalityBuilder;

    #endregion

    /// <summary>The _equality builder.</summary>
    private static readonly EqualityBuilder<SingleLShapeFlangeProperties> _equalityBuilder =
        new EqualityBuilder<SingleLShapeFlangeProperties>().With(sp => sp._cw)
            .With(sp => sp._h)
            .With(sp => sp._iy)
            .With(sp => sp._j)
            .With(sp => sp._kdes)
            .With(sp => sp._kdet)
            .With(sp => sp._qs)
            .With(sp => sp._ro)
            .With(sp => sp._rz)
            .With(sp => sp._sy)
            .With(sp => sp._tanAlpha)
            .With(sp => sp._x)
            .With(sp => sp._xp)
            .With(sp => sp._y)
            .With(sp => sp._yp)
            .With(sp => sp._zy)
            .With(sp => sp._a)
            .With(sp => sp._ix)
            .With(sp => sp._rx)
            .With(sp => sp._ry)
            .With(sp => sp._sx)
            .With(sp => sp._zx);
}
