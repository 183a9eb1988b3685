namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Enum for types of value that units can be converted between.
    /// </summary>
    public enum ValueUnitType
    {
        /// <summary>
        /// The unknown type
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Angle
        /// </summary>
        Angle = 1,

        /// <summary>
        /// Pitch value (x:12)
        /// </summary>
        Pitch = 2,

        /// <summary>
        /// Slope value (as a percentage)
        /// </summary>
        Slope = 3,

        // Length Types

        /// <summary>
        /// Default length type (typically mm for metric and in-frac for imperial)
        /// </summary>
        Length = 4,

        /// <summary>
        /// A small length value (probably meters for metric) that would be used as the input to something
        /// like dimension fields. This length is editable.
        /// </summary>
        SmallLength = 5,

        /// <summary>
        /// Default distance type (typically meters for metric and feet for imperial)
        /// </summary>
        Distance = 6,

        /// <summary>
        /// Currency, but its all base units at this point, no conversion would take place here.
        /// </summary>
        Currency = 7,

        /// <summary>
        /// Area measurement
        /// </summary>
        Area = 8,

        /// <summary>
        /// Volume
        /// </summary>
        Volume = 9,

        /// <summary>
        /// Density
        /// </summary>
        Density = 10,

        /// <summary>
        /// Force
        /// </summary>
        Force = 11,

        /// <summary>
        /// Load across a length (ie. line load)
        /// </summary>
        LineLoad = 12,

        /// <summary>
        /// Mass
        /// </summary>
        Mass = 13,

        /// <summary>
        /// Weight
        /// </summary>
        Weight = 14,

        /// <summary>
        /// Moment (torque)
        /// </summary>
        Moment = 15,

        /// <summary>
        /// Second moment of area
        /// </summary>
        MomentOfInertia = 16,

        /// <summary>
        /// Pressure (in vulgar terms wind speed)
        /// </summary>
        Pressure = 17,

        /// <summary>
        /// Speed or Velocity, much the same thing in terms of units, but velocity is a directional speed
        /// </summary>
        Speed = 18,

        /// <summary>
        /// Velocity
        /// </summary>
        Velocity = 19,

        ///<summary>
        /// Price value for a length
        /// </summary>
        PricePerLength = 20,

        ///<summary>
        /// Price value for an area
        /// </summary>
        PricePerArea = 21,

        /// <summary>
        /// Price value for a volume
        /// </summary>
        PricePerVolume = 22,

        ///<summary>
        /// Price value for a mass
        /// </summary>
        PricePerWeight = 23,

        /// <summary>
        /// The flexural rigidity.
        /// </summary>
        FlexuralRigidity = 24,

        /// <summary>
        /// The stress measurement.
        /// </summary>
        Stress  = 25,

        /// <summary>
        /// The stress per unit measurement
        /// </summary>
        LineStress = 26
    }
}
