using LormeNix.Geometry;
using LormeNix.Loading;

namespace LormeNix.ModeledWall
{
    /// <summary>
    /// One wind pressure region on a wall. The polygon bounds the load, and origin and component
    /// give where and in which direction it acts.
    /// </summary>
    public interface IWallWindPressure
    {
        /// <summary>
        /// Gets value that indicates pressure intensity
        /// </summary>
        float PressureIntensity { get; }

        /// <summary>
        /// Gets polygon for defining wind load
        /// </summary>
        Polygon2D WallWindLoadPoly { get; }

        /// <summary>
        /// Gets LoadOrigin specifies where pressure is applied in terms of architectural surfaces
        /// </summary>
        LoadOrigin PressureOrigin { get; }

        /// <summary>
        /// Gets tells what direction the pressure should be applied in
        /// </summary>
        LoadCaseComponent PressureComponentType { get; }

        /// <summary>
        /// Gets the Wind Pressure Coefficient.  This is used to specify intensity and LoadOrigin
        /// when direction is base on wind direction.
        /// </summary>
        /// <remarks>Only implemented for C&C and Low-Rise walls, can be left 0 if not used.</remarks>
        float WindPressureCoefficient { get; }

        /// <summary>
        /// load name for this perticular pressure
        /// </summary>
        string PressureName { get; }
    }
}
