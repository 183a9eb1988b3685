using System;
using System.Xml.Serialization;
using LormeNix.EngineeringInterfaces.SteelProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using Newtonsoft.Json;

namespace LormeNix.EngineeringProperties.NorthAmerica.SteelProperties;

/// <summary>Stores values related to a single I shape flange property.</summary>
[PersistentlySerializable]
[Serializable]
public sealed class WShapeFlangeProperties : DesignValuesBase<WShapeFlangeProperties>, IIShapeParallelFlange
{
    /// <summary>Slenderness ratio of flanges</summary>
    private float _bf2tf;

    /// <summary>Warping constant</summary>
    private float _cw;

    /// <summary>Max yield stress</summary>
    private float _fy3p;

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

    /// <summary>Statical moment</summary>
    private float _qf;

    /// <summary>Statical moment at mid depth of web</summary>
    private float _qw;

    /// <summary>Warping statical moment at flange computed without capacity reduction factors</summary>
    private float _sw;

    /// <summary>Elastic section modulus about y axis without capacity reduction factor.</summary>
    private float _sy;

    /// <summary>Normalized warping function</summary>
    private float _wno;

    /// <summary>Beam buckling factor x1</summary>
    private float _x1;

    /// <summary>Beam buckling factor x2</summary>
    private float _x2;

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
    public WShapeFlangeProperties()
        : base(true)
    {
    }

    #region Public Methods and Operators

    /// <summary>Gets or sets the slenderness ratio of flanges</summary>
    public float SlendernessRatioOfFlanges
    {
        // The field name _bf2tf is kept as is. Equality and change reporting use this field, so
        // rename both together.
        get => _bf2tf;
        set => Set(ref _bf2tf, value);
    }

    /// <summary>Gets or sets the warping constant (6 flange stresses)</summary>
    public float WarpingConstant
    {
        get => _cw;
        set => Set(ref _cw, value);
    }

    /// <summary>Gets or sets the max yield stress.</summary>
    public float MaximumYieldStress
    {
        // Stored as given in _fy3p. Nothing here compares it to other values or limits it.
        get => _fy3p;
        set => Set(ref _fy3p, value);
    }

    /// <summary>Gets or sets the slenderness ratio of web (3.6.2)</summary>
    public float SlendernessRatioOfWeb
    {
        // The property is SlendernessRatioOfWeb while the T holders call the same _htw field
        // SlendernessRatio. Code reading both must use the matching name.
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
        get => _j;
        set => Set(ref _j, value);
    }

    /// <summary>Gets or sets the design distance from outer flange to web toe.</summary>
    public float DesignDistanceFromOuterFlangeToWebToe
    {
        get => _kdes;
        set => Set(ref _kdes, value);
    }

    /// <summary>Gets or sets the detail distance from outer flange to web toe.</summary>
    public float DetailDistanceFromOuterFlangeToWebToe
    {
        get => _kdet;
        set => Set(ref _kdet, value);
    }

    /// <summary>Gets or sets the statical moment at edge of one flange.</summary>
    public float StaticalMoment
    {
        // StaticalMoment is backed by _qf and StaticalMomentAtMidDepth by _qw. Both are
        // independent values in equality.
        get => _qf;
        set => Set(ref _qf, value);
    }

    /// <summary>Gets or sets the statical moment at mid depth of the web</summary>
    public float StaticalMomentAtMidDepth
    {
        get => _qw;
        set => Set(ref _qw, value);
    }

    /// <summary>Gets or sets the warping statical moment</summary>
    public float WarpingStaticalMoment
    {
        // Stored, not computed from WarpingConstant or NormalizedWarpingFunction. Changing those
        // leaves _sw as it was.
        get => _sw;
        set => Set(ref _sw, value);
    }

    /// <summary>Gets or sets the elastic section modulus y</summary>
    public float ElasticSectionModulusY
    {
        get => _sy;
        set => Set(ref _sy, value);
    }

    /// <summary>Gets or sets the normalized warping function.</summary>
    public float NormalizedWarpingFunction
    {
        get => _wno;
        set => Set(ref _wno, value);
    }

    /// <summary>Gets or sets the beam buckling factor x1</summary>
    public float BeamBucklingFactorX1
    {
        // _x1 and _x2 are separate stored factors. Neither is derived from the section values
        // here.
        get => _x1;
        set => Set(ref _x1, value);
    }

    /// <summary>Gets or sets the beam buckling factor x2</summary>
    public float BeamBucklingFactorX2
    {
        get => _x2;
        set => Set(ref _x2, value);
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
        // Area is not derived from the other values. A zero area is stored and compared like any
        // other value.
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
        // _zx is the last entry of _equalityBuilder. A new field must be added there too, or two
        // holders differing only in it would compare equal.
        get => _zx;
        set => Set(ref _zx, value);
    }
    #endregion

    #region Protected Properties

    /// <summary>The equality builder.</summary>
    [JsonIgnore]
    [XmlIgnore]
    protected override EqualityBuilder<WShapeFlangeProperties> EqualityBuilder => _equalityBuilder;

    #endregion

    /// <summary>The _equality builder.</summary>
    private static readonly EqualityBuilder<WShapeFlangeProperties> _equalityBuilder =
        new EqualityBuilder<WShapeFlangeProperties>().With(wp => wp._bf2tf)
            .With(wp => wp._cw)
            .With(wp => wp._fy3p)
            .With(wp => wp._htw)
            .With(wp => wp._iy)
            .With(wp => wp._j)
            .With(wp => wp._kdes)
            .With(wp => wp._kdet)
            .With(wp => wp._qf)
            .With(wp => wp._qw)
            .With(wp => wp._sw)
            .With(wp => wp._sy)
            .With(wp => wp._wno)
            .With(wp => wp._x1)
            .With(wp => wp._x2)
            .With(wp => wp._zy)
            .With(wp => wp._a)
            .With(wp => wp._ix)
            .With(wp => wp._rx)
            .With(wp => wp._ry)
            .With(wp => wp._sx)
            .With(wp => wp._zx);
}
