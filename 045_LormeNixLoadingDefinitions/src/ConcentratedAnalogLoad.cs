/*
 * Represents a point load on a member analog: a location in feet plus normal and axial force
 * components in pounds, exposed as read-only properties tagged for XML output with two-decimal
 * formats. It can be copied, built from ready components, or built from one magnitude and an
 * application direction, which FragmentUtility.GetVectorMagnitudes splits into the two components
 * using the slope cosine.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using System;

namespace LormeNix.LoadingDefinitions
{
    [XmlRepresentable]
    class ConcentratedAnalogLoad : IConcentratedAnalogLoad
    {
        private float location;
        private readonly float magnitudeNormal;
        private readonly float magnitudeAxial;

        public float Location
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} ft")]
            get { return location; }
        }

        public float MagnitudeNormal
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} lb")]
            get { return magnitudeNormal; }
        }

        public float MagnitudeAxial
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} lb")]
            get { return magnitudeAxial; }
        }

        public LoadDirectionSign LoadDirectionSign
        {
            get
            {
                // A zero normal magnitude falls to Upward, so only strictly positive values count
                // as Downward.
                return MagnitudeNormal > 0 ? LoadDirectionSign.Downward : LoadDirectionSign.Upward;
            }
        }

        public ConcentratedAnalogLoad(ConcentratedAnalogLoad other)
        {
            this.location = other.location;
            this.magnitudeNormal = other.magnitudeNormal;
            this.magnitudeAxial = other.magnitudeAxial;
        }

        public ConcentratedAnalogLoad(float location, float magnitudeNormal, float magnitudeAxial)
        {
            // Locations within ToleranceDistance_Feet of zero are snapped to exactly 0, e.g. 0.002
            // ft becomes 0; the copy constructor copies its source's location as is.
            this.location = Math.Abs(location) > FragmentUtility.ToleranceDistance_Feet ? location : 0f;
            this.magnitudeNormal = magnitudeNormal;
            this.magnitudeAxial = magnitudeAxial;
        }

        public ConcentratedAnalogLoad(float location, LoadApplicationDirection direction, float cosSlope, float magnitude)
        {
            this.location = Math.Abs(location) > FragmentUtility.ToleranceDistance_Feet ? location : 0f;
            // Both readonly component fields are filled through out parameters, which C# permits
            // only inside a constructor.
            FragmentUtility.GetVectorMagnitudes(magnitude, direction, cosSlope, out magnitudeNormal, out magnitudeAxial);
        }
    }
}
