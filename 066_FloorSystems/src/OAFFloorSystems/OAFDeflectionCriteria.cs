/*
 * Holds six deflection limits for XML output: a ratio, an absolute limit and a cantilever ratio
 * for live load, and the same three for total load. Unlike the lengths in the neighbouring
 * classes, these floats are stored and returned unchanged, with no unit conversion.
 */
using LormeNix.Foundation.Utilities.Xml.Attributes;
using Daldaren.ServiceInterfaces;

namespace FloorSystems.OAFFloorSystems
{
    [XmlRepresentable]
    public class OAFDeflectionCriteria : IOAFDeflectionCriteria
    {
        /// <summary>
        /// Argument order matters: all six parameters are floats, so swapping live and total values
        /// still compiles without error.
        /// </summary>
        public OAFDeflectionCriteria(float liveLoadRatioL, float liveLoadAbsoluteLimit, float liveLoadCantileverRatioL, float totalLoadRatioL, float totalLoadAbsoluteLimit, float totalLoadCantileverRatioL)
        {
            this.LiveLoadRatioL = liveLoadRatioL;
            this.LiveLoadAbsoluteLimit = liveLoadAbsoluteLimit;
            this.LiveLoadCantileverRatioL = liveLoadCantileverRatioL;
            this.TotalLoadRatioL = totalLoadRatioL;
            this.TotalLoadAbsoluteLimit = totalLoadAbsoluteLimit;
            this.TotalLoadCantileverRatioL = totalLoadCantileverRatioL;
        }

        [XmlElement]
        public float LiveLoadRatioL { get; }

        [XmlElement]
        public float LiveLoadAbsoluteLimit { get; }

        [XmlElement]
        public float LiveLoadCantileverRatioL { get; }

        [XmlElement]
        public float TotalLoadRatioL { get; }

        [XmlElement]
        public float TotalLoadAbsoluteLimit { get; }

        [XmlElement]
        public float TotalLoadCantileverRatioL { get; }
    }
}
