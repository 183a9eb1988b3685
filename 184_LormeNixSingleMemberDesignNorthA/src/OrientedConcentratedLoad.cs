/*
 * Holds immutable load values that a load builder can scale: a concentrated load with a location,
 * force, direction and source details, and an axial load whose direction follows the sign of its
 * force. Scaling builds a new object and changes only the force.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.LoadingDefinitions;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    public class OrientedConcentratedLoad : IBuildableLoadObject<OrientedConcentratedLoad>
    {
        public float Location => location;

        public string Source => source;

        public string SourceId => sourceId;

        public float Force => force;

        public LoadApplicationDirection Orientation => orientation;

        public string LoadSourceType => loadSourceType;

        private readonly float location;
        private readonly float force;
        private readonly LoadApplicationDirection orientation;
        private readonly string source;
        private readonly string sourceId;
        private readonly string loadSourceType;

        public OrientedConcentratedLoad(float location, float force, LoadApplicationDirection orientation, string source, string sourceId, string loadSourceType)
        {
            this.location = location;
            this.force = force;
            this.orientation = orientation;
            this.source = source;
            this.sourceId = sourceId;
            this.loadSourceType = loadSourceType;
        }

        public override string ToString()
        {
            return String.Format("Loc={0}, Force={1} in {2}", location, force, Enum.GetName(typeof(LoadApplicationDirection), orientation));
        }

        /// <summary>
        /// Multiplies only the force and keeps the location, orientation and source fields. For
        /// example, a force of 200 at 4.0 scaled by 1.5 gives 300 at 4.0.
        /// </summary>
        public static OrientedConcentratedLoad operator *(OrientedConcentratedLoad load, float scale)
        {
            return new OrientedConcentratedLoad(load.Location, load.Force * scale, load.Orientation, load.Source, load.SourceId, load.loadSourceType);
        }

        public OrientedConcentratedLoad ScaledLoad(float scale)
        {
            return this * scale;
        }
    }

    /// <summary>
    /// Force is written as an XML element with two decimals and a pound unit, and its derived
    /// direction is written alongside it.
    /// </summary>
    [XmlRepresentable()]
    class AxialLoad : IBuildableLoadObject<AxialLoad>
    {
        private readonly float force;

        internal AxialLoad(float force)
        {
            this.force = force;
        }

        public float Force
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} lb")]
            get { return force; }
        }

        public AxialForceDirection Direction
        {
            [XmlElement]
            get
            {
                // Zero and negative forces count as compression and only positive ones as tension,
                // so scaling by a negative factor flips the direction. For example, −150 is
                // compression and 150 is tension.
                if (force <= 0.0f)
                    return AxialForceDirection.Compression;
                else
                    return AxialForceDirection.Tension;
            }
        }

        /// <summary>
        /// Returns a new load and leaves the original unchanged.
        /// </summary>
        public static AxialLoad operator *(AxialLoad load, float scale)
        {
            return new AxialLoad(load.Force * scale);
        }

        public override string ToString()
        {
            return string.Format("{0} lbs-{1}", force, Direction.ToString());
        }

        public AxialLoad ScaledLoad(float scale)
        {
            return this * scale;
        }
    }
}
