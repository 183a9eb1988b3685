/*
 * Holds a linear load spread over part of a member, as read through IDistributedAnalogLoad by the
 * shear code. One constructor takes normal and axial intensities at each end directly. The other
 * takes one intensity per end, plus a direction and a slope cosine, and splits each into normal
 * and axial parts through FragmentUtility.GetVectorMagnitudes. The getters carry XML attributes,
 * so each value is written with two decimals and its unit.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.LoadingDefinitions
{
    [XmlRepresentable]
    internal class DistributedAnalogLoad : IDistributedAnalogLoad
    {
        /// <summary>
        /// Horizontal positions in feet; ShearDiagramUtility divides them by the slope cosine to
        /// get positions along the member.
        /// </summary>
        private float start;
        private float end;

        /// <summary>
        /// Intensities in lb/ft at the two ends, fixed once a constructor has run.
        /// </summary>
        private readonly float startMagnitudeNormal;
        private readonly float startMagnitudeAxial;
        private readonly float endMagnitudeNormal;
        private readonly float endMagnitudeAxial;

        public float Start
        {
            // The format string {0:0.00} gives two decimals, so 7 is written as "7.00 ft".
            [XmlElement]
            [XmlElementFormatter("{0:0.00} ft")]
            get { return start; }
        }

        public float End
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} ft")]
            get { return end; }
        }

        public float StartMagnitudeNormal
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} lb/ft")]
            get { return startMagnitudeNormal; }
        }

        public float StartMagnitudeAxial
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} lb/ft")]
            get { return startMagnitudeAxial; }
        }

        public float EndMagnitudeNormal
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} lb/ft")]
            get { return endMagnitudeNormal; }
        }

        public float EndMagnitudeAxial
        {
            [XmlElement]
            [XmlElementFormatter("{0:0.00} lb/ft")]
            get { return endMagnitudeAxial; }
        }

        /// <summary>
        /// Near-zero normal intensities count as zero. The start decides unless it is zero, and
        /// then the end decides. Example: start 0 and end −50 gives NEGATIVE. When both are zero,
        /// the result is also NEGATIVE.
        /// </summary>
        public LoadDirectionSign LoadDirectionSign
        {
            get
            {
                float startMagnitude = Math.Abs(StartMagnitudeNormal) < FragmentUtility.ToleranceDistance_Feet ? 0.0f : StartMagnitudeNormal;
                float endMagnitude = Math.Abs(EndMagnitudeNormal) < FragmentUtility.ToleranceDistance_Feet ? 0.0f : EndMagnitudeNormal;

                float magnitude = startMagnitude != 0.0f ? startMagnitude : endMagnitude;
                return magnitude > 0.0f ? LoadDirectionSign.POSITIVE : LoadDirectionSign.NEGATIVE;
            }
        }

        public DistributedAnalogLoad(float start, float end, float startMagnitudeNormal, float startMagnitudeAxial, float endMagnitudeNormal, float endMagnitudeAxial)
        {
            // Only this constructor snaps a start within the distance tolerance to exactly 0; end
            // is stored as given.
            this.start = Math.Abs(start) > FragmentUtility.ToleranceDistance_Feet ? start : 0.0f;
            this.end = end;
            this.startMagnitudeNormal = startMagnitudeNormal;
            this.startMagnitudeAxial = startMagnitudeAxial;
            this.endMagnitudeNormal = endMagnitudeNormal;
            this.endMagnitudeAxial = endMagnitudeAxial;
        }

        public DistributedAnalogLoad(float start, float end, LoadApplicationDirection direction, float cosSlope, float startMagnitude, float endMagnitude)
        {
            this.start = start;
            this.end = end;
            // Readonly fields can be filled through out arguments only inside a constructor, which
            // is why the split happens here.
            FragmentUtility.GetVectorMagnitudes(startMagnitude, direction, cosSlope, out startMagnitudeNormal, out startMagnitudeAxial);
            FragmentUtility.GetVectorMagnitudes(endMagnitude, direction, cosSlope, out endMagnitudeNormal, out endMagnitudeAxial);
        }
    }
}
