// The kinds part 313's plane settings and grids choose between (the one PropertiesPlane holds them).
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What the plane's grid is used for: putting a plane in, altering or fixing one, or the
    /// design of a truss set or a component (the roof material grid shows more in the last two).
    /// </summary>
    public enum ePlaneMode
    {
        Add,
        Alter,
        Fix,
        SetDesign,
        ComponentDesign
    }

    /// <summary>
    /// How the plane's height above its bearing is given: a heel height kept constant, an energy
    /// heel from the soffit (or none), a vertical offset, or a member depth (with the pitch).
    /// </summary>
    public enum eHeelOffsetMethod
    {
        ConstantHeight,
        AutomaticSoffit,
        AutomaticNoSoffit,
        SpecifiedOffset,
        SpecifiedMemberDepth,
        SpecifiedPitchMemberDepth,
        // Part 088's flat roof trusses: a ceiling plane's heel taken from the left or right plate.
        LeftPlate,
        RightPlate
    }

    /// <summary>
    /// What the lower edge of a ceiling plane bears on (the grid's picture index).
    /// </summary>
    public enum BearingCondition
    {
        LowerBearingWall,
        LowerBearingCeiling
    }

    /// <summary>
    /// Whether a fascia is put along the plane's eaves, and of a chosen material or a generic size.
    /// </summary>
    public enum AutoFasciaGeneration
    {
        NoFascia,
        Material,
        Generic
    }

    /// <summary>
    /// The fascia at the plane's rakes: none, of a chosen material or a generic size, or the
    /// eave fascia's material carried up the rake with a rake material.
    /// </summary>
    public enum FasciaAtRakeGeneration
    {
        None,
        Material,
        Generic,
        FasciaAsRakeAndRakeMaterial
    }
}
