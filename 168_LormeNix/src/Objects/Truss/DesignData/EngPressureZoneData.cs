using System;
using System.Collections.Generic;
using LormeNix.ModeledTruss;
using LormeNix.Loading;
using LormeNix.Geometry;

namespace LormeNix.Objects.Truss.DesignData
{
    /// <summary>
    /// Object to define engineering pressure zone data.
    /// </summary>
    [Serializable]
    public class EngPressureZoneData : IPressureZoneData, IPressureZone
    {
        /// <summary>
        /// Every field can only be set by a constructor, so an instance does not change after it is
        /// built.
        /// </summary>
        private Point2D[] location;
        private float pitchInDegrees;
        private string zoneDescription;
        private LoadCaseComponent loadCaseComponent;
        private float pressure;

        /// <summary>
        /// Constructor to create one instance of pressure zone data.
        /// </summary>
        /// <param name="data">Pressure zone data to copy.</param>
        public EngPressureZoneData(IPressureZoneData data)
        {
            // Assigns the source's location array reference, so later changes to that array show
            // up here too.
            location = data.Location;
            pitchInDegrees = data.PitchInDegrees;
            zoneDescription = data.ZoneDescription;
            loadCaseComponent = data.LoadCaseComponent;

            pressure = data.Pressure;
        }

        /// <summary>
        /// Constructor to create one instance of pressure zone data.
        /// </summary>
        /// <param name="data">Pressure zone to copy.</param>
        public EngPressureZoneData(IPressureZone data)
        {
            // This interface carries no load case or pressure, so those fields fall back to
            // Unspecified and 0.
            location = data.Location;
            pitchInDegrees = data.PitchInDegrees;
            zoneDescription = data.ZoneDescription;
            loadCaseComponent = LoadCaseComponent.Unspecified;

            pressure = 0.0f;
        }

        /// <summary>
        /// Constructor to create one instance of pressure zone data.
        /// </summary>
        /// <param name="_pitch">Pitch in Degrees.</param>
        /// <param name="_zoneDescription">Zone description.</param>
        /// <param name="_loadCaseComponent">Load case component.</param>
        /// <param name="point1">One end of an Arc.</param>
        /// <param name="point2">Another end of Arc.</param>
        /// <param name="_pressure">Pressure of the Arc.</param>
        public EngPressureZoneData(float _pitch, string _zoneDescription, LoadCaseComponent _loadCaseComponent, float point1, float point2, float _pressure)
        {
            this.pitchInDegrees = _pitch;
            this.zoneDescription = _zoneDescription;
            this.loadCaseComponent = _loadCaseComponent;
            this.pressure = _pressure;
            // The two values become x coordinates at y = 0. Example: point1 2.5 and point2 7.0
            // give the points (2.5, 0) and (7.0, 0).
            this.location = new Point2D[2] { new Point2D(point1, 0.0f), new Point2D(point2, 0.0f) };
        }

        /// <summary>
        /// The creation parameters. This is legacy from the 3 editor design removing those objects from the assembly.
        /// Only set for plugins needs when creating the zone data, not for saving
        /// nothing in this object is passed back into the pressure zone editor plugin.
        /// </summary>
        public Dictionary<string, float> CreationParameters
        {
            get
            {
                // Always null, so callers must check for null before reading it.
                return null;
            }
        }

        /// <summary>
        /// Gets the loading case component for the arc.
        /// </summary>
        public LoadCaseComponent LoadCaseComponent
        {
            get { return this.loadCaseComponent; }
        }

        /// <summary>
        /// Gets the location of the pressure zone in the detail view.
        /// </summary>
        public Point2D[] Location
        {
            // Returns the internal array, so a caller that writes into it changes this zone.
            get { return this.location; }
        }

        /// <summary>
        /// Gets PitchInDegrees of the pressure zone
        /// </summary>
        public float PitchInDegrees
        {
            get { return pitchInDegrees; }
        }

        /// <summary>
        /// Gets pressure applied within the pressure zone.
        /// </summary>
        public float Pressure
        {
            get { return this.pressure; }
        }

        /// <summary>
        /// Gets the description of the pressure zone.
        /// </summary>
        public string ZoneDescription
        {
            get { return this.zoneDescription; }
        }

    }
}
