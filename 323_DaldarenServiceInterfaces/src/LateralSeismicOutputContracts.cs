// The lateral (seismic) results that the LGC seismic reports of part 186 read and no part declares:
// written from their callers, with only the members read. The site's parameters are the site load
// output that ILateralSiteLoadOutputHolder already gives (the same values by the same names; the
// total weight, which only the report reads, is added to it at its end).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity holding the seismic parameters computed for the whole site (the job).
    /// </summary>
    public interface ILateralSiteParameterOutputHolder
    {
        ISiteSeismicLoadOutput GetSiteSeismicParameterOutput();
    }

    /// <summary>
    /// An entity (a lateral level) holding the seismic parameters computed for its level.
    /// </summary>
    public interface ILateralLevelParameterOutputHolder
    {
        ILevelSeismicParameterOutput GetLevelSeismicParameterOutput();
    }

    /// <summary>
    /// An entity (a lateral level) holding the seismic loads (allowable stress design) on its level.
    /// </summary>
    public interface ILateralLevelLoadOutputHolder
    {
        /// <summary>The level's seismic loads, or null before they are computed.</summary>
        ILevelSeismicLoadOutput GetLevelSeismicLoadOutput();
    }

    /// <summary>
    /// The seismic parameters of one level (a diaphragm); members ending in X or Y hold the value
    /// for that building direction, those ending in m3d the same value of the 3D model.
    /// </summary>
    public interface ILevelSeismicParameterOutput
    {
        System.Guid LevelID { get; }

        /// <summary>The level's number, counted up from the lowest.</summary>
        int Level { get; }

        /// <summary>The vertical distribution factors.</summary>
        float CvX { get; }
        float CvY { get; }

        /// <summary>The weight of the level and of all levels above it, and of the level alone.</summary>
        float CumulativeWeight { get; }
        float LevelWeight { get; }

        /// <summary>The level's height above the base.</summary>
        float H1 { get; }

        float FX { get; }
        float FXm3d { get; }
        float FY { get; }
        float FYm3d { get; }
        float EQX { get; }
        float EQXm3d { get; }
        float EQY { get; }
        float EQYm3d { get; }

        /// <summary>The bounds of the diaphragm design force.</summary>
        float MinimumDesignForce { get; }
        float MaximumDesignForce { get; }

        /// <summary>The diaphragm design force computed, and the one that governs (held within the bounds).</summary>
        float DesignForceX { get; }
        float GoverningDesignForceX { get; }
        float DesignForceY { get; }
        float GoverningDesignForceY { get; }
    }

    /// <summary>
    /// The seismic loads of one level for allowable stress design.
    /// </summary>
    public interface ILevelSeismicLoadOutput
    {
        float EqX { get; }
        float EqY { get; }
    }

    public partial interface ISiteSeismicLoadOutput
    {
        /// <summary>The building's total seismic weight.</summary>
        float TotalWeight { get; }
    }
}
