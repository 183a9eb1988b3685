namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Represents the pressure zone data for either roof or wall panels
    /// </summary>
    public sealed class EngPressureZoneData
    {
        /// <summary>
        /// Instantiate a new instance of <see cref="EngPressureZoneData"/>
        /// </summary>
        public EngPressureZoneData()
        {
        }

        /// <summary>
        /// Instantiate a new instance of <see cref="EngPressureZoneData"/>
        /// </summary>
        /// <param name="loadCaseComponent"></param>
        /// <param name="location"></param>
        /// <param name="pitchInDegrees"></param>
        /// <param name="pressure"></param>
        /// <param name="zoneDescription"></param>
        public EngPressureZoneData(LoadCaseComponent? loadCaseComponent, Point2D[] location, float? pitchInDegrees, float? pressure, string zoneDescription)
        {
            // The location is an array of points that outlines the zone and is stored by
            // reference; an empty or null array means no area has been defined.
            this.LoadCaseComponent = loadCaseComponent;
            this.Location = location;
            // The pitch is in degrees, not radians, as the property name states.
            this.PitchInDegrees = pitchInDegrees;
            this.Pressure = pressure;
            this.ZoneDescription = zoneDescription;
        }

        /// <summary>
        /// Gets or sets the type of load the pressure zone applies to: liveload, deadload snowload, or wind
        /// </summary>
        public LoadCaseComponent? LoadCaseComponent { get; set; }

        /// <summary>
        /// Gets or sets the location of the pressure zone
        /// </summary>
        public Point2D[] Location { get; set; }

        /// <summary>
        /// Gets or sets the pitch associated with the pressure zone
        /// </summary>
        public float? PitchInDegrees { get; set; }

        /// <summary>
        /// Gets or sets the pressure applied by the pressure zone
        /// </summary>
        public float? Pressure { get; set; }

        /// <summary>
        /// Gets or sets the description of the pressure zone to put into engineering files
        /// </summary>
        public string ZoneDescription { get; set; }
    }
}
